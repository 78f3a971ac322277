using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Torrimex.Toolkit.LanguageTranslation
{
    /// <summary>
    /// The user interface's texts, from the English string table shipped with the module
    /// (Strings.en.txt: one "key=text" a line).
    /// </summary>
    public static class LT
    {
        private static readonly Dictionary<string, string> _Texts = Load();

        /// <summary>
        /// The text for the key; the key itself where the table has none.
        /// </summary>
        public static string Get(string key)
        {
            string text;
            return _Texts.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>
        /// The number format of the user interface's language.
        /// </summary>
        public static NumberFormatInfo NumberFmt
        {
            get { return CultureInfo.GetCultureInfo("en").NumberFormat; }
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            using (Stream stream = typeof(LT).Assembly.GetManifestResourceStream("Strings.en.txt"))
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0)
                    {
                        texts[line.Substring(0, equals)] = line.Substring(equals + 1);
                    }
                }
            }
            return texts;
        }
    }
}
