namespace VALRAFEN.Module.RTC5
{
    public partial class RTC5Wrap
    {
        private const int TableSize = 1024;

        private const int SampleArraySize = 1048576;

        private const int SignalSize = 4;

        private const int TransformSize = 132130;

        private const int SignalSize2 = 8;

        private const string DLL_NAMEx86 = "RTC5DLL.dll";

        private const string DLL_NAMEx64 = "RTC5DLLx64.dll";

        public static RTC5Wrap.init_rtc5_dllDelegate init_rtc5_dll;

        public static RTC5Wrap.free_rtc5_dllDelegate free_rtc5_dll;

        public static RTC5Wrap.set_rtc4_modeDelegate set_rtc4_mode;

        public static RTC5Wrap.set_rtc5_modeDelegate set_rtc5_mode;

        public static RTC5Wrap.get_rtc_modeDelegate get_rtc_mode;

        public static RTC5Wrap.n_get_errorDelegate n_get_error;

        public static RTC5Wrap.n_get_last_errorDelegate n_get_last_error;

        public static RTC5Wrap.n_reset_errorDelegate n_reset_error;

        public static RTC5Wrap.n_set_verifyDelegate n_set_verify;

        public static RTC5Wrap.get_errorDelegate get_error;

        public static RTC5Wrap.get_last_errorDelegate get_last_error;

        public static RTC5Wrap.reset_errorDelegate reset_error;

        public static RTC5Wrap.set_verifyDelegate set_verify;

        public static RTC5Wrap.verify_checksumDelegate verify_checksum;

        public static RTC5Wrap.read_abc_from_fileDelegate read_abc_from_file;

        public static RTC5Wrap.write_abc_to_fileDelegate write_abc_to_file;

        public static RTC5Wrap.rtc5_count_cardsDelegate rtc5_count_cards;

        public static RTC5Wrap.acquire_rtcDelegate acquire_rtc;

        public static RTC5Wrap.release_rtcDelegate release_rtc;

        public static RTC5Wrap.select_rtcDelegate select_rtc;

        public static RTC5Wrap.get_dll_versionDelegate get_dll_version;

        public static RTC5Wrap.n_get_serial_numberDelegate n_get_serial_number;

        public static RTC5Wrap.n_get_hex_versionDelegate n_get_hex_version;

        public static RTC5Wrap.n_get_rtc_versionDelegate n_get_rtc_version;

        public static RTC5Wrap.get_serial_numberDelegate get_serial_number;

        public static RTC5Wrap.get_hex_versionDelegate get_hex_version;

        public static RTC5Wrap.get_rtc_versionDelegate get_rtc_version;

        public static RTC5Wrap.n_load_program_fileDelegate n_load_program_file;

        public static RTC5Wrap.n_sync_slavesDelegate n_sync_slaves;

        public static RTC5Wrap.n_get_sync_statusDelegate n_get_sync_status;

        public static RTC5Wrap.n_load_correction_fileDelegate n_load_correction_file;

        public static RTC5Wrap.n_load_zoom_correction_fileDelegate n_load_zoom_correction_file;

        public static RTC5Wrap.n_load_z_tableDelegate n_load_z_table;

        public static RTC5Wrap.n_select_cor_tableDelegate n_select_cor_table;

        public static RTC5Wrap.n_set_dsp_modeDelegate n_set_dsp_mode;

        public static RTC5Wrap.n_load_stretch_tableDelegate n_load_stretch_table;

        public static RTC5Wrap.n_number_of_correction_tablesDelegate n_number_of_correction_tables;

        public static RTC5Wrap.n_get_head_paraDelegate n_get_head_para;

        public static RTC5Wrap.n_get_table_paraDelegate n_get_table_para;

        public static RTC5Wrap.load_program_fileDelegate load_program_file;

        public static RTC5Wrap.sync_slavesDelegate sync_slaves;

        public static RTC5Wrap.get_sync_statusDelegate get_sync_status;

        public static RTC5Wrap.load_correction_fileDelegate load_correction_file;

        public static RTC5Wrap.load_zoom_correction_fileDelegate load_zoom_correction_file;

        public static RTC5Wrap.load_z_tableDelegate load_z_table;

        public static RTC5Wrap.select_cor_tableDelegate select_cor_table;

        public static RTC5Wrap.set_dsp_modeDelegate set_dsp_mode;

        public static RTC5Wrap.load_stretch_tableDelegate load_stretch_table;

        public static RTC5Wrap.number_of_correction_tablesDelegate number_of_correction_tables;

        public static RTC5Wrap.get_head_paraDelegate get_head_para;

        public static RTC5Wrap.get_table_paraDelegate get_table_para;

        public static RTC5Wrap.n_config_listDelegate n_config_list;

        public static RTC5Wrap.n_get_config_listDelegate n_get_config_list;

        public static RTC5Wrap.n_save_diskDelegate n_save_disk;

        public static RTC5Wrap.n_load_diskDelegate n_load_disk;

        public static RTC5Wrap.n_get_list_spaceDelegate n_get_list_space;

        public static RTC5Wrap.config_listDelegate config_list;

        public static RTC5Wrap.get_config_listDelegate get_config_list;

        public static RTC5Wrap.save_diskDelegate save_disk;

        public static RTC5Wrap.load_diskDelegate load_disk;

        public static RTC5Wrap.get_list_spaceDelegate get_list_space;

        public static RTC5Wrap.n_set_start_list_posDelegate n_set_start_list_pos;

        public static RTC5Wrap.n_set_start_listDelegate n_set_start_list;

        public static RTC5Wrap.n_set_start_list_1Delegate n_set_start_list_1;

        public static RTC5Wrap.n_set_start_list_2Delegate n_set_start_list_2;

        public static RTC5Wrap.n_set_input_pointerDelegate n_set_input_pointer;

        public static RTC5Wrap.n_load_listDelegate n_load_list;

        public static RTC5Wrap.n_load_subDelegate n_load_sub;

        public static RTC5Wrap.n_load_charDelegate n_load_char;

        public static RTC5Wrap.n_load_text_tableDelegate n_load_text_table;

        public static RTC5Wrap.n_get_list_pointerDelegate n_get_list_pointer;

        public static RTC5Wrap.n_get_input_pointerDelegate n_get_input_pointer;

        public static RTC5Wrap.set_start_list_posDelegate set_start_list_pos;

        public static RTC5Wrap.set_start_listDelegate set_start_list;

        public static RTC5Wrap.set_start_list_1Delegate set_start_list_1;

        public static RTC5Wrap.set_start_list_2Delegate set_start_list_2;

        public static RTC5Wrap.set_input_pointerDelegate set_input_pointer;

        public static RTC5Wrap.load_listDelegate load_list;

        public static RTC5Wrap.load_subDelegate load_sub;

        public static RTC5Wrap.load_charDelegate load_char;

        public static RTC5Wrap.load_text_tableDelegate load_text_table;

        public static RTC5Wrap.get_list_pointerDelegate get_list_pointer;

        public static RTC5Wrap.get_input_pointerDelegate get_input_pointer;

        public static RTC5Wrap.n_execute_list_posDelegate n_execute_list_pos;

        public static RTC5Wrap.n_execute_at_pointerDelegate n_execute_at_pointer;

        public static RTC5Wrap.n_execute_listDelegate n_execute_list;

        public static RTC5Wrap.n_execute_list_1Delegate n_execute_list_1;

        public static RTC5Wrap.n_execute_list_2Delegate n_execute_list_2;

        public static RTC5Wrap.n_get_out_pointerDelegate n_get_out_pointer;

        public static RTC5Wrap.execute_list_posDelegate execute_list_pos;

        public static RTC5Wrap.execute_at_pointerDelegate execute_at_pointer;

        public static RTC5Wrap.execute_listDelegate execute_list;

        public static RTC5Wrap.execute_list_1Delegate execute_list_1;

        public static RTC5Wrap.execute_list_2Delegate execute_list_2;

        public static RTC5Wrap.get_out_pointerDelegate get_out_pointer;

        public static RTC5Wrap.n_auto_change_posDelegate n_auto_change_pos;

        public static RTC5Wrap.n_start_loopDelegate n_start_loop;

        public static RTC5Wrap.n_quit_loopDelegate n_quit_loop;

        public static RTC5Wrap.n_pause_listDelegate n_pause_list;

        public static RTC5Wrap.n_restart_listDelegate n_restart_list;

        public static RTC5Wrap.n_release_waitDelegate n_release_wait;

        public static RTC5Wrap.n_stop_executionDelegate n_stop_execution;

        public static RTC5Wrap.n_set_pause_list_condDelegate n_set_pause_list_cond;

