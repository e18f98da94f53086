// Stands in for the SmartLocalization package: texts read from the language file Resources/Language.txt.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

    public class LanguageManager
    {
        const string LANGUAGE_FILE = "Resources/Language.txt";

        static LanguageManager instance;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        /// <summary>
        /// Reads the plain key=value lines of the language file beside the program.
        /// </summary>
        private LanguageManager()
        {
            string path = Path.Combine(AppContext.BaseDirectory, LANGUAGE_FILE);
            foreach (string line in File.ReadAllLines(path))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1);
                }
            }
        }

        /// <summary>
        /// The text for key, or null when the file has no such key.
        /// </summary>
        public string GetTextValue(string key)
        {
            string value;
            return texts.TryGetValue(key, out value) ? value : null;
        }
    }
}
