/*
 * Keeps each list of items as one XML file that callers read whole with Load, change in memory and
 * write back whole with Save; both resolve the same App_Data path from the name.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml.Serialization;

namespace Intelledox.Controller
{
    /// <summary>
    /// Keeps a list of items in one XML file under the application's App_Data folder.
    /// </summary>
    internal static class XmlStore
    {
        public static List<T> Load<T>(string fileName)
        {
            string path = PathOf(fileName);
            // Until the first Save no file exists, and that reads as an empty list.
            if (!File.Exists(path))
            {
                return new List<T>();
            }

            using (FileStream stream = File.OpenRead(path))
            {
                return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(stream);
            }
        }

        public static void Save<T>(string fileName, List<T> items)
        {
            string path = PathOf(fileName);
            // Save overwrites the whole file and creates App_Data first if it is absent.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(List<T>)).Serialize(stream, items);
            }
        }

        private static string PathOf(string fileName)
        {
            return Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", fileName);
        }
    }
}
