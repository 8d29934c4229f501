/*
 * Static helpers used across the core: finding loaded assemblies, XML persistence of objects and
 * lists to files or strings, turning enums into lookup dictionaries, building path names over tree
 * records, looking up a tax number through an external client, and counting the records that point
 * at a given record. The methods share no state and can be called in any order.
 * DeSerializeDBObject and GetAFMInfo log failures and return null; the file loaders fall back to a
 * fresh instance when the file is missing.
 */
using Framework;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using DevExpress.Xpo;
using RallaDex.FirmRegistryInfoClient;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

namespace MelsaTor.Core.Common
{
    public static class Functions
    {
        public static List<Assembly> GetSafeAssemblies()
        {
            // Only assemblies whose full name starts with "MelsaTor" are returned, and only those
            // already loaded into the current domain.
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith("MelsaTor")).ToList();
        }

        public static void SaveObjectToXml(object obj, string fileName)
        {
            var serializer = new XmlSerializer(obj.GetType());
            // A directory is created only when the path has a directory part that does not exist
            // yet; a bare file name is written relative to the current directory, and StreamWriter
            // overwrites any existing file.
            string? directory = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            using (var writer = new StreamWriter(fileName))
            {
                serializer.Serialize(writer, obj);
            }
        }

        public static object? LoadObjectFromXml(Type type, string fileName)
        {
            var serializer = new XmlSerializer(type);
            // When the file is missing, the caller gets a new default instance from the
            // parameterless constructor instead of null.
            object? obj = Activator.CreateInstance(type);
            if (File.Exists(fileName))
            {
                using (XmlReader reader = XmlReader.Create(fileName))
                {
                    obj = serializer.Deserialize(reader);
                }
            }
            return obj;
        }

        public static object? LoadObjectListFromXml(Type type, string fileName)
        {
            // The file must hold a serialized List of the given type; when it is missing, an empty
            // list is returned.
            var genericListType = typeof(List<>).MakeGenericType(type);
            var obj = Activator.CreateInstance(genericListType);
            XmlSerializer serializer = new XmlSerializer(genericListType);
            if (File.Exists(fileName))
            {
                using (XmlReader reader = XmlReader.Create(fileName))
                {
                    obj = serializer.Deserialize(reader);
                }
            }
            return obj;
        }

        public static Dictionary<int, string> EnumToDictionary<T>()
            where T : Enum
        {
            // For int-based enums GetHashCode is the numeric value, so DoctorCertificate.No
            // becomes key -1. The value is the DescriptionAttribute text, or the member name when
            // there is none.
            return Enum.GetValues(typeof(T))
                .Cast<T>()
                .ToDictionary(t => t.GetHashCode(), t => t.GetAttribute<DescriptionAttribute>()?.Description ?? t.ToString());
        }

        /// <summary>
        /// A function that returns the GenericName through the hierarchy of its parents
        /// </summary>
        public static string GetGenericDBItemFullName(Session session, Type type, int recordId)
        {
            // Recurses through ParentId up to the root and joins names root first, so a record "B"
            // whose parent is "A" gives "A \ B".
            GenericTreeDBItem? genericObject = session.GetObjectByKey(type, recordId) as GenericTreeDBItem;
            string name = genericObject.Name;
            if (genericObject.ParentId.HasValue)
            {
                name = GetGenericDBItemFullName(session, type, genericObject.ParentId.Value) + " \\ " + genericObject.Name;
            }
            return name;

        }

        public static AfmInfo GetAFMInfo(string afm, Session session)
        {
            AfmInfo? result = null;
            // Returns null for an empty number or for any failure, so callers must check the
            // result.
            if (string.IsNullOrEmpty(afm))
            {
                return result;
            }
            Framework.Entities.Customers.Customer customer = GenericFunctions.GetCustomer(session);

            // The client call runs on a pool thread but is awaited synchronously with Wait; its
            // exceptions arrive wrapped in an AggregateException and are logged by the catch
            // below.
            var task = Task.Run(() =>
            {
                using (IAadeAfmInfoClient client = AadeAfmInfoClient.Create(customer.AADEUsername, customer.AADEPassword))
                {
                    return client.GetAfmInfo(afm);
                }
            });
            try
            {
                task.Wait();
                result = task.Result.AfmInfo;

            }
            catch (Exception ex)
            {
                ErrorLog.Report(ex, "Functions", "GetAFMInfo");
            }
            return result;
        }

        public static string SerializeDBObject(BaseDBItem obj)
        {
            string output = "";
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (StringWriter writer = new StringWriter())
            {
                // Serializes the object returned by a lookup on its own session, using its class
                // info and key.
                serializer.Serialize(writer, obj.Session.GetObjectByKey(obj.Session.GetClassInfo(obj.GetType()), obj.ClassInfo.GetId(obj)));
                output = writer.ToString();
            }

            return output;
        }

        public static object? DeSerializeDBObject(Type type, string xml)
        {
            object? obj = null;
            // Null or empty XML returns null, and any serializer error is logged and also gives
            // null.
            if (string.IsNullOrEmpty(xml))
            {
                return obj;
            }
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);

                using (StringReader reader = new StringReader(xml))
                {
                    obj = serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {

                ErrorLog.Report(ex, "Functions", "DeSerializeDBObject");
            }
            return obj;
        }

        public static string DescribeUses(BaseDBItem record, params (Type type, string property)[] users)
        {
            // A null record, a record with no session, or a record not saved yet has no stored
            // references, so the result is an empty string.
            if (record?.Session is null || record.Session.IsNewObject(record))
            {
                return string.Empty;
            }

            CultureInfo culture = CultureInfo.CurrentUICulture;

            List<string> parts = new();
            foreach ((Type type, string property) in users)
            {
                // Counts the stored objects of this type whose property equals the record; a null
                // result from Evaluate counts as 0.
                int count = Convert.ToInt32(
                    record.Session.Evaluate(
                        type,
                        DevExpress.Data.Filtering.CriteriaOperator.Parse("Count()"),
                        new DevExpress.Data.Filtering.BinaryOperator(property, record)) ?? 0);

                if (count > 0)
                {
                    // Only non-zero counts are listed, with the singular or plural caption in
                    // lower case, e.g. 2 and 0 give only "2 " plus the plural caption.
                    string name = type.GetCaption(count == 1 ? CaptionType.Singular : CaptionType.Plural).ToLower(culture);
                    parts.Add($"{count} {name}");
                }
            }

            return string.Join(", ", parts);
        }
    }
}