        public static RTC5Wrap.n_set_pause_list_not_condDelegate n_set_pause_list_not_cond;

        public static RTC5Wrap.n_auto_changeDelegate n_auto_change;

        public static RTC5Wrap.n_stop_listDelegate n_stop_list;

        public static RTC5Wrap.n_get_wait_statusDelegate n_get_wait_status;

        public static RTC5Wrap.n_read_statusDelegate n_read_status;

        public static RTC5Wrap.n_get_statusDelegate n_get_status;

        public static RTC5Wrap.auto_change_posDelegate auto_change_pos;

        public static RTC5Wrap.start_loopDelegate start_loop;

        public static RTC5Wrap.quit_loopDelegate quit_loop;

        public static RTC5Wrap.pause_listDelegate pause_list;

        public static RTC5Wrap.restart_listDelegate restart_list;

        public static RTC5Wrap.release_waitDelegate release_wait;

        public static RTC5Wrap.stop_executionDelegate stop_execution;

        public static RTC5Wrap.set_pause_list_condDelegate set_pause_list_cond;

        public static RTC5Wrap.set_pause_list_not_condDelegate set_pause_list_not_cond;

        public static RTC5Wrap.auto_changeDelegate auto_change;

        public static RTC5Wrap.stop_listDelegate stop_list;

        public static RTC5Wrap.get_wait_statusDelegate get_wait_status;

        public static RTC5Wrap.read_statusDelegate read_status;

        public static RTC5Wrap.get_statusDelegate get_status;

        public static RTC5Wrap.n_set_extstartposDelegate n_set_extstartpos;

        public static RTC5Wrap.n_set_max_countsDelegate n_set_max_counts;

        public static RTC5Wrap.n_set_control_modeDelegate n_set_control_mode;

        public static RTC5Wrap.n_simulate_ext_stopDelegate n_simulate_ext_stop;

        public static RTC5Wrap.n_simulate_ext_start_ctrlDelegate n_simulate_ext_start_ctrl;

        public static RTC5Wrap.n_get_countsDelegate n_get_counts;

        public static RTC5Wrap.n_get_startstop_infoDelegate n_get_startstop_info;

        public static RTC5Wrap.set_extstartposDelegate set_extstartpos;

        public static RTC5Wrap.set_max_countsDelegate set_max_counts;

        public static RTC5Wrap.set_control_modeDelegate set_control_mode;

        public static RTC5Wrap.simulate_ext_stopDelegate simulate_ext_stop;

        public static RTC5Wrap.simulate_ext_start_ctrlDelegate simulate_ext_start_ctrl;

        public static RTC5Wrap.get_countsDelegate get_counts;

        public static RTC5Wrap.get_startstop_infoDelegate get_startstop_info;

        public static RTC5Wrap.n_copy_dst_srcDelegate n_copy_dst_src;

        public static RTC5Wrap.n_set_char_pointerDelegate n_set_char_pointer;

        public static RTC5Wrap.n_set_sub_pointerDelegate n_set_sub_pointer;

        public static RTC5Wrap.n_set_text_table_pointerDelegate n_set_text_table_pointer;

        public static RTC5Wrap.n_set_char_tableDelegate n_set_char_table;

        public static RTC5Wrap.n_get_char_pointerDelegate n_get_char_pointer;

        public static RTC5Wrap.n_get_sub_pointerDelegate n_get_sub_pointer;

        public static RTC5Wrap.n_get_text_table_pointerDelegate n_get_text_table_pointer;

        public static RTC5Wrap.copy_dst_srcDelegate copy_dst_src;

        public static RTC5Wrap.set_char_pointerDelegate set_char_pointer;

        public static RTC5Wrap.set_sub_pointerDelegate set_sub_pointer;

        public static RTC5Wrap.set_text_table_pointerDelegate set_text_table_pointer;

        public static RTC5Wrap.set_char_tableDelegate set_char_table;

        public static RTC5Wrap.get_char_pointerDelegate get_char_pointer;

        public static RTC5Wrap.get_sub_pointerDelegate get_sub_pointer;

        public static RTC5Wrap.get_text_table_pointerDelegate get_text_table_pointer;

        public static RTC5Wrap.n_time_updateDelegate n_time_update;

        public static RTC5Wrap.n_set_serial_stepDelegate n_set_serial_step;

        public static RTC5Wrap.n_select_serial_setDelegate n_select_serial_set;

        public static RTC5Wrap.n_set_serialDelegate n_set_serial;

        public static RTC5Wrap.n_get_serialDelegate n_get_serial;

        public static RTC5Wrap.n_get_list_serialDelegate n_get_list_serial;

        public static RTC5Wrap.time_updateDelegate time_update;

        public static RTC5Wrap.set_serial_stepDelegate set_serial_step;

        public static RTC5Wrap.select_serial_setDelegate select_serial_set;

        public static RTC5Wrap.set_serialDelegate set_serial;

        public static RTC5Wrap.get_serialDelegate get_serial;

        public static RTC5Wrap.get_list_serialDelegate get_list_serial;

        public static RTC5Wrap.n_write_io_port_maskDelegate n_write_io_port_mask;

        public static RTC5Wrap.n_write_8bit_portDelegate n_write_8bit_port;

        public static RTC5Wrap.n_read_io_portDelegate n_read_io_port;

        public static RTC5Wrap.n_read_io_port_bufferDelegate n_read_io_port_buffer;

        public static RTC5Wrap.n_get_io_statusDelegate n_get_io_status;

        public static RTC5Wrap.n_read_analog_inDelegate n_read_analog_in;

        public static RTC5Wrap.n_write_da_xDelegate n_write_da_x;

        public static RTC5Wrap.n_set_laser_off_defaultDelegate n_set_laser_off_default;

        public static RTC5Wrap.n_set_port_defaultDelegate n_set_port_default;

        public static RTC5Wrap.n_write_io_portDelegate n_write_io_port;

        public static RTC5Wrap.n_write_da_1Delegate n_write_da_1;

        public static RTC5Wrap.n_write_da_2Delegate n_write_da_2;

        public static RTC5Wrap.write_io_port_maskDelegate write_io_port_mask;

        public static RTC5Wrap.write_8bit_portDelegate write_8bit_port;

        public static RTC5Wrap.read_io_portDelegate read_io_port;

        public static RTC5Wrap.read_io_port_bufferDelegate read_io_port_buffer;

        public static RTC5Wrap.get_io_statusDelegate get_io_status;

        public static RTC5Wrap.read_analog_inDelegate read_analog_in;

        public static RTC5Wrap.write_da_xDelegate write_da_x;

        public static RTC5Wrap.set_laser_off_defaultDelegate set_laser_off_default;

        public static RTC5Wrap.set_port_defaultDelegate set_port_default;

        public static RTC5Wrap.write_io_portDelegate write_io_port;

        public static RTC5Wrap.write_da_1Delegate write_da_1;

        public static RTC5Wrap.write_da_2Delegate write_da_2;

        public static RTC5Wrap.n_disable_laserDelegate n_disable_laser;

        public static RTC5Wrap.n_enable_laserDelegate n_enable_laser;

        public static RTC5Wrap.n_laser_signal_onDelegate n_laser_signal_on;

        public static RTC5Wrap.n_laser_signal_offDelegate n_laser_signal_off;

        public static RTC5Wrap.n_set_standbyDelegate n_set_standby;

        public static RTC5Wrap.n_set_laser_pulses_ctrlDelegate n_set_laser_pulses_ctrl;

        public static RTC5Wrap.n_set_firstpulse_killerDelegate n_set_firstpulse_killer;

        public static RTC5Wrap.n_set_qswitch_delayDelegate n_set_qswitch_delay;

        public static RTC5Wrap.n_set_laser_modeDelegate n_set_laser_mode;

        public static RTC5Wrap.n_set_laser_controlDelegate n_set_laser_control;

        public static RTC5Wrap.n_set_laser_pin_outDelegate n_set_laser_pin_out;

        public static RTC5Wrap.n_get_laser_pin_inDelegate n_get_laser_pin_in;

        public static RTC5Wrap.n_set_softstart_levelDelegate n_set_softstart_level;

        public static RTC5Wrap.n_set_softstart_modeDelegate n_set_softstart_mode;

        public static RTC5Wrap.n_set_auto_laser_controlDelegate n_set_auto_laser_control;

        public static RTC5Wrap.n_set_auto_laser_paramsDelegate n_set_auto_laser_params;

        public static RTC5Wrap.n_load_auto_laser_controlDelegate n_load_auto_laser_control;

        public static RTC5Wrap.n_load_position_controlDelegate n_load_position_control;

