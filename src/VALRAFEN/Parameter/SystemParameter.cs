/*
 * Holds scanner, encoder, laser timing and camera address settings and keeps them tied to an XML
 * file under C:/VALRAFEN/Config/Parameter/. Refresh creates the folder and file when they are
 * missing and passes this instance to SaveFile; otherwise it reads the file and copies its values
 * into this instance.
 */
using System.IO;
using VALRAFEN.Base;

namespace VALRAFEN.Parameter
{
    public class SystemParameter : XmlManager<SystemParameter>
    {
        private readonly string _fileName = "SystemParameter.xml";
        private readonly string _filePath = @"Parameter/";

        public double ScannerFOV { get; set; }              //Поля объекта (данные)
        public double BitsPerMM { get; set; }

        public int EncoderCountPerMmX { get; set; }
        public int EncoderCountPerMmY { get; set; }

        public uint HalfPeriod { get; set; }
        public uint PulseLength { get; set; }
        public uint TimeBase { get; set; }
        public uint JumpDelay { get; set; }
        public uint MarkDelay { get; set; }
        public uint PolygonDelay { get; set; }
        public int LaserOnDelay { get; set; }
        public int LaserOffDelay { get; set; }
        public double JumpSpeed { get; set; }
        public double MarkSpeed { get; set; }

        /// <summary>
        /// This default is the value saved when Refresh creates the file.
        /// </summary>
        public string CrevisIPAddress { get; set; } = "192.168.123.1";

        /// <summary>
        /// Генерация xml конфиг-файла с параметрами
        /// Если файл существует - обновление данных
        /// </summary>
        public void Refresh()
        {
            DirectoryInfo dir = new DirectoryInfo(@"C:/VALRAFEN/Config/" + _filePath);
            if (!dir.Exists)
            {
                dir.Create();
            }
            // _filePath ends with a slash, so FullName ends with a separator and plain
            // concatenation puts the file inside the folder.
            FileInfo file = new FileInfo(dir.FullName + _fileName);
            if (!file.Exists) //файл не существует
            {
                // Create returns an open stream; closing it releases the handle before SaveFile
                // uses the same path.
                file.Create().Close();
                SaveFile(file.FullName, this);
            }
            else //файл в папке есть
            {
                SystemParameter deserialized = new SystemParameter();
                deserialized = ReadFile(file.FullName);

                //копирование значений из десерилиазованного документа в текущий класс
                this.Copy(deserialized);
                deserialized = this.Clone();
            }
        }

    };
}
