/*
 * Runs the bundled ffmpeg executable on a media file to pull out its duration text, and turns a
 * caller-supplied block of ffmpeg-style output into HTML-like text plus numeric fields on a
 * MediaInfo. RunProbe starts the process and gathers every stderr line into the static errorOutput
 * through OnErrorDataReceived. It then waits for exit and cuts the value after "Duration: " out of
 * that buffer. ParseMediaInfo first writes facts about the file from disk, then scans the output
 * line by line, matching prefixes in a fixed order and appending labelled fragments separated by
 * <br>. errorOutput and lastErrorLine are static and shared by all calls, and RunProbe clears both
 * before each start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using SimpleVideoCompress;

namespace Activation
{
    /// <summary>
    /// Holds only static members; the two fields below carry state from the stderr event handler
    /// back to RunProbe.
    /// </summary>
    class FfmpegProbe
    {
        /// <summary>
        /// Accumulates every stderr line of the latest RunProbe, each followed by &lt;br&gt;;
        /// internal, so other code in the assembly can read the full text after a run.
        /// </summary>
        internal static string errorOutput = "";
        /// <summary>
        /// Last non-null stderr line of the latest run; RunProbe resets it, and only
        /// OnErrorDataReceived writes it.
        /// </summary>
        static string lastErrorLine = "";

        /// <summary>
        /// Gets Media Info Information from FFmpeg Output.
        /// </summary>
        /// <param name="filename">the examined file</param>
        /// <param name="output">the FFmpeg output</param>
        /// <returns>the collected media information</returns>
        public static MediaInfo ParseMediaInfo(string filename, string output)
        {
            MediaInfo info = new MediaInfo();
            String text = "";
            // popuplate basic properties
            output = output.Replace("\r\n", "\n");
            StringReader reader = new StringReader(output);

            string line = null;
            bool movieHeaderAdded = false;
            bool appendLine = false;

            // FileInfo reads length and times from disk; Length throws when the file does not
            // exist, so filename must name an existing file.
            FileInfo fileInfo = new FileInfo(filename);

            text += ComboItems.Translate("<b>Filename:</b>") + @"<br>";
            text += ComboItems.Translate("Url:") + " " + filename + @"<br>";
            text += ComboItems.Translate("Type:") + " " + System.IO.Path.GetExtension(filename) + @"<br>";

            // Both sizes divide by 1024 and print with n2 in the current culture: 5,242,880 bytes
            // gives 5,120.00 and then 5.00.
            decimal sizeKb = (decimal)fileInfo.Length / 1024;
            decimal sizeMb = sizeKb / 1024;

            text += ComboItems.Translate("Size:") + " " + sizeKb.ToString("n2") + @"<br>";
            text += ComboItems.Translate("Size:") + " " + sizeMb.ToString("n2") + @"<br>";
            text += ComboItems.Translate("Last Change:") + " " + fileInfo.LastWriteTime.ToString() + @"<br>";
            text += ComboItems.Translate("Created:") + " " + fileInfo.CreationTime.ToString() + @"<br>";

            text += @"<br>";
            // Each of these flags lets its section heading appear at most once, at the first line
            // that starts with the matching prefix.
            bool streamsHeaderAdded = false;
            bool metadataHeaderAdded = false;

            // Becomes true at the first line containing "Output #" and stays true, so the audio
            // branches further down match only from that line on.
            bool bOutputStream = false;
            // parse the output line by line
            while ((line = reader.ReadLine()) != null)
            {
                // This is checked before the branch chain, so the very line containing "Output #"
                // can already match the output-only branches.
                if (line.Contains(@"Output #")) { bOutputStream = true; }
                // The heading checks run apart from the branch chain below, so one line can both
                // open a section and be handled by a branch.
                if (line.StartsWith("Duration:") && !movieHeaderAdded)
                {
                    text += ComboItems.Translate("<b>Movie Information:</b>") + "<br>";
                    appendLine = false;
                    movieHeaderAdded = true;
                }
                
                if (line.StartsWith("Stream #") && !streamsHeaderAdded)
                {
                    text += @"<br>" + ComboItems.Translate("<b>Streams:</b>") + @"<br>";
                    streamsHeaderAdded = true;
                }
                if (line.StartsWith("Metadata:") && !metadataHeaderAdded)
                {
                    text += @"<br>" + ComboItems.Translate("<b>Metadata:</b>") + @"<br>";
                    metadataHeaderAdded = true;
                    appendLine = false;
                }
                
                // Only the first matching branch runs, top to bottom, so a line that satisfies a
                // broader earlier prefix never reaches a later branch with a longer one; reorder
                // with care.
                if (line.StartsWith("Input"))
                {
                    // IndexOf returns -1 when there is no colon, so Substring(0) then keeps the
                    // whole line; the same holds for every colon split in this method.
                    int colon = line.IndexOf(":");
                    text += line.Substring(colon + 1) + " ";
                    appendLine = false;
                }
                else if (line.StartsWith("Metadata"))
                {
                    appendLine = false;
                }
                else if (line.StartsWith("    Metadata"))
                {
                    int colon = line.IndexOf(":");
                    text += line.Substring(colon + 1) + @"<br>";
                    // The continue skips the echo at the bottom for this line, but appendLine
                    // stays true, so each following line that no branch handles is copied verbatim
                    // until some branch clears the flag.
                    appendLine = true;
                    continue;
                }
                else if (line.StartsWith("Stream"))
                {
                    // The whole line is kept, stream index included.
                    text += line + @"<br>";
                    appendLine = false;
                }
                else if (line.StartsWith(@"Video:"))
                {
                    int colon = line.IndexOf(":");
                    text += ComboItems.Translate("<b>Video:</b>") + " " + line.Substring(colon + 1) + @"<br>";
                    appendLine = false;
                }
                else if (line.StartsWith(@"  Video:"))
                {
                    // Fields are split on ", ". For a line like "  Video: h264, yuv420p,
                    // 1920x1080, 25 fps, 5000 kb/s", fps and bitrate are the numbers before the
                    // " fps" and " kb/s" units.
                    string[] parts = line.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);

                    string fps = "";
                    string bitrate = "";

                    // Each match overwrites the last, so the final fps field and the final kb/s
                    // field win.
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (parts[i].EndsWith(@" fps"))
                        {
                            fps = parts[i].Substring(0, parts[i].Length - @" fps".Length);
                        }
                        else if (parts[i].EndsWith(@" kb/s"))
                        {
                            bitrate = parts[i].Substring(0, parts[i].Length - @" kb/s".Length);
                        }

                    }

                    // Fixed positions need at least four parts, or the index throws out of
                    // ParseMediaInfo. For the example line above, these three show "yuv420p",
                    // "1920x1080" and "25 fps".
                    text += ComboItems.Translate("<b>Video Dataformat:</b>") + " " + parts[1] + @"<br>";
                    text += ComboItems.Translate("<b>Resolution:</b>") + " " + parts[2] + @"<br>";
                    text += ComboItems.Translate("<b>Color Depth:</b>") + " " + parts[3] + @"<br>";
                    text += ComboItems.Translate("<b>FPS:</b>") + " " + fps + @"<br>";
                    text += ComboItems.Translate("<b>Bitrate:</b>") + " " + bitrate + @"<br>";

                    appendLine = false;
                    try
                    {
                        // Drops the last three characters and parses with en-US rules; trailing
                        // spaces are allowed, so "25 fps" becomes "25 " and parses as 25. Any
                        // failure is swallowed and ColorDepth stays as it was.
                        decimal colorDepth = decimal.Parse(parts[3].Substring(0, parts[3].Length - 3), new CultureInfo("en-US"));
                        info.ColorDepth = colorDepth;
                    }
                    catch { }
                    // These parses are not guarded: a line without a " fps" or " kb/s" field
                    // leaves an empty string, and the FormatException leaves the method. For the
                    // example, Bitrate becomes 5000.
                    info.FramesPerSecond = decimal.Parse(fps, new CultureInfo("en-US"));
                    info.Bitrate = decimal.Parse(bitrate, new CultureInfo("en-US"));

                    info.VideoFormat = parts[1];
                }
                else if (line.StartsWith(@"Stream #"))
                {

                    int streamStart = output.IndexOf(@"Stream #");
                    int streamEnd = output.IndexOf("\n", streamStart);

                    text += ComboItems.Translate("<b>Stream Details:</b>") + " " + output.Substring(streamStart + @"Stream #".Length, streamEnd - streamStart - @"Stream #".Length) + @"<br>";
                    appendLine = false;

                }
                else if (line.StartsWith(@"Duration:"))
                {
                    // parse movie duration
                    appendLine = false;

                    int colon = line.IndexOf(":");
                    decimal duration = decimal.Parse(line.Substring(colon + 1), new CultureInfo("en-US"));

                }
                else if (line.StartsWith(@"Metadata:"))
                {
                    // parse video width
                    appendLine = false;

                    int colon = line.IndexOf(":");
                    text += ComboItems.Translate("<b>Artist:</b>") + " " + line.Substring(colon + 1) + @"<br>";

                    try
                    {
                        info.VideoWidth = int.Parse(line.Substring(colon + 1));
                    }
                    catch { }
                }
                else if (line.StartsWith(@"    Metadata:"))
                {
                    // parse video height
                    appendLine = false;

                    int colon = line.IndexOf(":");
                    text += ComboItems.Translate("<b>Title:</b>") + " " + line.Substring(colon + 1) + @"<br>";

                    try
                    {
                        info.VideoHeight = int.Parse(line.Substring(colon + 1));
                    }
                    catch { }
                }
                else if (line.StartsWith("  Duration"))
                {
                    appendLine = false;

                    // Everything after the first colon is kept, so "  Duration: 00:01:02.03,
                    // start: 0.000000" appends " 00:01:02.03, start: 0.000000", not only the time.
                    int colon = line.IndexOf(":");
                    text += ComboItems.Translate("Duration:") + line.Substring(colon + 1) + @"<br>";


                }
                else if (line.StartsWith("  Genre"))
                {
                    // parse aspect ratio
                    appendLine = false;

                    int colon = line.IndexOf(":");
                    text += ComboItems.Translate("<b>Genre:</b>") + " " + line.Substring(colon + 1) + @"<br><br><br>";
                    // The leading space is kept: "  Genre: 16" gives VideoAspect " 16:9".
                    info.VideoAspect = line.Substring(colon + 1) + ":9";
                }
                else if (line.StartsWith("Metadata:"))
                {
                    // stream line

                    appendLine = false;

                    int colon = line.IndexOf(":");
                    text += ComboItems.Translate("<b>Stream:</b>") + " " + line.Substring(colon + 1) + @"<br>";
                    info.AudioFormat = line.Substring(colon + 1);

                    int audioStart = output.IndexOf(@"Stream:");
                    int audioEnd = output.IndexOf("\n", audioStart);
                    text += ComboItems.Translate("<b>Audio:</b>") + " " + output.Substring(audioStart + @"Stream:".Length, audioEnd - audioStart - @"Stream:".Length) + @"<br>";


                }
                else if (bOutputStream && line.StartsWith("  Stream") && decimal.TryParse(line.Substring(line.IndexOf(":") + 1), NumberStyles.Number, new CultureInfo("en-US"), out decimal bitsPerSecond))
                {

                    // The condition parses the text after the first colon with en-US rules, so "
                    // Stream: 128000" gives 128000, and dividing by 1000 shows 128.00. Non-numeric
                    // lines fall through to later branches.
                    appendLine = false;

                    decimal audioBitrate = bitsPerSecond / 1000;
                    text += ComboItems.Translate("<b> Audio Bitrate:</b>") + " " + audioBitrate.ToString("n2") + @"<br>";
                    info.AudioBitrate = audioBitrate;

                }
                else if (bOutputStream && line.StartsWith("    Stream") && decimal.TryParse(line.Substring(line.IndexOf(":") + 1), NumberStyles.Number, new CultureInfo("en-US"), out decimal samplingRate))
                {
                    // parse audio sampling rate; other text goes on to the channels branch below

                    appendLine = false;

                    // Printed with n2 in the current culture, so 44100 shows as 44,100.00 under
                    // en-US formatting.
                    text += ComboItems.Translate("<b>Audio Sampling Rate:</b>") + " " + samplingRate.ToString("n2") + @"<br>";
                    info.AudioSamplingRate = samplingRate;
                }
                else if (bOutputStream && line.StartsWith("    Stream"))
                {
                    // parse audio channels streo or mono
                    appendLine = false;

                    // Only text that trims to exactly "stereo", case-sensitive, sets two channels;
                    // "mono", "5.1" or anything else is stored as one.
                    int colon = line.IndexOf(":");
                    text += ComboItems.Translate("<b>Audio Type:</b>") + " " + line.Substring(colon + 1) + @"<br>";
                    if(line.Substring(colon+1).Trim() == "stereo")
                    {
                        info.Channels = "2";
                    }
                    else
                    {
                        info.Channels = "1";
                    }
                }
                else if (line.StartsWith("At least one output file must be specified"))
                {
                    // parse conversion duration

                    appendLine = false;

                    text += @"<br>" + ComboItems.Translate("<b>Conversion Result:</b>") + @"<br>";

                    int colon = line.IndexOf(":");
                    // The value is truncated to whole seconds before building the TimeSpan. For
                    // example, 3725.9 becomes 3725, shown as 01:02:05. Hours wrap past 24 because
                    // only the Hours component is printed. ffmpeg's own message holds no value, so
                    // no duration is shown for it.
                    decimal value;
                    if (decimal.TryParse(line.Substring(colon + 1), NumberStyles.Number, new CultureInfo("en-US"), out value))
                    {
                        int seconds = (int)value;
                        TimeSpan elapsed = new TimeSpan(0, 0, seconds);

                        text += ComboItems.Translate("Duration:") + " " + elapsed.Hours.ToString("00") + ":" + elapsed.Minutes.ToString("00") + ":" + elapsed.Seconds.ToString("00") + @"<br>";
                    }

                }
                else if (line.StartsWith("Compress finished"))
                {
                    // parse finish

                    appendLine = false;

                    int colon = line.IndexOf(":");
                    // The comparison is exact and untrimmed: only "all" directly after the colon,
                    // with no space, counts as every file converted; any other text shows the
                    // transcoding-errors message.
                    text += ComboItems.Translate("<b>Compress finished:</b>") + " " + (line.Substring(colon + 1) == "all" ? ComboItems.Translate("all files converted") : ComboItems.Translate("were errors during transcoding")) + @"<br>";
                }
                else if (line.StartsWith("Running"))
                {
                    // parse running commandline

                    appendLine = false;

                    int colon = line.IndexOf(":");
                    text += ComboItems.Translate("<b>Running:</b>") + " " + line.Substring(colon + 1) + @"<br>";
                }

                // Runs after the branch chain for every line except a "    Metadata" line, which
                // leaves early through continue.
                if (appendLine)
                {
                    text += line + @"<br>";
                }
            }

            // Numeric fields on info are set only when their branches matched, so properties whose
            // lines were absent keep whatever MediaInfo starts with.
            info.Text = text;
            return info;
        }

        /// <summary>
        /// Raised on a thread-pool thread for each stderr line; a null Data marks the end of the
        /// stream.
        /// </summary>
        static void OnErrorDataReceived(object sender, DataReceivedEventArgs args)
        {
            string data = args.Data;
            if (data != null)
            {
                // Null is skipped here, so lastErrorLine ends as the final real line.
                lastErrorLine = data;
            }
            // The end-of-stream null still appends, since concatenating null adds nothing, so
            // errorOutput ends with one extra <br>.
            errorOutput += data + "<br>";
        }

        /// <summary>
        /// Standard output is read only to keep its pipe drained; the lines are discarded.
        /// </summary>
        static void OnOutputDataReceived(object sender, DataReceivedEventArgs args)
        {
        }

        /// <summary>
        /// Uses FFMPEG to retrieve the video duration
        /// </summary>
        /// <param name="filename">the examined file</param>
        /// <returns>the duration text, or an empty string</returns>
        public static String RunProbe(String filename)
        {
            Process process = new Process();
            // The value 1 picks ffmpeg_64bit.exe; any other value picks ffmpeg.exe, both under
            // ffmpeg\bin beside the application.
            if (SimpleVideoCompress.Properties.Settings.Default.FFMPEG64Bit == 1)
            {
                process.StartInfo.FileName = Path.Combine(Application.StartupPath, "ffmpeg", "bin", "ffmpeg_64bit.exe");
            }
            else
            {
                process.StartInfo.FileName = Path.Combine(Application.StartupPath, "ffmpeg", "bin", "ffmpeg.exe");
            }
            process.StartInfo.WorkingDirectory = Application.StartupPath;
            process.StartInfo.CreateNoWindow = true;
            // Redirecting the streams below is only allowed when UseShellExecute is false.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardOutput = true;

            process.OutputDataReceived += new DataReceivedEventHandler(OnOutputDataReceived);
            process.ErrorDataReceived += new DataReceivedEventHandler(OnErrorDataReceived);
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // Cleared before Start, so the buffers hold only this run's stderr.
            errorOutput = "";
            lastErrorLine = "";
            // The quotes keep a path with spaces as one argument; ffmpeg reports the input's
            // details, including "Duration: ", on stderr.
            process.StartInfo.Arguments = "-i \"" + filename + "\" -";
            process.Start();
            // Both asynchronous reads must begin after Start; reading both streams keeps either
            // pipe from filling and stalling the process.
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            // The parameterless WaitForExit also waits for the redirected asynchronous reads to
            // reach end of stream, so errorOutput is complete when it is read below.
            process.WaitForExit();
            process.Close();
            process.Dispose();
            process = null;
            string output = errorOutput;
            // The result runs from just after "Duration: " to the next comma: stderr holding "
            // Duration: 00:01:02.03, start: 0.000000" returns "00:01:02.03". No match, or a match
            // at index 0, returns an empty string.
            int start = output.IndexOf(@"Duration: ");
            if (start > 0)
            {
                start += @"Duration: ".Length;
                int end = output.IndexOf(",", start);
                string duration = output.Substring(start, end - start);
                return duration;
            }
            else return "";
        }
    }
}
