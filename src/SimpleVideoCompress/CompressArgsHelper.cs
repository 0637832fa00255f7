/*
 * Turns one input video and the user's saved settings into an ffmpeg argument string and an output
 * path, packed into a CompressArgs. GetCompressArgs joins the input path, an optional scale filter
 * from GetVideoSize and the caller's output parameters, and takes the output path from GetFile.
 * GetFile picks the folder through OutputDirectory, applies the filename pattern, then settles a
 * clash with an existing file by the OutputWhenExists setting: overwrite, skip, ask, or number the
 * name through a suffix or prefix. The string "None" stands in for a path when a file is skipped,
 * the dialog is cancelled or no setting matches. GetCompressProfileArgs separately reads a
 * profile's extension and arguments from the XML settings file.
 */
using System.IO;
using System.Windows.Forms;

namespace SimpleVideoCompress
{
    /// <summary>
    /// Extension and argument text of one compression profile, filled by GetCompressProfileArgs.
    /// </summary>
    public class CompressProfileArgs
    {
        public string Extension = "";
        public string Args = "";

    }

    public class CompressArgsHelper
    {
        /// <summary>
        /// Converts a size choice into the value of ffmpeg's scale filter; "Default" or blank gives
        /// an empty string, which GetCompressArgs takes as no scaling.
        /// </summary>
        public string GetVideoSize(string video_size) 
        { 
            string ret_size = "";

            if (video_size.Trim() == "Default" || video_size.Trim() == string.Empty) 
            {   
                return "";  
            }

            // A fixed size such as "1280x720" or "1280*720" becomes "1280:720".
            if (video_size.IndexOf("%") < 0) {
                ret_size = video_size.Replace("x", ":").Replace("X", ":").Replace("*", ":");
            }
            else {
                // there are x% style so convert % to actual size specifier
                ret_size = video_size;
                try
                {
                    ret_size = ret_size.Replace("%", "");
                    // Commas are turned into dots and parsed with en-US rules, so "12,5" and
                    // "12.5" both mean 12.5 percent; text that does not parse lands in the catch
                    // and gives an empty string.
                    decimal percent = decimal.Parse(ret_size.Replace(",", "."), new System.Globalization.CultureInfo("en-US"));
                    decimal divider = new System.Decimal(100);
                    decimal factor = percent / divider;
                    // At most two decimals are kept: "50%" gives 0.5 and "iw*0.5:ih*0.5", while
                    // "33.333%" gives 0.33333, written as "0.33".
                    ret_size = factor.ToString("0.##", new System.Globalization.CultureInfo("en-US"));            
                    ret_size = "iw*" + ret_size + ":ih*" + ret_size;
                }
                catch { ret_size = ""; }
            }

            return ret_size;
        }
        /// <summary>
        /// Builds the command for one file; for input C:\v\a.mp4, size "50%" and params "-c:v
        /// libx264" the result is -i "C:\v\a.mp4" -vf scale=iw*0.5:ih*0.5 followed by the params.
        /// </summary>
        public CompressArgs GetCompressArgs(string filepath, string outputext, string outputparams, string videoSize)
        { 
            CompressArgs ca = new CompressArgs();

            string format_string = "";

            // Resolved first, so any overwrite dialog or folder creation happens before the input
            // is probed; the value may be "None".
            ca.OutputFile = this.GetFile(filepath, outputext);

            FFMPEGInfo ffmpeg_info = new FFMPEGInfo(filepath);

            string vs = GetVideoSize(videoSize);
            string video_size_args = "";
            video_size_args += "-i \"" + filepath + "\"";
            if (vs != string.Empty)
            {
                video_size_args += " -vf scale=" + vs + " ";
            }

            ca.Args = video_size_args + " " + outputparams + format_string;
            
            // The mute flag goes after the caller's parameters, at the very end of the arguments.
            if (Properties.Settings.Default.MuteAudio) ca.Args += " -an";

            // The duration comes from the probe of the input, made by FFMPEGInfo.
            ca.DurationMsecs = ffmpeg_info.DurationMsecs;
            ca.InputFile = filepath;

            return ca;
        }

