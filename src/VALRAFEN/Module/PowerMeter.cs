/*
 * Polls a serial energy meter on its own thread and keeps a history of readings. Every 100 ms the
 * loop either reopens the port, or raises and then respects a disconnect alarm. While connected,
 * it waits out a 3-second settle window after any mode change, forces the meter into Energy mode
 * and, when the chamber is at the meter position, reads one value. Each reading is rounded,
 * converted to a per-area value, appended to two parallel lists and published through
 * EnergyMeasured. The statistics properties summarise those lists.
 */
using VALRAFEN.Alarm;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace VALRAFEN.Module
{
	public delegate void EnergyMeasuredEvent(double value);

	public class PowerMeter : ComPort
	{
		/// <summary>
		/// Members number 0–12 in declaration order. The Set mode methods send that integer after
		/// MM, and GetMeasurementMode casts the reply back, so reordering members changes the
		/// commands.
		/// </summary>
		public enum MeasurementMode
		{
			QueryPresentMeasurementMode,
			Passive,
			Power,
			Energy,
			Exposure,
			PowerWithPosition,
			ReservedForFutureUse,
			LuxForPD300_CIESensors,
			DosageForPD300_RMSensors,
			HoldModeForBC20Sensors,
			ContinuousForBC20Sensors,
			ReservedForFutureUse2,
			PowerFromPulse
		}

		/// <summary>
		/// Starts at construction time, so during the first 3 seconds the loop idles and both Set
		/// mode methods return false.
		/// </summary>
		private DateTime _measurementChangedTime = DateTime.Now;

		private double _measurementChangedWaitTime = 3.0;

		private Equipment _equipment;

		private Thread t_statusUpdate;

		private bool _enable;

		private string _ErrorDescription;

		private bool _flag;

		private double _energy;

		private double _energyPerUnitArea;

		private MeasurementMode _currentMeasurementMode;

		private List<double> _measurementsEnergy;

		private List<double> _measurementsEnergyPerUnitArea;

		public string ErrorDescription { get => _ErrorDescription; private set => _ErrorDescription = value; }

		public bool Flag { get => _flag; private set => _flag = value; }

		public MeasurementMode CurrentMeasurementMode { get => _currentMeasurementMode; private set => _currentMeasurementMode = value; }

		public double Energy { get => _energy; private set => _energy = value; }

		/// <summary>
		/// An empty list gives 0.0. Otherwise the result is rounded to 7 decimals by formatting and
		/// parsing it back.
		/// </summary>
		public double MeasurementAverageEnergy
		{
			get
			{
				double num = 0.0;
				if (MeasurementsEnergy.Count > 0)
				{
					num = MeasurementsEnergy.Average();
					num = double.Parse(string.Format("{0:F7}", num));
				}
				return num;
			}
		}

		public double MeasurementMaxEnergy
		{
			get
			{
				double num = 0.0;
				if (MeasurementsEnergy.Count > 0)
				{
					num = MeasurementsEnergy.Max();
					num = double.Parse(string.Format("{0:F7}", num));
				}
				return num;
			}
		}

		public double MeasurementMinEnergy
		{
			get
			{
				double num = 0.0;
				if (MeasurementsEnergy.Count > 0)
				{
					num = MeasurementsEnergy.Min();
					num = double.Parse(string.Format("{0:F7}", num));
				}
				return num;
			}
		}

		public List<double> MeasurementsEnergy { get => _measurementsEnergy; private set => _measurementsEnergy = value; }

		public double EnergyPerUnitArea { get => _energyPerUnitArea; set => _energyPerUnitArea = value; }

		/// <summary>
		/// Same pattern as the energy statistics, but rounded to 4 decimals.
		/// </summary>
		public double MeasurementAverageEnergyPerUnitArea
		{
			get
			{
				double num = 0.0;
				if (MeasurementsEnergyPerUnitArea.Count > 0)
				{
					num = MeasurementsEnergyPerUnitArea.Average();
					num = double.Parse(string.Format("{0:F4}", num));
				}
				return num;
			}
		}

		public double MeasurementMaxEnergyPerUnitArea
		{
			get
			{
				double num = 0.0;
				if (MeasurementsEnergyPerUnitArea.Count > 0)
				{
					num = MeasurementsEnergyPerUnitArea.Max();
					num = double.Parse(string.Format("{0:F4}", num));
				}
				return num;
			}
		}

		public double MeasurementMinEnergyPerUnitArea
		{
			get
			{
				double num = 0.0;
				if (MeasurementsEnergyPerUnitArea.Count > 0)
				{
					num = MeasurementsEnergyPerUnitArea.Min();
					num = double.Parse(string.Format("{0:F4}", num));
				}
				return num;
			}
		}

		public List<double> MeasurementsEnergyPerUnitArea { get => _measurementsEnergyPerUnitArea; set => _measurementsEnergyPerUnitArea = value; }

		public bool Enable { get => _enable; private set => _enable = value; }

		public event EnergyMeasuredEvent EnergyMeasured;

		/// <summary>
		/// Polling starts before the constructor returns and runs until the equipment reports it is
		/// disposed.
		/// </summary>
		public PowerMeter(Equipment equipment)
			: base("COM1")
		{
			serialPort.PortName = "COM3";
			serialPort.BaudRate = 115200;
			serialPort.Parity = Parity.None;
			serialPort.DataBits = 8;
			serialPort.StopBits = StopBits.One;
			serialPort.ReadTimeout = 1000;
			base.Terminator = "\r\n";
			_equipment = equipment;
			MeasurementsEnergy = new List<double>();
			MeasurementsEnergyPerUnitArea = new List<double>();
			t_statusUpdate = new Thread(statusUpdate);
			t_statusUpdate.Start();
		}

		public void statusUpdate()
		{
			while (!_equipment.IsDisposed)
			{
				try
				{
					Thread.Sleep(100);
					if (base.IsOpen)
					{
						// The first 3 seconds after a mode change are skipped with Enable false,
						// so readings resume only after the meter has settled.
						if ((DateTime.Now - _measurementChangedTime).TotalSeconds < _measurementChangedWaitTime)
						{
							Enable = false;
							continue;
						}
						Enable = true;
						GetMeasurementMode();
						if (CurrentMeasurementMode == MeasurementMode.Energy && _equipment.chamber.IsPowerMeterPosition)
						{
							ReadEnergy();
						}
					}
					else if (_equipment.alarmManager.OccurredAlarms.Exists((Alarm.Alarm x) => x.Code == AlarmCode.AL_0059_POWERMETER_DISCONNECTED))
					{
						// While the disconnect alarm is listed, each pass just closes the port and
						// never tries to reopen it; reconnecting waits until that alarm leaves
						// OccurredAlarms.
						Close();
					}
					else if (!Open())
					{
						// Raised after a failed open; later passes take the close branch above
						// while the alarm stays listed.
						_equipment.alarmManager.Occur(AlarmCode.AL_0059_POWERMETER_DISCONNECTED);
					}
				}
				catch (Exception ex)
				{
					// Exceptions are logged, and the loop continues with the next pass.
					EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
				}
			}
		}

		/// <summary>
		/// EF checks for new data, where any reply containing the character 1 counts, and SE
		/// fetches the value. The returned number is the unrounded parse result, or 0.0 when there
		/// is no data or a failure.
		/// </summary>
		public double ReadEnergy()
		{
			try
			{
				double result = 0.0;
				string text = WriteRead("EF");
				if (text != null && text.Contains("1"))
				{
					Flag = true;
					string response = WriteRead("SE");
					if (double.TryParse(response, out result))
					{
						Energy = result;
						// For example, energy 0.002 with BeamHeight 0.5 and BeamWidth 2 gives
						// 0.002, which the next lines scale by 100 and store as 0.2.
						EnergyPerUnitArea = Energy / (_equipment.settingParameterManager.SettingParameter.BeamHeight * _equipment.settingParameterManager.SettingParameter.BeamWidth);
						Energy = double.Parse(string.Format("{0:F7}", Energy));
						EnergyPerUnitArea = double.Parse(string.Format("{0:F4}", EnergyPerUnitArea * 100.0));
						EquipmentLogManager.Instance.WriteEnergyMeterLog($"{result}");
						// Both lists are cleared together before Count can reach int.MaxValue,
						// which keeps them the same length.
						if (MeasurementsEnergy.Count >= int.MaxValue - 1000)
						{
							ResetMeasurementsEnergy();
						}
						MeasurementsEnergy.Add(Energy);
						MeasurementsEnergyPerUnitArea.Add(EnergyPerUnitArea);
						// Subscribers receive the per-area value, not the raw energy.
						this.EnergyMeasured?.Invoke(EnergyPerUnitArea);
						ErrorDescription = string.Empty;
					}
					else
					{
						// A failed TryParse leaves result at 0, so Energy becomes 0 and the raw
						// reply is kept as ErrorDescription. Closing the port makes the next poll
						// reopen it or raise the disconnect alarm.
						Close();
						Energy = result;
						ErrorDescription = response;
					}
				}
				else
				{
					Flag = false;
					Energy = 0.0;
					EnergyPerUnitArea = 0.0;
				}
				return result;
			}
			catch (Exception ex)
			{
				EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace + "\r\n" + ex.Message);
				return 0.0;
			}
		}

		public bool SetPowerMode()
		{
			if ((DateTime.Now - _measurementChangedTime).TotalSeconds < _measurementChangedWaitTime)
			{
				return false;
			}
			// {:d} formats the enum as its integer, so this sends MM2, and the reply must contain
			// 2 to count as success.
			string text = WriteRead($"MM{MeasurementMode.Power:d}");
			if (text != null && text.Contains("2"))
			{
				_currentMeasurementMode = MeasurementMode.Power;
				Enable = false;
				_measurementChangedTime = DateTime.Now;
				return true;
			}
			return false;
		}

		public bool SetEnergyMode()
		{
			if ((DateTime.Now - _measurementChangedTime).TotalSeconds < _measurementChangedWaitTime)
			{
				return false;
			}
			string text = WriteRead($"MM{MeasurementMode.Energy:d}");
			if (text != null && text.Contains("3"))
			{
				_currentMeasurementMode = MeasurementMode.Energy;
				Enable = false;
				_measurementChangedTime = DateTime.Now;
				return true;
			}
			return false;
		}

		/// <summary>
		/// An unparsable reply leaves QueryPresentMeasurementMode. Any mode other than Energy
		/// triggers SetEnergyMode, so after ResetEnergyMeter switches to Power, the loop switches
		/// back once the 3-second window ends.
		/// </summary>
		public MeasurementMode GetMeasurementMode()
		{
			MeasurementMode measurementMode = MeasurementMode.QueryPresentMeasurementMode;
			string mode = WriteRead("MM");
			if (int.TryParse(mode, out int result))
			{
				measurementMode = (MeasurementMode)result;
				if (measurementMode != MeasurementMode.Energy && SetEnergyMode())
				{
					measurementMode = MeasurementMode.Energy;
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

		public bool ResetEnergyMeter()
		{
			return SetPowerMode();
		}

		/// <summary>
		/// Frames a command as $ plus the command plus CR. An empty reply becomes null; otherwise
		/// CR LF pairs and asterisks are removed, so "*3\r\n" becomes "3".
		/// </summary>
		private string WriteRead(string command)
		{
			string text = base.WriteRead("$" + command + "\r");
			if (text == "")
			{
				return null;
			}
			return text.Replace("\r\n", "").Replace("*", "");
		}
	}
}
