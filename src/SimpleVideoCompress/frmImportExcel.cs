using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Activation;
using ExcelDataReader;

namespace SimpleVideoCompress
{
    /// <summary>
    /// Imports videos from an Excel workbook: the first column of its first sheet holds the paths.
    /// </summary>
    public class frmImportExcel : CustomForm
    {
        public TextBox txtFilepath;

        public frmImportExcel()
        {
            Text = ComboItems.Translate("Import Excel");
            ClientSize = new Size(480, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            txtFilepath = AddFileChooser("Excel (*.xlsx;*.xls)|*.xlsx;*.xls|All files (*.*)|*.*");
            AddDialogButtons(true);
        }

        /// <summary>
        /// Adds the path in the first column of each row of the first sheet (relative paths
        /// against the workbook's folder); returns whether the workbook could be read.
        /// </summary>
        public bool ImportListExcel(string filepath)
        {
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(filepath));
                using (FileStream stream = File.Open(filepath, FileMode.Open, FileAccess.Read))
                using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
                {
                    while (reader.Read())
                    {
                        object cell = reader.FieldCount > 0 ? reader.GetValue(0) : null;
                        if (cell != null)
                            frmMain.Instance.AddListedFile(folder, cell.ToString());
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
