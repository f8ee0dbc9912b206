/*
 * Stores attenuator calibration points, each an angle paired with a laser energy, and keeps them
 * in an XML file under the Info folder. It also turns a wanted energy into an attenuator angle.
 * AttenuatorCalData is one point. AttenuatorCalInfo holds the list: Refresh loads or creates the
 * file, and SetAttenuatorCalData replaces and saves the whole list and also writes a timestamped
 * CSV copy. GetAttenuatorAngleForEnergy takes the first point whose energy reaches the target, so
 * it only brackets correctly when the points rise in energy.
 */
using VALRAFEN.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace VALRAFEN.Info.AttenuatorCalInfo
{
    /// <summary>
    /// One calibration point, an attenuator angle and the energy measured at it. Clone copies both
    /// fields, and IsEqual compares both for exact equality.
    /// </summary>
    public class AttenuatorCalData
    {
        private float _attenuatorAngle;   // Attenuator 각도
        private double _energy;            // Laser Energy         

        public float AttenuatorAngle { get => _attenuatorAngle; set => _attenuatorAngle = value; }
        public double Energy { get => _energy; set => _energy = value; }

        public AttenuatorCalData()
        {
            AttenuatorAngle = 0;
            Energy = 0;
        }

        public AttenuatorCalData Clone()
        {
            AttenuatorCalData ins = new AttenuatorCalData();

            ins.AttenuatorAngle = AttenuatorAngle;
            ins.Energy = Energy;

            return ins;
        }

        public bool IsEqual(AttenuatorCalData data)
        {
            if (data.AttenuatorAngle != AttenuatorAngle)
            {
                return false;
            }
            else
            {
                if (data.Energy != Energy)
                {
                    return false;
                }
            }

            return true;
        }

    }

    public class AttenuatorCalInfo : XmlManager<AttenuatorCalInfo>
    {
        /// <summary>
        /// Kept in the order given to SetAttenuatorCalData or read from the file. The angle lookup
        /// and GetEnergyPer1Degree both depend on that order.
        /// </summary>
        public List<AttenuatorCalData> _attenuatorCalDatas { get; set; }    // Attenuator Data

        private readonly string _fileName = "AttenuatorCalInfo.xml";           // 파일 명
        private readonly string _filePath = @"AttenuatorCalInfo/";                 // 경로

        public AttenuatorCalInfo()
        {
            _attenuatorCalDatas = new List<AttenuatorCalData>();
        }

        /// <summary>
        /// Call before using the data. Creates the folder if needed, then writes the current, still
        /// empty list as a new file when none exists; otherwise it reads the file and copies it
        /// into this instance.
        /// </summary>
        public void Refresh()
        {
            DirectoryInfo di = new DirectoryInfo(@"C:/VALRAFEN/Info/" + _filePath);   // 경로 확인
            if (!di.Exists) // 경로가 존재하는지 확인
            {
                di.Create();    // Directory 생성
            }

            FileInfo fileInfo = new FileInfo(di.FullName + _fileName);  // AttenuatorCalInfo

            // AttenuatorCalInfo 정보가 없을 경우
            if (!fileInfo.Exists)
            {
                SaveFile(fileInfo.FullName, this);      // 파일 생성
            }
            else    // AttenuatorCalInfo 정보가 있을 경우 파일을 리딩하여 현재 객체에 복사한다
            {
                AttenuatorCalInfo ins = new AttenuatorCalInfo();
                ins = ReadFile(fileInfo.FullName);

                Copy(ins);
            }
        }

        public float GetAttenuatorAngleForEnergy(double energy)
        {
            float ret = 0.0F;
            int i = 0;

            // Stops at the first point whose energy is at least the target; i ends equal to Count
            // when every point is lower.
            for (; i < _attenuatorCalDatas.Count; i++)
            {
                if (_attenuatorCalDatas[i].Energy >= energy)
                {
                    break;
                }
            }

            // With no points the angle is 0, whatever the target.
            if (_attenuatorCalDatas.Count == 0)     // Cal Data 가 없을 경우 기본 각도
            {
                return ret;
            }

            // A target above every point clamps to the last point's angle; the next branch clamps
            // a target at or below the first point to the first angle.
            if (i == _attenuatorCalDatas.Count)     // 모든 Cal Data 보다 큰 Energy 는 마지막 (최대) 각도
            {
                ret = _attenuatorCalDatas[i - 1].AttenuatorAngle;
            }
            else if (i == 0)
            {
                ret = _attenuatorCalDatas[i].AttenuatorAngle;
            }
            else
            {
                AttenuatorCalData minData = _attenuatorCalDatas[i - 1];
                AttenuatorCalData maxData = _attenuatorCalDatas[i];

                // The bracket is split into ten equal steps and the angle moves in matching steps,
                // rounding the target up to the next step. With (10°, 1.0) and (20°, 2.0) and a
                // target of 1.25, energyUnit is 0.1 and angleUnit is 1; the loop stops at i = 3
                // because 1.3 ≥ 1.25, giving 13°.
                double energyUnit = (maxData.Energy - minData.Energy) / 10;
                float angleUnit = (maxData.AttenuatorAngle - minData.AttenuatorAngle) / 10;

                for (i = 1; i < 11; i++)
                {
                    if (minData.Energy + (energyUnit * i) >= energy)
                    {
                        break;
                    }
                }

                ret = minData.AttenuatorAngle + (angleUnit * i);
            }
            
            return ret;
        }

        public double GetMaxEnergy()
        {
            double ret = 0.0;

            foreach (AttenuatorCalData data in _attenuatorCalDatas)
            {
                if (data.Energy > ret)
                {
                    ret = data.Energy;
                }
            }

            return ret;
        }

        public double GetMinEnergy()
        {
            // double.MaxValue seeds the minimum search; an empty list would leave it there, so it
            // is reset to 0 below.
            double ret = double.MaxValue;

            foreach (AttenuatorCalData data in _attenuatorCalDatas)
            {
                if (data.Energy < ret)
                {
                    ret = data.Energy;
                }
            }

            if(_attenuatorCalDatas.Count == 0)
            {
                ret = 0.0;
            }

            return ret;
        }

        /// <summary>
        /// Attenuator Angle 1마다 Energy 값
        /// </summary>
        /// <returns></returns>
        public double GetEnergyPer1Degree()
        {
            // A slope needs at least two points; otherwise 0 is returned.
            if (_attenuatorCalDatas.Count < 2)
                return 0;

            double maxEnergy = GetMaxEnergy();
            double minEnergy = GetMinEnergy();

            // The angle span uses the first and last stored points, not the smallest and largest
            // angles, while the energy span uses the extremes.
            float minAngle = _attenuatorCalDatas[0].AttenuatorAngle;
            float maxAngle = _attenuatorCalDatas[_attenuatorCalDatas.Count - 1].AttenuatorAngle;

            // Rounded to four decimals by formatting and parsing. For example, energies 1.0 to 2.0
            // over angles 10 to 30 give 0.05.
            return double.Parse(string.Format("{0:F4}", ((maxEnergy - minEnergy) / (maxAngle - minAngle))));
        }

        public void SetAttenuatorCalData(AttenuatorCalData[] attenuatorCalDatas)
        {
            // An empty array leaves the current list and file unchanged.
            if (attenuatorCalDatas.Length <= 0)
                return;

            _attenuatorCalDatas.Clear();

            // The list now holds the caller's own AttenuatorCalData objects, not copies.
            _attenuatorCalDatas.AddRange(attenuatorCalDatas);

            // The XML save sits outside the try block, so a failure here propagates; only the CSV
            // copy below is caught and logged.
            SaveFile(@"C:/VALRAFEN/Info/" + _filePath + _fileName, this);

            // csv 형태로 Attenuator 계산 파일 저장
            try
            {
                DateTime dtNow = DateTime.Now;

                Directory.CreateDirectory(EquipmentLogManager.s_attenuatorCalLogPath);
                // The name carries the time to the second, and FileMode.CreateNew throws if that
                // file already exists; the catch then logs it.
                string path = EquipmentLogManager.s_attenuatorCalLogPath + "AttenuatorCalData_" + dtNow.ToString("yyMMdd_HHmmss") + ".csv";

                using (FileStream fslog = File.Open(path, FileMode.CreateNew, FileAccess.Write, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fslog))
                    {
                        foreach (AttenuatorCalData data in attenuatorCalDatas)
                        {
                            sw.WriteLine($@"{data.AttenuatorAngle}, {data.Energy}", System.Text.Encoding.Default);
                        }

                        sw.Close();
                    }

                    fslog.Close();
                }
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Returns clones, so callers can change the points without altering the stored list.
        /// </summary>
        public AttenuatorCalData[] GetAttenuatorCalData()
        {
            List<AttenuatorCalData> attenuatorCalDatas = new List<AttenuatorCalData>();

            foreach (AttenuatorCalData data in _attenuatorCalDatas)
            {
                attenuatorCalDatas.Add(data.Clone());
            }

            return attenuatorCalDatas.ToArray();
        }
    }
}
