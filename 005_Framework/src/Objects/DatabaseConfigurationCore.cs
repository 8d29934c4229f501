/*
 * Holds the connection details of one database as a Settings object kept in an encrypted file
 * under GlobalVariables.SettingsPath, and builds connection strings from them. The filename
 * constructor fixes FullName, and LoadEncrypted then copies the stored values into this instance.
 */
using Framework.Functions;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Framework.Objects
{
    public class DatabaseConfigurationCore : Settings
    {
        public string DataSource { get; set; }

        public string UserId { get; set; }

        public string Password { get; set; }

        public string InitialCatalog { get; set; }

        public Guid CustomerGuid { get; set; }

        public string ServiceUrl { get; set; }

        /// <summary>
        /// XmlIgnore keeps LastBackup out of the saved file, so it is neither persisted nor copied
        /// back by LoadEncrypted.
        /// </summary>
        [XmlIgnore]
        public DateTime LastBackup { get; set; }

        public DatabaseConfigurationCore()
        {
        }

        /// <param name="filename"></param>
        public DatabaseConfigurationCore(string filename)
        {
            // A null filename keeps whatever Filename already holds, and FullName is rebuilt
            // either way.
            if (filename != null)
            {
                Filename = filename;
            }
            FullName = Path.Combine(GlobalVariables.SettingsPath, Filename);
        }

        /// <summary>
        /// Adds an XpoProvider entry for the XPO layer; ConnectionStringSql leaves it out for plain
        /// ADO.NET connections.
        /// </summary>
        public string ConnectionString => $"XpoProvider=MSSqlServer;" +
                                          $"data source={DataSource};" +
                                          $"user id={UserId};" +
                                          $"password={Password};" +
                                          $"initial catalog={InitialCatalog};" +
                                          $"Persist Security Info=true;" +
                                          $"Encrypt=True;" +
                                          $"TrustServerCertificate=False;";

        public string ConnectionStringSql => $"data source={DataSource};" +
                                          $"user id={UserId};" +
                                          $"password={Password};" +
                                          $"initial catalog={InitialCatalog};" +
                                          $"Persist Security Info=true;" +
                                          $"Encrypt=True;" +
                                          $"TrustServerCertificate=False;";

        /// <summary>
        /// Declared with new rather than override, so a call through a Settings reference runs the
        /// base method and copies nothing into this object.
        /// </summary>
        public new void LoadEncrypted()
        {
            // The base returns a plain Settings when the file is missing or fails to deserialize,
            // so the pattern fails and every property keeps its current value.
            if (!(base.LoadEncrypted() is DatabaseConfigurationCore database))
            {
                return;
            }
            DataSource = database.DataSource;
            UserId = database.UserId;
            Password = database.Password;
            InitialCatalog = database.InitialCatalog;
            CustomerGuid = database.CustomerGuid;
            ServiceUrl = database.ServiceUrl;
        }
    }
}
