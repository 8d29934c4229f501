using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.Xpo.Metadata;
using Framework.Attributes;
using Framework.Automations;
using Framework.Entities.Customers;
using Framework.Enums;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Framework;

public static class GlobalVariables
{
    private static Customer _customer;

    public static bool DeveloperMode { get; set; } = false;
    private static string _settingsPath;
    public static Customer Customer
    {
        get => _customer;
        set
        {
            // Setting the customer clears the cached automations so they reload for the new
            // customer, reloads the logo (without making an empty one) and rebuilds the type list.
            _customer = value;
            _automations = null;
            CustomerLogo = Customer is null ? null : Entities.Binaries.Binary.Find(Customer.Session, BinaryContentType.Image, Customer.GetType().FullName, Customer.RecordId).FirstOrDefault()?.GetContent() as Bitmap;
            RefreshCustomerTypes();
        }
    }

    /// <summary>
    /// Module names licensed for the active customer.
    /// Null means licensing is not enforced (all modules accessible); an empty collection
    /// means no licensed modules, so everything is locked.
    /// </summary>
    private static IReadOnlyCollection<string> _licensedModules;
    public static IReadOnlyCollection<string> LicensedModules
    {
        get => _licensedModules;
        set { _licensedModules = value; RefreshCustomerTypes(); }
    }

    /// <summary>
    /// Rebuilds the customer type list from the active customer's types, keeping only licensed ones,
    /// and appends the custom class types.
    /// </summary>
    private static void RefreshCustomerTypes()
    {
        // With no customer set, CustomerTypes keeps its previous contents.
        if (_customer == null) return;
        CustomerTypes = _customer.GetTypes().Where(IsLicensed).ToList();
        // Custom classes are appended without a license check.
        CustomerTypes.AddRange(CustomClassInfos.Select(c => c.ClassType).ToList());
    }

    /// <summary>
    /// True when the active customer is entitled to the given module. An empty module name, or no
    /// resolved entitlement set, is always licensed.
    /// </summary>
    public static bool IsLicensed(string module)
    {
        return string.IsNullOrEmpty(module) || _licensedModules == null || _licensedModules.Contains(module, StringComparer.OrdinalIgnoreCase);
    }

    public static bool IsLicensed(Type type)
    {
        // Types without LicensedModuleAttribute are always licensed.
        return type == null || IsLicensed(type.GetAttribute<LicensedModuleAttribute>()?.Module);
    }

    public static CustomerUser CustomerUser { get; set; }
    public static List<Type> CustomerTypes = [];
    public static List<XPClassInfo> CustomClassInfos { get; set; } = [];
    public static Bitmap CustomerLogo = null;

    public static string SettingsPath
    {
        get => _settingsPath;
        set
        {
            _settingsPath = value;
            // If only the legacy "<path>.Win" folder exists, it is moved into place instead of
            // creating an empty folder.
            if (!Directory.Exists(_settingsPath + @"\"))
            {
                if (Directory.Exists(_settingsPath + @".Win\"))
                {
                    Directory.Move(_settingsPath + @".Win\", _settingsPath + @"\");
                    return;
                }
                Directory.CreateDirectory(_settingsPath + @"\");
            }
        }
    }

    /// <summary>
    /// Active database connection string.
    /// </summary>
    public static string ConnectionString { get; set; }

    static List<Automation> _automations;
    public static List<Automation> Automations
    {
        // Loaded on first access and cached until the customer changes or the list is replaced.
        // With no customer, the result is an empty list.
        get => _automations ??= Customer is null ? [] : AutomationStore.LoadEnabled();
        set => _automations = value;
    }

    /// <summary>
    /// Módosító paraméter az SQL lekérdezésekbe
    /// </summary>
    public static List<ParameterInfo> GetParameterInfos()
    {
        return [];
    }

    /// <summary>
    /// Módosító paraméter a clean SQL lekérdezésekbe
    /// </summary>
    public static List<KeyValuePair<string, object>> GetKeyValuePairs()
    {
        return [];
    }

    public static DbParameter[] GetDbParameters()
    {
        List<DbParameter> prms = [];
        GetKeyValuePairs().ForEach(kvp =>
        {
            prms.Add(new SqlParameter { ParameterName = GetDbParameterName(kvp.Key), Value = kvp.Value });
        });
        return [.. prms];
    }

    /// <summary>
    /// Adds the "@" prefix that SqlClient expects, unless the name is empty or already has one.
    /// </summary>
    private static string GetDbParameterName(string parameterName)
    {
        if (string.IsNullOrEmpty(parameterName) || parameterName.StartsWith('@'))
            return parameterName;
        else
            return "@" + parameterName;
    }

    public static bool UseUnifiedCharacters { get; set; } = true;
}
