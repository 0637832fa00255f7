/*
 * Holds application-wide static state and helpers: product strings and file paths resolved from
 * StringTable when the class is first used, shared flags, counters and file lists, and dialog,
 * path, process and web utilities. SettingsFile and SecondaryConfigFile create per-user copies of
 * template files from the startup folder the first time they are read. The message and error
 * helpers write to the console when ConsoleMode is set and show dialogs otherwise. The two update
 * checks download a text list, match its lines against CurrentVersionKey, and then either show
 * messages or return a CheckVersionResult. MediaInfo at the end is a plain holder for video and
 * audio properties.
 */
using Activation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Net;

namespace Activation
{
    class AppUtilities
    {
        /// <summary>
        /// Win32 imports. SendMessage posts a raw window message, and LockWindowUpdate stops a
        /// window from redrawing until it is called again with IntPtr.Zero.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        [DllImport("user32")]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);

        public static System.Drawing.Color BrandColor = System.Drawing.Color.FromArgb(52,89,152);


        /// <summary>
        /// Static initializers run in the order they are written. ProductCode and BuildNumber must
        /// stay above CurrentVersionKey, because an unset string would join into the key as empty.
        /// </summary>
        public static string ProductCode = StringTable.GetString(10876);
        public static string BuildNumber = StringTable.GetString(38966);

        public static string CurrentVersionKey = ProductCode + StringTable.GetString(38705) + BuildNumber;
        /// <summary>
        /// CurrentVersionTag reads CurrentVersionKey while it is being initialized, so it has to
        /// stay below that field.
        /// </summary>
        public static string CurrentVersionTag = CurrentVersionKey + StringTable.GetString(38973);
        public static string UpdateDownloadUrl = StringTable.GetString(5815);

        public static string VersionCheckUrl = StringTable.GetString(39008);

        public static string ConfigFileName = StringTable.GetString(39146);

        public static string LogFileName = StringTable.GetString(39255);
        public static string TempFolder = StringTable.GetString(39380);
        public static string EncoderPath = StringTable.GetString(39516);
        public static string PresetFileName = StringTable.GetString(39690);

        /// <summary>
        /// These paths are joined by plain concatenation rather than Path.Combine, so any
        /// separators must come from the StringTable entries themselves.
        /// </summary>
        public static string SettingsFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + StringTable.GetString(16841) + ProductCode + StringTable.GetString(39775);
        public static string SecondaryFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + StringTable.GetString(16841) + ProductCode + StringTable.GetString(39816);
        public static string FfmpegExeName = StringTable.GetString(39853);

        public static string ToolsFolder = StringTable.GetString(41571);
        public static string SupportedExtensions = StringTable.GetString(42071);

        public static string LocalAppRoot = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + StringTable.GetString(42385);
        public static string PendingMessage = "";
        public static string HelpUrl = StringTable.GetString(42428);

        /// <summary>
        /// Stays null until something assigns it, so readers must check for null before indexing.
        /// </summary>
        public static string[] CommandArguments = null;

        //for FrmError
        public static bool ConsoleMode = false;        //for release this should be false. used in message functions
        public static bool SilentMode = false;
        public static bool IsEncoding = false;
        public static bool IsCancelled = false;
        public static bool IsDebugging = false;
        public static bool HasUpdate = false;
        public static int ProcessId = -1;
        public static int FrameIndex = -1;
        public static int CachedExitCode = -1;
        public static int ActiveJobIndex = -1;
        public static int RetryCount = -1;
        public static int SelectedIndex = -1;
        public static int TotalFrames = -1;

        public static int LastStep = -1;
        public static int QueueIndex = -1;

        #region

        public static string InputFilePath = "";
        public static string OutputFilePath = "";
        public static string AudioFilePath = "";
        public static string SubtitlePath = "";
        public static string ProfileName = "";
        public static string CodecName = "";
        public static string PresetName = "";
        public static string BitrateText = "";
        public static string ResolutionText = "";



        public static string ContainerFormat = "";
        public static string FrameRateText = "";
        public static string Notes = "";


        public static int JobCount = -1;
        public static int StartFrame = -1;

        #endregion

