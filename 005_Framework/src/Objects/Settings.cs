/*
 * Persists an object's public properties as XML, either plain or passed through StringFunctions
 * encryption, and reads them back. Each serializer is built from the runtime type, so a derived
 * class writes and reads its own properties. The load methods return a new object rather than
 * filling this one, which leaves the copying to callers.
 */
using Framework.Functions;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Framework.Objects
{
    public class Settings
    {
        public virtual string Filename { get; set; }

        public virtual string FullName { get; set; }

        public void SaveEncrypted(string fullName = null)
        {
            // An omitted or empty path falls back to FullName.
            if (string.IsNullOrEmpty(fullName))
            {
                fullName = FullName;
            }
            var serializer = new XmlSerializer(GetType());
            if (!Directory.Exists(Path.GetDirectoryName(fullName)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullName));
            }
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                // The whole serialized XML is encrypted as one string and overwrites any existing
                // file.
                File.WriteAllText(fullName, StringFunctions.EncryptString(writer.ToString()));
            }
        }

        public void Save()
        {
            var serializer = new XmlSerializer(GetType());
            if (!Directory.Exists(Path.GetDirectoryName(FullName)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FullName));
            }
            using (var writer = new StreamWriter(FullName))
            {
                serializer.Serialize(writer, this);
            }
        }

        public virtual Settings LoadEncrypted()
        {
            var serializer = new XmlSerializer(GetType());
            var settings = new Settings();
            // A missing file, or XML that fails to deserialize, yields an empty base Settings
            // instead of the derived type.
            if (File.Exists(FullName))
            {
                using (var reader = new StringReader(StringFunctions.DecryptString(File.ReadAllText(FullName))))
                {
                    // Only deserialization sits in the try; its failure is logged with the file
                    // name and not rethrown, while errors from reading the file or from
                    // DecryptString reach the caller.
                    try
                    {
                        settings = (Settings)serializer.Deserialize(reader);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Report(ex, "Settings(" + Path.GetFileName(FullName) + ")", nameof(LoadEncrypted));
                    }
                }
            }
            return settings;
        }

        /// <summary>
        /// Reads the unencrypted XML written by Save; unlike LoadEncrypted, deserialization errors
        /// reach the caller.
        /// </summary>
        public virtual Settings Load()
        {
            var serializer = new XmlSerializer(GetType());
            var settings = new Settings();
            if (File.Exists(FullName))
            {
                using (var reader = XmlReader.Create(FullName))
                {
                    settings = (Settings)serializer.Deserialize(reader);
                }
            }
            return settings;
        }
    }
}