        public static RTC5Wrap.n_set_default_pixelDelegate n_set_default_pixel;

        public static RTC5Wrap.n_get_standbyDelegate n_get_standby;

        public static RTC5Wrap.n_set_pulse_pickingDelegate n_set_pulse_picking;

        public static RTC5Wrap.n_set_pulse_picking_lengthDelegate n_set_pulse_picking_length;

        public static RTC5Wrap.n_config_laser_signalsDelegate n_config_laser_signals;

        public static RTC5Wrap.disable_laserDelegate disable_laser;

        public static RTC5Wrap.enable_laserDelegate enable_laser;

        public static RTC5Wrap.laser_signal_onDelegate laser_signal_on;

        public static RTC5Wrap.laser_signal_offDelegate laser_signal_off;

        public static RTC5Wrap.set_standbyDelegate set_standby;

        public static RTC5Wrap.set_laser_pulses_ctrlDelegate set_laser_pulses_ctrl;

        public static RTC5Wrap.set_firstpulse_killerDelegate set_firstpulse_killer;

        public static RTC5Wrap.set_qswitch_delayDelegate set_qswitch_delay;

        public static RTC5Wrap.set_laser_modeDelegate set_laser_mode;

        public static RTC5Wrap.set_laser_controlDelegate set_laser_control;

        public static RTC5Wrap.set_laser_pin_outDelegate set_laser_pin_out;

        public static RTC5Wrap.get_laser_pin_inDelegate get_laser_pin_in;

        public static RTC5Wrap.set_softstart_levelDelegate set_softstart_level;

        public static RTC5Wrap.set_softstart_modeDelegate set_softstart_mode;

        public static RTC5Wrap.set_auto_laser_controlDelegate set_auto_laser_control;

        public static RTC5Wrap.set_auto_laser_paramsDelegate set_auto_laser_params;

        public static RTC5Wrap.load_auto_laser_controlDelegate load_auto_laser_control;

        public static RTC5Wrap.load_position_controlDelegate load_position_control;

        public static RTC5Wrap.set_default_pixelDelegate set_default_pixel;

        public static RTC5Wrap.get_standbyDelegate get_standby;

        public static RTC5Wrap.set_pulse_pickingDelegate set_pulse_picking;

        public static RTC5Wrap.set_pulse_picking_lengthDelegate set_pulse_picking_length;

        public static RTC5Wrap.config_laser_signalsDelegate config_laser_signals;

        public static RTC5Wrap.n_set_ext_start_delayDelegate n_set_ext_start_delay;

        public static RTC5Wrap.n_set_rot_centerDelegate n_set_rot_center;

        public static RTC5Wrap.n_simulate_encoderDelegate n_simulate_encoder;

        public static RTC5Wrap.n_get_marking_infoDelegate n_get_marking_info;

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

        public static RTC5Wrap.n_load_fly_2d_tableDelegate n_load_fly_2d_table;

        public static RTC5Wrap.n_init_fly_2dDelegate n_init_fly_2d;

        public static RTC5Wrap.n_get_fly_2d_offsetDelegate n_get_fly_2d_offset;

        public static RTC5Wrap.n_get_encoderDelegate n_get_encoder;

        public static RTC5Wrap.n_read_encoderDelegate n_read_encoder;

        public static RTC5Wrap.n_get_mcbspDelegate n_get_mcbsp;

        public static RTC5Wrap.n_read_mcbspDelegate n_read_mcbsp;

        public static RTC5Wrap.n_read_multi_mcbspDelegate n_read_multi_mcbsp;

        public static RTC5Wrap.n_clear_fly_overflow_ctrlDelegate n_clear_fly_overflow_ctrl;

        public static RTC5Wrap.set_ext_start_delayDelegate set_ext_start_delay;

        public static RTC5Wrap.set_rot_centerDelegate set_rot_center;

        public static RTC5Wrap.simulate_encoderDelegate simulate_encoder;

        public static RTC5Wrap.get_marking_infoDelegate get_marking_info;

        public static RTC5Wrap.set_encoder_speed_ctrlDelegate set_encoder_speed_ctrl;

        public static RTC5Wrap.set_mcbsp_xDelegate set_mcbsp_x;

        public static RTC5Wrap.set_mcbsp_yDelegate set_mcbsp_y;

        public static RTC5Wrap.set_mcbsp_rotDelegate set_mcbsp_rot;

        public static RTC5Wrap.set_mcbsp_matrixDelegate set_mcbsp_matrix;

        public static RTC5Wrap.set_mcbsp_global_xDelegate set_mcbsp_global_x;

        public static RTC5Wrap.set_mcbsp_global_yDelegate set_mcbsp_global_y;

        public static RTC5Wrap.set_mcbsp_global_rotDelegate set_mcbsp_global_rot;

        public static RTC5Wrap.set_mcbsp_global_matrixDelegate set_mcbsp_global_matrix;

        public static RTC5Wrap.set_mcbsp_inDelegate set_mcbsp_in;

        public static RTC5Wrap.set_multi_mcbsp_inDelegate set_multi_mcbsp_in;

        public static RTC5Wrap.set_fly_tracking_errorDelegate set_fly_tracking_error;

        public static RTC5Wrap.load_fly_2d_tableDelegate load_fly_2d_table;

        public static RTC5Wrap.init_fly_2dDelegate init_fly_2d;

        public static RTC5Wrap.get_fly_2d_offsetDelegate get_fly_2d_offset;

        public static RTC5Wrap.get_encoderDelegate get_encoder;

        public static RTC5Wrap.read_encoderDelegate read_encoder;

        public static RTC5Wrap.get_mcbspDelegate get_mcbsp;

        public static RTC5Wrap.read_mcbspDelegate read_mcbsp;

        public static RTC5Wrap.read_multi_mcbspDelegate read_multi_mcbsp;

        public static RTC5Wrap.clear_fly_overflow_ctrlDelegate clear_fly_overflow_ctrl;

        public static RTC5Wrap.n_get_timeDelegate n_get_time;

        public static RTC5Wrap.n_get_lap_timeDelegate n_get_lap_time;

        public static RTC5Wrap.n_measurement_statusDelegate n_measurement_status;

        public static RTC5Wrap.n_get_waveformDelegate n_get_waveform;

        public static RTC5Wrap.n_bounce_suppDelegate n_bounce_supp;

        public static RTC5Wrap.n_home_position_xyzDelegate n_home_position_xyz;

        public static RTC5Wrap.n_home_positionDelegate n_home_position;

        public static RTC5Wrap.n_rs232_configDelegate n_rs232_config;

        public static RTC5Wrap.n_rs232_write_dataDelegate n_rs232_write_data;

        public static RTC5Wrap.n_rs232_write_textDelegate n_rs232_write_text;

        public static RTC5Wrap.n_rs232_read_dataDelegate n_rs232_read_data;

        public static RTC5Wrap.n_set_mcbsp_freqDelegate n_set_mcbsp_freq;

        public static RTC5Wrap.n_mcbsp_initDelegate n_mcbsp_init;

        public static RTC5Wrap.n_mcbsp_init_spiDelegate n_mcbsp_init_spi;

        public static RTC5Wrap.n_get_overrunDelegate n_get_overrun;

        public static RTC5Wrap.n_get_master_slaveDelegate n_get_master_slave;

        public static RTC5Wrap.n_get_transformDelegate n_get_transform;

        public static RTC5Wrap.n_stop_triggerDelegate n_stop_trigger;

        public static RTC5Wrap.n_move_toDelegate n_move_to;

        public static RTC5Wrap.n_set_enduring_wobbelDelegate n_set_enduring_wobbel;

        public static RTC5Wrap.n_set_enduring_wobbel_2Delegate n_set_enduring_wobbel_2;

        public static RTC5Wrap.n_set_free_variableDelegate n_set_free_variable;

        public static RTC5Wrap.n_get_free_variableDelegate n_get_free_variable;

        public static RTC5Wrap.n_set_mcbsp_out_ptrDelegate n_set_mcbsp_out_ptr;

        public static RTC5Wrap.n_periodic_toggleDelegate n_periodic_toggle;

        public static RTC5Wrap.n_load_wobbel_powerDelegate n_load_wobbel_power;

        public static RTC5Wrap.get_timeDelegate get_time;

        public static RTC5Wrap.get_lap_timeDelegate get_lap_time;

        public static RTC5Wrap.measurement_statusDelegate measurement_status;

        public static RTC5Wrap.get_waveformDelegate get_waveform;

        public static RTC5Wrap.bounce_suppDelegate bounce_supp;

        public static RTC5Wrap.home_position_xyzDelegate home_position_xyz;

