using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Activation
{
    /// <summary>
    /// The one text lookup of the program: texts, message keys and menu texts of the chosen
    /// language, read from its file beside the program ("key=value" lines). A text with no entry
    /// is shown as it is.
    /// </summary>
    internal static class ComboItems
    {
        private static Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// Reads a language file into a table; lines without "=" and lines starting with "#" are
        /// skipped.
        /// </summary>
        public static Dictionary<string, string> ReadLanguageFile(string path)
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int separator = line.IndexOf('=');
                if (separator > 0 && !line.StartsWith("#"))
                    table[line.Substring(0, separator)] = line.Substring(separator + 1).Replace("\\n", "\r\n");
            }
            return table;
        }

        public static void Load(string path)
        {
            texts = File.Exists(path) ? ReadLanguageFile(path) : new Dictionary<string, string>();
        }

        public static string Translate(string text)
        {
            string translated;
            if (text != null && texts.TryGetValue(text, out translated))
                return translated;
            return text;
        }

        public static string GetText(string message)
        {
            return Translate(message);
        }

        public static string GetMsg(string key)
        {
            return Translate(key);
        }

        public static string ToLang(this string text)
        {
            return Translate(text);
        }
    }
}
