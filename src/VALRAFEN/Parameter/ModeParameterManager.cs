/*
 * Keeps one ModeParameter in memory and mirrors it to
 * C:/VALRAFEN/Config/Parameter/ModeParameter.xml. Refresh loads the file or seeds it, and Save
 * writes it; both replace the cached copy.
 */
using VALRAFEN.Base;
using System.IO;

namespace VALRAFEN.Parameter
{
    public class ModeParameterManager : XmlManager<ModeParameter>
    {
        #region Field

        private readonly string _fileName = "ModeParameter.xml";

        private readonly string _filePath = "Parameter/";

        private ModeParameter _modeParameter = new ModeParameter();

        #endregion Field

        #region Propety

        public ModeParameter ModeParameter
        {
            // Returns a clone, so callers can edit the result without touching the cache. Changes
            // take effect only through Save.
            get
            {
                return this._modeParameter.Clone();
            }
            private set
            {
                this._modeParameter = value;
            }
        }

        #endregion Propety

        #region Method

        public void Refresh()
        {
            DirectoryInfo di = new DirectoryInfo("C:/VALRAFEN/Config/" + _filePath);

            if (!di.Exists)
            {
                di.Create();
            }

            FileInfo fileInfo = new FileInfo(di.FullName + _fileName);

            // When no file exists yet, the current in-memory values are written out, so the next
            // Refresh reads them back.
            if (fileInfo.Exists == false)
            {
                SaveFile(fileInfo.FullName, this.ModeParameter);
            }
            else
            {
                ModeParameter parameter = new ModeParameter();
                parameter = ReadFile(fileInfo.FullName);

                this.ModeParameter = parameter.Clone();
            }
        }

        public void Save(ModeParameter modeParameter)
        {
            SaveFile("C:/VALRAFEN/Config/" + _filePath + _fileName, modeParameter);

            this.ModeParameter = modeParameter.Clone();
        }

        #endregion Method
    }
}