        public static RTC5Wrap.home_positionDelegate home_position;

        public static RTC5Wrap.rs232_configDelegate rs232_config;

        public static RTC5Wrap.rs232_write_dataDelegate rs232_write_data;

        public static RTC5Wrap.rs232_write_textDelegate rs232_write_text;

        public static RTC5Wrap.rs232_read_dataDelegate rs232_read_data;

        public static RTC5Wrap.set_mcbsp_freqDelegate set_mcbsp_freq;

        public static RTC5Wrap.mcbsp_initDelegate mcbsp_init;

        public static RTC5Wrap.mcbsp_init_spiDelegate mcbsp_init_spi;

        public static RTC5Wrap.get_overrunDelegate get_overrun;

        public static RTC5Wrap.get_master_slaveDelegate get_master_slave;

        public static RTC5Wrap.get_transformDelegate get_transform;

        public static RTC5Wrap.stop_triggerDelegate stop_trigger;

        public static RTC5Wrap.move_toDelegate move_to;

        public static RTC5Wrap.set_enduring_wobbelDelegate set_enduring_wobbel;

        public static RTC5Wrap.set_enduring_wobbel_2Delegate set_enduring_wobbel_2;

        public static RTC5Wrap.set_free_variableDelegate set_free_variable;

        public static RTC5Wrap.get_free_variableDelegate get_free_variable;

        public static RTC5Wrap.set_mcbsp_out_ptrDelegate set_mcbsp_out_ptr;

        public static RTC5Wrap.periodic_toggleDelegate periodic_toggle;

        public static RTC5Wrap.load_wobbel_powerDelegate load_wobbel_power;

        public static RTC5Wrap.n_set_defocusDelegate n_set_defocus;

        public static RTC5Wrap.n_set_defocus_offsetDelegate n_set_defocus_offset;

        public static RTC5Wrap.n_goto_xyzDelegate n_goto_xyz;

        public static RTC5Wrap.n_set_zoomDelegate n_set_zoom;

        public static RTC5Wrap.n_goto_xyDelegate n_goto_xy;

        public static RTC5Wrap.n_get_z_distanceDelegate n_get_z_distance;

        public static RTC5Wrap.set_defocusDelegate set_defocus;

        public static RTC5Wrap.set_defocus_offsetDelegate set_defocus_offset;

        public static RTC5Wrap.goto_xyzDelegate goto_xyz;

        public static RTC5Wrap.goto_xyDelegate goto_xy;

        public static RTC5Wrap.set_zoomDelegate set_zoom;

        public static RTC5Wrap.get_z_distanceDelegate get_z_distance;

        public static RTC5Wrap.n_set_offset_xyzDelegate n_set_offset_xyz;

        public static RTC5Wrap.n_set_offsetDelegate n_set_offset;

        public static RTC5Wrap.n_set_matrixDelegate n_set_matrix;

        public static RTC5Wrap.n_set_angleDelegate n_set_angle;

        public static RTC5Wrap.n_set_scaleDelegate n_set_scale;

        public static RTC5Wrap.n_apply_mcbspDelegate n_apply_mcbsp;

        public static RTC5Wrap.n_upload_transformDelegate n_upload_transform;

        public static RTC5Wrap.set_offset_xyzDelegate set_offset_xyz;

        public static RTC5Wrap.set_offsetDelegate set_offset;

        public static RTC5Wrap.set_matrixDelegate set_matrix;

        public static RTC5Wrap.set_angleDelegate set_angle;

        public static RTC5Wrap.set_scaleDelegate set_scale;

        public static RTC5Wrap.apply_mcbspDelegate apply_mcbsp;

        public static RTC5Wrap.upload_transformDelegate upload_transform;

        public static RTC5Wrap.transformDelegate transform;

        public static RTC5Wrap.n_set_delay_modeDelegate n_set_delay_mode;

        public static RTC5Wrap.n_set_jump_speed_ctrlDelegate n_set_jump_speed_ctrl;

        public static RTC5Wrap.n_set_mark_speed_ctrlDelegate n_set_mark_speed_ctrl;

        public static RTC5Wrap.n_set_sky_writing_paraDelegate n_set_sky_writing_para;

        public static RTC5Wrap.n_set_sky_writing_limitDelegate n_set_sky_writing_limit;

        public static RTC5Wrap.n_set_sky_writing_modeDelegate n_set_sky_writing_mode;

        public static RTC5Wrap.n_load_varpolydelayDelegate n_load_varpolydelay;

        public static RTC5Wrap.n_set_hiDelegate n_set_hi;

        public static RTC5Wrap.n_get_hi_posDelegate n_get_hi_pos;

        public static RTC5Wrap.n_auto_calDelegate n_auto_cal;

        public static RTC5Wrap.n_get_auto_calDelegate n_get_auto_cal;

        public static RTC5Wrap.n_write_hi_posDelegate n_write_hi_pos;

        public static RTC5Wrap.n_set_sky_writingDelegate n_set_sky_writing;

        public static RTC5Wrap.n_get_hi_dataDelegate n_get_hi_data;

        public static RTC5Wrap.set_delay_modeDelegate set_delay_mode;

        public static RTC5Wrap.set_jump_speed_ctrlDelegate set_jump_speed_ctrl;

        public static RTC5Wrap.set_mark_speed_ctrlDelegate set_mark_speed_ctrl;

        public static RTC5Wrap.set_sky_writing_paraDelegate set_sky_writing_para;

        public static RTC5Wrap.set_sky_writing_limitDelegate set_sky_writing_limit;

        public static RTC5Wrap.set_sky_writing_modeDelegate set_sky_writing_mode;

        public static RTC5Wrap.load_varpolydelayDelegate load_varpolydelay;

        public static RTC5Wrap.set_hiDelegate set_hi;

        public static RTC5Wrap.get_hi_posDelegate get_hi_pos;

        public static RTC5Wrap.auto_calDelegate auto_cal;

        public static RTC5Wrap.get_auto_calDelegate get_auto_cal;

        public static RTC5Wrap.write_hi_posDelegate write_hi_pos;

        public static RTC5Wrap.set_sky_writingDelegate set_sky_writing;

        public static RTC5Wrap.get_hi_dataDelegate get_hi_data;

        public static RTC5Wrap.n_send_user_dataDelegate n_send_user_data;

        public static RTC5Wrap.n_read_user_dataDelegate n_read_user_data;

        public static RTC5Wrap.n_control_commandDelegate n_control_command;

        public static RTC5Wrap.n_get_valueDelegate n_get_value;

        public static RTC5Wrap.n_get_valuesDelegate n_get_values;

        public static RTC5Wrap.n_get_galvo_controlsDelegate n_get_galvo_controls;

        public static RTC5Wrap.n_get_head_statusDelegate n_get_head_status;

        public static RTC5Wrap.n_set_jump_modeDelegate n_set_jump_mode;

        public static RTC5Wrap.n_load_jump_table_offsetDelegate n_load_jump_table_offset;

        public static RTC5Wrap.n_get_jump_tableDelegate n_get_jump_table;

        public static RTC5Wrap.n_set_jump_tableDelegate n_set_jump_table;

        public static RTC5Wrap.n_load_jump_tableDelegate n_load_jump_table;

        public static RTC5Wrap.send_user_dataDelegate send_user_data;

        public static RTC5Wrap.read_user_dataDelegate read_user_data;

        public static RTC5Wrap.control_commandDelegate control_command;

        public static RTC5Wrap.get_valueDelegate get_value;

        public static RTC5Wrap.get_valuesDelegate get_values;

        public static RTC5Wrap.get_galvo_controlsDelegate get_galvo_controls;

        public static RTC5Wrap.get_head_statusDelegate get_head_status;

        public static RTC5Wrap.set_jump_modeDelegate set_jump_mode;

        public static RTC5Wrap.load_jump_table_offsetDelegate load_jump_table_offset;

        public static RTC5Wrap.get_jump_tableDelegate get_jump_table;

        public static RTC5Wrap.set_jump_tableDelegate set_jump_table;

        public static RTC5Wrap.load_jump_tableDelegate load_jump_table;

        public static RTC5Wrap.n_stepper_initDelegate n_stepper_init;

        public static RTC5Wrap.n_stepper_enableDelegate n_stepper_enable;

        public static RTC5Wrap.n_stepper_disable_switchDelegate n_stepper_disable_switch;

        public static RTC5Wrap.n_stepper_controlDelegate n_stepper_control;

        public static RTC5Wrap.n_stepper_abs_noDelegate n_stepper_abs_no;

        public static RTC5Wrap.n_stepper_rel_noDelegate n_stepper_rel_no;

        public static RTC5Wrap.n_stepper_absDelegate n_stepper_abs;

