using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Activation;

namespace SimpleVideoCompress
{
    /// <summary>
    /// The languages shipped in the Languages folder beside the program, one "code.txt" file each
    /// (its "LanguageName" entry is the name shown), and the loading of the chosen one.
    /// </summary>
    public static class frmLanguage
    {
        public static List<string> LangCodes = new List<string>();
        public static List<string> LangDesc = new List<string>();
        public static List<Image> LangImg = new List<Image>();

        static frmLanguage()
        {
            string folder = Path.Combine(Application.StartupPath, "Languages");
            if (!Directory.Exists(folder))
                return;
            string[] files = Directory.GetFiles(folder, "*.txt");
            System.Array.Sort(files);
            foreach (string file in files)
            {
                string name;
                if (!ComboItems.ReadLanguageFile(file).TryGetValue("LanguageName", out name))
                    name = Path.GetFileNameWithoutExtension(file);
                LangCodes.Add(Path.GetFileNameWithoutExtension(file));
                LangDesc.Add(name);
                // No flag art ships with the program.
                LangImg.Add(null);
            }
        }

        /// <summary>
        /// Loads the texts of the language saved in the settings.
        /// </summary>
        public static void SetLanguage()
        {
            ComboItems.Load(Path.Combine(Application.StartupPath, "Languages", Properties.Settings.Default.Language + ".txt"));
        }
    }
}