        /// <summary>
        /// Returns the patterned name if free, otherwise puts the prefix, with %n% replaced by 1,
        /// 2, 3 and so on, in front of the name until a free one is found; with pattern
        /// "%file%_small" and prefix "%n%_", a.mp4 tries a_small.mp4, then 1_a_small.mp4, then
        /// 2_a_small.mp4.
        /// </summary>
        public string GetFilePrefix(string filepath, string ext, string prefix)
        {
            string file = "";
            string file_named = "";

            string dir = OutputDirectory(filepath);

            file = Path.GetFileNameWithoutExtension(filepath);
            file_named = Properties.Settings.Default.OutputFilenamePattern.Replace("%file%", file);
            string f = Path.Combine(dir, file_named + ext);

            if (File.Exists(f)) // si le nom existe, on incremente
            {
                int n = 1; // commencer l'increment par 1
                bool b = false;
                do
                {
                    string pre = prefix.Replace("%n%", n.ToString());

                    f = Path.Combine(dir, pre + file_named + ext);
                    if (!File.Exists(f)) // verifier si le nouveau nom imcremente existe tjs
                    {
                        return f; // sauvegarde sous ce nom
                    }

                    n++;
                } while (!b);
            }
            else
            {
                return f;
            }


            return "None";
        }
        /// <summary>
        /// Same search as GetFilePrefix, but the numbered text goes between name and extension, so
        /// a_small.mp4 is followed by a_small plus the suffix plus .mp4.
        /// </summary>
        public string GetFileSuffix(string filepath, string ext, string suffix) 
        {
            string file = "";
            string file_named = "";

            string dir = OutputDirectory(filepath);

            file = Path.GetFileNameWithoutExtension(filepath);
            file_named = Properties.Settings.Default.OutputFilenamePattern.Replace("%file%", file);
            string f = Path.Combine(dir, file_named + ext);

            if (File.Exists(f)) // si le nom existe, on incremente
            {
                int n = 1; // commencer l'increment par 1
                bool b = false;
                do
                {
                    string suf = suffix.Replace("%n%", n.ToString());

                    f = Path.Combine(dir, file_named + suf + ext);
                    if (!File.Exists(f)) // verifier si le nouveau nom imcremente existe tjs
                    {
                        return f; // sauvegarde sous ce nom
                    }

                    n++;
                } while (!b);
            }
            else
            {
                return f;
            }


            return "None";
        }
        /// <summary>
        /// Returns the patterned path only when no file is there yet; an existing file yields
        /// "None" so the input is skipped.
        /// </summary>
        public string GetFileSkip(string filepath, string ext) 
        {
            string file = "";
            string file_named = "";

            string dir = OutputDirectory(filepath);

            file = Path.GetFileNameWithoutExtension(filepath);
            file_named = Properties.Settings.Default.OutputFilenamePattern.Replace("%file%", file);
            string f = Path.Combine(dir, file_named + ext);

            if (!File.Exists(f)) 
            {
                return f;
            }

            return "None";
        }
        /// <summary>
        /// The folder the outputs of one input file go to: beside it, in a folder under its own
        /// ("%samedirstruct%" followed by the folder's name) or in the chosen folder.
        /// </summary>
        private string OutputDirectory(string filepath)
        {
            string dir = Path.GetDirectoryName(filepath); // directoire par defaut            
            if (Properties.Settings.Default.OutputFolder.StartsWith("%samedirstruct%"))
            {
                // StartsWith was checked, so idx is 0 and the rest of the setting is the
                // subfolder: "%samedirstruct%out" with input C:\v\a.mp4 gives C:\v\out.
                int idx = Properties.Settings.Default.OutputFolder.IndexOf("%samedirstruct%");
                int offset = idx + "%samedirstruct%".Length;
                string structure = Properties.Settings.Default.OutputFolder.Substring(offset);
                dir=Path.Combine(dir, structure);
            }
            else if (Properties.Settings.Default.OutputFolderIndex != 0)
            {
                // Index 0 keeps the input's own folder; any other index takes OutputFolder as a
                // full path.
                dir = Properties.Settings.Default.OutputFolder;
            }

            return dir;
        }
        /// <summary>
        /// Chooses the output path for one input; an explicit path set on the main form wins over
        /// every setting.
        /// </summary>
        public string GetFile(string filepath, string ext)
        {
            // if explicit output filepath is set, use that
            if (frmMain.Instance.ExplicitOutputFilepath != string.Empty)
            {
                // Returned as is, with no folder creation and no check for an existing file.
                return frmMain.Instance.ExplicitOutputFilepath;
            }

            string file = "";
            string file_named = "";            

            string dir = OutputDirectory(filepath);

            // Only this method creates the output folder; the prefix, suffix and skip helpers just
            // test for files in it.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            file = Path.GetFileNameWithoutExtension(filepath);
            file_named = Properties.Settings.Default.OutputFilenamePattern.Replace("%file%", file);

            // Mode 0 overwrites: the path is returned whether or not a file is there.
            if (Properties.Settings.Default.OutputWhenExists == 0) 
            {
                return Path.Combine(dir, file_named + ext);
            }
            if (Properties.Settings.Default.OutputWhenExists == 1) 
            {
                return GetFileSkip(filepath, ext);
            }
            if (Properties.Settings.Default.OutputWhenExists == 2) 
            {                
                string f4 = Path.Combine(dir, file_named + ext);
                if (!File.Exists(f4))
                {
                    return f4;
                }
                else
                {
                    // Once the user has asked for the choice to be repeated, the dialog is no
                    // longer shown and the form's repeat calculation decides the path.
                    if (!frmMain.Instance.OutputFileActionRepeat)
                    {
                        using (frmOutputFileAsk foa = new frmOutputFileAsk(filepath, dir, f4))
                        {
                            if (foa.ShowDialog() == DialogResult.OK)
                            {
                                return frmOutputFileAsk.CalculateOutputFileRepeatAction(filepath, f4, dir);
                            }
                            else
                            {
                                // Cancelling the dialog skips this input.
                                return "None";
                            }
                        }
                    }
                    else
                    {
                        return frmOutputFileAsk.CalculateOutputFileRepeatAction(filepath, f4, dir);
                    }
                }
            }
            if (Properties.Settings.Default.OutputWhenExists == 3) 
            {
                return GetFileSuffix(filepath, ext, Properties.Settings.Default.OutputSuffix);
            }
            if (Properties.Settings.Default.OutputWhenExists == 4) 
            {
                return GetFilePrefix(filepath, ext, Properties.Settings.Default.OutputPrefix);
            }


            // An OutputWhenExists value outside 0 to 4 skips the input.
            return "None";
        }

