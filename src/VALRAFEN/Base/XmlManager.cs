/*
 * Base class that uses XmlSerializer to save and load a T to and from a file path. Each operation
 * comes as a void or null-returning form and as a bool-returning form, and all of them log
 * exceptions. Copy uses reflection to copy public settable properties from another T onto this
 * instance. Clone casts this object's MemberwiseClone to T, so it works only when the derived
 * class is T or derives from it.
 */
using System;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;

namespace VALRAFEN.Base
{
    public abstract class XmlManager<T> where T : class
    {
        private string _extension = ".xml";

        public XmlManager()
        {

        }

        /// <summary>
        /// StreamWriter truncates an existing file. On failure only the stack trace is logged, so
        /// the caller cannot tell that the save failed.
        /// </summary>
        protected void SaveFile(string filePath, T data)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (TextWriter writer = new StreamWriter(filePath))
                {
                    serializer.Serialize(writer, data);
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Same as SaveFile, but returns false after logging a failure.
        /// </summary>
        protected bool TrySaveFile(string filePath, T data)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (TextWriter writer = new StreamWriter(filePath))
                {
                    serializer.Serialize(writer, data);
                    writer.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be deserialized, since T is a class.
        /// </summary>
        protected T ReadFile(string filePath)
        {
            try
            {
                T t;
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (TextReader reader = new StreamReader(filePath))
                {
                    t = (T)serializer.Deserialize(reader);
                    reader.Close();
                }

                return t;
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                return default(T);
            }
        }

        /// <summary>
        /// On failure, data is set to null and false is returned.
        /// </summary>
        protected bool TryReadFile(string filePath, out T data)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (TextReader reader = new StreamReader(filePath))
                {
                    data = (T)serializer.Deserialize(reader);
                    reader.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                data = default(T);
                return false;
            }
        }

        /// <summary>
        /// A missing file is ignored. Delete has no try block, so its exceptions reach the caller.
        /// </summary>
        protected void DeleteFile(string filePath)
        {
            FileInfo config = new FileInfo(filePath);
            if (config.Exists)
            {
                config.Delete();
            }
        }

        /// <summary>
        /// Reads each public property of this object's runtime type that has a public setter from
        /// value and assigns it here. Values of reference-type properties are shared, not
        /// duplicated.
        /// </summary>
        public void Copy(T value)
        {
            foreach (PropertyInfo propertyInfo in GetType().GetProperties())
            {
                if (propertyInfo.GetSetMethod() != null)
                {
                    propertyInfo.SetValue(
                        this,
                        propertyInfo.GetValue(value, null), //Copy the data.
                        null);
                }
            }
        }

        /// <summary>
        /// MemberwiseClone is shallow, so reference fields in the copy point to the same objects as
        /// the original.
        /// </summary>
        public T Clone()
        {
            return (T)MemberwiseClone();
        }
    }
}
