using System.IO;
using System.Text;
using System.Windows.Forms;
using Activation;

namespace SimpleVideoCompress
{
    /// <summary>
    /// The Tools menu: each command shows what the program already holds (the list of videos and
    /// the results of the last batch).
    /// </summary>
    internal static class MenuCommands
    {
        public static void ShowPreferences()
        {
            new frmOptions().ShowDialog();
        }

        public static void ShowHistory()
        {
            StringBuilder text = new StringBuilder(ComboItems.Translate("Last batch:") + "\r\n");
            foreach (BatchResult result in frmMain.Instance.lstBatchResult)
                text.Append((result.HasError ? "FAILED!! >>" : "SUCCESS!! >>").ToLang() + " " + result.InputFilepath + " -> " + result.Outfilepath + "\r\n");
            AppUtilities.ShowMessage(text.ToString());
        }

        public static void ShowQueue()
        {
            StringBuilder text = new StringBuilder(ComboItems.Translate("Videos in the list:") + " " + frmMain.Instance.FileTable.Rows.Count + "\r\n");
            foreach (System.Data.DataRow row in frmMain.Instance.FileTable.Rows)
                text.Append(((FFMPEGInfo)row["FFMPEGInfo"]).Filepath + "\r\n");
            AppUtilities.ShowMessage(text.ToString());
        }

        public static void ShowStatistics()
        {
            long before = 0, after = 0;
            int succeeded = 0;
            foreach (BatchResult result in frmMain.Instance.lstBatchResult)
            {
                if (result.HasError || !File.Exists(result.Outfilepath) || !File.Exists(result.InputFilepath))
                    continue;
                succeeded++;
                before += new FileInfo(result.InputFilepath).Length;
                after += new FileInfo(result.Outfilepath).Length;
            }
            AppUtilities.ShowMessage(ComboItems.Translate("Compressed:") + " " + succeeded + " / " + frmMain.Instance.lstBatchResult.Count + "\r\n"
                + ComboItems.Translate("Before:") + " " + Formatter.FormatByteSize(before) + "\r\n"
                + ComboItems.Translate("After:") + " " + Formatter.FormatByteSize(after));
        }

        public static void ShowLogs()
        {
            StringBuilder text = new StringBuilder(ComboItems.Translate("Errors of the last batch:") + "\r\n");
            foreach (BatchResult result in frmMain.Instance.lstBatchResult)
                if (result.HasError)
                    text.Append(result.InputFilepath + "\r\n" + result.Msg + "\r\n");
            AppUtilities.ShowMessage(text.ToString());
        }
    }
}
