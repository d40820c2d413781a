/*
 * Reads Excel workbooks into ADO.NET tables and writes a DataTable back out as .xls bytes or a
 * file, using NPOI's HSSF classes for .xls and its XSSF classes for .xlsx. ExcelToDataTable and
 * ExcelXToDataTable copy only the first sheet into fixed letter-named columns. ExcelToDataSet
 * turns every sheet into its own table through GetSheetDataTable, while the instance method
 * ReadExcel merges every sheet into one table through getSheetData. On the write side ExportExcel
 * calls DataTable2Excel, which spreads the rows over sheets with dataWrite2Sheet so that no sheet
 * holds more than rowMax data rows. Most failures are shown in a MessageBox and turned into a null
 * or false result rather than thrown to the caller.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
namespace RalmeNo
{
    /// <summary>
    /// Excel文件解析类
    /// </summary>
    public class ExcelProcess
    {
        /// <summary>
        /// Limit on data rows per sheet in DataTable2Excel; with the header row that
        /// dataWrite2Sheet adds, a sheet holds at most 65536 rows, which is the row limit of the
        /// .xls format.
        /// </summary>
        private static readonly int rowMax = 65535;     //单个sheet写入的最大数据行数
        /// <summary>
        /// NPOI xls 转 DataTable
        /// </summary>
        /// <param name="filePath">excel路径</param>
        /// <returns></returns>
        public static DataTable ExcelToDataTable(string filePath)
        {
            // Reads only the first sheet of an .xls file; the table always gets five columns named
            // A to E, and each sheet row is written into one DataRow by cell position.
            DataTable dt = new DataTable();
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                HSSFWorkbook workbook = new HSSFWorkbook(stream);
                ISheet sheet = workbook.GetSheetAt(0);//表

                // Convert.ToChar(i + 65) gives letter names: i = 0 gives "A" and i = 4 gives "E".
                for (int i = 0; i < 5; i++)
                {
                    dt.Columns.Add(Convert.ToChar(i + 65).ToString());
                }
                // The row enumerator yields only the rows stored in the sheet, so empty sheet rows
                // leave no gap in the table.
                var rows = sheet.GetRowEnumerator();
                while (rows.MoveNext())
                {
                    HSSFRow rowA = rows.Current as HSSFRow;
                    DataRow newRow = dt.NewRow();
                    // LastCellNum is one past the last cell index, so a row whose last cell is in
                    // column C gives 3, and indexes 0 to 2 are written.
                    for (int i = 0; i < rowA.LastCellNum; i++)
                    {
                        var cellA = rowA.GetCell(i);
                        if (cellA == null)
                        {
                            newRow[i] = null;
                        }
                        else
                        {
                            switch (cellA.CellType)
                            {
                                case CellType.Blank:
                                    // Blank cells get the literal marker text "[null]" here, while
                                    // ExcelXToDataTable stores an empty string for them.
                                    newRow[i] = "[null]";
                                    break;
                                case CellType.Boolean:
                                    newRow[i] = cellA.BooleanCellValue;
                                    break;
                                case CellType.Numeric:
                                    // Numeric cells are stored as the cell's ToString text, not as
                                    // a double.
                                    newRow[i] = cellA.ToString();
                                    break;
                                case CellType.String:
                                    newRow[i] = cellA.StringCellValue;
                                    break;
                                case CellType.Error:
                                    newRow[i] = cellA.ErrorCellValue;
                                    break;
                                // A formula is stored as its cached numeric result; when reading
                                // it as a number throws, the cached string result is used instead.
                                case CellType.Formula:
                                    try
                                    {
                                        newRow[i] = cellA.NumericCellValue;
                                    }
                                    catch
                                    {
                                        newRow[i] = cellA.StringCellValue;
                                    }
                                    break;
                                // Any other cell type is stored as its formula text with a leading
                                // "=".
                                default:
                                    newRow[i] = "=" + cellA.CellFormula;
                                    break;
                            }
                        }

                    }
                    // Every enumerated row is added, including rows whose cells are all empty.
                    dt.Rows.Add(newRow);
                }
            }
            return dt;
        }
        /// <summary>
        /// NPOI xlsx 转 DataTable
        /// </summary>
        /// <param name="filePath">excel路径</param>
        /// <returns></returns>
        public static DataTable ExcelXToDataTable(string filePath)
        {
            // Works like ExcelToDataTable but reads .xlsx; twenty letter columns, A to T, are
            // created, and blank cells become "" instead of "[null]".
            DataTable dt = new DataTable();
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                XSSFWorkbook workbook = new XSSFWorkbook(stream);
                ISheet sheet = workbook.GetSheetAt(0);//表
                for (int i = 0; i < 20; i++)
                {
                    dt.Columns.Add(Convert.ToChar(i + 65).ToString());
                }
                var rows = sheet.GetRowEnumerator();
                while (rows.MoveNext())
                {
                    XSSFRow rowA = rows.Current as XSSFRow;
                    DataRow newRow = dt.NewRow();
                    for (int i = 0; i < rowA.LastCellNum; i++)
                    {
                        var cellA = rowA.GetCell(i);
                        if (cellA == null)
                        {
                            newRow[i] = null;
                        }
                        else
                        {
                            switch (cellA.CellType)
                            {
                                case CellType.Blank:
                                    newRow[i] = "";
                                    break;
                                case CellType.Boolean:
                                    newRow[i] = cellA.BooleanCellValue;
                                    break;
                                case CellType.Numeric:
                                    newRow[i] = cellA.ToString();
                                    break;
                                case CellType.String:
                                    newRow[i] = cellA.StringCellValue;
                                    break;
                                case CellType.Error:
                                    newRow[i] = cellA.ErrorCellValue;
                                    break;
                                case CellType.Formula:
                                    try
                                    {
                                        newRow[i] = cellA.NumericCellValue;
                                    }
                                    catch
                                    {
                                        newRow[i] = cellA.StringCellValue;
                                    }
                                    break;
                                default:
                                    newRow[i] = "=" + cellA.CellFormula;
                                    break;
                            }
                        }

                    }
                    dt.Rows.Add(newRow);
                }
            }
            return dt;
        }
        /// <summary>
        /// excel格式转dataset
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        /// <remarks>excel中的多个表格(sheet)转成sataset中的多个表格(DataTable),sheet的name为表名</remarks> 
        public static System.Data.DataSet ExcelToDataSet(string filePath, out string strMsg)
        {
            // strMsg ends up holding the message from the last GetSheetDataTable call, because
            // each sheet overwrites it.
            strMsg = "";
            DataSet ds = new DataSet();
            DataTable m_dt = new DataTable();
            // The extension is lowercased so that ".XLSX" and ".xlsx" take the same branch; any
            // extension other than .xlsx or .xls reads nothing and returns an empty DataSet.
            string fileExt = Path.GetExtension(filePath).ToLower();
            try
            {
                ISheet sheet = null;//Sheet
                int sheetCounts = 0;
                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    if (fileExt == ".xlsx")
                    {

                        XSSFWorkbook workBook = new XSSFWorkbook(stream);
                        sheetCounts = workBook.NumberOfSheets;//excel中sheet的总数
                        for (int i = 0; i < sheetCounts; i++)
                        {
                            string sheetName = workBook.GetSheetName(i);//第i个sheet的名称
                            // The sheet is fetched again by the name just read for index i.
                            sheet = workBook.GetSheet(sheetName);//读取第i个sheetName
                            if (sheet != null)
                            {

                                // GetSheetDataTable returns null for a sheet with no rows; that
                                // sheet is reported in a message box and left out of the DataSet,
                                // and the loop goes on to the next sheet.
                                m_dt = GetSheetDataTable(sheet, out strMsg);//读取sheet表中数据转换成一个新new一个DataTable
                                if (m_dt != null)
                                {
                                    // Tables are named after the trimmed sheet names, so a sheet
                                    // called " Data " becomes table "Data".
                                    m_dt.TableName = sheetName.Trim();//sheet的name为表名
                                    ds.Tables.Add(m_dt);//一个工作簿一个datatable

                                }
                                else
                                {
                                    MessageBox.Show("Sheet数据获取失败，原因：" + strMsg);
                                }
                            }


                        }
                    }
                    else if (fileExt == ".xls")
                    {
                        // Runs the same per-sheet loop as the .xlsx branch, over an HSSF workbook.
                        HSSFWorkbook workBook = new HSSFWorkbook(stream);
                        sheetCounts = workBook.NumberOfSheets;//excel中sheet的总数
                        for (int i = 0; i < sheetCounts; i++)
                        {
                            string sheetName = workBook.GetSheetName(i);//第i个sheet的名称
                            sheet = workBook.GetSheet(sheetName);//读取第i个sheetName
                            if (sheet != null)
                            {

                                m_dt = GetSheetDataTable(sheet, out strMsg);//读取sheet表中数据转换成一个新new一个DataTable
                                if (m_dt != null)
                                {
                                    m_dt.TableName = sheetName.Trim();//sheet的name为表名
                                    ds.Tables.Add(m_dt);//一个工作簿一个datatable

                                }
                                else
                                {
                                    MessageBox.Show("Sheet数据获取失败，原因：" + strMsg);
                                }
                            }


                        }
                    }

                }

                return ds;
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing file or an unreadable workbook, is shown with
                // its full text and becomes a null result, so callers must check for null as well
                // as for missing tables.
                MessageBox.Show(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// 读sheet中的值
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        static DataTable GetSheetDataTable(ISheet sheet, out string strMsg)
        {
            // Converts one sheet into a table with one DataRow for each sheet row index from 0 to
            // LastRowNum, so table row i always matches sheet row i even where the sheet has gaps.
            strMsg = "";
            DataTable tmp_dt = new DataTable();
            String sheetName = sheet.SheetName;
            int first_row = 0;
            int last_row = sheet.LastRowNum;
            int maxColumnNum = 0;
            // header starts as row 0, but the loop replaces it with the row that has the largest
            // LastCellNum, so the columns cover the widest row; for example, rows of 3, 7 and 5
            // cells give seven columns, A to G.
            IRow header = sheet.GetRow(0);
            //每行列数不一致需统一行数，因datareader填充未知个数的列数会出问题！
            for (int i = first_row; i <= last_row; i++)
            {
                IRow tmp_row = sheet.GetRow(i);
                if (tmp_row != null && maxColumnNum < tmp_row.LastCellNum)
                {
                    maxColumnNum = tmp_row.LastCellNum;
                    header = tmp_row;
                }
            }

            try
            {
                // When the sheet has no rows at all, header is null here; the exception that
                // follows is caught below and reported as a sheet without data.
                for (int j = 0; j < header.LastCellNum; j++)
                {

                    tmp_dt.Columns.Add(Convert.ToChar(j + 65).ToString());//添加列名
                }
            }
            catch
            {
                strMsg = "工作表" + sheetName + "中无数据";
                return null;
            }

            for (int i = first_row; i <= last_row; i++)//i读行
            {
                IRow row = sheet.GetRow(i);
                // A row missing from the sheet still adds a DataRow, with every field left DBNull.
                DataRow m_dataRow = tmp_dt.NewRow();
                if (row != null)
                {
                    // Reading starts at the row's own FirstCellNum, so leading empty columns and
                    // missing cells stay DBNull.
                    for (int j = row.FirstCellNum; j < row.LastCellNum; j++)//j读列
                    {
                        if (row.GetCell(j) != null)
                        {
                            ICell cell = row.GetCell(j);
                            switch (cell.CellType)
                            {
                                case CellType.Blank:
                                    m_dataRow[j] = "";
                                    break;

                                // A numeric cell is first stored as a DateTime or a double
                                // depending on its format id; for the second list of ids the value
                                // is then overwritten with text rounded to two decimals, so 1234.5
                                // becomes "1234.50" and 0.456 becomes "0.46".
                                case CellType.Numeric:
                                    #region 时间格式
                                    // DataFormat is the style's number-format id; ids in this list
                                    // store a DateTime, and all other ids store a double.
                                    short format = cell.CellStyle.DataFormat;
                                    if (format == 14 || format == 31 || format == 57 || format == 58)
                                        m_dataRow[j] = cell.DateCellValue;
                                    else
                                        m_dataRow[j] = cell.NumericCellValue;
                                    #endregion

                                    //科学计算法转数字
                                    if (cell.CellStyle.DataFormat == 177 || cell.CellStyle.DataFormat == 178 || cell.CellStyle.DataFormat == 188)
                                        m_dataRow[j] = cell.NumericCellValue.ToString("#0.00");
                                    break;

                                case CellType.String:
                                    m_dataRow[j] = cell.StringCellValue;

                                    break;
                                // A formula is stored as its cached numeric result, using the same
                                // two-decimal text for those format ids; if the numeric read
                                // throws, the cached string is tried, and if that also throws the
                                // field stays DBNull.
                                case CellType.Formula:
                                    try
                                    {
                                        m_dataRow[j] = cell.NumericCellValue;
                                        if (cell.CellStyle.DataFormat == 177 || cell.CellStyle.DataFormat == 178 || cell.CellStyle.DataFormat == 188)
                                            m_dataRow[j] = cell.NumericCellValue.ToString("#0.00");
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            m_dataRow[j] = cell.StringCellValue;
                                        }
                                        catch
                                        {
                                            
                                        }
                                    }
                                    break;
                                default:
                                    // Covers Boolean and Error cells too, which are stored as
                                    // their text: TRUE, #DIV/0! and so on.
                                    m_dataRow[j] = cell.ToString();
                                    break;
                                    
                            }

                        }




                    }
                }

                // Added for every row index, whether or not the sheet row exists.
                tmp_dt.Rows.Add(m_dataRow);
            }

            return tmp_dt;

        }
        /// <summary>
        /// 读表单
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="isFirstRowColumn"></param>
        /// <returns></returns>
        private  DataTable getSheetData(ISheet sheet, bool isFirstRowColumn)
        {
            // Helper for ReadExcel: the column count comes from row 0 alone, so cells beyond its
            // width in later rows are dropped, and every value is stored as the cell's ToString
            // text.
            try
            {
                int startRow = -1;
                DataTable data = new DataTable();
                if (sheet != null)
                {
                    IRow firstRow = sheet.GetRow(0);
                    int cellCount = firstRow.LastCellNum; //一行最后一个cell的编号 即总的列数
                    if (isFirstRowColumn)
                    {
                        for (int i = 0; i < cellCount; ++i)
                        {
                            ICell cell = firstRow.GetCell(i);

                            if (cell != null)
                            {
                                // Header cells are read as strings to name the columns; an absent
                                // header cell gets the DataTable's default name (Column1, Column2
                                // and so on).
                                String cellValue = cell.StringCellValue;
                                if (cellValue != null)
                                {
                                    DataColumn column = new DataColumn(cellValue);
                                    data.Columns.Add(column);
                                }
                            }
                            else
                            {
                                data.Columns.Add();
                            }
                        }
                        // With a header row, data starts one row after FirstRowNum; without one,
                        // it starts at FirstRowNum itself.
                        startRow = sheet.FirstRowNum + 1;
                    }
                    else
                    {
                        for (int i = 0; i < cellCount; ++i)
                        {
                            data.Columns.Add();
                        }
                        startRow = sheet.FirstRowNum;
                    }

                    //最后一行的标号
                    int rowCount = sheet.LastRowNum;
                    for (int i = startRow; i <= rowCount; ++i)
                    {
                        IRow row = sheet.GetRow(i);
                        // Unlike GetSheetDataTable, missing rows are skipped here, so table rows
                        // do not keep sheet row positions.
                        if (row == null) continue; //没有数据的行 默认是null　　　　　　　

                        DataRow dataRow = data.NewRow();
                        // Cells from the row's FirstCellNum up to the header width are read, and
                        // missing cells stay DBNull.
                        for (int j = row.FirstCellNum; j < cellCount; ++j)
                        {
                            if (row.GetCell(j) != null) //同理 没有数据的单元格都默认是null
                                dataRow[j] = row.GetCell(j).ToString();
                        }
                        data.Rows.Add(dataRow);
                    }
                }
                // A null sheet yields an empty table with no columns.
                return data;
            }
            catch (Exception e)
            {
                // Any exception is shown and turned into null, which ReadExcel reports as a data
                // error.
                MessageBox.Show(e.ToString());
                return null;
            }

        }
        /// <summary>
        ///  将datatable导出excel
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        public static byte[] DataTable2Excel(DataTable dt, string sheetName)
        {
            // Builds an in-memory .xls workbook and returns its bytes; nothing is written to disk
            // here.
            IWorkbook workbook = new HSSFWorkbook();

            // A table with fewer than rowMax rows goes to one sheet named sheetName; an empty
            // table still gets a sheet containing only the header row (start 0, end -1).
            if (dt.Rows.Count < rowMax)
                dataWrite2Sheet(dt, 0, dt.Rows.Count - 1, workbook, sheetName);
            else
            {
                // Larger tables fill full pages into sheets named sheetName plus the page index;
                // for example, 70000 rows give page = 1 and sheet "Data0" with rows 0 to 65534,
                // then lastPageItemCount = 4465 and sheet "Data1" with rows 65535 to 69999.
                int page = dt.Rows.Count / rowMax;
                for (int i = 0; i < page; i++)
                {
                    int startRow = i * rowMax;
                    int endRow = (i * rowMax) + rowMax - 1;
                    dataWrite2Sheet(dt, startRow, endRow, workbook, sheetName + i.ToString());
                }

                int lastPageItemCount = dt.Rows.Count % rowMax;
                dataWrite2Sheet(dt, dt.Rows.Count - lastPageItemCount, dt.Rows.Count - 1, workbook, sheetName + page.ToString());
            }


            // The whole workbook is serialized into memory, and ToArray returns a copy of the
            // written bytes.
            MemoryStream ms = new MemoryStream();
            workbook.Write(ms);
            return ms.ToArray();
        }
        /// <summary>
        ///  将DataTable输出为Excel
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="file"></param>
        /// <param name="sheetName"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool ExportExcel(DataTable dt, string file, string sheetName, ref string msg)
        {
            try
            {
                // The bytes are built before the existence check, so the conversion runs even when
                // the call then returns false.
                byte[] datas = DataTable2Excel(dt, sheetName);
                // An existing file is never overwritten: msg is set and false is returned, and
                // CreateNew also makes the open throw if the file appears between the check and
                // the write, which the catch then reports.
                if (!File.Exists(file))
                {
                    FileStream fs = new FileStream(file, FileMode.CreateNew);
                    fs.Write(datas, 0, datas.Length);
                    fs.Close();
                }
                else
                {
                    msg = "文件已经存在";
                    return false;
                }


                return true;
            }
            catch (Exception e)
            {
                // msg is left unchanged on exceptions; the error text appears only in the message
                // box.
                MessageBox.Show(e.ToString());
                return false;
            }

        }
        /// <summary>
        ///  datatable to sheet
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="startRow"></param>
        /// <param name="endRow"></param>
        /// <param name="book"></param>
        /// <param name="sheetName"></param>
        private static void dataWrite2Sheet(DataTable dt, int startRow, int endRow, IWorkbook book, string sheetName)
        {
            // Writes table rows startRow to endRow inclusive into a newly created sheet, after one
            // header row at index 0.
            var sheet = book.CreateSheet(sheetName);
            var rowIndex = 0;
            var createRow = sheet.CreateRow(rowIndex);

            for (int j = 0; j < dt.Columns.Count; j++)
            {
                var cell = createRow.CreateCell(j);

                // Caption defaults to ColumnName when no caption was set, so the header shows the
                // column name unless a caption was given.
                var title = dt.Columns[j].Caption ?? dt.Columns[j].ColumnName;
                cell.SetCellValue(title);
            }
            rowIndex++;
            for (int i = startRow; i <= endRow; i++)
            {
                var row = dt.Rows[i];
                var nrow = sheet.CreateRow(rowIndex++);
                for (int j = 0; j < row.ItemArray.Length; j++)
                {
                    // Every value is written as text through ToString, so numbers and dates lose
                    // their type in the sheet and a DBNull field becomes an empty text cell.
                    nrow.CreateCell(j).SetCellValue(row[j].ToString());
                }

            }
        }
        /// <summary>
        /// 读取Excel到DataTable
        /// </summary>
        /// <param name="fileExcel"></param>
        /// <param name="isFirstRowColumn"></param>
        /// <param name="sumDataTable"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool ReadExcel(string fileExcel, bool isFirstRowColumn, ref DataTable sumDataTable, ref string msg)
        {
             // Reads every sheet with getSheetData and appends all their rows into sumDataTable;
             // if the caller passes null, the first sheet's table becomes the result and later
             // sheets are appended to it.
             IWorkbook workbook = null;
            FileStream fs = null;
            try
            {
                fs = new FileStream(fileExcel, FileMode.Open, FileAccess.Read); //打开一个xls文件

                // ".xlsx" is tested first because ".xls" is also a substring of ".xlsx"; for a
                // name matching neither, workbook stays null, the next line throws, and the catch
                // reports failure.
                if (fileExcel.IndexOf(".xlsx") > 0) workbook = new XSSFWorkbook(fs);
                else if (fileExcel.IndexOf(".xls") > 0) workbook = new HSSFWorkbook(fs);//把xls文件读入workbook变量，里面就有所有的excel内容了。
                int sheetCount = workbook.NumberOfSheets;//得到里面有多少个sheet 

                for (int index = 0; index < sheetCount; index++)
                {
                    ISheet sheet = workbook.GetSheetAt(index);
                    // On these early returns the stream and workbook are closed before leaving,
                    // since no finally block does it.
                    if (sheet == null) { msg = "表单中存在空页"; fs.Close(); workbook.Close(); return false; }
                    System.Data.DataTable sheetDataTable = getSheetData(sheet, isFirstRowColumn);
                    if (sheetDataTable == null) { msg = "表单数据获取异常"; fs.Close(); workbook.Close(); return false; }
                    if (sumDataTable != null)
                    {
                        foreach (DataRow row in sheetDataTable.Rows)
                        {
                            // Rows are appended through ItemArray, so values line up by column
                            // position, not by header name.
                            sumDataTable.Rows.Add(row.ItemArray);
                        }
                    }
                    else
                    {
                        sumDataTable = sheetDataTable;
                    }

                }
                fs.Close();
                workbook.Close();
                return true;

            }
            catch (Exception ex)
            {
                // The catch closes whatever was opened and reports failure with false; msg is not
                // set on this path.
                MessageBox.Show(ex.ToString());
                if (fs != null)
                {

                    fs.Close();
                }
                if (workbook != null)
                {
                    workbook.Close();
                }

                return false;
            }
        }

    }
}
