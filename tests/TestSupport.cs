using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SimpleVideoCompress;
using SimpleVideoCompress.Properties;

/// <summary>
/// What the tests share: small media made with ffmpeg, the main window as Program starts it (in
/// console mode, so messages go to the console), and answers to the dialogs a handler opens.
/// </summary>
static class TestSupport
{
    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "svc-tests-" + Process.GetCurrentProcess().Id);

    static TestSupport()
    {
        Activation.AppUtilities.ConsoleMode = true;
    }

    /// <summary>
    /// A clip of the given length and size in a folder of its own (made once), with sound, at a
    /// high bitrate so that compressing it makes it smaller.
    /// </summary>
    public static string Clip(string name, int seconds = 2, string size = "320x240")
    {
        string file = Path.Combine(Folder, "media", name);
        if (!File.Exists(file))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            Run("ffmpeg", "-nostdin -v error -f lavfi -i testsrc=duration=" + seconds + ":size=" + size + ":rate=25 -f lavfi -i sine=duration=" + seconds
                + " -c:v mpeg4 -q:v 2 -c:a aac -shortest -y \"" + file + "\"");
        }
        return file;
    }

    /// <summary>
    /// A new empty folder for one test's files.
    /// </summary>
    public static string NewFolder(string name)
    {
        string dir = Path.Combine(Folder, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 6));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Run(string program, string arguments)
    {
        ProcessStartInfo info = new ProcessStartInfo(program, arguments);
        info.UseShellExecute = false;
        info.RedirectStandardError = true;
        info.RedirectStandardOutput = true;
        using (Process p = Process.Start(info))
        {
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// The main window as Program starts it, with default settings, shown so its Load handler
    /// runs. Messages go to the console (AppUtilities.ConsoleMode).
    /// </summary>
    public static frmMain MainWindow()
    {
        Activation.AppUtilities.ConsoleMode = true;
        Settings.Default.Reset();
        frmLanguage.SetLanguage();
        frmMain form = new frmMain();
        form.Show();
        Application.DoEvents();
        return form;
    }

    /// <summary>
    /// Runs an action while capturing what it writes to the console.
    /// </summary>
    public static string Console(Action action)
    {
        TextWriter old = System.Console.Out;
        StringWriter writer = new StringWriter();
        System.Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(old);
        }
        return writer.ToString();
    }

    /// <summary>
    /// Calls a private event handler of a form as its control would (or a private method that
    /// takes nothing).
    /// </summary>
    public static void Click(object target, string handler, EventArgs e = null)
    {
        MethodInfo method = target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { null, e ?? EventArgs.Empty });
    }

    public static T Field<T>(object target, string name)
    {
        Type type = target.GetType();
        while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
            type = type.BaseType;
        return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>
    /// Answers the next window that opens and fits the test: the answer runs on it as soon as it
    /// is shown (a timer looks for it while the caller's modal loop runs).
    /// </summary>
    public static void Answer(Func<Form, bool> fits, Action<Form> answer)
    {
        Timer timer = new Timer();
        timer.Interval = 100;
        timer.Tick += delegate
        {
            foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
            {
                if (form.Visible && fits(form))
                {
                    timer.Stop();
                    answer(form);
                    return;
                }
            }
        };
        timer.Start();
    }

    private static IEnumerable<Form> Cast(this FormCollection forms)
    {
        foreach (Form form in forms)
            yield return form;
    }

    /// <summary>
    /// Answers a file dialog as a user does: the path is typed into its file name box and its
    /// Open/Save button is pressed.
    /// </summary>
    public static void AnswerFileDialog(FileDialog dialog, string path)
    {
        Answer(form => form.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm", form =>
        {
            Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
            Field<Button>(dialog, "openSaveButton").PerformClick();
        });
    }
}
