using System;
using System.IO;

namespace Intelledox.Common
{
    public static class Functions
    {
        /// <summary>
        /// The extension of a file name with its dot, or "" where it has none or is no valid path.
        /// </summary>
        public static string SafeGetExtension(string fileName)
        {
            // Path.GetExtension returns null for a null name and throws on invalid path
            // characters, so both become "".
            try
            {
                return Path.GetExtension(fileName) ?? "";
            }
            catch (ArgumentException)
            {
                return "";
            }
        }
    }
}
