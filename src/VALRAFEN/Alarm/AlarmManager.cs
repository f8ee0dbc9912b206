/*
 * Keeps a settings table with one entry per AlarmCode, loaded from and saved to a comma-separated
 * file in a fixed config folder, and tracks which alarms are currently active. The constructor
 * loads the file. Codes missing from the file, or the whole file if it is absent, get default
 * entries, and the file is then rewritten. Occur adds an enabled alarm to OccurredAlarms once per
 * code until Clear runs, logs it and raises Occurred; Clear empties the list and raises Cleared.
 * Save replaces table entries, logs field-level changes and rewrites the file. GetAlarms returns
 * Clone results ordered by code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace VALRAFEN.Alarm
{
    public class AlarmManager
    {
        #region Variables

        /// <summary>
        /// Combined with the fixed config folder by both ReadAlarmFile and WriteAlarmFile.
        /// </summary>
        string fileName = "Alarms.csv";

        /// <summary>
        /// Master table that ReadAlarmFile fills with an entry for each AlarmCode value; Occur and
        /// Save index it directly, so they rely on that fill.
        /// </summary>
        Dictionary<AlarmCode, Alarm> _alarms = new Dictionary<AlarmCode, Alarm>();

        /// <summary>
        /// Currently active alarms, as Clone results taken at Occur time; only Clear removes them.
        /// </summary>
        public List<Alarm> OccurredAlarms = new List<Alarm>();

        #endregion

        #region Events

        public event AlarmOccurredEvent Occurred;

        public event AlarmClearedEvent Cleared;

        #endregion

        #region Constructor

        public AlarmManager()
        {
            _alarms.Clear();
            OccurredAlarms.Clear();
            // Loading runs synchronously here, so constructing the manager creates the folder and
            // file if needed and rewrites the file.
            ReadAlarmFile();
        }

        #endregion

        #region Methods

        private void ReadAlarmFile()
        {
            string path = "C:/VALRAFEN/Config/" + fileName;
            if (!Directory.Exists("C:/VALRAFEN/Config/"))
            {
                Directory.CreateDirectory("C:/VALRAFEN/Config/");
            }

            // With no file, defaults are built and written first so the read below has a file to
            // open; those defaults are then parsed back from disk like any other file.
            if (!File.Exists(path))
            {
                _alarms.Clear();

                foreach (AlarmCode code in Enum.GetValues(typeof(AlarmCode)))
                {
                    Alarm alarm = new Alarm();
                    alarm.Code = code;
                    alarm.Level = AlarmLevel.Heavy;
                    alarm.Use = true;
                    alarm.Description = "None";
                    alarm.OccurredTime = DateTime.Now;

                    _alarms.Add(code, alarm);
                }

                WriteAlarmFile();
            }

            string result = string.Empty;
            // FileShare.ReadWrite lets this read proceed while another handle has the file open.
            // Encoding.Default matches the encoding WriteAlarmFile uses.
            using (FileStream fs = File.Open(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.Default))
                {
                    result = sr.ReadToEnd();
                    sr.Close();
                }
                fs.Close();
            }

            // Splitting on both CRLF and LF accepts either line ending; RemoveEmptyEntries drops
            // blank lines such as the trailing one left by AppendLine.
            string[] rows = result.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string rowData in rows)
            {
                Alarm alarm = new Alarm();
                string[] columnDatas = rowData.Split(',');

                // Rows with fewer than five fields are skipped; their code is later filled with a
                // default.
                if (columnDatas.Length < 5)
                {
                    continue;
                }

                AlarmCode code;
                // Rows whose first field does not parse as an AlarmCode are skipped.
                if (!Enum.TryParse(columnDatas[0], out code))
                {
                    continue;
                }

                // Description 에 ',' 가 있을 수 있으므로 Level, Use, Time 은 뒤에서 읽는다
                string description = string.Join(",", columnDatas, 1, columnDatas.Length - 4);
                // Example: the six fields A,x,y,Heavy,True,t give a description joined from fields
                // 1 and 2 (count 6-4=2) as "x,y", a level from field 3, a Use flag from field 4
                // and a time from field 5.
                AlarmLevel level;
                // An unparsable level falls back to Heavy, the same value the defaults use.
                if (!Enum.TryParse(columnDatas[columnDatas.Length - 3], out level))
                {
                    level = AlarmLevel.Heavy;
                }

                bool isUse;
                if (!bool.TryParse(columnDatas[columnDatas.Length - 2], out isUse))
                {
                    isUse = true;
                }

                DateTime occuredTime;
                // An unparsable time falls back to the current time.
                if (!DateTime.TryParse(columnDatas[columnDatas.Length - 1], out occuredTime))
                {
                    occuredTime = DateTime.Now;
                }

                alarm.Code = code;
                alarm.Description = description;
                alarm.Level = level;
                alarm.Use = isUse;
                alarm.OccurredTime = occuredTime;

                // The first row for a code wins; later rows with the same code are ignored.
                if (!_alarms.ContainsKey(code))
                {
                    _alarms.Add(code, alarm);
                }
            }

            // The count comparison detects missing codes; after they are filled, the table is
            // rebuilt ordered by code so that the rewritten file follows enum order.
            if (_alarms.Count != Enum.GetValues(typeof(AlarmCode)).Length)
            {
                foreach (AlarmCode code in Enum.GetValues(typeof(AlarmCode)))
                {
                    if (!_alarms.ContainsKey(code))
                    {
                        Alarm alarm = new Alarm();
                        alarm.Code = code;
                        alarm.Description = "None";
                        alarm.Level = AlarmLevel.Heavy;
                        alarm.Use = true;
                        alarm.OccurredTime = DateTime.Now;

                        _alarms.Add(code, alarm);
                    }
                }

                _alarms = _alarms.OrderBy(i => i.Key).ToDictionary(i => i.Key, i => i.Value);
            }

            // Always rewrites the file, so skipped rows disappear, defaults are added and times
            // are written back in the writer's format.
            WriteAlarmFile();
        }

        /// <summary>
        /// Writes one line per table entry. The description is written raw, and the reader's parse
        /// from both ends of the row keeps commas inside it intact.
        /// </summary>
        private void WriteAlarmFile()
        {
            string path = "C:/VALRAFEN/Config/" + fileName;
            if (!Directory.Exists("C:/VALRAFEN/Config/"))
            {
                Directory.CreateDirectory("C:/VALRAFEN/Config/");
            }

            StringBuilder sb = new StringBuilder();
            foreach (Alarm alarm in _alarms.Values)
            {
                sb.AppendLine(string.Format("{0},{1},{2},{3},{4}",
                    alarm.Code,
                    alarm.Description,
                    alarm.Level,
                    alarm.Use,
                    alarm.OccurredTime.ToString("yyyy.MM.dd HH:mm:ss.fff")));
            }

            // On a write failure only the stack trace is logged; the in-memory table keeps its
            // values.
            try
            {
                File.WriteAllText(path, sb.ToString(), Encoding.Default);
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Does nothing while an alarm with this code is already active.
        /// </summary>
        public void Occur(AlarmCode code)
        {
            if (!OccurredAlarms.Exists(x => x.Code == code))
            {
                Alarm alarm = _alarms[code];
                // The table entry's time is updated even when Use is false, but it reaches the
                // file only on the next write.
                alarm.OccurredTime = DateTime.Now;
                if (alarm.Use)
                {
                    // The list and the handlers receive the object Clone returns, not the table
                    // entry itself.
                    Alarm occurredAlarm = alarm.Clone();
                    OccurredAlarms.Add(occurredAlarm);

                    EquipmentLogManager.Instance.WriteAlarmOccurredLog(string.Format("{0},{1},{2}", 
                        occurredAlarm.Code, 
                        occurredAlarm.Description,
                        occurredAlarm.Level) ?? "");

                    // Handlers run synchronously on the caller's thread, after the list add and
                    // the log entry.
                    Occurred?.Invoke(occurredAlarm);
                }
            }
        }

        /// <summary>
        /// Clears every active alarm at once, so codes can occur again afterwards.
        /// </summary>
        public void Clear()
        {
            OccurredAlarms.Clear();
            Cleared?.Invoke();
        }

        /// <summary>
        /// For each alarm whose != test against the stored entry is true, logs
        /// "code,description,level,use". A field that differs appears as "old -&gt; new". For
        /// example, when only Use changes from True to False, the line ends with "True -&gt;
        /// False".
        /// </summary>
        public void Save(List<Alarm> alarms)
        {
            foreach (Alarm alarm in alarms)
            {
                if (alarm != _alarms[alarm.Code])
                {
                    Alarm prevAlarm = _alarms[alarm.Code];

                    string saveString = string.Empty;

                    if (prevAlarm.Description != alarm.Description)
                        saveString += prevAlarm.Description + " -> " +  alarm.Description + ",";
                    else
                        saveString += alarm.Description + ",";

                    if (prevAlarm.Level != alarm.Level)
                        saveString += string.Format("{0} -> {1},", prevAlarm.Level, alarm.Level);
                    else
                        saveString += string.Format("{0},", alarm.Level);

                    if (prevAlarm.Use != alarm.Use)
                        saveString += string.Format("{0} -> {1}", prevAlarm.Use, alarm.Use);
                    else
                        saveString += string.Format("{0}", alarm.Use);

                    EquipmentLogManager.Instance.WriteAlarmChangedLog(string.Format("{0},{1}", prevAlarm.Code, saveString));
                }

                // Stores the passed object itself, so later edits to it by the caller change the
                // table directly.
                _alarms[alarm.Code] = alarm;
            }
            
            // The file is written once, after all entries have been applied.
            WriteAlarmFile();
        }

        /// <summary>
        /// Returns Clone results in a SortedList keyed by code, ordered by code.
        /// </summary>
        public SortedList<AlarmCode, Alarm> GetAlarms()
        {
            SortedList<AlarmCode, Alarm> list = new SortedList<AlarmCode, Alarm>();

            foreach (Alarm alarm in _alarms.Values)
            {
                Alarm item = alarm.Clone();
                list.Add(item.Code, item);
            }

            return list;
        }
        #endregion
    }
}
