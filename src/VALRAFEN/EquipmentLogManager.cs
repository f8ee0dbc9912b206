/*
 * A lazily created single instance routes messages into twelve separate log categories, each
 * written to its own rolling file under a D:/Log subfolder. Each field builds a LogCreater when
 * the instance is built, which registers a log4net logger under the category name and gives it its
 * own rolling file appender. The Write methods pass the message straight to the matching logger.
 * Process messages are also raised through ProcessLogAdded after they are written.
 */
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;

namespace VALRAFEN
{
    public class EquipmentLogManager
    {
        /// <summary>
        /// Lazy&lt;T&gt;'s default thread-safe mode runs the constructor once, even on concurrent
        /// first access. A second instance would attach another appender to each logger of the same
        /// name.
        /// </summary>
        private static readonly Lazy<EquipmentLogManager> _instatnce = new Lazy<EquipmentLogManager>(() => new EquipmentLogManager());

        public static EquipmentLogManager Instance => _instatnce.Value;

        /// <summary>
        /// Files for a category land in year/month subfolders of its path, named after the category
        /// and day. For example, a Button entry on day 22 goes to a file named Button_22.log.
        /// </summary>
        public static readonly string s_exceptionLogPath = "D:/Log/Exception/";
        public static readonly string s_alarmOccurredLogPath = "D:/Log/AlarmOccurred/";
        public static readonly string s_alarmChangedLogPath = "D:/Log/AlarmChanged/";
        public static readonly string s_tmcSequenceLogPath = "D:/Log/TmcSequence/";
        public static readonly string s_pmcSequenceLogPath = "D:/Log/PmcSequence/";
        public static readonly string s_buttonLogPath = "D:/Log/Button/";
        public static readonly string s_energyDropCheckLogPath = "D:/Log/EnergyDropCheck/";
        public static readonly string s_attenuatorCalLogPath = "D:/Log/AttenuatorCal/";
        public static readonly string s_processLogPath = "D:/Log/Process/";
        public static readonly string s_preAlignLogPath = "D:/Log/PreAlign/";
        public static readonly string s_energyMeterLogPath = "D:/Log/EnergyMeter/";
        public static readonly string s_energyMeasureLogPath = "D:/Log/EnergyMeasure/";

        public delegate void AddProcessLogEvent(string logData);
        /// <summary>
        /// Raised only from WriteProcessLog, synchronously on the caller's thread, with the raw
        /// message and without the timestamp that the file layout adds.
        /// </summary>
        public event AddProcessLogEvent ProcessLogAdded;

        /// <summary>
        /// The name is both the log4net logger name and the file prefix, so each category's name
        /// must be distinct.
        /// </summary>
        private LogCreater _exceptionLog = new LogCreater("Exception", s_exceptionLogPath);
        private LogCreater _alarmOccurredLog = new LogCreater("AlarmOccurred", s_alarmOccurredLogPath);
        private LogCreater _alarmChangedLog = new LogCreater("AlarmChanged", s_alarmChangedLogPath);
        private LogCreater _tmcSequenceLog = new LogCreater("TmcSequence", s_tmcSequenceLogPath);
        private LogCreater _pmcSequenceLog = new LogCreater("PmcSequence", s_pmcSequenceLogPath);
        private LogCreater _buttonLog = new LogCreater("Button", s_buttonLogPath);
        private LogCreater _energyDropCheckLog = new LogCreater("EnergyDropCheck", s_energyDropCheckLogPath);
        private LogCreater _attenuatorCalLog = new LogCreater("AttenuatorCal", s_attenuatorCalLogPath);
        private LogCreater _porecessLog = new LogCreater("Process", s_processLogPath);
        private LogCreater _preAlignLog = new LogCreater("PreAlign", s_preAlignLogPath);
        private LogCreater _energyMeterLog = new LogCreater("EnergyMeter", s_energyMeterLogPath);
        private LogCreater _energyMeasureLog = new LogCreater("EnergyMeasure", s_energyMeasureLogPath);

        private EquipmentLogManager()
        {
        }

        /// <summary>
        /// Every Write method logs at Debug level, which the Debug level set in LogCreater lets
        /// through. Each file line reads "timestamp, message".
        /// </summary>
        public void WriteExceptionLog(string message)
        {
            _exceptionLog.WriteLog(message);
        }

        public void WriteAlarmOccurredLog(string message)
        {
            _alarmOccurredLog.WriteLog(message);
        }

        public void WriteAlarmChangedLog(string message)
        {
            _alarmChangedLog.WriteLog(message);
        }

        public void WriteTmcSequenceLog(string message)
        {
            _tmcSequenceLog.WriteLog(message);
        }

        public void WritePmcSequenceLog(string message)
        {
            _pmcSequenceLog.WriteLog(message);
        }

        public void WriteButtonLog(string message)
        {
            _buttonLog.WriteLog(message);
        }

        public void WriteEnergyDropCheckLog(string message)
        {
            _energyDropCheckLog.WriteLog(message);
        }

        public void WriteAttenuatorCalLog(string message)
        {
            _attenuatorCalLog.WriteLog(message);
        }

        public void WriteProcessLog(string message)
        {
            _porecessLog.WriteLog(message);
            // The file write happens first, so an exception thrown by a handler reaches the caller
            // only after the entry is recorded. No call is made when there are no subscribers.
            ProcessLogAdded?.Invoke(message);
        }

        public void WritePreAlignLog(string message)
        {
            _preAlignLog.WriteLog(message);
        }

        public void WriteEnergyMeterLog(string message)
        {
            _energyMeterLog.WriteLog(message);
        }

        public void WriteEnergyMeasureLog(string message)
        {
            _energyMeasureLog.WriteLog(message);
        }
    }
}
