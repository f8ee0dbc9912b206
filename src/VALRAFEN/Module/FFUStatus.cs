/*
 * Holds the decoded state of one FFU local unit: mode and alarm flags from a status byte, set and
 * present values scaled by 10, and a pressure value rebuilt from a high/low byte pair. The mmAq
 * encoding is the inverse of the one FFU.WritemmAqSV sends, with the value carried in hundredths.
 */
namespace VALRAFEN.Module
{
    using System;

    public class FFUStatus
    {
        public bool Remote_Control_Mode { get; private set; }
        public bool Local_Control_Mode { get; private set; }
        public bool Thermal_Relay_Alarm { get; private set; }
        public bool Open_the_door { get; private set; }
        public bool Setting_Alarm { get; private set; }
        public bool RPM_Alarm { get; private set; }
        public bool Auto_controlling_for_Over_Current { get; private set; }
        public bool Over_Current_Alarm { get; private set; }
        public bool No_Connection_LCU { get; private set; }
        public int LCU_ID { get; private set; }
        public int Data_SV { get; private set; }
        public int Data_PV { get; private set; }
        public double mmAq { get; private set; }
        public byte mmAqLSV { get; private set; }
        public byte mmAqHSV { get; private set; }

        //201608181828 : MCUL에서 ID를 Set하지 않음.. Start LCU ID가 Init 될 필요가 없다.
        public FFUStatus(int LCU_ID)
        {
            this.LCU_ID = LCU_ID;
        }
        /// <summary>
        /// Masks for ChangeStatus. Every mask except No_Connection_LCU includes 0x80, so such a
        /// flag is set only when bit 7 is set as well. No_Connection_LCU is matched by equality,
        /// not by mask.
        /// </summary>
        public enum AL_ST_Datas
        {
            Remote_Control_Mode = 0x80,
            Local_Control_Mode = 0x81,
            Thermal_Relay_Alarm = 0x82,
            Open_the_door = 0x84,
            Setting_Alarm = 0x88,
            RPM_Alarm = 0x90,
            Auto_controlling_for_Over_Current = 0xA0,
            Over_Current_Alarm = 0xC0,
            No_Connection_LCU = 0x00
        }
        /// <summary>
        /// Each flag is recomputed from the byte on every call, so no earlier value carries over.
        /// For 0x84, Remote_Control_Mode and Open_the_door are true, while Local_Control_Mode
        /// (needs 0x01) and Thermal_Relay_Alarm (needs 0x02) are false. For 0xC0, 0xC0 &amp; 0xA0 =
        /// 0x80, so Over_Current_Alarm is true but Auto_controlling_for_Over_Current is false. Only
        /// 0x00 sets No_Connection_LCU, and it leaves every other flag false.
        /// </summary>
        public void ChangeStatus(byte AL_ST)
        {
            try
            {
                if ((AL_ST & (byte)AL_ST_Datas.Remote_Control_Mode) == (byte)AL_ST_Datas.Remote_Control_Mode)
                    this.Remote_Control_Mode = true;
                else
                    this.Remote_Control_Mode = false;
                if ((AL_ST & (byte)AL_ST_Datas.Local_Control_Mode) == (byte)AL_ST_Datas.Local_Control_Mode)
                    this.Local_Control_Mode = true;
                else
                    this.Local_Control_Mode = false;
                if ((AL_ST & (byte)AL_ST_Datas.Thermal_Relay_Alarm) == (byte)AL_ST_Datas.Thermal_Relay_Alarm)
                    this.Thermal_Relay_Alarm = true;
                else
                    this.Thermal_Relay_Alarm = false;
                if ((AL_ST & (byte)AL_ST_Datas.Open_the_door) == (byte)AL_ST_Datas.Open_the_door)
                    this.Open_the_door = true;
                else
                    this.Open_the_door = false;
                if ((AL_ST & (byte)AL_ST_Datas.Setting_Alarm) == (byte)AL_ST_Datas.Setting_Alarm)
                    this.Setting_Alarm = true;
                else
                    this.Setting_Alarm = false;
                if ((AL_ST & (byte)AL_ST_Datas.RPM_Alarm) == (byte)AL_ST_Datas.RPM_Alarm)
                    this.RPM_Alarm = true;
                else
                    this.RPM_Alarm = false;
                if ((AL_ST & (byte)AL_ST_Datas.Auto_controlling_for_Over_Current) == (byte)AL_ST_Datas.Auto_controlling_for_Over_Current)
                    this.Auto_controlling_for_Over_Current = true;
                else
                    this.Auto_controlling_for_Over_Current = false;
                if ((AL_ST & (byte)AL_ST_Datas.Over_Current_Alarm) == (byte)AL_ST_Datas.Over_Current_Alarm)
                    this.Over_Current_Alarm = true;
                else
                    this.Over_Current_Alarm = false;
                if (AL_ST == (byte)AL_ST_Datas.No_Connection_LCU)
                    this.No_Connection_LCU = true;
                else
                    this.No_Connection_LCU = false;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The byte is multiplied by 10, so 25 gives 250; the stored range is 0 to 2550.
        /// </summary>
        public void SetData_SV(byte Data_SV)
        {
            this.Data_SV = Data_SV * 10;
        }
        /// <summary>
        /// Scaled the same way as Data_SV.
        /// </summary>
        public void SetData_PV(byte Data_PV)
        {
            this.Data_PV = Data_PV * 10;
        }
        public void SetmmAq(byte mmAqLSV, byte mmAqHSV)
        {
            try
            {
                this.mmAqHSV = mmAqHSV;
                this.mmAqLSV = mmAqLSV;
                // The high byte in hex without padding, followed by the low byte padded to two
                // digits, equals high * 256 + low. For example, 0x04 and 0xE2 give "4e2" = 1250,
                // stored as 12.5.
                string mmAq = mmAqHSV.ToString("x") + mmAqLSV.ToString("x2");
                this.mmAq = Convert.ToInt32(mmAq, 16) / 100.0;
            }
            catch (Exception)
            {
            }
        }
    }
}
