/*
 * Keeps one SettingParameter in memory, stored as
 * C:/VALRAFEN/Config/Parameter/SettingParameter.xml. Callers always receive clones.
 */
using VALRAFEN.Base;
using System.IO;

namespace VALRAFEN.Parameter
{
    public class SettingParameterManager : XmlManager<SettingParameter>
    {
        #region Field

        private readonly string _fileName = "SettingParameter.xml";

        private readonly string _filePath = "Parameter/";

        private SettingParameter _settingParameter = new SettingParameter();

        #endregion Field

        #region Propety

        public SettingParameter SettingParameter
        {
            get
            {
                return this._settingParameter.Clone();
            }
            private set
            {
                this._settingParameter = value;
            }
        }

        #endregion Propety

        #region Method

        /// <summary>
        /// Creates the folder if needed. When the file is missing, the cached field is written out;
        /// otherwise the file's contents replace the cache.
        /// </summary>
        public void Refresh()
        {
            DirectoryInfo di = new DirectoryInfo("C:/VALRAFEN/Config/" + _filePath);

            if (!di.Exists)
            {
                di.Create();
            }

            FileInfo fileInfo = new FileInfo(di.FullName + _fileName);

            if (fileInfo.Exists == false)
            {
                SaveFile(fileInfo.FullName, _settingParameter);
            }
            else
            {
                SettingParameter parameter = new SettingParameter();
                parameter = ReadFile(fileInfo.FullName);

                this.SettingParameter = parameter.Clone();
            }
        }

        /// <summary>
        /// Writes the file before updating the cache, so if SaveFile throws, the cache keeps its
        /// old value. A clone is stored so later edits to the caller's object do not leak in.
        /// </summary>
        public void Save(SettingParameter settingParameter)
        {
            SaveFile("C:/VALRAFEN/Config/" + _filePath + _fileName, settingParameter);

            this.SettingParameter = settingParameter.Clone();
        }

        #endregion Method
    }
}