        #region parsing to remove default params that you've not been asked for
        /// <summary>
        /// True when the text, wrapped in spaces, occurs past the first character; a match at index
        /// 0 is not counted.
        /// </summary>
        private bool InStr(string text, string param_string) {
            return param_string.IndexOf(" " + text + " ") > 0;
        }
        /// <summary>
        /// Passes each option text, spaces included, to the overload below, so the second search
        /// runs on the first one's output.
        /// </summary>
        private string RemoveDefaults(string param_string) {
            string ret_str = "";
            ret_str = RemoveDefaults(" -c:a",    param_string);
            ret_str = RemoveDefaults(" -c:v",    ret_str);
            return ret_str;
        }
        /// <summary>
        /// Cuts the first space-wrapped match and its value from the string; " -preset fast -c:v
        /// libx264 -crf 23" with "-c:v" gives "  -preset fast -crf 23", and the result always gains
        /// a leading space.
        /// </summary>
        private string RemoveDefaults(string text, string param_str) {
           if (param_str.IndexOf(" " + text + " ") > 0 ) {
                    string match = " " + text + " ";
                    int idx = param_str.IndexOf(match);
                    int idxStart = param_str.IndexOf(match) + match.Length;
                    // A quoted value runs to the next matching quote, which is dropped along with
                    // it.
                    if (param_str.Substring(idxStart,1) == "\"") {
                        int idxFinish = param_str.IndexOf("\"",idxStart+1);
                        return " " + param_str.Substring(0, idx) + param_str.Substring(idxFinish+1);
                    } else if (param_str.Substring(idxStart,1) == "\'") {
                        int idxFinish = param_str.IndexOf("\'",idxStart+1);
                        return " " + param_str.Substring(0, idx) + param_str.Substring(idxFinish+1);
                    } else {
                        int idxFinish = param_str.IndexOf(" ",idxStart);
                        // With no space after the value, everything from the match to the end is
                        // cut.
                        if (idxFinish < 0) { idxFinish = param_str.Length-1; return " " + param_str.Substring(0, idx); }
                        return " " + param_str.Substring(0, idx) + param_str.Substring(idxFinish);
                    }
                } else return param_str;
        }
        #endregion