        #region
        public static bool IsPaused = false;
        public static List<string> ErrorLog = new List<string>();
        public static List<string> PendingFiles = new List<string>();
        public static List<string> ProcessedFiles = new List<string>();
        public static List<string> SkippedFiles = new List<string>();

        public static string UserDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + StringTable.GetString(42495);
        public static string LogFolder = StringTable.GetString(42550);
        public static string HistoryFilePath = StringTable.GetString(43028);
        #endregion

        public static bool IsBusy = false;
        public static bool IsRunning = false;

        public static bool IsInitialized = false;

        /// <summary>
        /// Every read checks that the file exists. If it does not, the getter creates the parent
        /// folder and copies the template from Application.StartupPath, overwriting any file at the
        /// target. A missing template makes File.Copy throw out of the getter. Read this property
        /// instead of SettingsFilePath when the file has to exist.
        /// </summary>
        public static string SettingsFile
        {
            get
            {
                if (!File.Exists(SettingsFilePath))
                {
                    if (!Directory.Exists(Path.GetDirectoryName(SettingsFilePath)))
                        Directory.CreateDirectory(Path.GetDirectoryName(SettingsFilePath));
                    File.Copy(Path.Combine(Application.StartupPath, StringTable.GetString(38471)), SettingsFilePath, true);
                }
                return SettingsFilePath;
            }//end get
        }

        /// <summary>
        /// Works the same way as SettingsFile, but for SecondaryFilePath and its own template
        /// entry.
        /// </summary>
        public static string SecondaryConfigFile
        {
            get
            {
                if (!File.Exists(SecondaryFilePath))
                {
                    if (!Directory.Exists(Path.GetDirectoryName(SecondaryFilePath)))
                        Directory.CreateDirectory(Path.GetDirectoryName(SecondaryFilePath));
                    File.Copy(Path.Combine(Application.StartupPath, StringTable.GetString(38510)), SecondaryFilePath, true);
                }
                return SecondaryFilePath;
            }//end get
        }

        /// <summary>
        /// Waits by looping on the wall clock and calling Application.DoEvents, so the UI keeps
        /// drawing and other event handlers can run inside the wait. A value of zero or less
        /// returns at once. For example, 500 keeps pumping messages until DateTime.Now passes the
        /// start time plus 500 ms.
        /// </summary>
        public static void WaitMilliseconds(int milliseconds)
        {
            if (milliseconds < 1)
                return;

            DateTime endTime = DateTime.Now.AddMilliseconds(milliseconds);

            while (DateTime.Now < endTime)
            {
                Application.DoEvents();
            }

            return;
        }