        public static RTC5Wrap.n_stepper_relDelegate n_stepper_rel;

        public static RTC5Wrap.n_get_stepper_statusDelegate n_get_stepper_status;

        public static RTC5Wrap.stepper_initDelegate stepper_init;

        public static RTC5Wrap.stepper_enableDelegate stepper_enable;

        public static RTC5Wrap.stepper_disable_switchDelegate stepper_disable_switch;

        public static RTC5Wrap.stepper_controlDelegate stepper_control;

        public static RTC5Wrap.stepper_abs_noDelegate stepper_abs_no;

        public static RTC5Wrap.stepper_rel_noDelegate stepper_rel_no;

        public static RTC5Wrap.stepper_absDelegate stepper_abs;

        public static RTC5Wrap.stepper_relDelegate stepper_rel;

        public static RTC5Wrap.get_stepper_statusDelegate get_stepper_status;

        public static RTC5Wrap.n_select_cor_table_listDelegate n_select_cor_table_list;

        public static RTC5Wrap.select_cor_table_listDelegate select_cor_table_list;

        public static RTC5Wrap.n_list_nopDelegate n_list_nop;

        public static RTC5Wrap.n_list_continueDelegate n_list_continue;

        public static RTC5Wrap.n_list_nextDelegate n_list_next;

        public static RTC5Wrap.n_long_delayDelegate n_long_delay;

        public static RTC5Wrap.n_set_end_of_listDelegate n_set_end_of_list;

        public static RTC5Wrap.n_set_waitDelegate n_set_wait;

        public static RTC5Wrap.n_list_jump_posDelegate n_list_jump_pos;

        public static RTC5Wrap.n_list_jump_relDelegate n_list_jump_rel;

        public static RTC5Wrap.n_list_repeatDelegate n_list_repeat;

        public static RTC5Wrap.n_list_untilDelegate n_list_until;

        public static RTC5Wrap.n_range_checkingDelegate n_range_checking;

        public static RTC5Wrap.n_set_list_jumpDelegate n_set_list_jump;

        public static RTC5Wrap.list_nopDelegate list_nop;

        public static RTC5Wrap.list_continueDelegate list_continue;

        public static RTC5Wrap.list_nextDelegate list_next;

        public static RTC5Wrap.long_delayDelegate long_delay;

        public static RTC5Wrap.set_end_of_listDelegate set_end_of_list;

        public static RTC5Wrap.set_waitDelegate set_wait;

        public static RTC5Wrap.list_jump_posDelegate list_jump_pos;

        public static RTC5Wrap.list_jump_relDelegate list_jump_rel;

        public static RTC5Wrap.list_repeatDelegate list_repeat;

        public static RTC5Wrap.list_untilDelegate list_until;

        public static RTC5Wrap.range_checkingDelegate range_checking;

        public static RTC5Wrap.set_list_jumpDelegate set_list_jump;

        public static RTC5Wrap.n_set_extstartpos_listDelegate n_set_extstartpos_list;

        public static RTC5Wrap.n_set_control_mode_listDelegate n_set_control_mode_list;

        public static RTC5Wrap.n_simulate_ext_startDelegate n_simulate_ext_start;

        public static RTC5Wrap.set_extstartpos_listDelegate set_extstartpos_list;

        public static RTC5Wrap.set_control_mode_listDelegate set_control_mode_list;

        public static RTC5Wrap.simulate_ext_startDelegate simulate_ext_start;

        public static RTC5Wrap.n_list_returnDelegate n_list_return;

        public static RTC5Wrap.n_list_call_repeatDelegate n_list_call_repeat;

        public static RTC5Wrap.n_list_call_abs_repeatDelegate n_list_call_abs_repeat;

        public static RTC5Wrap.n_list_callDelegate n_list_call;

        public static RTC5Wrap.n_list_call_absDelegate n_list_call_abs;

        public static RTC5Wrap.n_sub_call_repeatDelegate n_sub_call_repeat;

        public static RTC5Wrap.n_sub_call_abs_repeatDelegate n_sub_call_abs_repeat;

        public static RTC5Wrap.n_sub_callDelegate n_sub_call;

        public static RTC5Wrap.n_sub_call_absDelegate n_sub_call_abs;

        public static RTC5Wrap.list_returnDelegate list_return;

        public static RTC5Wrap.list_call_repeatDelegate list_call_repeat;

        public static RTC5Wrap.list_call_abs_repeatDelegate list_call_abs_repeat;

        public static RTC5Wrap.list_callDelegate list_call;

        public static RTC5Wrap.list_call_absDelegate list_call_abs;

        public static RTC5Wrap.sub_call_repeatDelegate sub_call_repeat;

        public static RTC5Wrap.sub_call_abs_repeatDelegate sub_call_abs_repeat;

        public static RTC5Wrap.sub_callDelegate sub_call;

        public static RTC5Wrap.sub_call_absDelegate sub_call_abs;

        public static RTC5Wrap.n_list_call_condDelegate n_list_call_cond;

        public static RTC5Wrap.n_list_call_abs_condDelegate n_list_call_abs_cond;

        public static RTC5Wrap.n_sub_call_condDelegate n_sub_call_cond;

        public static RTC5Wrap.n_sub_call_abs_condDelegate n_sub_call_abs_cond;

        public static RTC5Wrap.n_list_jump_pos_condDelegate n_list_jump_pos_cond;

        public static RTC5Wrap.n_list_jump_rel_condDelegate n_list_jump_rel_cond;

        public static RTC5Wrap.n_if_condDelegate n_if_cond;

        public static RTC5Wrap.n_if_not_condDelegate n_if_not_cond;

        public static RTC5Wrap.n_if_pin_condDelegate n_if_pin_cond;

        public static RTC5Wrap.n_if_not_pin_condDelegate n_if_not_pin_cond;

        public static RTC5Wrap.n_switch_ioportDelegate n_switch_ioport;

        public static RTC5Wrap.n_list_jump_condDelegate n_list_jump_cond;

        public static RTC5Wrap.list_call_condDelegate list_call_cond;

        public static RTC5Wrap.list_call_abs_condDelegate list_call_abs_cond;

        public static RTC5Wrap.sub_call_condDelegate sub_call_cond;

        public static RTC5Wrap.sub_call_abs_condDelegate sub_call_abs_cond;

        public static RTC5Wrap.list_jump_pos_condDelegate list_jump_pos_cond;

        public static RTC5Wrap.list_jump_rel_condDelegate list_jump_rel_cond;

        public static RTC5Wrap.if_condDelegate if_cond;

        public static RTC5Wrap.if_not_condDelegate if_not_cond;

        public static RTC5Wrap.if_pin_condDelegate if_pin_cond;

        public static RTC5Wrap.if_not_pin_condDelegate if_not_pin_cond;

        public static RTC5Wrap.switch_ioportDelegate switch_ioport;

        public static RTC5Wrap.list_jump_condDelegate list_jump_cond;

        public static RTC5Wrap.n_select_char_setDelegate n_select_char_set;

        public static RTC5Wrap.n_mark_textDelegate n_mark_text;

        public static RTC5Wrap.n_mark_text_absDelegate n_mark_text_abs;

        public static RTC5Wrap.n_mark_charDelegate n_mark_char;

        public static RTC5Wrap.n_mark_char_absDelegate n_mark_char_abs;

        public static RTC5Wrap.select_char_setDelegate select_char_set;

        public static RTC5Wrap.mark_textDelegate mark_text;

        public static RTC5Wrap.mark_text_absDelegate mark_text_abs;

        public static RTC5Wrap.mark_charDelegate mark_char;

        public static RTC5Wrap.mark_char_absDelegate mark_char_abs;

        public static RTC5Wrap.n_mark_serialDelegate n_mark_serial;

        public static RTC5Wrap.n_mark_serial_absDelegate n_mark_serial_abs;

        public static RTC5Wrap.n_mark_dateDelegate n_mark_date;

        public static RTC5Wrap.n_mark_date_absDelegate n_mark_date_abs;

        public static RTC5Wrap.n_mark_timeDelegate n_mark_time;

        public static RTC5Wrap.n_mark_time_absDelegate n_mark_time_abs;

        public static RTC5Wrap.n_select_serial_set_listDelegate n_select_serial_set_list;

        public static RTC5Wrap.n_set_serial_step_listDelegate n_set_serial_step_list;

        public static RTC5Wrap.n_time_fix_f_offDelegate n_time_fix_f_off;

        public static RTC5Wrap.n_time_fix_fDelegate n_time_fix_f;

        public static RTC5Wrap.n_time_fixDelegate n_time_fix;

