/*
 * Loads the RTC5 native library at run time and exposes its functions as delegate fields. The
 * static constructor picks the 32-bit or 64-bit DLL name from the bitness of the process and loads
 * that library. It then takes each public static field of RTC5Wrap, looks for an export with
 * exactly the field's name, and stores a delegate of the field's type for that export. Callers
 * reach native code only through these fields, and the first access to any static member runs the
 * constructor once beforehand. If the DLL cannot be loaded, every field stays null. An export that
 * is missing leaves only its own field null, so check a field before invoking it.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace VALRAFEN.Module.RTC5
{
    public partial class RTC5Wrap
    {
        /// <summary>
        /// Private compile-time sizes. Every part of the partial RTC5Wrap can see them, but other
        /// types cannot. Because they are private, the public static field scan in the constructor
        /// does not pick them up, so they are never treated as exports.
        /// </summary>
        private const int TableSize = 1024;

        /// <summary>
        /// 1048576 is 1024 × 1024, which is 2^20, so this value is TableSize squared.
        /// </summary>
        private const int SampleArraySize = 1048576;

        private const int SignalSize = 4;

        private const int TransformSize = 132130;

        /// <summary>
        /// SignalSize2 is twice SignalSize: 8 = 2 × 4.
        /// </summary>
        private const int SignalSize2 = 8;

        /// <summary>
        /// Name used when Environment.Is64BitProcess is false, meaning the process runs as 32-bit.
        /// The name has no directory part, so NativeLibrary finds it through its own search rules
        /// for the RTC5Wrap assembly.
        /// </summary>
        private const string DLL_NAMEx86 = "RTC5DLL.dll";

        /// <summary>
        /// Name used in a 64-bit process. A process can only load a DLL built for its own bitness.
        /// That is why the constructor picks the name from Is64BitProcess and not from the
        /// operating system; a 32-bit process on 64-bit Windows still gets the first name.
        /// </summary>
        private const string DLL_NAMEx64 = "RTC5DLLx64.dll";

        /// <summary> RTC5 DLL 을 Load 하고, Export 가 있는 Delegate Field 를 같은 이름의 함수에 연결한다 </summary>
        static RTC5Wrap()
        {
            // Example: in a 64-bit process this selects "RTC5DLLx64.dll", and in a 32-bit process
            // it selects "RTC5DLL.dll". Nothing else in the constructor depends on the bitness, so
            // the field-binding loop is the same in both cases.
            string dllName = Environment.Is64BitProcess ? DLL_NAMEx64 : DLL_NAMEx86;
            // The search path is null, so TryLoad uses the assembly's
            // DefaultDllImportSearchPathsAttribute if one is present, or the default search
            // otherwise. TryLoad returns false instead of throwing, and the early return then
            // leaves every delegate field null. No error is recorded, so a failed load is visible
            // only as null fields. A static constructor runs once per process, so a DLL that
            // appears later is not picked up without restarting.
            if (!NativeLibrary.TryLoad(dllName, typeof(RTC5Wrap).Assembly, null, out IntPtr handle)) return;

            // Public | Static returns the public static fields declared on RTC5Wrap, whatever
            // their type. Any public static field added here is therefore passed to
            // GetDelegateForFunctionPointer when a matching export exists. If the field's type is
            // not a non-generic delegate, that call throws. The constructor then fails with
            // TypeInitializationException, and every later use of RTC5Wrap throws too. The order
            // of fields is not defined, but that does not matter because each field is bound on
            // its own.
            foreach (FieldInfo field in typeof(RTC5Wrap).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // The lookup uses the field's name exactly as written, so renaming a field
                // silently leaves it null. Only the name is checked here. If the delegate type's
                // parameters or return type do not match the native function, binding still
                // succeeds, and the mismatch shows up only at call time as wrong arguments or
                // results.
                if (NativeLibrary.TryGetExport(handle, field.Name, out IntPtr address))
                    field.SetValue(null, Marshal.GetDelegateForFunctionPointer(address, field.FieldType));
            }
        }

        /// <summary>
        /// The first of the bound fields. Each field's type is the nested delegate named after the
        /// field with "Delegate" appended. The constructor uses field.FieldType, so that delegate
        /// type alone sets the signature and marshaling for the native call. The fields are public
        /// and not readonly, so assigning one replaces the binding for the whole process. Guard
        /// calls with a null check, for example `if (RTC5Wrap.init_rtc5_dll != null)`.
        /// </summary>
        public static RTC5Wrap.init_rtc5_dllDelegate init_rtc5_dll;

        /// <summary>
        /// n_reset_error and reset_error are separate exports and are bound separately. One can be
        /// set while the other is null, so test the field you are about to call, not its sibling.
        /// </summary>
        public static RTC5Wrap.n_reset_errorDelegate n_reset_error;

        public static RTC5Wrap.n_set_verifyDelegate n_set_verify;

        public static RTC5Wrap.get_errorDelegate get_error;

        public static RTC5Wrap.reset_errorDelegate reset_error;

        public static RTC5Wrap.read_abc_from_fileDelegate read_abc_from_file;

        /// <summary>
        /// A null field here means either that the DLL did not load or that this one name was not
        /// exported. From outside, the two cases can only be told apart by checking whether other
        /// fields were bound.
        /// </summary>
        public static RTC5Wrap.rtc5_count_cardsDelegate rtc5_count_cards;

        public static RTC5Wrap.release_rtcDelegate release_rtc;

        public static RTC5Wrap.select_rtcDelegate select_rtc;

        public static RTC5Wrap.n_sync_slavesDelegate n_sync_slaves;

        public static RTC5Wrap.n_select_cor_tableDelegate n_select_cor_table;

        public static RTC5Wrap.n_set_dsp_modeDelegate n_set_dsp_mode;

        public static RTC5Wrap.n_number_of_correction_tablesDelegate n_number_of_correction_tables;

        /// <summary>
        /// For functions that take file names or other text, how strings are marshaled is decided
        /// by the nested delegate type's declaration. The binding step does not check it, so
        /// changing that declaration changes what the native side receives.
        /// </summary>
        public static RTC5Wrap.load_program_fileDelegate load_program_file;

        public static RTC5Wrap.load_correction_fileDelegate load_correction_file;

        public static RTC5Wrap.select_cor_tableDelegate select_cor_table;

        public static RTC5Wrap.number_of_correction_tablesDelegate number_of_correction_tables;

        public static RTC5Wrap.n_save_diskDelegate n_save_disk;

        public static RTC5Wrap.save_diskDelegate save_disk;

        public static RTC5Wrap.n_set_start_list_posDelegate n_set_start_list_pos;

        public static RTC5Wrap.n_set_start_listDelegate n_set_start_list;

        public static RTC5Wrap.n_set_start_list_1Delegate n_set_start_list_1;

        public static RTC5Wrap.n_set_start_list_2Delegate n_set_start_list_2;

        public static RTC5Wrap.n_set_input_pointerDelegate n_set_input_pointer;

        public static RTC5Wrap.set_start_listDelegate set_start_list;

        public static RTC5Wrap.execute_listDelegate execute_list;

        public static RTC5Wrap.n_start_loopDelegate n_start_loop;

        public static RTC5Wrap.n_quit_loopDelegate n_quit_loop;

        public static RTC5Wrap.n_pause_listDelegate n_pause_list;

        public static RTC5Wrap.n_restart_listDelegate n_restart_list;

        public static RTC5Wrap.n_release_waitDelegate n_release_wait;

        public static RTC5Wrap.n_stop_executionDelegate n_stop_execution;

        public static RTC5Wrap.n_set_pause_list_condDelegate n_set_pause_list_cond;

        public static RTC5Wrap.n_set_pause_list_not_condDelegate n_set_pause_list_not_cond;

        public static RTC5Wrap.n_stop_listDelegate n_stop_list;

        /// <summary>
        /// The runtime finishes the static constructor before any thread can read these fields, so
        /// readers never see a partly completed binding pass. Later assignments made by callers do
        /// not get that ordering and are read without any lock.
        /// </summary>
        public static RTC5Wrap.n_read_statusDelegate n_read_status;

        public static RTC5Wrap.quit_loopDelegate quit_loop;

        public static RTC5Wrap.pause_listDelegate pause_list;

        public static RTC5Wrap.restart_listDelegate restart_list;

        public static RTC5Wrap.release_waitDelegate release_wait;

        public static RTC5Wrap.stop_executionDelegate stop_execution;

        public static RTC5Wrap.read_statusDelegate read_status;

        public static RTC5Wrap.get_statusDelegate get_status;

        public static RTC5Wrap.n_set_extstartposDelegate n_set_extstartpos;

        public static RTC5Wrap.n_set_max_countsDelegate n_set_max_counts;

        public static RTC5Wrap.n_set_control_modeDelegate n_set_control_mode;

        public static RTC5Wrap.n_simulate_ext_stopDelegate n_simulate_ext_stop;

        public static RTC5Wrap.n_simulate_ext_start_ctrlDelegate n_simulate_ext_start_ctrl;

        public static RTC5Wrap.n_set_char_pointerDelegate n_set_char_pointer;

        public static RTC5Wrap.n_set_sub_pointerDelegate n_set_sub_pointer;

        public static RTC5Wrap.n_set_text_table_pointerDelegate n_set_text_table_pointer;

        public static RTC5Wrap.n_set_char_tableDelegate n_set_char_table;

        public static RTC5Wrap.n_time_updateDelegate n_time_update;

        public static RTC5Wrap.n_set_serial_stepDelegate n_set_serial_step;

        public static RTC5Wrap.n_select_serial_setDelegate n_select_serial_set;

        public static RTC5Wrap.n_set_serialDelegate n_set_serial;

        public static RTC5Wrap.select_serial_setDelegate select_serial_set;

        /// <summary>
        /// The I/O port, analog and DA entries come in n_-prefixed and unprefixed forms, such as
        /// n_read_io_port and read_io_port. Like every pair in this list, each form is its own
        /// export, found and bound independently.
        /// </summary>
        public static RTC5Wrap.n_write_io_port_maskDelegate n_write_io_port_mask;

        public static RTC5Wrap.n_write_8bit_portDelegate n_write_8bit_port;

        public static RTC5Wrap.n_read_io_portDelegate n_read_io_port;

        public static RTC5Wrap.n_read_io_port_bufferDelegate n_read_io_port_buffer;

        public static RTC5Wrap.n_read_analog_inDelegate n_read_analog_in;

        public static RTC5Wrap.n_write_da_xDelegate n_write_da_x;

        public static RTC5Wrap.n_set_laser_off_defaultDelegate n_set_laser_off_default;

        public static RTC5Wrap.n_set_port_defaultDelegate n_set_port_default;

        public static RTC5Wrap.n_write_io_portDelegate n_write_io_port;

        public static RTC5Wrap.n_write_da_1Delegate n_write_da_1;

        public static RTC5Wrap.n_write_da_2Delegate n_write_da_2;

        public static RTC5Wrap.read_io_portDelegate read_io_port;

        public static RTC5Wrap.read_io_port_bufferDelegate read_io_port_buffer;

        public static RTC5Wrap.read_analog_inDelegate read_analog_in;

        /// <summary>
        /// The laser-control fields follow the same rule as all the others. A field is set only if
        /// the loaded DLL exports that exact name, so a DLL that lacks one of these names leaves
        /// just that field null. The load itself does not fail.
        /// </summary>
        public static RTC5Wrap.n_set_standbyDelegate n_set_standby;

        public static RTC5Wrap.n_set_laser_pulses_ctrlDelegate n_set_laser_pulses_ctrl;

        public static RTC5Wrap.n_set_firstpulse_killerDelegate n_set_firstpulse_killer;

        public static RTC5Wrap.n_set_qswitch_delayDelegate n_set_qswitch_delay;

        public static RTC5Wrap.n_set_laser_modeDelegate n_set_laser_mode;

        public static RTC5Wrap.n_set_laser_controlDelegate n_set_laser_control;

        public static RTC5Wrap.n_set_laser_pin_outDelegate n_set_laser_pin_out;

        public static RTC5Wrap.n_set_softstart_levelDelegate n_set_softstart_level;

        public static RTC5Wrap.n_set_softstart_modeDelegate n_set_softstart_mode;

        public static RTC5Wrap.n_set_auto_laser_controlDelegate n_set_auto_laser_control;

        public static RTC5Wrap.n_set_auto_laser_paramsDelegate n_set_auto_laser_params;

        public static RTC5Wrap.n_set_default_pixelDelegate n_set_default_pixel;

        public static RTC5Wrap.n_set_pulse_pickingDelegate n_set_pulse_picking;

        public static RTC5Wrap.n_set_pulse_picking_lengthDelegate n_set_pulse_picking_length;

        public static RTC5Wrap.laser_signal_onDelegate laser_signal_on;

        public static RTC5Wrap.laser_signal_offDelegate laser_signal_off;

        public static RTC5Wrap.set_laser_controlDelegate set_laser_control;

        public static RTC5Wrap.set_auto_laser_controlDelegate set_auto_laser_control;

        public static RTC5Wrap.set_auto_laser_paramsDelegate set_auto_laser_params;

        /// <summary>
        /// The delegates point into the loaded module. This code keeps the library handle only in a
        /// local variable and never passes it to NativeLibrary.Free, so the module stays loaded and
        /// the stored delegates remain callable for the life of the process.
        /// </summary>
        public static RTC5Wrap.n_set_ext_start_delayDelegate n_set_ext_start_delay;

        public static RTC5Wrap.n_set_rot_centerDelegate n_set_rot_center;

        public static RTC5Wrap.n_simulate_encoderDelegate n_simulate_encoder;

        public static RTC5Wrap.n_set_encoder_speed_ctrlDelegate n_set_encoder_speed_ctrl;

        public static RTC5Wrap.n_set_mcbsp_xDelegate n_set_mcbsp_x;

        public static RTC5Wrap.n_set_mcbsp_yDelegate n_set_mcbsp_y;

        public static RTC5Wrap.n_set_mcbsp_rotDelegate n_set_mcbsp_rot;

        public static RTC5Wrap.n_set_mcbsp_matrixDelegate n_set_mcbsp_matrix;

        public static RTC5Wrap.n_set_mcbsp_global_xDelegate n_set_mcbsp_global_x;

        public static RTC5Wrap.n_set_mcbsp_global_yDelegate n_set_mcbsp_global_y;

        public static RTC5Wrap.n_set_mcbsp_global_rotDelegate n_set_mcbsp_global_rot;

        public static RTC5Wrap.n_set_mcbsp_global_matrixDelegate n_set_mcbsp_global_matrix;

        public static RTC5Wrap.n_set_mcbsp_inDelegate n_set_mcbsp_in;

        public static RTC5Wrap.n_set_multi_mcbsp_inDelegate n_set_multi_mcbsp_in;

        public static RTC5Wrap.n_set_fly_tracking_errorDelegate n_set_fly_tracking_error;

        public static RTC5Wrap.n_read_encoderDelegate n_read_encoder;

        public static RTC5Wrap.n_read_mcbspDelegate n_read_mcbsp;

        public static RTC5Wrap.n_read_multi_mcbspDelegate n_read_multi_mcbsp;

        public static RTC5Wrap.set_rot_centerDelegate set_rot_center;

        public static RTC5Wrap.get_encoderDelegate get_encoder;

        public static RTC5Wrap.read_encoderDelegate read_encoder;

        public static RTC5Wrap.read_mcbspDelegate read_mcbsp;

        public static RTC5Wrap.read_multi_mcbspDelegate read_multi_mcbsp;

        /// <summary>
        /// The rs232 fields come in n_-prefixed and unprefixed forms, and each is its own export.
        /// Text-writing entries pass their strings as the nested delegate type declares.
        /// </summary>
        public static RTC5Wrap.n_rs232_configDelegate n_rs232_config;

        public static RTC5Wrap.n_rs232_write_dataDelegate n_rs232_write_data;

        public static RTC5Wrap.n_rs232_write_textDelegate n_rs232_write_text;

        public static RTC5Wrap.n_rs232_read_dataDelegate n_rs232_read_data;

        public static RTC5Wrap.n_set_mcbsp_freqDelegate n_set_mcbsp_freq;

        public static RTC5Wrap.n_stop_triggerDelegate n_stop_trigger;

        public static RTC5Wrap.n_move_toDelegate n_move_to;

        public static RTC5Wrap.n_set_enduring_wobbelDelegate n_set_enduring_wobbel;

        public static RTC5Wrap.n_set_enduring_wobbel_2Delegate n_set_enduring_wobbel_2;

        public static RTC5Wrap.n_set_free_variableDelegate n_set_free_variable;

        public static RTC5Wrap.n_set_mcbsp_out_ptrDelegate n_set_mcbsp_out_ptr;

        public static RTC5Wrap.n_periodic_toggleDelegate n_periodic_toggle;

        public static RTC5Wrap.home_positionDelegate home_position;

        public static RTC5Wrap.rs232_configDelegate rs232_config;

        public static RTC5Wrap.rs232_write_dataDelegate rs232_write_data;

        public static RTC5Wrap.rs232_write_textDelegate rs232_write_text;

        public static RTC5Wrap.rs232_read_dataDelegate rs232_read_data;

        public static RTC5Wrap.periodic_toggleDelegate periodic_toggle;

        /// <summary>
        /// Fields with and without a _list suffix, such as n_set_defocus and n_set_defocus_list,
        /// are distinct exports and distinct fields. The constructor matches each full name on its
        /// own and never derives one from another.
        /// </summary>
        public static RTC5Wrap.n_set_defocusDelegate n_set_defocus;

        public static RTC5Wrap.n_set_defocus_offsetDelegate n_set_defocus_offset;

        public static RTC5Wrap.n_set_zoomDelegate n_set_zoom;

        public static RTC5Wrap.n_set_offset_xyzDelegate n_set_offset_xyz;

        public static RTC5Wrap.n_set_offsetDelegate n_set_offset;

        public static RTC5Wrap.n_set_matrixDelegate n_set_matrix;

        public static RTC5Wrap.n_set_angleDelegate n_set_angle;

        public static RTC5Wrap.n_set_scaleDelegate n_set_scale;

        public static RTC5Wrap.n_upload_transformDelegate n_upload_transform;

        public static RTC5Wrap.set_angleDelegate set_angle;

        public static RTC5Wrap.n_set_delay_modeDelegate n_set_delay_mode;

        public static RTC5Wrap.n_set_jump_speed_ctrlDelegate n_set_jump_speed_ctrl;

        public static RTC5Wrap.n_set_mark_speed_ctrlDelegate n_set_mark_speed_ctrl;

        public static RTC5Wrap.n_set_sky_writing_paraDelegate n_set_sky_writing_para;

        public static RTC5Wrap.n_set_sky_writing_limitDelegate n_set_sky_writing_limit;

        public static RTC5Wrap.n_set_sky_writing_modeDelegate n_set_sky_writing_mode;

        /// <summary>
        /// Short names such as n_set_hi are bound in exactly the same way. The field name must stay
        /// identical to the export name for binding to find it.
        /// </summary>
        public static RTC5Wrap.n_set_hiDelegate n_set_hi;

        public static RTC5Wrap.n_write_hi_posDelegate n_write_hi_pos;

        public static RTC5Wrap.n_set_sky_writingDelegate n_set_sky_writing;

        public static RTC5Wrap.n_send_user_dataDelegate n_send_user_data;

        public static RTC5Wrap.n_read_user_dataDelegate n_read_user_data;

        public static RTC5Wrap.n_set_jump_modeDelegate n_set_jump_mode;

        public static RTC5Wrap.n_set_jump_tableDelegate n_set_jump_table;

        public static RTC5Wrap.send_user_dataDelegate send_user_data;

        public static RTC5Wrap.read_user_dataDelegate read_user_data;

        public static RTC5Wrap.get_valueDelegate get_value;

        /// <summary>
        /// The stepper entries are matched by exact name like the rest. Fields that differ only in
        /// a suffix, such as _abs and _abs_no, are separate exports.
        /// </summary>
        public static RTC5Wrap.n_stepper_initDelegate n_stepper_init;

        public static RTC5Wrap.n_stepper_enableDelegate n_stepper_enable;

        public static RTC5Wrap.n_stepper_disable_switchDelegate n_stepper_disable_switch;

        public static RTC5Wrap.n_stepper_controlDelegate n_stepper_control;

        public static RTC5Wrap.n_stepper_abs_noDelegate n_stepper_abs_no;

        public static RTC5Wrap.n_stepper_rel_noDelegate n_stepper_rel_no;

        public static RTC5Wrap.n_stepper_absDelegate n_stepper_abs;

        public static RTC5Wrap.n_stepper_relDelegate n_stepper_rel;

        /// <summary>
        /// select_cor_table_list and n_select_cor_table_list are separate from select_cor_table and
        /// n_select_cor_table. Each of the four is bound only if its own name is exported.
        /// </summary>
        public static RTC5Wrap.n_select_cor_table_listDelegate n_select_cor_table_list;

        public static RTC5Wrap.select_cor_table_listDelegate select_cor_table_list;

        public static RTC5Wrap.n_set_end_of_listDelegate n_set_end_of_list;

        public static RTC5Wrap.n_set_waitDelegate n_set_wait;

        public static RTC5Wrap.n_range_checkingDelegate n_range_checking;

        public static RTC5Wrap.n_set_list_jumpDelegate n_set_list_jump;

        public static RTC5Wrap.set_end_of_listDelegate set_end_of_list;

        public static RTC5Wrap.range_checkingDelegate range_checking;

        public static RTC5Wrap.n_set_extstartpos_listDelegate n_set_extstartpos_list;

        public static RTC5Wrap.n_set_control_mode_listDelegate n_set_control_mode_list;

        public static RTC5Wrap.n_simulate_ext_startDelegate n_simulate_ext_start;

        public static RTC5Wrap.n_sub_call_repeatDelegate n_sub_call_repeat;

        public static RTC5Wrap.n_sub_call_abs_repeatDelegate n_sub_call_abs_repeat;

        public static RTC5Wrap.n_sub_callDelegate n_sub_call;

        public static RTC5Wrap.n_sub_call_absDelegate n_sub_call_abs;

        public static RTC5Wrap.n_sub_call_condDelegate n_sub_call_cond;

        public static RTC5Wrap.n_sub_call_abs_condDelegate n_sub_call_abs_cond;

        public static RTC5Wrap.n_switch_ioportDelegate n_switch_ioport;

        public static RTC5Wrap.n_select_char_setDelegate n_select_char_set;

        public static RTC5Wrap.select_char_setDelegate select_char_set;

        public static RTC5Wrap.n_select_serial_set_listDelegate n_select_serial_set_list;

        public static RTC5Wrap.n_set_serial_step_listDelegate n_set_serial_step_list;

        public static RTC5Wrap.n_time_fix_f_offDelegate n_time_fix_f_off;

        public static RTC5Wrap.n_time_fix_fDelegate n_time_fix_f;

        public static RTC5Wrap.n_time_fixDelegate n_time_fix;

        public static RTC5Wrap.select_serial_set_listDelegate select_serial_set_list;

        public static RTC5Wrap.n_set_io_cond_listDelegate n_set_io_cond_list;

        public static RTC5Wrap.n_write_io_port_mask_listDelegate n_write_io_port_mask_list;

        public static RTC5Wrap.n_write_8bit_port_listDelegate n_write_8bit_port_list;

        public static RTC5Wrap.n_read_io_port_listDelegate n_read_io_port_list;

        public static RTC5Wrap.n_write_da_x_listDelegate n_write_da_x_list;

        public static RTC5Wrap.n_write_io_port_listDelegate n_write_io_port_list;

        public static RTC5Wrap.n_write_da_1_listDelegate n_write_da_1_list;

        public static RTC5Wrap.n_write_da_2_listDelegate n_write_da_2_list;

        public static RTC5Wrap.read_io_port_listDelegate read_io_port_list;

        /// <summary>
        /// Entries whose names start with para_ or n_para_ follow the same rule. A name is looked
        /// up only exactly as declared; no prefix or suffix variant is tried as a fallback.
        /// </summary>
        public static RTC5Wrap.n_para_laser_on_pulses_listDelegate n_para_laser_on_pulses_list;

        public static RTC5Wrap.n_set_laser_delaysDelegate n_set_laser_delays;

        public static RTC5Wrap.n_set_standby_listDelegate n_set_standby_list;

        public static RTC5Wrap.n_set_laser_pulsesDelegate n_set_laser_pulses;

        public static RTC5Wrap.n_set_firstpulse_killer_listDelegate n_set_firstpulse_killer_list;

        public static RTC5Wrap.n_set_qswitch_delay_listDelegate n_set_qswitch_delay_list;

        public static RTC5Wrap.n_set_laser_pin_out_listDelegate n_set_laser_pin_out_list;

        public static RTC5Wrap.n_set_vector_controlDelegate n_set_vector_control;

        public static RTC5Wrap.n_set_default_pixel_listDelegate n_set_default_pixel_list;

        public static RTC5Wrap.n_set_port_default_listDelegate n_set_port_default_list;

        public static RTC5Wrap.n_set_auto_laser_params_listDelegate n_set_auto_laser_params_list;

        public static RTC5Wrap.n_set_pulse_picking_listDelegate n_set_pulse_picking_list;

        public static RTC5Wrap.n_set_softstart_level_listDelegate n_set_softstart_level_list;

        public static RTC5Wrap.n_set_softstart_mode_listDelegate n_set_softstart_mode_list;

        public static RTC5Wrap.n_set_laser_timingDelegate n_set_laser_timing;

        public static RTC5Wrap.para_laser_on_pulses_listDelegate para_laser_on_pulses_list;

        public static RTC5Wrap.set_laser_delaysDelegate set_laser_delays;

        public static RTC5Wrap.set_auto_laser_params_listDelegate set_auto_laser_params_list;

        public static RTC5Wrap.set_laser_timingDelegate set_laser_timing;

        public static RTC5Wrap.n_set_rot_center_listDelegate n_set_rot_center_list;

        public static RTC5Wrap.n_set_ext_start_delay_listDelegate n_set_ext_start_delay_list;

        public static RTC5Wrap.n_set_fly_xDelegate n_set_fly_x;

        public static RTC5Wrap.n_set_fly_yDelegate n_set_fly_y;

        public static RTC5Wrap.n_set_fly_zDelegate n_set_fly_z;

        public static RTC5Wrap.n_set_fly_rotDelegate n_set_fly_rot;

        public static RTC5Wrap.n_set_fly_2dDelegate n_set_fly_2d;

        public static RTC5Wrap.n_set_fly_x_posDelegate n_set_fly_x_pos;

        public static RTC5Wrap.n_set_fly_y_posDelegate n_set_fly_y_pos;

        public static RTC5Wrap.n_set_fly_rot_posDelegate n_set_fly_rot_pos;

        public static RTC5Wrap.n_set_fly_limitsDelegate n_set_fly_limits;

        public static RTC5Wrap.n_set_fly_limits_zDelegate n_set_fly_limits_z;

        public static RTC5Wrap.n_set_mcbsp_x_listDelegate n_set_mcbsp_x_list;

        public static RTC5Wrap.n_set_mcbsp_y_listDelegate n_set_mcbsp_y_list;

        public static RTC5Wrap.n_set_mcbsp_rot_listDelegate n_set_mcbsp_rot_list;

        public static RTC5Wrap.n_set_mcbsp_matrix_listDelegate n_set_mcbsp_matrix_list;

        public static RTC5Wrap.n_set_mcbsp_global_x_listDelegate n_set_mcbsp_global_x_list;

        public static RTC5Wrap.n_set_mcbsp_global_y_listDelegate n_set_mcbsp_global_y_list;

        public static RTC5Wrap.n_set_mcbsp_global_rot_listDelegate n_set_mcbsp_global_rot_list;

        public static RTC5Wrap.n_set_mcbsp_global_matrix_listDelegate n_set_mcbsp_global_matrix_list;

        public static RTC5Wrap.n_set_mcbsp_in_listDelegate n_set_mcbsp_in_list;

        public static RTC5Wrap.n_set_multi_mcbsp_in_listDelegate n_set_multi_mcbsp_in_list;

        /// <summary>
        /// Several wait-style entries appear here. Invoking a delegate blocks the calling thread
        /// until the native function returns, so calling these from a UI thread holds that thread
        /// for as long as the native call takes.
        /// </summary>
        public static RTC5Wrap.n_wait_for_encoder_modeDelegate n_wait_for_encoder_mode;

        public static RTC5Wrap.n_wait_for_mcbspDelegate n_wait_for_mcbsp;

        public static RTC5Wrap.n_set_encoder_speedDelegate n_set_encoder_speed;

        public static RTC5Wrap.n_store_encoderDelegate n_store_encoder;

        public static RTC5Wrap.n_wait_for_encoder_in_rangeDelegate n_wait_for_encoder_in_range;

        public static RTC5Wrap.n_park_positionDelegate n_park_position;

        public static RTC5Wrap.n_park_returnDelegate n_park_return;

        public static RTC5Wrap.n_wait_for_encoderDelegate n_wait_for_encoder;

        public static RTC5Wrap.fly_returnDelegate fly_return;

        public static RTC5Wrap.set_fly_xDelegate set_fly_x;

        public static RTC5Wrap.set_fly_yDelegate set_fly_y;

        public static RTC5Wrap.park_positionDelegate park_position;

        public static RTC5Wrap.park_returnDelegate park_return;

        public static RTC5Wrap.n_save_and_restart_timerDelegate n_save_and_restart_timer;

        public static RTC5Wrap.n_set_wobbelDelegate n_set_wobbel;

        public static RTC5Wrap.n_set_wobbel_modeDelegate n_set_wobbel_mode;

        public static RTC5Wrap.n_set_wobbel_mode_phaseDelegate n_set_wobbel_mode_phase;

        public static RTC5Wrap.n_set_wobbel_directionDelegate n_set_wobbel_direction;

        public static RTC5Wrap.n_set_wobbel_controlDelegate n_set_wobbel_control;

        public static RTC5Wrap.n_set_wobbel_vectorDelegate n_set_wobbel_vector;

        public static RTC5Wrap.n_set_wobbel_offsetDelegate n_set_wobbel_offset;

        public static RTC5Wrap.n_set_wobbel_power_angleDelegate n_set_wobbel_power_angle;

        public static RTC5Wrap.n_set_triggerDelegate n_set_trigger;

        public static RTC5Wrap.n_set_trigger4Delegate n_set_trigger4;

        public static RTC5Wrap.n_set_pixel_line_3dDelegate n_set_pixel_line_3d;

        public static RTC5Wrap.n_set_pixel_lineDelegate n_set_pixel_line;

        public static RTC5Wrap.n_stretch_pixel_lineDelegate n_stretch_pixel_line;

        public static RTC5Wrap.n_set_n_pixelDelegate n_set_n_pixel;

        public static RTC5Wrap.n_set_pixelDelegate n_set_pixel;

        public static RTC5Wrap.n_rs232_write_text_listDelegate n_rs232_write_text_list;

        public static RTC5Wrap.n_set_mcbsp_outDelegate n_set_mcbsp_out;

        public static RTC5Wrap.n_set_mcbsp_out_ptr_listDelegate n_set_mcbsp_out_ptr_list;

        public static RTC5Wrap.n_periodic_toggle_listDelegate n_periodic_toggle_list;

        /// <summary>
        /// Names that include digits or a _3d suffix must match the export exactly, for example
        /// n_micro_vector_abs_3d as distinct from n_micro_vector_abs. Dropping the suffix would
        /// bind the field to a different function, whose delegate type may not match.
        /// </summary>
        public static RTC5Wrap.n_micro_vector_abs_3dDelegate n_micro_vector_abs_3d;

        public static RTC5Wrap.n_micro_vector_rel_3dDelegate n_micro_vector_rel_3d;

        public static RTC5Wrap.n_micro_vector_absDelegate n_micro_vector_abs;

        public static RTC5Wrap.n_micro_vector_relDelegate n_micro_vector_rel;

        public static RTC5Wrap.n_set_free_variable_listDelegate n_set_free_variable_list;

        public static RTC5Wrap.save_and_restart_timerDelegate save_and_restart_timer;

        public static RTC5Wrap.rs232_write_text_listDelegate rs232_write_text_list;

        public static RTC5Wrap.periodic_toggle_listDelegate periodic_toggle_list;

        /// <summary>
        /// The timed_, para_ and plain mark and jump variants, with their abs, rel and _3d forms,
        /// are all independent fields. A missing one affects only itself.
        /// </summary>
        public static RTC5Wrap.n_timed_mark_abs_3dDelegate n_timed_mark_abs_3d;

        public static RTC5Wrap.n_timed_mark_rel_3dDelegate n_timed_mark_rel_3d;

        public static RTC5Wrap.n_timed_mark_absDelegate n_timed_mark_abs;

        public static RTC5Wrap.n_timed_mark_relDelegate n_timed_mark_rel;

        public static RTC5Wrap.mark_absDelegate mark_abs;

        public static RTC5Wrap.n_timed_jump_abs_3dDelegate n_timed_jump_abs_3d;

        public static RTC5Wrap.n_timed_jump_rel_3dDelegate n_timed_jump_rel_3d;

        public static RTC5Wrap.n_timed_jump_absDelegate n_timed_jump_abs;

        public static RTC5Wrap.n_timed_jump_relDelegate n_timed_jump_rel;

        public static RTC5Wrap.jump_absDelegate jump_abs;

        public static RTC5Wrap.n_para_mark_abs_3dDelegate n_para_mark_abs_3d;

        public static RTC5Wrap.n_para_mark_rel_3dDelegate n_para_mark_rel_3d;

        public static RTC5Wrap.n_para_mark_absDelegate n_para_mark_abs;

        public static RTC5Wrap.n_para_mark_relDelegate n_para_mark_rel;

        public static RTC5Wrap.para_mark_abs_3dDelegate para_mark_abs_3d;

        public static RTC5Wrap.para_mark_rel_3dDelegate para_mark_rel_3d;

        public static RTC5Wrap.para_mark_absDelegate para_mark_abs;

        public static RTC5Wrap.para_mark_relDelegate para_mark_rel;

        public static RTC5Wrap.n_para_jump_abs_3dDelegate n_para_jump_abs_3d;

        public static RTC5Wrap.n_para_jump_rel_3dDelegate n_para_jump_rel_3d;

        public static RTC5Wrap.n_para_jump_absDelegate n_para_jump_abs;

        public static RTC5Wrap.n_para_jump_relDelegate n_para_jump_rel;

        public static RTC5Wrap.para_jump_abs_3dDelegate para_jump_abs_3d;

        public static RTC5Wrap.para_jump_rel_3dDelegate para_jump_rel_3d;

        public static RTC5Wrap.para_jump_absDelegate para_jump_abs;

        public static RTC5Wrap.para_jump_relDelegate para_jump_rel;

        public static RTC5Wrap.n_timed_para_mark_abs_3dDelegate n_timed_para_mark_abs_3d;

        public static RTC5Wrap.n_timed_para_mark_rel_3dDelegate n_timed_para_mark_rel_3d;

        public static RTC5Wrap.n_timed_para_jump_abs_3dDelegate n_timed_para_jump_abs_3d;

        public static RTC5Wrap.n_timed_para_jump_rel_3dDelegate n_timed_para_jump_rel_3d;

        public static RTC5Wrap.n_timed_para_mark_absDelegate n_timed_para_mark_abs;

        public static RTC5Wrap.n_timed_para_mark_relDelegate n_timed_para_mark_rel;

        public static RTC5Wrap.n_timed_para_jump_absDelegate n_timed_para_jump_abs;

        public static RTC5Wrap.n_timed_para_jump_relDelegate n_timed_para_jump_rel;

        /// <summary>
        /// The _list forms of the defocus, zoom, offset, matrix, angle and scale entries sit beside
        /// the immediate forms declared earlier. Either group can be bound without the other.
        /// </summary>
        public static RTC5Wrap.n_set_defocus_listDelegate n_set_defocus_list;

        public static RTC5Wrap.n_set_defocus_offset_listDelegate n_set_defocus_offset_list;

        public static RTC5Wrap.n_set_zoom_listDelegate n_set_zoom_list;

        public static RTC5Wrap.n_timed_arc_absDelegate n_timed_arc_abs;

        public static RTC5Wrap.n_timed_arc_relDelegate n_timed_arc_rel;

        public static RTC5Wrap.n_set_ellipseDelegate n_set_ellipse;

        public static RTC5Wrap.n_set_offset_xyz_listDelegate n_set_offset_xyz_list;

        public static RTC5Wrap.n_set_offset_listDelegate n_set_offset_list;

        public static RTC5Wrap.n_set_matrix_listDelegate n_set_matrix_list;

        public static RTC5Wrap.n_set_angle_listDelegate n_set_angle_list;

        public static RTC5Wrap.n_set_scale_listDelegate n_set_scale_list;

        public static RTC5Wrap.set_angle_listDelegate set_angle_list;

        public static RTC5Wrap.n_set_mark_speedDelegate n_set_mark_speed;

        public static RTC5Wrap.n_set_jump_speedDelegate n_set_jump_speed;

        public static RTC5Wrap.n_set_sky_writing_para_listDelegate n_set_sky_writing_para_list;

        public static RTC5Wrap.n_set_sky_writing_listDelegate n_set_sky_writing_list;

        public static RTC5Wrap.n_set_sky_writing_limit_listDelegate n_set_sky_writing_limit_list;

        public static RTC5Wrap.n_set_sky_writing_mode_listDelegate n_set_sky_writing_mode_list;

        public static RTC5Wrap.n_set_scanner_delaysDelegate n_set_scanner_delays;

        public static RTC5Wrap.n_set_jump_mode_listDelegate n_set_jump_mode_list;

        public static RTC5Wrap.n_set_delay_mode_listDelegate n_set_delay_mode_list;

        /// <summary>
        /// The unprefixed set_mark_speed, set_jump_speed and set_scanner_delays are separate
        /// exports from their n_-prefixed forms above and are bound independently.
        /// </summary>
        public static RTC5Wrap.set_mark_speedDelegate set_mark_speed;

        public static RTC5Wrap.set_jump_speedDelegate set_jump_speed;

        public static RTC5Wrap.set_scanner_delaysDelegate set_scanner_delays;

        public static RTC5Wrap.n_stepper_enable_listDelegate n_stepper_enable_list;

        public static RTC5Wrap.n_stepper_control_listDelegate n_stepper_control_list;

        public static RTC5Wrap.n_stepper_abs_no_listDelegate n_stepper_abs_no_list;

        public static RTC5Wrap.n_stepper_rel_no_listDelegate n_stepper_rel_no_list;

        public static RTC5Wrap.n_stepper_abs_listDelegate n_stepper_abs_list;

        public static RTC5Wrap.n_stepper_rel_listDelegate n_stepper_rel_list;

        /// <summary>
        /// The last bound field. To add another native function, declare a matching nested delegate
        /// type and a public static field with the exact export name. The constructor's scan binds
        /// it with no further registration, and if the export is absent the field simply stays
        /// null.
        /// </summary>
        public static RTC5Wrap.n_stepper_waitDelegate n_stepper_wait;

    }
}