        /// <summary>
        /// Only checks that the FileInfo constructor accepts the string. Null, empty or badly
        /// formed paths make it throw and return false. A well-formed path to a file that does not
        /// exist still returns true.
        /// </summary>
        public static bool IsValidPath(string path)
        {
            try
            {
                FileInfo info = new FileInfo(path);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Splits both paths on the directory separator and counts the leading parts they share,
        /// ignoring case. It then adds StringTable entry 38545 once for each extra part of
        /// fromPath, followed by the rest of toPath. For example, from C:\a\b to C:\a\c\d shares
        /// two parts, so the result is one entry 38545, then \c\d. A null argument throws.
        /// </summary>
        public static string GetRelativePath(string fromPath, string toPath)
        {
            // Trim any trailing slashes and split.

            string[] fromParts = fromPath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            string[] toParts = toPath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);

            // Figure out how many parts are the same.

            int commonCount = 0;

            // The comparison lowercases both sides, so paths that differ only in case count as
            // shared parts.
            for (int i = 0; i < Math.Min(fromParts.Length, toParts.Length); i++)
            {
                if (!fromParts[i].ToLower().Equals(toParts[i].ToLower()))
                    break;

                commonCount++;
            }

            // If the two paths don't start the same, there isn't a relative path.

            if (commonCount == 0)
                return toPath;

            // Add enough .. to get to the common parent.

            string result = string.Empty;

            // Entries are separated by the directory separator. No separator goes before the first
            // one, because the loop below adds a leading separator before each child part.
            for (int i = commonCount; i < fromParts.Length; i++)
            {
                if (i > commonCount)
                    result += Path.DirectorySeparatorChar;

                result += StringTable.GetString(38545);
            }

            // When fromPath is itself the common parent, nothing was added above. Entry 2558
            // starts the result instead. For example, from C:\a to C:\a\c gives entry 2558
            // followed by \c.
            if (result.Length == 0)
                result = StringTable.GetString(2558);

            // Now add the rest of the child path.

            for (int i = commonCount; i < toParts.Length; i++)
            {
                result += Path.DirectorySeparatorChar;
                result += toParts[i];
            }

            return result;
        }

        //for message
        public static void ShowMessage(string message)
        {
            // Both branches pass the text through ComboItems.GetText. Only the destination
            // changes: stdout or a MessageBox.
            if (ConsoleMode)
            {
                System.Console.WriteLine(ComboItems.GetText(message));
                return;
            }
            MessageBox.Show(ComboItems.GetText(message));
        }

        public static DialogResult ConfirmYesNoDefaultNo(string message, string caption)
        {
            // Button2 makes No the default, so pressing Enter answers No.
            return MessageBox.Show(ComboItems.GetText(message), ComboItems.GetText(caption), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }//end ConfirmYesNoDefaultNo

        public static void ShowError(System.Exception ex)
        {
            // Uses StringTable entry 38550 as the message. DownloadText returns the same entry
            // when it fails.
            ShowError(StringTable.GetString(38550), ex);
        }

        //for error
        public static void ShowError(string message)
        {
            // Unlike ShowMessage, the error text is not passed through ComboItems.GetText. In
            // console mode it is printed after the prefix from entry 38561.
            if (ConsoleMode)
            {
                System.Console.WriteLine(StringTable.GetString(38561) + message);
                return;
            }

            // Any exception from building or showing frmError is swallowed, so reporting an error
            // never throws back into the caller.
            try
            {
                SimpleVideoCompress.frmError errorForm = new SimpleVideoCompress.frmError(StringTable.GetString(38550), message);
                errorForm.ShowDialog();
            }
            catch { }
        }

        //for error
        public static void ShowError(string message, System.Exception ex)
        {
            // Only ex.Message is added, after the joiner from entry 20648. A null ex throws here.
            ShowError(message + StringTable.GetString(20648) + ex.Message);
        }

        //for error
        public static void ShowError(string message, string details)
        {
            ShowError(message + StringTable.GetString(20648) + details);
        }


        /// <summary>
        /// An empty handler that can be attached wherever an EventHandler is required but nothing
        /// should happen.
        /// </summary>
        public static void HandleNoOp(object sender, System.EventArgs e)
        {
        }

        public static DialogResult ConfirmYesNo(string message, string caption)
        {
            // Button1 makes Yes the default, unlike ConfirmYesNoDefaultNo.
            return MessageBox.Show(ComboItems.GetText(message), ComboItems.GetText(caption), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Lowercases the name and looks up its extension, dot included, with IndexOf on the
        /// SupportedExtensions string. That is a substring search, so SupportedExtensions must be
        /// lowercase to match. A name with no extension returns false, and so does a name that
        /// FileInfo rejects.
        /// </summary>
        public static bool IsSupportedMediaFile(string fileName)
        {
            try
            {
                fileName = fileName.ToLower();
                FileInfo info = new FileInfo(fileName);
                if (info.Extension != string.Empty && SupportedExtensions.IndexOf(info.Extension) >= 0)
                {
                    return true;
                }
            }
            catch { return false; }

            return false;
        }


        /// <summary>
        /// Cache for Is64BitProcess. -1 means not yet computed, 1 means 64-bit and 0 means 32-bit.
        /// The field is public, so any other value written from outside makes the property return
        /// false.
        /// </summary>
        public static int ProcessBitnessCache = -1;

        public static bool Is64BitProcess
        {
            get
            {
                if (ProcessBitnessCache == -1)
                {
                    // A pointer size of 8 bytes means the process runs as 64-bit. The first read
                    // stores the answer, so later reads skip the check.
                    if (Marshal.SizeOf(typeof(IntPtr)) == 8)
                    {
                        ProcessBitnessCache = 1;
                        return true;
                    }
                    else
                    {
                        ProcessBitnessCache = 0;
                        return false;
                    }
                }
                else if (ProcessBitnessCache == 1) { return true; }
                else if (ProcessBitnessCache == 0) { return false; }
                else return false;
            }//end get
        }

        /// <summary>
        /// Each read starts the helper named by entry 38574 in the startup folder and blocks with
        /// no timeout until it exits. It returns true only for exit code 64. Exit code 32, any
        /// other code, or any failure to launch gives false.
        /// </summary>
        public static bool IsEncoderInstalled
        {
            get
            {
                try
                {
                    using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                    {
                        process.StartInfo.FileName = Path.Combine(Application.StartupPath, StringTable.GetString(38574));
                        process.Start();
                        process.WaitForExit();

                        if (process.ExitCode == 64)
                        {
                            //64
                            return true;
                        }
                        else if (process.ExitCode == 32)
                        {
                            //32
                            return false;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                catch { return false; }

            }//end get
        }

        /// <summary>
        /// Downloads synchronously with WebClient and reads the whole response as text. Any
        /// exception returns StringTable entry 38550 instead of throwing. Callers detect failure by
        /// comparing the result with that entry.
        /// </summary>
        public static string DownloadText(string url)
        {
            try
            {
                System.Net.WebClient client = new System.Net.WebClient();
                System.IO.Stream stream = client.OpenRead(url);
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);

                string content = reader.ReadToEnd();

                stream.Close();
                reader.Close();

                return content;
            }
            catch (System.Exception)
            {
                return StringTable.GetString(38550);
            }
        }

        public static string ColorToHex(System.Drawing.Color color)
        {
            string hex = string.Empty;
            try
            {
                // Joins the prefix from entry 38607 with R, G and B, each formatted with the same
                // format string from entry 38612. The alpha channel is not included. An exception
                // leaves the result empty.
                hex = StringTable.GetString(38607) + color.R.ToString(StringTable.GetString(38612)) + color.G.ToString(StringTable.GetString(38612)) + color.B.ToString(StringTable.GetString(38612));
            }
            catch (System.Exception) { }

            return hex;
        }


        #region
        /// <summary>
        /// Downloads from entry 38617 and splits each line at the separator from entry 38702 into a
        /// key and a value. Only lines whose key starts CurrentVersionKey count. A match that
        /// rebuilds to a different key announces the update and opens UpdateDownloadUrl. An
        /// identical match reports no update unless silent is set. Each matching line acts on its
        /// own.
        /// </summary>
        public static void CheckForUpdateReport(bool silent)
        {
            try
            {
                string content = DownloadText(StringTable.GetString(38617));
                if (content != StringTable.GetString(38550) && content != string.Empty)
                {
                    System.IO.StringReader reader = new System.IO.StringReader(content);

                    string line = string.Empty;
                    bool found = false;

                    while ((line = reader.ReadLine()) != null)
                    {
                        /// gets position of equal sign
                        int separatorIndex = line.IndexOf(StringTable.GetString(38702));
                        // Lines without the separator are skipped and do not count toward found.
                        if (separatorIndex < 0) continue;
                        string key = line.Substring(0, separatorIndex);
                        string value = line.Substring(separatorIndex + 1, line.Length - separatorIndex - 1);
                        

                            // Rebuilt the same way as CurrentVersionKey, with entry 38705 between
                            // the two parts. An exact string match therefore means the listed
                            // version equals the running one.
                            string remoteVersion = key + StringTable.GetString(38705) + value;

                            if (CurrentVersionKey.StartsWith(key) && remoteVersion != CurrentVersionKey)
                            {
                                found = true;
                                //there is a different version
                                ShowMessage(StringTable.GetString(38710));

                                // Starting a URL goes through the shell and may return null. Only
                                // the returned handle is disposed.
                                System.Diagnostics.Process browser = System.Diagnostics.Process.Start(UpdateDownloadUrl);
                                if (browser != null) browser.Dispose();
                            }
                            else if (CurrentVersionKey.StartsWith(key))
                            {
                                found = true;
                                //there is no new version
                                if (silent == false)
                                    ShowMessage(StringTable.GetString(38872));
                            }
                    }//end while

                    // Reached when the download succeeded but no line matched this product. The
                    // failure message from entry 38929 is used here, just as for a failed download
                    // or an exception.
                    if (!found)
                    {
                        if (silent == false)
                            ShowMessage(StringTable.GetString(38929));
                    }
                }
                else
                {
                    if (silent == false)
                        ShowMessage(StringTable.GetString(38929));
                }
            }
            catch { if (silent == false) ShowMessage(StringTable.GetString(38929)); }
        }

        /// <summary>
        /// Uses the same parsing as CheckForUpdateReport but fills a result instead of showing
        /// messages. Because silent is fixed at true, OutputMessage is set only when a differing
        /// version is found. Otherwise the result keeps its default values. A later matching line
        /// overwrites an earlier one.
        /// </summary>
        public static SimpleVideoCompress.CheckVersionResult CheckForUpdate()
        {
            bool silent = true;
            SimpleVideoCompress.CheckVersionResult result = new SimpleVideoCompress.CheckVersionResult();

            try
            {
                string content = DownloadText(StringTable.GetString(38617));
                if (content != StringTable.GetString(38550) && content != string.Empty)
                {
                    System.IO.StringReader reader = new System.IO.StringReader(content);

                    string line = string.Empty;

                    while ((line = reader.ReadLine()) != null)
                    {
                        /// gets position of equal sign
                        int separatorIndex = line.IndexOf(StringTable.GetString(38702));
                        if (separatorIndex < 0) continue;
                        string key = line.Substring(0, separatorIndex);
                        string value = line.Substring(separatorIndex + 1, line.Length - separatorIndex - 1);


                        string remoteVersion = key + StringTable.GetString(38705) + value;

                        if (CurrentVersionKey.StartsWith(key) && remoteVersion != CurrentVersionKey)
                        {
                            //there is a different version
                            result.OutputMessage = ComboItems.GetText(StringTable.GetString(38710));
                            result.NewVersionReleased = true;
                        }
                        else if (CurrentVersionKey.StartsWith(key))
                        {
                            //there is no new version
                            if (silent == false)
                                result.OutputMessage = ComboItems.GetText(StringTable.GetString(38872));
                        }
                    }
                }
                else
                {
                    if (silent == false)
                        result.OutputMessage = ComboItems.GetText(StringTable.GetString(38929));
                }

            }
            catch
            {
                if (silent == false) result.OutputMessage = ComboItems.GetText(StringTable.GetString(38929));
            }

            return result;
        }

        #endregion

        //for delete settings file
        #region

        public static bool ResetUserSettings()
        {
            try
            {
                // The path of the per-user config file is read first. Upgrade and Save then run
                // before the delete. Setting Attributes on a missing file throws, which would make
                // the method return false.
                string configPath = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;

                SimpleVideoCompress.Properties.Settings.Default.Upgrade();
                SimpleVideoCompress.Properties.Settings.Default.Save();

                FileInfo info = new FileInfo(configPath);
                //make files visible for deletion
                info.Attributes = FileAttributes.Normal;
                // Clearing the attributes first removes read-only or hidden flags that would
                // otherwise make Delete fail.
                info.Delete();

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        #endregion

    }//end class
}

namespace SimpleVideoCompress
{
    /// <summary>
    /// A data holder for one media file, with no logic. Strings start empty and numbers start at
    /// zero, so zero or empty means the value was never filled in.
    /// </summary>
    public class MediaInfo
    {
        public string Text = "";
        //
        public string VideoFormat = "";
        /// <summary>
        /// The rates and bitrates are decimals so fractional values such as frame rates are kept
        /// without rounding.
        /// </summary>
        public decimal FramesPerSecond = 0;
        public decimal ColorDepth = 0;
        public decimal SamplingRate = 0;
        public decimal Bitrate = 0;
        public string VideoAspect = "";
        public int VideoWidth = 0;
        public int VideoHeight = 0;

        //
        public string AudioFormat = "";
        public decimal AudioBitrate = 0;
        public decimal AudioSamplingRate = 0;
        public string Channels = "";
    }
}
