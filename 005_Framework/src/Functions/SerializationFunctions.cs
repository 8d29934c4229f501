/*
 * Extension helpers that write objects as indented JSON or XML and read them back. XPO persistent
 * objects get a converter factory bound to their own session, so their references serialize
 * through it.
 */
using Framework.XPO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using Microsoft.Extensions.DependencyInjection;

namespace Framework.Functions
{
    public static class SerializationFunctions
    {
        public static string SerializeToJson(this object obj)
        {
            JsonSerializerOptions options;
            // The item's Session, cast to DBItemSession, is registered as the UnitOfWork singleton
            // that PersistentBaseConverterFactory resolves. IgnoreCycles writes null where a
            // reference loops back.
            if (obj is BaseDBItem)
            {
                var serviceProvider = new ServiceCollection().AddSingleton<UnitOfWork>((obj as BaseDBItem).Session as DBItemSession).BuildServiceProvider();
                options = new()
                {
                    WriteIndented = true,
                    ReferenceHandler = System.Text.Json.Serialization.ReferenceHandler.IgnoreCycles,
                    Converters = { new PersistentBaseConverterFactory(serviceProvider) }
                };
            }
            else
            {
                options = new()
                {
                    WriteIndented = true,
                    ReferenceHandler = System.Text.Json.Serialization.ReferenceHandler.IgnoreCycles
                };
            }
            return JsonSerializer.Serialize(obj, options);
        }

        public static T DeserializeFromJson<T>(this string json)
        {
            // Null options mean the System.Text.Json defaults, including case-sensitive property
            // names.
            JsonSerializerOptions options = null;
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static T FromXML<T>(string xml)
        {
            using var stream = new StringReader(xml);
            // A new XmlSerializer is built for typeof(T) on each call; malformed XML throws
            // InvalidOperationException.
            var rtn = new XmlSerializer(typeof(T));
            return (T)rtn.Deserialize(stream);
        }

        public static string ToXML<T>(T obj)
        {
            using var stringWriter = new StringWriter(new StringBuilder());
            var xmlSerializer = new XmlSerializer(typeof(T));
            xmlSerializer.Serialize(stringWriter, obj);
            return stringWriter.ToString();
        }
    }
}
