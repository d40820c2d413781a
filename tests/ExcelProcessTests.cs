/*
 * Tests ExcelProcess against workbooks written with NPOI in a fresh temporary folder. The tests
 * cover reading the first sheet of .xls and .xlsx files, reading every sheet into a DataSet, and
 * exporting a DataTable and reading it back with or without a header row. WriteBook gives both
 * formats the same two sheets with string, number, blank, missing, boolean and error cells, so the
 * tests can compare how each reader shows them. NoMessageBox wraps reads that would otherwise stop
 * on a message box.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace RalmeNo.Tests
{
    public class ExcelProcessTests : IDisposable
    {
        /// <summary>
        /// xUnit makes one instance per test and each instance gets its own Guid-named folder, so
        /// tests do not share files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "RalmeNoTests" + Guid.NewGuid().ToString("N"));

        public ExcelProcessTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Removes the folder and everything in it after each test.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Row 0: "名称", 1.5, a blank cell, no cell, "尾". Row 1: "值", true, #DIV/0!.
        /// </summary>
        private string WriteBook(IWorkbook book, string name)
        {
            foreach (string sheetName in new[] { "甲", "乙" })
            {
                ISheet sheet = book.CreateSheet(sheetName);
                IRow row = sheet.CreateRow(0);
                row.CreateCell(0).SetCellValue("名称");
                row.CreateCell(1).SetCellValue(1.5);
                // Cell 2 exists but is blank, and cell 3 is never created, so the readers can show
                // the two apart.
                row.CreateCell(2);
                row.CreateCell(4).SetCellValue("尾");
                row = sheet.CreateRow(1);
                row.CreateCell(0).SetCellValue("值");
                row.CreateCell(1).SetCellValue(true);
                row.CreateCell(2).SetCellErrorValue(FormulaError.DIV0.Code);
            }
            string path = Path.Combine(dir, name);
            using (FileStream fs = File.Create(path))
            {
                book.Write(fs);
            }
            return path;
        }

        /// <summary>
        /// A failed read shows a message box, which would block the test: a timer closes it and the
        /// test fails.
        /// </summary>
        private static T NoMessageBox<T>(Func<T> read)
        {
            bool shown = false;
            // A Windows Forms timer ticks only while a message loop runs, such as the modal loop
            // of a message box, so shown turns true only if read() is still blocked after 500 ms.
            using (Timer timer = new Timer { Interval = 500 })
            {
                timer.Tick += (sender, e) => { shown = true; foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) form.Close(); };
                timer.Start();
                T result = read();
                Assert.False(shown, "显示了消息框");
                return result;
            }
        }

        private string ExportTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("编号");
            dt.Columns.Add("名称");
            dt.Rows.Add("1", "泵");
            dt.Rows.Add("2", "阀");
            string path = Path.Combine(dir, "export.xls");
            string msg = "";
            // The export writes a header row of column names and then one row per data row.
            Assert.True(ExcelProcess.ExportExcel(dt, path, "数据", ref msg));
            return path;
        }

        [Fact]
        public void ExcelToDataTable_ReadsFirstSheetOfXls()
        {
            DataTable dt = ExcelProcess.ExcelToDataTable(WriteBook(new HSSFWorkbook(), "a.xls"));

            Assert.Equal(new[] { "A", "B", "C", "D", "E" }, dt.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
            Assert.Equal(2, dt.Rows.Count);
            // The .xls reader names columns A to E after the cell positions, shows the blank cell
            // as "[null]" and leaves the missing cell as DBNull.
            Assert.Equal(new object[] { "名称", "1.5", "[null]", DBNull.Value, "尾" }, dt.Rows[0].ItemArray);
            Assert.Equal("值", dt.Rows[1][0]);
        }

        [Fact]
        public void ExcelXToDataTable_ReadsFirstSheetOfXlsx()
        {
            DataTable dt = ExcelProcess.ExcelXToDataTable(WriteBook(new XSSFWorkbook(), "a.xlsx"));

            // The .xlsx reader gives 20 columns here although only five are used, and its blank
            // cell reads as "".
            Assert.Equal(20, dt.Columns.Count);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(new object[] { "名称", "1.5", "", DBNull.Value, "尾" }, dt.Rows[0].ItemArray.Take(5));
            Assert.Equal("值", dt.Rows[1][0]);
        }

        [Fact]
        public void ExcelToDataSet_ReadsEverySheetOfXlsAndXlsx()
        {
            // The upper-case extension of b.XLSX must still be read as .xlsx.
            foreach (string path in new[] { WriteBook(new HSSFWorkbook(), "b.xls"), WriteBook(new XSSFWorkbook(), "b.XLSX") })
            {
                string msg;
                DataSet ds = NoMessageBox(() => ExcelProcess.ExcelToDataSet(path, out msg));

                Assert.Equal(2, ds.Tables.Count);
                // Each sheet becomes a table named after it, in workbook order.
                Assert.Equal("乙", ds.Tables[1].TableName);
                DataTable dt = ds.Tables["甲"];
                Assert.Equal(5, dt.Columns.Count);
                Assert.Equal(new object[] { "名称", "1.5", "", DBNull.Value, "尾" }, dt.Rows[0].ItemArray);
                // The boolean reads as "TRUE" and the error cell as its error text.
                Assert.Equal(new object[] { "值", "TRUE", "#DIV/0!" }, dt.Rows[1].ItemArray.Take(3));
            }
        }

        [Fact]
        public void ExportExcel_WritesTableAndRefusesExistingFile()
        {
            string path = ExportTable();

            using (FileStream fs = File.OpenRead(path))
            {
                ISheet sheet = new HSSFWorkbook(fs).GetSheet("数据");
                Assert.Equal("名称", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal("阀", sheet.GetRow(2).GetCell(1).StringCellValue);
                // Rows 0 to 2 hold the header and the two data rows.
                Assert.Equal(2, sheet.LastRowNum);
            }
            string msg = "";
            // An existing path is refused with this message, whatever the table.
            Assert.False(ExcelProcess.ExportExcel(new DataTable(), path, "数据", ref msg));
            Assert.Equal("文件已经存在", msg);
        }

        [Fact]
        public void DataTable2Excel_SplitsRowsPastTheSheetLimit()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("编号");
            // 65536 data rows plus a header exceed the 65536 rows an .xls sheet holds.
            for (int i = 0; i < 65536; i++)
            {
                dt.Rows.Add(i);
            }

            HSSFWorkbook book = new HSSFWorkbook(new MemoryStream(ExcelProcess.DataTable2Excel(dt, "页")));

            Assert.Equal(2, book.NumberOfSheets);
            // Worked numbers: sheet 页0 has the header at row 0 and values 0 to 65534 in rows 1 to
            // 65535; the last value, 65535, moves to 页1, again under a header.
            Assert.Equal("65534", book.GetSheet("页0").GetRow(65535).GetCell(0).StringCellValue);
            Assert.Equal(1, book.GetSheet("页1").LastRowNum);
            Assert.Equal("65535", book.GetSheet("页1").GetRow(1).GetCell(0).StringCellValue);
        }

        [Fact]
        public void ReadExcel_WithHeaderRow_NamesColumnsFromIt()
        {
            DataTable dt = null;
            string msg = "";

            // With a header row, the first row names the columns and is not data.
            Assert.True(new ExcelProcess().ReadExcel(ExportTable(), true, ref dt, ref msg));

            Assert.Equal("名称", dt.Columns[1].ColumnName);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(new object[] { "2", "阀" }, dt.Rows[1].ItemArray);

            // 表头有空单元格：列仍按单元格位置对齐
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("数据");
            // Header cells sit only at columns 1 and 3, and the data cell sits under column 3.
            sheet.CreateRow(0).CreateCell(1).SetCellValue("编号");
            sheet.GetRow(0).CreateCell(3).SetCellValue("名称");
            sheet.CreateRow(1).CreateCell(3).SetCellValue("泵");
            string path = Path.Combine(dir, "gap.xls");
            using (FileStream fs = File.Create(path))
            {
                book.Write(fs);
            }
            dt = null;

            Assert.True(NoMessageBox(() => new ExcelProcess().ReadExcel(path, true, ref dt, ref msg)));

            // Columns run up to the last header cell, four in all, so 泵 lands under 名称.
            Assert.Equal(4, dt.Columns.Count);
            Assert.Equal("泵", dt.Rows[0]["名称"]);
        }

        [Fact]
        public void ReadExcel_WithoutHeaderRow_KeepsFirstRowAsData()
        {
            DataTable dt = null;
            string msg = "";

            // Without a header row, the exported header row comes back as the first of three data
            // rows.
            Assert.True(new ExcelProcess().ReadExcel(ExportTable(), false, ref dt, ref msg));

            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal(new object[] { "编号", "名称" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { "2", "阀" }, dt.Rows[2].ItemArray);
        }
    }
}