        public static RTC5Wrap.mark_serialDelegate mark_serial;

        public static RTC5Wrap.mark_serial_absDelegate mark_serial_abs;

        public static RTC5Wrap.mark_dateDelegate mark_date;

        public static RTC5Wrap.mark_date_absDelegate mark_date_abs;

        public static RTC5Wrap.mark_timeDelegate mark_time;

        public static RTC5Wrap.mark_time_absDelegate mark_time_abs;

        public static RTC5Wrap.time_fix_f_offDelegate time_fix_f_off;

        public static RTC5Wrap.select_serial_set_listDelegate select_serial_set_list;

        public static RTC5Wrap.set_serial_step_listDelegate set_serial_step_list;

        public static RTC5Wrap.time_fix_fDelegate time_fix_f;

        public static RTC5Wrap.time_fixDelegate time_fix;

        public static RTC5Wrap.n_clear_io_cond_listDelegate n_clear_io_cond_list;

        public static RTC5Wrap.n_set_io_cond_listDelegate n_set_io_cond_list;

        public static RTC5Wrap.n_write_io_port_mask_listDelegate n_write_io_port_mask_list;

        public static RTC5Wrap.n_write_8bit_port_listDelegate n_write_8bit_port_list;

        public static RTC5Wrap.n_read_io_port_listDelegate n_read_io_port_list;

        public static RTC5Wrap.n_write_da_x_listDelegate n_write_da_x_list;

        public static RTC5Wrap.n_write_io_port_listDelegate n_write_io_port_list;

        public static RTC5Wrap.n_write_da_1_listDelegate n_write_da_1_list;

        public static RTC5Wrap.n_write_da_2_listDelegate n_write_da_2_list;

        public static RTC5Wrap.clear_io_cond_listDelegate clear_io_cond_list;

        public static RTC5Wrap.set_io_cond_listDelegate set_io_cond_list;

        public static RTC5Wrap.write_io_port_mask_listDelegate write_io_port_mask_list;

        public static RTC5Wrap.write_8bit_port_listDelegate write_8bit_port_list;

        public static RTC5Wrap.read_io_port_listDelegate read_io_port_list;

        public static RTC5Wrap.write_da_x_listDelegate write_da_x_list;

        public static RTC5Wrap.write_io_port_listDelegate write_io_port_list;

        public static RTC5Wrap.write_da_1_listDelegate write_da_1_list;

        public static RTC5Wrap.write_da_2_listDelegate write_da_2_list;

        public static RTC5Wrap.n_laser_signal_on_listDelegate n_laser_signal_on_list;

        public static RTC5Wrap.n_laser_signal_off_listDelegate n_laser_signal_off_list;

        public static RTC5Wrap.n_para_laser_on_pulses_listDelegate n_para_laser_on_pulses_list;

        public static RTC5Wrap.n_laser_on_pulses_listDelegate n_laser_on_pulses_list;

        public static RTC5Wrap.n_laser_on_listDelegate n_laser_on_list;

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

        public static RTC5Wrap.n_config_laser_signals_listDelegate n_config_laser_signals_list;

        public static RTC5Wrap.n_set_laser_timingDelegate n_set_laser_timing;

        public static RTC5Wrap.laser_signal_on_listDelegate laser_signal_on_list;

        public static RTC5Wrap.laser_signal_off_listDelegate laser_signal_off_list;

        public static RTC5Wrap.para_laser_on_pulses_listDelegate para_laser_on_pulses_list;

        public static RTC5Wrap.laser_on_pulses_listDelegate laser_on_pulses_list;

        public static RTC5Wrap.laser_on_listDelegate laser_on_list;

        public static RTC5Wrap.set_laser_delaysDelegate set_laser_delays;

        public static RTC5Wrap.set_standby_listDelegate set_standby_list;

        public static RTC5Wrap.set_laser_pulsesDelegate set_laser_pulses;

        public static RTC5Wrap.set_firstpulse_killer_listDelegate set_firstpulse_killer_list;

        public static RTC5Wrap.set_qswitch_delay_listDelegate set_qswitch_delay_list;

        public static RTC5Wrap.set_laser_pin_out_listDelegate set_laser_pin_out_list;

        public static RTC5Wrap.set_vector_controlDelegate set_vector_control;

        public static RTC5Wrap.set_default_pixel_listDelegate set_default_pixel_list;

        public static RTC5Wrap.set_port_default_listDelegate set_port_default_list;

        public static RTC5Wrap.set_auto_laser_params_listDelegate set_auto_laser_params_list;

        public static RTC5Wrap.set_pulse_picking_listDelegate set_pulse_picking_list;

        public static RTC5Wrap.set_softstart_level_listDelegate set_softstart_level_list;

        public static RTC5Wrap.set_softstart_mode_listDelegate set_softstart_mode_list;

        public static RTC5Wrap.config_laser_signals_listDelegate config_laser_signals_list;

        public static RTC5Wrap.set_laser_timingDelegate set_laser_timing;

        public static RTC5Wrap.n_fly_return_zDelegate n_fly_return_z;

        public static RTC5Wrap.n_fly_returnDelegate n_fly_return;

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

        public static RTC5Wrap.n_if_fly_x_overflowDelegate n_if_fly_x_overflow;

        public static RTC5Wrap.n_if_fly_y_overflowDelegate n_if_fly_y_overflow;

        public static RTC5Wrap.n_if_fly_z_overflowDelegate n_if_fly_z_overflow;

        public static RTC5Wrap.n_if_not_fly_x_overflowDelegate n_if_not_fly_x_overflow;

        public static RTC5Wrap.n_if_not_fly_y_overflowDelegate n_if_not_fly_y_overflow;

        public static RTC5Wrap.n_if_not_fly_z_overflowDelegate n_if_not_fly_z_overflow;

        public static RTC5Wrap.n_clear_fly_overflowDelegate n_clear_fly_overflow;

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

        public static RTC5Wrap.n_wait_for_encoder_modeDelegate n_wait_for_encoder_mode;

        public static RTC5Wrap.n_wait_for_mcbspDelegate n_wait_for_mcbsp;

        public static RTC5Wrap.n_set_encoder_speedDelegate n_set_encoder_speed;

        public static RTC5Wrap.n_get_mcbsp_listDelegate n_get_mcbsp_list;

        public static RTC5Wrap.n_store_encoderDelegate n_store_encoder;

        public static RTC5Wrap.n_wait_for_encoder_in_rangeDelegate n_wait_for_encoder_in_range;

        public static RTC5Wrap.n_activate_fly_xyDelegate n_activate_fly_xy;

        public static RTC5Wrap.n_activate_fly_2dDelegate n_activate_fly_2d;

        public static RTC5Wrap.n_activate_fly_xy_encoderDelegate n_activate_fly_xy_encoder;

        public static RTC5Wrap.n_activate_fly_2d_encoderDelegate n_activate_fly_2d_encoder;

        public static RTC5Wrap.n_if_not_activatedDelegate n_if_not_activated;

        public static RTC5Wrap.n_park_positionDelegate n_park_position;

        public static RTC5Wrap.n_park_returnDelegate n_park_return;

        public static RTC5Wrap.n_wait_for_encoderDelegate n_wait_for_encoder;

        public static RTC5Wrap.fly_return_zDelegate fly_return_z;

        public static RTC5Wrap.fly_returnDelegate fly_return;

        public static RTC5Wrap.set_rot_center_listDelegate set_rot_center_list;

        public static RTC5Wrap.set_ext_start_delay_listDelegate set_ext_start_delay_list;

        public static RTC5Wrap.set_fly_xDelegate set_fly_x;

        public static RTC5Wrap.set_fly_yDelegate set_fly_y;

        public static RTC5Wrap.set_fly_zDelegate set_fly_z;

        public static RTC5Wrap.set_fly_rotDelegate set_fly_rot;

        public static RTC5Wrap.set_fly_2dDelegate set_fly_2d;

        public static RTC5Wrap.set_fly_x_posDelegate set_fly_x_pos;

        public static RTC5Wrap.set_fly_y_posDelegate set_fly_y_pos;

        public static RTC5Wrap.set_fly_rot_posDelegate set_fly_rot_pos;

        public static RTC5Wrap.set_fly_limitsDelegate set_fly_limits;

        public static RTC5Wrap.set_fly_limits_zDelegate set_fly_limits_z;

        public static RTC5Wrap.if_fly_x_overflowDelegate if_fly_x_overflow;

        public static RTC5Wrap.if_fly_y_overflowDelegate if_fly_y_overflow;

        public static RTC5Wrap.if_fly_z_overflowDelegate if_fly_z_overflow;

