/*
 * Builds a demo window whose captions all come from one shared TextList and switch between Chinese
 * and English from a tool strip button. Each Garretor control gets the list and a row number, and
 * reads its text from that row when its Language is set; setLanguage pushes one language to all of
 * them at once. The first tab holds a two-by-two panel of PLC buttons described by BtList. The
 * second tab holds a read-only grid showing the first sheet of an Excel file named on the command
 * line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PLCAP.Language;
using RalmeNo;

namespace Example
{
    /// <summary>
    /// 示例：一个 TextList 提供所有控件的中英文文字，工具栏按键切换语言；
    /// 第二页显示命令行给出的 .xls/.xlsx 文件的第一个表。
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();

            TextList textList = new TextList();
            // Each string splits on '|' into the row number and then the texts for language 0 and
            // 1, which the controls read at index language + 1. Row 0 holds its texts the other
            // way round, so in Chinese mode (index 1) the language button reads "English", the
            // language a click switches to.
            textList.StringList = new[]
            {
                "0|English|中文",
                "1|操作|Operation",
                "2|启动|Start",
                "3|停止|Stop",
                "4|手动\n自动|Manual\nAuto",
                "5|按键|Buttons",
                "6|表格|Sheet"
            }.Select(row => row.Split('|').ToList()).ToList();

            Form form = new Form();
            form.Text = "RalmeNo";
            form.Width = 640;
            form.Height = 480;

            GarretorToolStrip toolStrip = new GarretorToolStrip();
            ToolStripButton languageButton = new ToolStripButton();
            toolStrip.Items.Add(languageButton);
            toolStrip.TextList = textList;
            // The tool strip gives row 0 to its first button; further text-bearing items would
            // take the following rows.
            toolStrip.TextNumber = 0;

            GarretorGroupBox groupBox = new GarretorGroupBox();
            groupBox.Dock = DockStyle.Top;
            groupBox.Height = 70;
            groupBox.TextList = textList;
            groupBox.TextNumber = 1;
            GarretorButton button = new GarretorButton();
            button.SetBounds(10, 25, 100, 30);
            button.OffColor = System.Drawing.Color.PaleGreen;
            button.TextList = textList;
            // The off text comes from row 2 (启动/Start) and the on text from the next row, 3
            // (停止/Stop).
            button.TextNumber = 2;
            GarretorComboBox comboBox = new GarretorComboBox();
            comboBox.SetBounds(130, 28, 120, 25);
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.TextList = textList;
            // Row 4 holds one line per item, so the list becomes 手动, 自动 or Manual, Auto.
            comboBox.TextNumber = 4;
            groupBox.Controls.Add(button);
            groupBox.Controls.Add(comboBox);

            GarretorTabControl tabControl = new GarretorTabControl();
            tabControl.Dock = DockStyle.Fill;
            tabControl.TabPages.Add(new TabPage());
            tabControl.TabPages.Add(new TabPage());
            tabControl.TextList = textList;
            // Pages take rows 5 and 6 in order: 按键/Buttons for the panel page, 表格/Sheet for the
            // grid page.
            tabControl.TextNumber = 5;

            // 列, 行, 类型, 地址, 名称, 手动, 门, 权限, 颜色, 中文 OFF/ON, 英文 OFF/ON
            GarretorBtPanel panel = new GarretorBtPanel();
            panel.ColumnCount = 2;
            panel.RowCount = 2;
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            // Each row places one button at its column and row in the panel; the panel builds the
            // buttons when it is resized.
            panel.BtList = new List<List<object>>
            {
                new List<object> { 0, 0, 0, 100, "btPump", 0, 0, 0, 1, "水泵", "水泵运行", "Pump", "Pump on" },
                new List<object> { 1, 0, 1, 101, "btValve", 0, 0, 0, 2, "阀门", "阀门打开", "Valve", "Valve open" },
                new List<object> { 0, 1, 0, 102, "btFan", 0, 0, 0, 5, "风机", "风机运行", "Fan", "Fan on" },
                new List<object> { 1, 1, 2, 103, "btLamp", 0, 0, 0, 0, "照明", "照明打开", "Lamp", "Lamp on" }
            };
            tabControl.TabPages[0].Controls.Add(panel);

            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            if (args.Length > 0)
            {
                string msg;
                // msg is not read here; if reading fails or the workbook has no sheet, the grid
                // stays empty.
                DataSet ds = ExcelProcess.ExcelToDataSet(args[0], out msg);
                if (ds != null && ds.Tables.Count > 0)
                {
                    grid.DataSource = ds.Tables[0];
                }
            }
            tabControl.TabPages[1].Controls.Add(grid);

            // Docking lays out controls from the last added to the first, so the tool strip takes
            // the top edge, the group box sits below it, and the tab control, added first, fills
            // what is left.
            form.Controls.Add(tabControl);
            form.Controls.Add(groupBox);
            form.Controls.Add(toolStrip);

            Action<LanguageEnum> setLanguage = language =>
            {
                toolStrip.Language = language;
                groupBox.Language = language;
                button.Language = language;
                comboBox.Language = language;
                // Switching language replaces the items, which clears the selection, and a
                // DropDownList shows nothing without one.
                comboBox.SelectedIndex = 0;
                tabControl.Language = language;
                panel.Language = language;
            };
            // toolStrip.Language is kept in step by setLanguage, so each click flips to the other
            // language.
            languageButton.Click += (sender, e) => setLanguage(toolStrip.Language == LanguageEnum.Chinese ? LanguageEnum.English : LanguageEnum.Chinese);
            // Applied once before the form runs, so every caption is filled from the start.
            setLanguage(LanguageEnum.Chinese);

            Application.Run(form);
        }
    }
}
