/*
 * Drives a USB energy meter through the OphirLMMeasurementLib COM object and gathers its readings.
 * StatusUpdate polls about every 100 ms until the equipment is disposed. While a device is open it
 * waits out a settle period after any mode change, pushes the meter into energy mode and reads
 * energy when the chamber is at the power-meter position. While closed it tries to reopen, or
 * raises a disconnect alarm. Each reading is appended to two lists that feed the average, max and
 * min properties, and raises EnergyMeasured; all meter traffic goes through WriteRead, and Device
 * == -1 marks the closed state.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using OphirLMMeasurementLib;
using System.Reflection;
using VALRAFEN.Alarm;
using System.Linq;

namespace VALRAFEN.Module
{
    public class EnergyMeterForUsb
    {
        /// <summary>
        /// Supplies the IsDisposed flag that ends the polling loop, the chamber position, the alarm
        /// manager and the beam dimensions used by ReadEnergy.
        /// </summary>
        Equipment _equipment;
        Thread t_statusUpdate;
        private bool _enable;
        private string _ErrorDescription;
        /// <summary>
        /// Set true when the EF reply contains "1" and false otherwise, so it reflects the last
        /// poll rather than the last good reading.
        /// </summary>
        private bool _flag;
        private double _energy;
        private double _energyPerUnitArea;
        private PowerMeter.MeasurementMode _currentMeasurementMode;
        private List<Double> _measurementsEnergy;
        private List<Double> _measurementsEnergyPerUnitArea;
        /// <summary>
        /// Start of the settle window: while fewer than _measurementChangedWaitTime seconds have
        /// passed since this time, polling skips reads and mode changes are refused; e.g. with a
        /// wait of 3 and a change at 10:00:00, the pass at 10:00:02 skips.
        /// </summary>
        private DateTime _measurementChangedTime;
        private double _measurementChangedWaitTime;
        public String ErrorDescription{get => _ErrorDescription;private set => _ErrorDescription = value;}
        public bool Flag{get => _flag;private set => _flag = value;}
        public PowerMeter.MeasurementMode CurrentMeasurementMode { get => _currentMeasurementMode;private set => _currentMeasurementMode = value; }         
        public Double Energy { get => _energy;private set => _energy = value; }        
        /// <summary>
        /// Returns 0 for an empty list, which cannot be told apart from a real zero average;
        /// otherwise rounds to 7 decimals by format-then-parse, so 0.123456789 becomes 0.1234568.
        /// </summary>
        public Double MeasurementAverageEnergy 
        {
            get
            {
                double result = 0;
                if (MeasurementsEnergy.Count > 0)
                {
                    result = MeasurementsEnergy.Average();
                    result = double.Parse(string.Format("{0:F7}", result));
                }
                return result;
            }
        }
        /// <summary>
        /// Same empty-list and 7-decimal rounding rules as the average, using Max.
        /// </summary>
        public Double MeasurementMaxEnergy
        {
            get
            {
                double result = 0;
                if (MeasurementsEnergy.Count > 0)
                {
                    result = MeasurementsEnergy.Max();
                    result = double.Parse(string.Format("{0:F7}", result));
                }
                return result;
            }
        }
        /// <summary>
        /// Same empty-list and 7-decimal rounding rules as the average, using Min.
        /// </summary>
        public Double MeasurementMinEnergy 
        {
            get
            {
                double result = 0;
                if (MeasurementsEnergy.Count > 0)
                {
                    result = MeasurementsEnergy.Min();
                    result = double.Parse(string.Format("{0:F7}", result));
                }
                return result;
            }
        }
        /// <summary>
        /// ReadEnergy appends one value per successful reading, and ResetMeasurementsEnergy clears
        /// this list together with the per-area list.
        /// </summary>
        public List<Double> MeasurementsEnergy { get => _measurementsEnergy; private set => _measurementsEnergy = value; }   
        /// <summary>
        /// Raised after each successful read with the rounded per-area value, not the raw energy.
        /// </summary>
        public event EnergyMeasuredEvent EnergyMeasured;

        public Double EnergyPerUnitArea { get => _energyPerUnitArea; set => _energyPerUnitArea = value; }
        /// <summary>
        /// Per-area statistics round to 4 decimals, matching the rounding applied when each value
        /// is stored.
        /// </summary>
        public Double MeasurementAverageEnergyPerUnitArea
        {
            get
            {
                double result = 0;
                if (MeasurementsEnergyPerUnitArea.Count > 0)
                {
                    result = MeasurementsEnergyPerUnitArea.Average();
                    result = double.Parse(string.Format("{0:F4}", result));
                }
                return result;
            }
        }
        public Double MeasurementMaxEnergyPerUnitArea
        {
            get
            {
                double result = 0;
                if (MeasurementsEnergyPerUnitArea.Count > 0)
                {
                    result = MeasurementsEnergyPerUnitArea.Max();
                    result = double.Parse(string.Format("{0:F4}", result));
                }
                return result;
            }
        }
        public Double MeasurementMinEnergyPerUnitArea
        {
            get
            {
                double result = 0;
                if (MeasurementsEnergyPerUnitArea.Count > 0)
                {
                    result = MeasurementsEnergyPerUnitArea.Min();
                    result = double.Parse(string.Format("{0:F4}", result));
                }
                return result;
            }
        }
        public List<Double> MeasurementsEnergyPerUnitArea { get=>_measurementsEnergyPerUnitArea; set=>_measurementsEnergyPerUnitArea=value; }
        public Boolean Enable { get => _enable;private set => _enable = value; }


        CoLMMeasurement _colMeasurement;
        private int _device;
        /// <summary>
        /// A handle of -1 means no device is open; Open and Close keep Device in that convention.
        /// </summary>
        public bool IsOpen => Device == -1 ? false : true;
 
        public int Device { get => _device;private set => _device = value; }
        public EnergyMeterForUsb()
        {
            
        }
        /// <summary>
        /// Polling body; on exit, once the equipment is disposed, it closes the device.
        /// </summary>
        void StatusUpdate()
        {
            while (!_equipment.IsDisposed)
            {
                try
                {
                    // The sleep sets the poll period and also runs before the first check.
                    Thread.Sleep(100);
                    if (IsOpen)
                    {
                        // During the settle window, Enable stays false and the rest of the pass is
                        // skipped, so no read happens right after a mode change.
                        if ((DateTime.Now - _measurementChangedTime).TotalSeconds < _measurementChangedWaitTime)
                        {
                            Enable = false;
                            continue;
                        }
                        else
                        {
                            Enable = true;
                            // May send a mode-change command, which starts a new settle window for
                            // the following passes.
                            this.GetMeasurementMode();
                        }

                        if (CurrentMeasurementMode == PowerMeter.MeasurementMode.Energy)
                        {
                            // Reads only at the power-meter position, so readings taken elsewhere
                            // never reach the lists.
                            if (_equipment.chamber.IsPowerMeterPosition == true)
                            {
                                ReadEnergy();
                            }
                        }                      
                    }
                    else
                    {
                        // Once the disconnect alarm exists, the loop keeps the device closed and
                        // does not try to reopen it until that alarm is no longer in
                        // OccurredAlarms.
                        if (_equipment.alarmManager.OccurredAlarms.Exists(x => x.Code == AlarmCode.AL_0059_POWERMETER_DISCONNECTED))
                        {
                            this.Close();
                        }
                        else if (this.Open() == false)
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0059_POWERMETER_DISCONNECTED);
                        }
                        else
                        {
                            this.GetMeasurementMode();
                        }
                    }  
                }
                catch(Exception e)
                {
                    // Closing on any exception sends the next pass into the reopen branch.
                    Close();
                    EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace);
                }         
            }
            this.Close();
        }       
        private void _colMeasurement_PlugAndPlay()
        {
        }

        private void _colMeasurement_DataReady(int hDevice, int channel)
        {
        }

        /// <summary>
        /// ScanUSB yields an array of device IDs and only the first is opened. An empty array
        /// throws on index 0, which is caught and returns false.
        /// </summary>
        public bool Open()
        {
            try
            {
                Object obj;
                _colMeasurement.ScanUSB(out obj);               
                if (obj == null)
                {
                    return false;
                }

                string[] deviceIDs = (string[])obj;
                string deviceID = deviceIDs[0];
                int device;
                _colMeasurement.OpenUSBDevice(deviceID, out device);
                Device = device;
                if (Device == -1)
                {                   
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch(Exception e)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace + "\r\n" + e.Message);
                return false;
            }           
        }
        /// <summary>
        /// Idempotent when already closed. Device is reset only after the library call returns, so
        /// if Close throws, the handle is kept.
        /// </summary>
        public void Close()
        {
            try
            {
                if (Device == -1)
                {
                    return;
                }
                _colMeasurement.Close(Device);
                Device = -1;
            }
            catch (Exception e)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace + "\r\n" + e.Message);
            }
        }
        /// <summary>
        /// Sends EF and treats a reply containing "1" as a new reading, then fetches the value with
        /// SE. Per-area energy is the unrounded energy divided by BeamHeight*BeamWidth, times 100;
        /// e.g. 0.002 / (0.5*0.4) = 0.01, stored as 1.0000.
        /// </summary>
        public double ReadEnergy()
        {
            try
            {
                Double result = 0;
                string str = this.WriteRead("EF");
                if (str != null && str.Contains("1"))
                {         
                    Flag = true;
                    string response = this.WriteRead("SE");
                    if (Double.TryParse(response, out result))
                    {                      
                        Energy = result;
                        EnergyPerUnitArea = Energy / (_equipment.settingParameterManager.SettingParameter.BeamHeight * _equipment.settingParameterManager.SettingParameter.BeamWidth);
                        Energy = double.Parse(string.Format("{0:F7}", Energy));
                        EnergyPerUnitArea = double.Parse(string.Format("{0:F4}", EnergyPerUnitArea*100));
                        // The log gets the raw parsed value, before the 7-decimal rounding.
                        EquipmentLogManager.Instance.WriteEnergyMeterLog(string.Format("{0}", result));
                        // Clears both lists before their count can approach the Int32 limit of a
                        // List.
                        if (MeasurementsEnergy.Count >= System.Int32.MaxValue-1000)
                        {
                            this.ResetMeasurementsEnergy();
                        }
                        MeasurementsEnergy.Add(Energy);
                        MeasurementsEnergyPerUnitArea.Add(EnergyPerUnitArea);
                        if (EnergyMeasured != null)
                        {
                            EnergyMeasured(EnergyPerUnitArea);
                        }
                        ErrorDescription = string.Empty;
                    }
                    else
                    {
                        // An unparsable SE reply closes the device so the loop reopens it, and the
                        // reply text is kept as ErrorDescription; TryParse leaves result at 0.
                        Close();
                        Energy = result;
                        ErrorDescription = response;
                    } 
                }
                else
                {
                    // With no new reading the displayed values drop to zero, but the lists are
                    // left untouched.
                    Flag = false;
                    Energy = 0;
                    EnergyPerUnitArea = 0;
                }   
                // Returns the unrounded parsed value, or 0 when there was no reading.
                return result;
            }
            catch(Exception e)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(e.StackTrace + "\r\n" + e.Message);
                return 0;
            }           
        }
        /// <summary>
        /// Streams channel 0, and only when a sensor is detected on the open device.
        /// </summary>
        public Boolean StartStream()
        {
            if (IsSensorExists())
            {
                _colMeasurement.StartStream(Device, 0);
                return true;
            }else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns false without calling the library when no device is open.
        /// </summary>
        bool IsSensorExists()
        {
            bool exists = false;
            if (Device != -1)
            {
                _colMeasurement.IsSensorExists(Device, 0, out exists);
            }          
            return exists;
        }
        /// <summary>
        /// Refused inside the settle window. {0:d} sends the enum's integer value after "MM", and
        /// success is recognised only by a reply containing "2". After a success, reading is
        /// disabled and a new settle window starts.
        /// </summary>
        public bool SetPowerMode()
        {
            if ((DateTime.Now - _measurementChangedTime).TotalSeconds < _measurementChangedWaitTime)
            {
                return false;
            }

            string response = this.WriteRead(string.Format("MM{0:d}", PowerMeter.MeasurementMode.Power));
            if (response != null && response.Contains("2"))
            {
                _currentMeasurementMode = PowerMeter.MeasurementMode.Power;
                Enable = false;
                _measurementChangedTime = DateTime.Now;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Same flow as SetPowerMode, but for energy mode, with success recognised by a reply
        /// containing "3".
        /// </summary>
        public bool SetEnergyMode()
        {
            if ((DateTime.Now - _measurementChangedTime).TotalSeconds < _measurementChangedWaitTime)
            {
                return false;
            }            
            string response = this.WriteRead(string.Format("MM{0:d}", PowerMeter.MeasurementMode.Energy));
            if (response != null && response.Contains("3"))
            {
                _currentMeasurementMode = PowerMeter.MeasurementMode.Energy;
                Enable = false;
                _measurementChangedTime = DateTime.Now;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Queries with "MM". If the reply parses as an integer and is not energy mode, it tries to
        /// switch to energy mode. If parsing fails, the result stays QueryPresentMeasurementMode;
        /// CurrentMeasurementMode is updated either way.
        /// </summary>
        public PowerMeter.MeasurementMode GetMeasurementMode()
        {
            PowerMeter.MeasurementMode measurementMode = PowerMeter.MeasurementMode.QueryPresentMeasurementMode;
            string mode = this.WriteRead("MM");
            int value;
            if(Int32.TryParse(mode,out value))
            {
                measurementMode = (PowerMeter.MeasurementMode)value;
                // If SetEnergyMode is refused or fails, the reported mode is kept, and the next
                // poll tries again.
                if (measurementMode != PowerMeter.MeasurementMode.Energy && this.SetEnergyMode())
                {
                    measurementMode = PowerMeter.MeasurementMode.Energy;
                }
            }
            CurrentMeasurementMode = measurementMode;
            return measurementMode;
        }
        public void ResetMeasurementsEnergy()
        {
            MeasurementsEnergy.Clear();
            MeasurementsEnergyPerUnitArea.Clear();
        }
        /// <summary>
        /// The timestamp is set before the reset so polling pauses for a settle window even if
        /// ResetDevice throws. Any exception yields false.
        /// </summary>
        public bool ResetEnergyMeter()
        {
            try
            {
                _measurementChangedTime = DateTime.Now;
                _colMeasurement.ResetDevice(Device);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Write is followed by Read on the same handle, so commands must not interleave. An empty
        /// reply becomes null, and newlines, carriage returns and asterisks are stripped, so
        /// "*3\r\n" becomes "3".
        /// </summary>
        string WriteRead(string command)
        {
            _colMeasurement.Write(Device, command);
            string response;
            _colMeasurement.Read(Device, out response);
            if (response == "")
            {
                return null;
            }
            response = response.Replace("\n", "").Replace("\r", "").Replace("*", "");
            return response;
        }       
    }
}
namespace OphirLMMeasurementLib
{
    /// <summary>
    /// These delegates match the library's DataReady (device handle, channel) and PlugAndPlay
    /// events; TypeIdentifier binds each one to its COM type by library GUID and type name for type
    /// equivalence.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifier("f7267688-9a91-4b70-ae35-86a2d6e74d2a", "OphirLMMeasurementLib._ICoLMMeasurementEvents_DataReadyEventHandler")]
    public delegate void _ICoLMMeasurementEvents_DataReadyEventHandler([System.Runtime.InteropServices.In] int hDevice, [System.Runtime.InteropServices.In] int channel);

    [System.Runtime.InteropServices.TypeIdentifier("f7267688-9a91-4b70-ae35-86a2d6e74d2a", "OphirLMMeasurementLib._ICoLMMeasurementEvents_PlugAndPlayEventHandler")]
    public delegate void _ICoLMMeasurementEvents_PlugAndPlayEventHandler();
}
