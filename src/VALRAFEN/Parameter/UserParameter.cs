using System.IO;
using VALRAFEN.Base;

namespace VALRAFEN.Parameter
{
    /// <summary>
    /// Uses the same Refresh scheme as SystemParameter, stored as UserParameter.xml in the same
    /// Parameter folder.
    /// </summary>
    public class UserParameter : XmlManager<UserParameter>
    {
        private readonly string _fileName = "UserParameter.xml";
        private readonly string _filePath = @"Parameter/";
        /// <summary>
        /// Генерация xml конфиг-файла с параметрами Если файл существует - обновление данных
        /// </summary>
        public void Refresh()
        {
            DirectoryInfo dir = new DirectoryInfo(@"C:/VALRAFEN/Config/" + _filePath);
            if (!dir.Exists)
            {
                dir.Create();
            }
            // _filePath must end with a separator, since the file name is appended directly.
            FileInfo file = new FileInfo(dir.FullName + _fileName);
            if (!file.Exists) //файл не существует
            {
                // Close the stream from Create so SaveFile can open the file.
                file.Create().Close();
                SaveFile(file.FullName, this);
            }
            else //файл в папке есть
            {
                UserParameter deserialized = new UserParameter();
                deserialized = ReadFile(file.FullName);
                //копирование значений из десерилиазованного документа в текущий класс
                this.Copy(deserialized);
                deserialized = this.Clone();
            }
        }
    }
}
