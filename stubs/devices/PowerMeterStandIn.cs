// Stand-in devices for VALRAFEN: the laser power/energy meter on COM3, written from src/VALRAFEN/Module/PowerMeter.cs.
// A request is "$<command>\r", the answer "*<value>\r\n": MM the measurement mode, MM<n> sets it (2 power,
// 3 energy), EF 1 when a new energy reading is there, SE the last reading (J). In energy mode the head gets a
// pulse every 0.1 s. Control: "powermeter energy <J>" sets the energy of the laser's pulses. With the attenuator
// set (Program.cs), a pulse passes its half-wave plate and polarizer first: the head gets energy × sin²(2 × angle).
using System;
using System.Globalization;

namespace VALRAFEN.StandIns
{
    public class PowerMeterStandIn : SerialDevice
    {
        private const double PulsePeriodSeconds = 0.1;

        private int _mode = 3;
        private DateTime _lastReading = DateTime.Now;
        private double _energy = 0.0001;

        public PowerMeterStandIn(string path) : base(path)
        {
            Terminator = "\r";
        }

        public override string Name => "powermeter";

        /// <summary> The attenuator the beam passes before the head; null: the whole pulse reaches it </summary>
        public AttenuatorStandIn Attenuator { get; set; }

        public override void Command(string[] words)
        {
            if (words[0] == "energy")
            {
                _energy = double.Parse(words[1], CultureInfo.InvariantCulture);
            }
        }

        protected override void Request(string request)
        {
            string command = request.TrimStart('$');
            string value;
            if (command == "MM")
            {
                value = _mode.ToString();
            }
            else if (command.StartsWith("MM"))
            {
                _mode = int.Parse(command.Substring(2));
                _lastReading = DateTime.Now;
                value = _mode.ToString();
            }
            else if (command == "EF")
            {
                value = _mode == 3 && (DateTime.Now - _lastReading).TotalSeconds >= PulsePeriodSeconds ? "1" : "0";
            }
            else if (command == "SE")
            {
                _lastReading = DateTime.Now;
                double transmission = Attenuator == null ? 1 : Math.Pow(Math.Sin(2 * Attenuator.Angle * Math.PI / 180), 2);
                value = (_energy * transmission).ToString("E6", CultureInfo.InvariantCulture);
            }
            else
            {
                return;
            }
            Send("*" + value + "\r\n");
        }
    }
}