        public static RTC5Wrap.if_not_fly_x_overflowDelegate if_not_fly_x_overflow;

        public static RTC5Wrap.if_not_fly_y_overflowDelegate if_not_fly_y_overflow;

        public static RTC5Wrap.if_not_fly_z_overflowDelegate if_not_fly_z_overflow;

        public static RTC5Wrap.clear_fly_overflowDelegate clear_fly_overflow;

        public static RTC5Wrap.set_mcbsp_x_listDelegate set_mcbsp_x_list;

        public static RTC5Wrap.set_mcbsp_y_listDelegate set_mcbsp_y_list;

        public static RTC5Wrap.set_mcbsp_rot_listDelegate set_mcbsp_rot_list;

        public static RTC5Wrap.set_mcbsp_matrix_listDelegate set_mcbsp_matrix_list;

        public static RTC5Wrap.set_mcbsp_global_x_listDelegate set_mcbsp_global_x_list;

        public static RTC5Wrap.set_mcbsp_global_y_listDelegate set_mcbsp_global_y_list;

        public static RTC5Wrap.set_mcbsp_global_rot_listDelegate set_mcbsp_global_rot_list;

        public static RTC5Wrap.set_mcbsp_global_matrix_listDelegate set_mcbsp_global_matrix_list;

        public static RTC5Wrap.set_mcbsp_in_listDelegate set_mcbsp_in_list;

        public static RTC5Wrap.set_multi_mcbsp_in_listDelegate set_multi_mcbsp_in_list;

        public static RTC5Wrap.wait_for_encoder_modeDelegate wait_for_encoder_mode;

        public static RTC5Wrap.wait_for_mcbspDelegate wait_for_mcbsp;

        public static RTC5Wrap.set_encoder_speedDelegate set_encoder_speed;

        public static RTC5Wrap.get_mcbsp_listDelegate get_mcbsp_list;

        public static RTC5Wrap.store_encoderDelegate store_encoder;

        public static RTC5Wrap.wait_for_encoder_in_rangeDelegate wait_for_encoder_in_range;

        public static RTC5Wrap.activate_fly_xyDelegate activate_fly_xy;

        public static RTC5Wrap.activate_fly_2dDelegate activate_fly_2d;

        public static RTC5Wrap.activate_fly_xy_encoderDelegate activate_fly_xy_encoder;

        public static RTC5Wrap.activate_fly_2d_encoderDelegate activate_fly_2d_encoder;

        public static RTC5Wrap.if_not_activatedDelegate if_not_activated;

        public static RTC5Wrap.park_positionDelegate park_position;

        public static RTC5Wrap.park_returnDelegate park_return;

        public static RTC5Wrap.wait_for_encoderDelegate wait_for_encoder;

        public static RTC5Wrap.n_save_and_restart_timerDelegate n_save_and_restart_timer;

        public static RTC5Wrap.n_set_wobbelDelegate n_set_wobbel;

        public static RTC5Wrap.n_set_wobbel_modeDelegate n_set_wobbel_mode;

        public static RTC5Wrap.n_set_wobbel_mode_phaseDelegate n_set_wobbel_mode_phase;

        public static RTC5Wrap.n_set_wobbel_directionDelegate n_set_wobbel_direction;

        public static RTC5Wrap.n_set_wobbel_controlDelegate n_set_wobbel_control;

        public static RTC5Wrap.n_set_wobbel_vectorDelegate n_set_wobbel_vector;

        public static RTC5Wrap.n_set_wobbel_offsetDelegate n_set_wobbel_offset;

        public static RTC5Wrap.n_load_wobbel_power_listDelegate n_load_wobbel_power_list;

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

        public static RTC5Wrap.n_cammingDelegate n_camming;

        public static RTC5Wrap.n_periodic_toggle_listDelegate n_periodic_toggle_list;

        public static RTC5Wrap.n_micro_vector_abs_3dDelegate n_micro_vector_abs_3d;

        public static RTC5Wrap.n_micro_vector_rel_3dDelegate n_micro_vector_rel_3d;

        public static RTC5Wrap.n_micro_vector_absDelegate n_micro_vector_abs;

        public static RTC5Wrap.n_micro_vector_relDelegate n_micro_vector_rel;

        public static RTC5Wrap.n_set_free_variable_listDelegate n_set_free_variable_list;

        public static RTC5Wrap.n_jump_abs_drill_2Delegate n_jump_abs_drill_2;

        public static RTC5Wrap.n_jump_rel_drill_2Delegate n_jump_rel_drill_2;

        public static RTC5Wrap.n_jump_abs_drillDelegate n_jump_abs_drill;

        public static RTC5Wrap.n_jump_rel_drillDelegate n_jump_rel_drill;

        public static RTC5Wrap.save_and_restart_timerDelegate save_and_restart_timer;

        public static RTC5Wrap.set_wobbelDelegate set_wobbel;

        public static RTC5Wrap.set_wobbel_modeDelegate set_wobbel_mode;

        public static RTC5Wrap.set_wobbel_mode_phaseDelegate set_wobbel_mode_phase;

        public static RTC5Wrap.set_wobbel_directionDelegate set_wobbel_direction;

        public static RTC5Wrap.set_wobbel_controlDelegate set_wobbel_control;

        public static RTC5Wrap.set_wobbel_vectorDelegate set_wobbel_vector;

        public static RTC5Wrap.set_wobbel_offsetDelegate set_wobbel_offset;

        public static RTC5Wrap.load_wobbel_power_listDelegate load_wobbel_power_list;

        public static RTC5Wrap.set_wobbel_power_angleDelegate set_wobbel_power_angle;

        public static RTC5Wrap.set_triggerDelegate set_trigger;

        public static RTC5Wrap.set_trigger4Delegate set_trigger4;

        public static RTC5Wrap.set_pixel_line_3dDelegate set_pixel_line_3d;

        public static RTC5Wrap.set_pixel_lineDelegate set_pixel_line;

        public static RTC5Wrap.stretch_pixel_lineDelegate stretch_pixel_line;

        public static RTC5Wrap.set_n_pixelDelegate set_n_pixel;

        public static RTC5Wrap.set_pixelDelegate set_pixel;

        public static RTC5Wrap.rs232_write_text_listDelegate rs232_write_text_list;

        public static RTC5Wrap.set_mcbsp_outDelegate set_mcbsp_out;

        public static RTC5Wrap.set_mcbsp_out_ptr_listDelegate set_mcbsp_out_ptr_list;

        public static RTC5Wrap.cammingDelegate camming;

        public static RTC5Wrap.periodic_toggle_listDelegate periodic_toggle_list;

        public static RTC5Wrap.micro_vector_abs_3dDelegate micro_vector_abs_3d;

        public static RTC5Wrap.micro_vector_rel_3dDelegate micro_vector_rel_3d;

        public static RTC5Wrap.micro_vector_absDelegate micro_vector_abs;

        public static RTC5Wrap.micro_vector_relDelegate micro_vector_rel;

        public static RTC5Wrap.set_free_variable_listDelegate set_free_variable_list;

        public static RTC5Wrap.jump_abs_drill_2Delegate jump_abs_drill_2;

        public static RTC5Wrap.jump_rel_drill_2Delegate jump_rel_drill_2;

        public static RTC5Wrap.jump_abs_drillDelegate jump_abs_drill;

        public static RTC5Wrap.jump_rel_drillDelegate jump_rel_drill;

        public static RTC5Wrap.n_timed_mark_abs_3dDelegate n_timed_mark_abs_3d;

        public static RTC5Wrap.n_timed_mark_rel_3dDelegate n_timed_mark_rel_3d;

        public static RTC5Wrap.n_timed_mark_absDelegate n_timed_mark_abs;

        public static RTC5Wrap.n_timed_mark_relDelegate n_timed_mark_rel;

        public static RTC5Wrap.timed_mark_abs_3dDelegate timed_mark_abs_3d;

        public static RTC5Wrap.timed_mark_rel_3dDelegate timed_mark_rel_3d;

        public static RTC5Wrap.timed_mark_absDelegate timed_mark_abs;

        public static RTC5Wrap.timed_mark_relDelegate timed_mark_rel;

        public static RTC5Wrap.n_mark_abs_3dDelegate n_mark_abs_3d;

        public static RTC5Wrap.n_mark_rel_3dDelegate n_mark_rel_3d;

        public static RTC5Wrap.n_mark_absDelegate n_mark_abs;

        public static RTC5Wrap.n_mark_relDelegate n_mark_rel;

        public static RTC5Wrap.mark_abs_3dDelegate mark_abs_3d;

        public static RTC5Wrap.mark_rel_3dDelegate mark_rel_3d;