        /// <summary>
        /// Reads the profile for a mode index from the XML settings file; a file that fails to load
        /// shows a message and returns null.
        /// </summary>
        public CompressProfileArgs GetCompressProfileArgs(int compression_mode) {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            try {
                xmlDoc.Load(Activation.AppUtilities.SettingsFile);
            } catch {
                Activation.AppUtilities.ShowMessage("Error in Editable Xml file");
                return null;
            }

            string mode_string = "";
            // Indexes 0 to 11 map to the named modes; any other index, such as 12 or -1, falls
            // back to "GOOD".
            switch (compression_mode) {
                case 0 : mode_string = "MODERATE";    break;
                case 1 : mode_string = "MODERATE2";   break;
                case 2 : mode_string = "MODERATE3";   break;
                case 3 : mode_string = "GOOD";        break;
                case 4 : mode_string = "GOOD2";       break;
                case 5 : mode_string = "GOOD3";       break;
                case 6 : mode_string = "VERY_GOOD";   break;
                case 7 : mode_string = "VERY_GOOD2";  break;
                case 8 : mode_string = "VERY_GOOD3";  break;
                case 9 : mode_string = "GREAT";       break;
                case 10: mode_string = "GREAT2";      break;
                case 11: mode_string = "GREAT3";      break;
                default: mode_string = "GOOD";        break;
            }

            // Takes the first Mode element whose name attribute matches, and reads its Extension
            // and Args children.
            System.Xml.XmlNode xmlNode = xmlDoc.SelectSingleNode("Video/Compression/Mode[@name=\"" + mode_string + "\"]");
          
            CompressProfileArgs cpa = new CompressProfileArgs();
            cpa.Extension = xmlNode.SelectSingleNode("Extension").InnerText;
            cpa.Args = xmlNode.SelectSingleNode("Args").InnerText;

            // Codec setting 1 swaps every libx264 in the profile's arguments for libx265; other
            // values leave them as read.
            if (Properties.Settings.Default.VideoCodec == 1) {
                cpa.Args = cpa.Args.Replace("libx264", "libx265");
            }

            return cpa;
        }
    }

    /// <summary>
    /// Everything needed to run one compression: ffmpeg arguments, input and output paths, and the
    /// input's length.
    /// </summary>
    public class CompressArgs
    {
        public string Args = "";
        public string InputFile = "";
        public string OutputFile = "";
        /// <summary>
        /// Copied from the input probe in GetCompressArgs; 0 until filled.
        /// </summary>
        public int DurationMsecs = 0;
    }


}
