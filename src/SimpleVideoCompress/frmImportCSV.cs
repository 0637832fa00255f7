using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Activation;
using LumenWorks.Framework.IO.Csv;

namespace SimpleVideoCompress
{
    /// <summary>
    /// Imports videos from a CSV file: the first column of each record is a video's path.
    /// </summary>
    public class frmImportCSV : CustomForm
    {
        public TextBox txtFilepath;

        public frmImportCSV()
        {
            Text = ComboItems.Translate("Import CSV");
            ClientSize = new Size(480, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            txtFilepath = AddFileChooser("CSV (*.csv)|*.csv|All files (*.*)|*.*");
            AddDialogButtons(true);
        }

        /// <summary>
        /// Adds the path in the first column of each record (relative paths against the CSV's
        /// folder); returns whether the file could be read.
        /// </summary>
        public bool ImportCSV(string filepath)
        {
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(filepath));
                using (CsvReader csv = new CsvReader(new StreamReader(filepath, Encoding.Default, true), false))
                {
                    while (csv.ReadNextRecord())
                    {
                        if (csv.FieldCount > 0)
                            frmMain.Instance.AddListedFile(folder, csv[0]);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                AppUtilities.ShowError(ex);
                return false;
            }
        }
    }
}
