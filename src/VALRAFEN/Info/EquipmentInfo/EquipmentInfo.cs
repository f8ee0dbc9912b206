/*
 * Keeps two timestamps, the last energy drop check and the last attenuator calibration, in an XML
 * file under the Info folder. Both start at the current time on construction. Refresh creates the
 * folder and file from those defaults when they are missing; otherwise it reads the file and
 * copies it into this instance. Each Set method stamps its field with the current time and saves
 * the whole object, so the other timestamp is rewritten unchanged.
 */
using VALRAFEN.Base;
using System;
using System.IO;

namespace VALRAFEN.Info.EquipmentInfo
{
    public class EquipmentInfo : XmlManager<EquipmentInfo>
    {
        public DateTime EnergyDropCheckDate { get; set; }
        public DateTime AttenuatorCalDate { get; set; }

        private readonly string _fileName = "EquipmentInfo.xml";           // 파일 명
        private readonly string _filePath = @"Equipment/";                 // 경로

        public EquipmentInfo()
        {
            EnergyDropCheckDate = DateTime.Now;
            AttenuatorCalDate = DateTime.Now;
        }

        public void Refresh()
        {
            DirectoryInfo di = new DirectoryInfo(@"C:/VALRAFEN/Info/" + _filePath);   // 경로 확인
            if (!di.Exists) // 경로가 존재하는지 확인
            {
                di.Create();    // Directory 생성
            }

            FileInfo fileInfo = new FileInfo(di.FullName + _fileName);  // EquipmentInfo

            // EquipmentInfo 정보가 없을 경우
            if (!fileInfo.Exists)
            {
                SaveFile(fileInfo.FullName, this);      // 파일 생성
            }
            else    // EquipmentInfo 정보가 있을 경우 EquipmentInfo 파일을 리딩하여 현재 객체에 복사한다
            {
                EquipmentInfo ins = new EquipmentInfo();
                ins = ReadFile(fileInfo.FullName);

                Copy(ins);
            }
        }

        public void SetEnergyDropCheckDate()
        {
            EnergyDropCheckDate = DateTime.Now;
            SaveFile(@"C:/VALRAFEN/Info/" + _filePath + _fileName, this);
        }

        public void SetAttenuatorCalDate()
        {
            AttenuatorCalDate = DateTime.Now;
            SaveFile(@"C:/VALRAFEN/Info/" + _filePath + _fileName, this);
        }
    }
}
