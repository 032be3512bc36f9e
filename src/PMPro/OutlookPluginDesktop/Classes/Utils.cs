/*
 * Provides XML serialisation helpers and string storage in the current user's registry under a
 * fixed subkey. Deserialising refuses DTDs and resolves no external resources. Both registry
 * methods open the subkey with CreateSubKey, which creates it if it is absent.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace PMPro.OutlookPluginDesktop.Classes
{
    public static class Utils
    {
        /// <summary>
        /// XmlSerializer works from the static type T. Because a StringWriter reports UTF-16, the
        /// XML declaration names utf-16.
        /// </summary>
        public static string SerializeXML<T>(T obj)
        {
            var xmlSerializer = new XmlSerializer(typeof (T));
            string output;

            using (var stringWriter = new StringWriter())
            {
                xmlSerializer.Serialize(stringWriter, obj);
                output = stringWriter.ToString();
            }

            return output;
        }
        public static T DeserializeXML<T>(string data)
        {
            var xmlSerializer = new XmlSerializer(typeof (T));
            T item;

            using (var reader = new StringReader(data))
            using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                item = (T) xmlSerializer.Deserialize(xmlReader);
            }

            return item;
        }

        public static void SaveRegistryKey(string keyName, string keyValue)
        {
            // CreateSubKey opens the key if it exists and creates it otherwise. SetValue with a
            // string stores it as a string value.
            using (var softwareKey = Registry.CurrentUser.CreateSubKey("PMProKeys"))
            {
                softwareKey.SetValue(keyName, keyValue);
                softwareKey.Close();
            }
        }

        public static string GetRegistryKey(string keyName, string defaultValue)
        {
            // Because CreateSubKey is used here too, even a read creates the subkey when it does
            // not yet exist.
            using (var softwareKey = Registry.CurrentUser.CreateSubKey("PMProKeys"))
            {
                // Returns defaultValue when the name is absent; if that default is null, ToString
                // throws.
                return softwareKey.GetValue(keyName, defaultValue).ToString();
            }
        }
    }
}
