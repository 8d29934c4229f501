/*
 * Holds application-wide settings for the Windows layer as static members: the active database
 * configuration, user settings, main form, grid menu type, a default report factory and a
 * name-keyed list of database configurations.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Framework.Exceptions;
using Framework.Win.Interfaces;
using Framework.Win.Objects;
using System;
using System.Collections.Generic;

namespace Framework.Win
{
    public static class GlobalVariablesWin
    {
        private static DatabaseConfiguration _databaseConfiguration;

        public static DatabaseConfiguration DatabaseConfiguration
        {
            get => _databaseConfiguration;
            // Setting this also copies the SQL connection string into
            // GlobalVariables.ConnectionString, and setting null sets that string to null.
            set 
            {
                _databaseConfiguration = value;
                GlobalVariables.ConnectionString = _databaseConfiguration?.ConnectionStringSql;
            }
        }

        public static UserConfiguration UserConfiguration { get; set; }

        public static IMainForm MainForm { get; set; }
        
        public static Type GridMenusType { get; set; }

        public static Func<Type, XtraReport> DefaultReport { get; set; }

        public static Dictionary<string, DatabaseConfiguration> DatabaseConfigurationList = [];

    }
}
