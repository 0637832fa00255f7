/*
 * Tests the ways the main window's file list is filled, exported and selected. Each test opens a
 * fresh main window through TestSupport and calls its private handlers by reflection. It answers
 * any dialog a handler opens modally, then checks the rows of form.FileTable or the captured
 * console text, since ConsoleMode sends messages there. Each test makes its files in a new
 * temporary folder, so no test sees another's files.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using SimpleVideoCompress;
using Xunit;

public class ListTests
{
    [Fact]
    public void TextListAddsItsClipsAndRefusesTheTextFile()
    {
        frmMain form = TestSupport.MainWindow();
        string dir = TestSupport.NewFolder("list");
        File.Copy(TestSupport.Clip("a.mp4"), Path.Combine(dir, "a.mp4"));
        string note = Path.Combine(dir, "note.txt");
        File.WriteAllText(note, "not a video");
        string list = Path.Combine(dir, "list.txt");
        // The list has four entries. The bare name is expected to resolve against the list's own
        // folder, where a.mp4 was copied. The empty line should add nothing, the absolute path is
        // added, and the text file must be refused with a console message.
        File.WriteAllLines(list, new[] { "a.mp4", "", TestSupport.Clip("b.mp4"), note });

        // The answer is scheduled before the click because the handler shows the dialog modally,
        // and the answering timer only fires inside that modal loop.
        TestSupport.AnswerFileDialog(TestSupport.Field<OpenFileDialog>(form, "openFileDialog"), list);
        string output = TestSupport.Console(() => TestSupport.Click(form, "OnOpenFileListClick"));

        Assert.Equal(2, form.FileTable.Rows.Count);
        // The File column is expected to hold the name only, not the full path.
        Assert.Equal("a.mp4", form.FileTable.Rows[0]["File"]);
        // Row 1 is b.mp4, which Clip makes two seconds long by default.
        Assert.Equal("00:00:02", form.FileTable.Rows[1]["Duration"]);
        Assert.Contains("Not able to add the file to the list", output);
        Assert.Contains("note.txt", output);
        form.Close();
    }

    [Fact]
    public void EditedListReplacesTheList()
    {
        frmMain form = TestSupport.MainWindow();
        form.AddFile(TestSupport.Clip("a.mp4"));
        TestSupport.Answer(f => f is frmMultipleFiles, f =>
        {
            frmMultipleFiles edit = (frmMultipleFiles)f;
            Assert.Contains("a.mp4", edit.txtFiles.Text);
            edit.txtFiles.Text = TestSupport.Clip("b.mp4") + "\r\n" + TestSupport.Clip("c.mp4") + "\r\n";
            // Setting DialogResult to OK closes the modal dialog and hands the edited text back to
            // the click below.
            edit.DialogResult = DialogResult.OK;
        });
        TestSupport.Click(form, "OnEditFileListClick");

        // Both rows come from the edited text and a.mp4 is gone, so the edit replaces the list
        // rather than adding to it.
        Assert.Equal(new[] { "b.mp4", "c.mp4" }, new[] { form.FileTable.Rows[0]["File"], form.FileTable.Rows[1]["File"] });
        form.Close();
    }

    [Fact]
    public void CsvImportReadsTheFirstColumnOfQuotedRecords()
    {
        frmMain form = TestSupport.MainWindow();
        string dir = TestSupport.NewFolder("csv");
        File.Copy(TestSupport.Clip("a.mp4"), Path.Combine(dir, "clip, one.mp4"));
        string csv = Path.Combine(dir, "list.csv");
        // The first record quotes a field that holds a comma and escapes quotes by doubling them;
        // the second record is unquoted. Only the first column should become a file.
        File.WriteAllText(csv, "\"clip, one.mp4\",\"first \"\"quoted\"\" note\"\r\n" + TestSupport.Clip("b.mp4") + ",second\r\n");

        // The rows are counted on the form opened above, so ImportCSV is expected to add to that
        // open main window and return true.
        Assert.True(new frmImportCSV().ImportCSV(csv));
        Assert.Equal(2, form.FileTable.Rows.Count);
        Assert.Equal("clip, one.mp4", form.FileTable.Rows[0]["File"]);
        // A file that doesn't exist gives false.
        Assert.False(new frmImportCSV().ImportCSV(Path.Combine(dir, "missing.csv")));
        form.Close();
    }

    [Fact]
    public void ExcelImportReadsTheFirstColumnOfTheFirstSheet()
    {
        frmMain form = TestSupport.MainWindow();
        string workbook = Path.Combine(TestSupport.NewFolder("excel"), "list.xlsx");
        WriteWorkbook(workbook, TestSupport.Clip("a.mp4"), TestSupport.Clip("b.mp4"));

        Assert.True(new frmImportExcel().ImportListExcel(workbook));
        Assert.Equal(2, form.FileTable.Rows.Count);
        Assert.Equal("b.mp4", form.FileTable.Rows[1]["File"]);
        form.Close();
    }

    [Fact]
    public void DroppedFolderAddsItsVideosOnly()
    {
        frmMain form = TestSupport.MainWindow();
        string dir = TestSupport.NewFolder("drop");
        File.Copy(TestSupport.Clip("a.mp4"), Path.Combine(dir, "a.mp4"));
        File.Copy(TestSupport.Clip("b.mp4"), Path.Combine(dir, "b.mp4"));
        File.WriteAllText(Path.Combine(dir, "note.txt"), "not a video");

        // The drop carries the folder itself, so the handler has to look inside it and leave out
        // note.txt.
        DataObject drop = new DataObject(DataFormats.FileDrop, new[] { dir });
        TestSupport.Click(form, "HandleDragDrop", new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));

        Assert.Equal(2, form.FileTable.Rows.Count);
        Assert.True(TestSupport.Field<ToolStripButton>(form, "startToolButton").Enabled);
        form.Close();
    }

    [Fact]
    public void ExportAndQueueShowTheListAndExportSaysSoWhenItIsEmpty()
    {
        frmMain form = TestSupport.MainWindow();
        // With an empty list, export only reports it, so no dialog is answered here.
        Assert.Contains("There are no files in the list", TestSupport.Console(() => TestSupport.Click(form, "OnExportListClick")));

        form.AddFile(TestSupport.Clip("a.mp4"));
        form.AddFile(TestSupport.Clip("b.mp4"));
        string list = Path.Combine(TestSupport.NewFolder("export"), "out.txt");
        TestSupport.AnswerFileDialog(TestSupport.Field<SaveFileDialog>(form, "saveFileDialog"), list);
        TestSupport.Click(form, "OnExportListClick");

        // Export writes full paths, one per line, in list order.
        Assert.Equal(new[] { TestSupport.Clip("a.mp4"), TestSupport.Clip("b.mp4") }, File.ReadAllLines(list));
        Assert.Contains("Videos in the list: 2", TestSupport.Console(MenuCommands.ShowQueue));
        form.Close();
    }

    [Fact]
    public void SelectionCommandsActOnTheGrid()
    {
        frmMain form = TestSupport.MainWindow();
        form.AddFile(TestSupport.Clip("a.mp4"));
        form.AddFile(TestSupport.Clip("b.mp4"));
        // Clearing first leaves row 0 as the only selected row, so inverting must give exactly row
        // 1.
        TestSupport.Click(form, "OnClearSelectionClick");
        form.dgVideo.Rows[0].Selected = true;

        TestSupport.Click(form, "OnInvertSelectionClick");
        Assert.False(form.dgVideo.Rows[0].Selected);
        Assert.True(form.dgVideo.Rows[1].Selected);
        TestSupport.Click(form, "OnSelectAllClick");
        Assert.Equal(2, form.dgVideo.SelectedRows.Count);
        TestSupport.Click(form, "OnClearSelectionClick");
        Assert.Empty(form.dgVideo.SelectedRows);
        form.Close();
    }

    /// <summary>
    /// A one-sheet .xlsx workbook with the given texts down its first column.
    /// </summary>
    private static void WriteWorkbook(string path, params string[] cells)
    {
        StringBuilder rows = new StringBuilder();
        // Each text goes into column A of row i + 1 as an inline string, so no shared-strings part
        // is needed.
        for (int i = 0; i < cells.Length; i++)
            rows.Append("<row r=\"" + (i + 1) + "\"><c r=\"A" + (i + 1) + "\" t=\"inlineStr\"><is><t>" + cells[i] + "</t></is></c></row>");
        const string ns = "http://schemas.openxmlformats.org/";
        // Disposing the archive writes its central directory; until then the file is not a
        // readable zip.
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
        {
            // Declares the content types: defaults for .rels and .xml parts, and overrides that
            // mark the workbook and its one sheet.
            Entry(zip, "[Content_Types].xml", "<Types xmlns=\"" + ns + "package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
            Entry(zip, "_rels/.rels", "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + ns + "officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            // The sheet's r:id rId1 points at the relationship in workbook.xml.rels, which targets
            // sheet1.xml.
            Entry(zip, "xl/workbook.xml", "<workbook xmlns=\"" + ns + "spreadsheetml/2006/main\" xmlns:r=\"" + ns + "officeDocument/2006/relationships\"><sheets><sheet name=\"Videos\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
            Entry(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + ns + "officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
            Entry(zip, "xl/worksheets/sheet1.xml", "<worksheet xmlns=\"" + ns + "spreadsheetml/2006/main\"><sheetData>" + rows + "</sheetData></worksheet>");
        }
    }

    private static void Entry(ZipArchive zip, string name, string xml)
    {
        // A Create-mode archive lets only one entry be open at a time. Disposing the writer closes
        // this entry's stream before the next one is created.
        using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open()))
            writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
    }
}
