using VALRAFEN.Base;
using System.IO;

namespace VALRAFEN.Parameter
{
    /// <summary>
    /// Loads C:/VALRAFEN/Config/Parameter/InterlockParameter.xml into this instance, or writes this
    /// instance out when the file is missing.
    /// </summary>
    public class InterlockParameter : XmlManager<InterlockParameter>
    {
        private readonly string _fileName = "InterlockParameter.xml";
        private readonly string _filePath = @"Parameter/";
        /// <summary>
        /// Генерация xml конфиг-файла с параметрами Если файл существует - обновление данных
        /// </summary>
        public void Refresh()
        {
            // FullName keeps the trailing separator of "Parameter/", so joining it to the file
            // name by plain concatenation gives a full path.
            DirectoryInfo dir = new DirectoryInfo(@"C:/VALRAFEN/Config/" + _filePath);
            if (!dir.Exists)
            {
                dir.Create();
            }
            FileInfo file = new FileInfo(dir.FullName + _fileName);
            if (!file.Exists) //файл не существует
            {
                file.Create().Close();
                SaveFile(file.FullName, this);
            }
            else //файл в папке есть
            {
                InterlockParameter deserialized = new InterlockParameter();
                deserialized = ReadFile(file.FullName);
                //копирование значений из десерилиазованного документа в текущий класс
                this.Copy(deserialized);
                deserialized = this.Clone();
            }
        }
    }
}