        public static RTC5Wrap.mark_absDelegate mark_abs;

        public static RTC5Wrap.mark_relDelegate mark_rel;

        public static RTC5Wrap.n_timed_jump_abs_3dDelegate n_timed_jump_abs_3d;

        public static RTC5Wrap.n_timed_jump_rel_3dDelegate n_timed_jump_rel_3d;

        public static RTC5Wrap.n_timed_jump_absDelegate n_timed_jump_abs;

        public static RTC5Wrap.n_timed_jump_relDelegate n_timed_jump_rel;

        public static RTC5Wrap.timed_jump_abs_3dDelegate timed_jump_abs_3d;

        public static RTC5Wrap.timed_jump_rel_3dDelegate timed_jump_rel_3d;

        public static RTC5Wrap.timed_jump_absDelegate timed_jump_abs;

        public static RTC5Wrap.timed_jump_relDelegate timed_jump_rel;

        public static RTC5Wrap.n_jump_abs_3dDelegate n_jump_abs_3d;

        public static RTC5Wrap.n_jump_rel_3dDelegate n_jump_rel_3d;

        public static RTC5Wrap.n_jump_absDelegate n_jump_abs;

        public static RTC5Wrap.n_jump_relDelegate n_jump_rel;

        public static RTC5Wrap.jump_abs_3dDelegate jump_abs_3d;

        public static RTC5Wrap.jump_rel_3dDelegate jump_rel_3d;

        public static RTC5Wrap.jump_absDelegate jump_abs;

        public static RTC5Wrap.jump_relDelegate jump_rel;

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

        public static RTC5Wrap.timed_para_mark_abs_3dDelegate timed_para_mark_abs_3d;

        public static RTC5Wrap.timed_para_mark_rel_3dDelegate timed_para_mark_rel_3d;

        public static RTC5Wrap.timed_para_jump_abs_3dDelegate timed_para_jump_abs_3d;

        public static RTC5Wrap.timed_para_jump_rel_3dDelegate timed_para_jump_rel_3d;

        public static RTC5Wrap.timed_para_mark_absDelegate timed_para_mark_abs;

        public static RTC5Wrap.timed_para_mark_relDelegate timed_para_mark_rel;

        public static RTC5Wrap.timed_para_jump_absDelegate timed_para_jump_abs;

        public static RTC5Wrap.timed_para_jump_relDelegate timed_para_jump_rel;

        public static RTC5Wrap.n_set_defocus_listDelegate n_set_defocus_list;

        public static RTC5Wrap.n_set_defocus_offset_listDelegate n_set_defocus_offset_list;

        public static RTC5Wrap.n_set_zoom_listDelegate n_set_zoom_list;

        public static RTC5Wrap.set_defocus_listDelegate set_defocus_list;

        public static RTC5Wrap.set_defocus_offset_listDelegate set_defocus_offset_list;

        public static RTC5Wrap.set_zoom_listDelegate set_zoom_list;

        public static RTC5Wrap.n_timed_arc_absDelegate n_timed_arc_abs;

        public static RTC5Wrap.n_timed_arc_relDelegate n_timed_arc_rel;

        public static RTC5Wrap.timed_arc_absDelegate timed_arc_abs;

        public static RTC5Wrap.timed_arc_relDelegate timed_arc_rel;

        public static RTC5Wrap.n_arc_abs_3dDelegate n_arc_abs_3d;

        public static RTC5Wrap.n_arc_rel_3dDelegate n_arc_rel_3d;

        public static RTC5Wrap.n_arc_absDelegate n_arc_abs;

        public static RTC5Wrap.n_arc_relDelegate n_arc_rel;

        public static RTC5Wrap.n_set_ellipseDelegate n_set_ellipse;

        public static RTC5Wrap.n_mark_ellipse_absDelegate n_mark_ellipse_abs;

        public static RTC5Wrap.n_mark_ellipse_relDelegate n_mark_ellipse_rel;

        public static RTC5Wrap.arc_abs_3dDelegate arc_abs_3d;

        public static RTC5Wrap.arc_rel_3dDelegate arc_rel_3d;

        public static RTC5Wrap.arc_absDelegate arc_abs;

        public static RTC5Wrap.arc_relDelegate arc_rel;

        public static RTC5Wrap.set_ellipseDelegate set_ellipse;

        public static RTC5Wrap.mark_ellipse_absDelegate mark_ellipse_abs;

        public static RTC5Wrap.mark_ellipse_relDelegate mark_ellipse_rel;

        public static RTC5Wrap.n_set_offset_xyz_listDelegate n_set_offset_xyz_list;

        public static RTC5Wrap.n_set_offset_listDelegate n_set_offset_list;

        public static RTC5Wrap.n_set_matrix_listDelegate n_set_matrix_list;

        public static RTC5Wrap.n_set_angle_listDelegate n_set_angle_list;

        public static RTC5Wrap.n_set_scale_listDelegate n_set_scale_list;

        public static RTC5Wrap.n_apply_mcbsp_listDelegate n_apply_mcbsp_list;

        public static RTC5Wrap.set_offset_xyz_listDelegate set_offset_xyz_list;

        public static RTC5Wrap.set_offset_listDelegate set_offset_list;

        public static RTC5Wrap.set_matrix_listDelegate set_matrix_list;

        public static RTC5Wrap.set_angle_listDelegate set_angle_list;

        public static RTC5Wrap.set_scale_listDelegate set_scale_list;

        public static RTC5Wrap.apply_mcbsp_listDelegate apply_mcbsp_list;

        public static RTC5Wrap.n_set_mark_speedDelegate n_set_mark_speed;

        public static RTC5Wrap.n_set_jump_speedDelegate n_set_jump_speed;

        public static RTC5Wrap.n_set_sky_writing_para_listDelegate n_set_sky_writing_para_list;

        public static RTC5Wrap.n_set_sky_writing_listDelegate n_set_sky_writing_list;

        public static RTC5Wrap.n_set_sky_writing_limit_listDelegate n_set_sky_writing_limit_list;

        public static RTC5Wrap.n_set_sky_writing_mode_listDelegate n_set_sky_writing_mode_list;

        public static RTC5Wrap.n_set_scanner_delaysDelegate n_set_scanner_delays;

        public static RTC5Wrap.n_set_jump_mode_listDelegate n_set_jump_mode_list;

        public static RTC5Wrap.n_enduring_wobbelDelegate n_enduring_wobbel;

        public static RTC5Wrap.n_set_delay_mode_listDelegate n_set_delay_mode_list;

        public static RTC5Wrap.set_mark_speedDelegate set_mark_speed;

        public static RTC5Wrap.set_jump_speedDelegate set_jump_speed;

        public static RTC5Wrap.set_sky_writing_para_listDelegate set_sky_writing_para_list;

        public static RTC5Wrap.set_sky_writing_listDelegate set_sky_writing_list;

        public static RTC5Wrap.set_sky_writing_limit_listDelegate set_sky_writing_limit_list;

        public static RTC5Wrap.set_sky_writing_mode_listDelegate set_sky_writing_mode_list;

        public static RTC5Wrap.set_scanner_delaysDelegate set_scanner_delays;

        public static RTC5Wrap.set_jump_mode_listDelegate set_jump_mode_list;

        public static RTC5Wrap.enduring_wobbelDelegate enduring_wobbel;

        public static RTC5Wrap.set_delay_mode_listDelegate set_delay_mode_list;

        public static RTC5Wrap.n_stepper_enable_listDelegate n_stepper_enable_list;

        public static RTC5Wrap.n_stepper_control_listDelegate n_stepper_control_list;

        public static RTC5Wrap.n_stepper_abs_no_listDelegate n_stepper_abs_no_list;

        public static RTC5Wrap.n_stepper_rel_no_listDelegate n_stepper_rel_no_list;

        public static RTC5Wrap.n_stepper_abs_listDelegate n_stepper_abs_list;

        public static RTC5Wrap.n_stepper_rel_listDelegate n_stepper_rel_list;

        public static RTC5Wrap.n_stepper_waitDelegate n_stepper_wait;

        public static RTC5Wrap.stepper_enable_listDelegate stepper_enable_list;

        public static RTC5Wrap.stepper_control_listDelegate stepper_control_list;

        public static RTC5Wrap.stepper_abs_no_listDelegate stepper_abs_no_list;

        public static RTC5Wrap.stepper_rel_no_listDelegate stepper_rel_no_list;

        public static RTC5Wrap.stepper_abs_listDelegate stepper_abs_list;

        public static RTC5Wrap.stepper_rel_listDelegate stepper_rel_list;

        public static RTC5Wrap.stepper_waitDelegate stepper_wait;
    }
}
