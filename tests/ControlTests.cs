/*
 * Unit tests for the language-following controls: each test builds a TextList from
 * "number|中文|English" strings, gives it to one control, switches Language and checks the captions
 * that result. Together they pin down which row each control reads, how empty cells and missing
 * rows leave text as it was, and that Dispose takes each control out of its static list. The last
 * test drives GarretorBtPanel, whose BtList rows become PLCButtons once the panel is resized.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PLCAP;
using PLCAP.Language;
using Xunit;

namespace RalmeNo.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// Builds a TextList from '|'-separated rows, so "1|启动|Start" becomes ["1", "启动", "Start"]
        /// and "0||" becomes ["0", "", ""].
        /// </summary>
        private static TextList Texts(params string[] rows)
        {
            TextList textList = new TextList();
            textList.StringList = rows.Select(row => row.Split('|').ToList()).ToList();
            return textList;
        }

        [Fact]
        public void GarretorButton_TakesOffTextFromItsRowAndOnTextFromTheNext()
        {
            GarretorButton button = new GarretorButton();
            button.TextList = Texts("0|说明|Note", "1|启动|Start", "2|停止|Stop");
            // Row 0 is filler: with TextNumber 1 the off text must come from row 1 and the on text
            // from row 2.
            button.TextNumber = 1;

            button.Language = LanguageEnum.Chinese;
            Assert.Equal(new[] { "启动", "停止", "启动" }, new[] { button.OffShowText, button.OnShowText, button.Text });
            // English reads index 2 of the same rows.
            button.Language = LanguageEnum.English;
            Assert.Equal(new[] { "Start", "Stop", "Start" }, new[] { button.OffShowText, button.OnShowText, button.Text });

            // 空文字保留当前文字
            button.TextList = Texts("0||");
            button.TextNumber = 0;
            // SetMyStyle(1) applies English straight away; row 0's English cell is empty, so Text
            // keeps "Start" from before.
            button.SetMyStyle(1);
            Assert.Equal("Start", button.Text);

            // 最后一行：没有开文字，保留当前开文字
            button.TextList = Texts("0|说明|Note", "1|启动|Start", "2|停止");
            button.TextNumber = 2;
            // The Chinese off text comes from row 2 (停止). There is no row 3, so OnShowText stays
            // "Stop", set by the last English switch.
            button.SetMyStyle(0);
            Assert.Equal(new[] { "停止", "Stop" }, new[] { button.OffShowText, button.OnShowText });

            button.Dispose();
            // A disposed button must also be gone from the static GarretorButtonList.
            Assert.DoesNotContain(button, GarretorButton.GarretorButtonList);
        }

        [Fact]
        public void GarretorComboBox_ReplacesItemsWithTheLinesOfItsCell()
        {
            GarretorComboBox comboBox = new GarretorComboBox();
            // No TextNumber is set, so row 0 is read; the English cell's empty line and trailing
            // newline must yield no items.
            comboBox.TextList = Texts("0|手动\n自动|Manual\n\nAuto\n");

            comboBox.Language = LanguageEnum.Chinese;
            Assert.Equal(new object[] { "手动", "自动" }, comboBox.Items.Cast<object>());
            comboBox.Language = LanguageEnum.English;
            Assert.Equal(new object[] { "Manual", "Auto" }, comboBox.Items.Cast<object>());

            comboBox.Dispose();
            Assert.DoesNotContain(comboBox, GarretorComboBox.GarretorComboBoxList);
        }

        [Fact]
        public void GarretorGroupBox_TakesItsCaption()
        {
            GarretorGroupBox groupBox = new GarretorGroupBox();
            groupBox.TextList = Texts("0|报警|Alarm", "1|操作|Operation");
            groupBox.TextNumber = 1;

            groupBox.Language = LanguageEnum.Chinese;
            Assert.Equal("操作", groupBox.Text);
            groupBox.Language = LanguageEnum.English;
            Assert.Equal("Operation", groupBox.Text);

            groupBox.Dispose();
            Assert.DoesNotContain(groupBox, GarretorGroupBox.GarretorGroupBoxList);
        }

        [Fact]
        public void GarretorTabControl_GivesEachPageTheNextRow()
        {
            GarretorTabControl tabControl = new GarretorTabControl();
            tabControl.TabPages.Add(new TabPage());
            tabControl.TabPages.Add(new TabPage());
            // Only two text rows exist, so the third page keeps its own text in both languages.
            tabControl.TabPages.Add(new TabPage("报警"));
            tabControl.TextList = Texts("0|主页|Home", "1|参数|Settings");

            tabControl.Language = LanguageEnum.Chinese;
            Assert.Equal(new[] { "主页", "参数", "报警" }, tabControl.TabPages.Cast<TabPage>().Select(page => page.Text));
            tabControl.Language = LanguageEnum.English;
            Assert.Equal(new[] { "Home", "Settings", "报警" }, tabControl.TabPages.Cast<TabPage>().Select(page => page.Text));

            tabControl.Dispose();
            Assert.DoesNotContain(tabControl, GarretorTabControl.GarretorTabControlList);
        }

        [Fact]
        public void GarretorToolStrip_GivesRowsToButtonsAndSplitButtonMenuItems()
        {
            GarretorToolStrip toolStrip = new GarretorToolStrip();
            ToolStripButton button = new ToolStripButton("x");
            ToolStripLabel label = new ToolStripLabel("不变");
            ToolStripSplitButton splitButton = new ToolStripSplitButton("x");
            ToolStripMenuItem menuItem = new ToolStripMenuItem("x");
            ToolStripMenuItem lastItem = new ToolStripMenuItem("无行");
            splitButton.DropDownItems.AddRange(new ToolStripItem[] { menuItem, lastItem });
            toolStrip.Items.AddRange(new ToolStripItem[] { button, label, splitButton });
            // Worked example with TextNumber 1: the button takes row 1, the label is passed over,
            // the split button takes row 2 and its first menu item row 3. The last menu item would
            // need row 4, which does not exist, so it keeps 无行.
            toolStrip.TextList = Texts("0|说明|Note", "1|语言|Language", "2|文件|File", "3|打开|Open");
            toolStrip.TextNumber = 1;

            toolStrip.Language = LanguageEnum.Chinese;
            Assert.Equal(new[] { "语言", "不变", "文件", "打开", "无行" }, new[] { button.Text, label.Text, splitButton.Text, menuItem.Text, lastItem.Text });
            toolStrip.Language = LanguageEnum.English;
            Assert.Equal(new[] { "Language", "不变", "File", "Open", "无行" }, new[] { button.Text, label.Text, splitButton.Text, menuItem.Text, lastItem.Text });

            toolStrip.Dispose();
            Assert.DoesNotContain(toolStrip, GarretorToolStrip.GarretorToolStripList);
        }

        [Fact]
        public void GarretorBtPanel_BuildsButtonsOnResizeAndSwitchesTheirTexts()
        {
            GarretorBtPanel panel = new GarretorBtPanel();
            panel.ColumnCount = 2;
            panel.RowCount = 2;
            // Column, Row, Type, Addr, Name, Manual, Door, Authority, ColorIcon, 中文 off/on, English off/on
            panel.BtList = new List<List<object>>
            {
                new List<object> { 0, 0, 0, 100, "btPump", 1, 0, 2, 1, "泵关", "泵开", "Pump off", "Pump on" },
                new List<object> { "1", "0", "1", "101.5", "btValve", "0", "1", "0", "2", "阀关", "阀开", "Valve off", "Valve on" },
                new List<object> { 0, 1, 2, 102, "btIcon", 0, 0, 0, 3, "图标", "图标开", "Icon", "Icon on" },
                new List<object> { 2, 0, 0, 103, "btOutside", 0, 0, 0, 1, "外", "外开", "Out", "Out on" }
            };

            // Resizing is what makes the panel build its buttons from BtList.
            panel.Size = new Size(300, 200);

            Assert.Equal(3, panel.Controls.Count);
            PLCButton pump = (PLCButton)panel.Controls["btPump"];
            Assert.Equal(new[] { "泵关", "泵开" }, new[] { pump.Text, pump.OnShowText });
            // ColorIcon 1 maps to PaleGreen off and Lime on, and the back colour starts at the off
            // colour.
            Assert.Equal(new[] { Color.PaleGreen, Color.Lime, Color.PaleGreen }, new[] { pump.OffColor, pump.OnColor, pump.BackColor });
            // Type 0 reads as Bit and sets/resets. Addr becomes the double WAddr, Manual 1 turns
            // Manual on, and Authority 2 becomes UserNum.
            Assert.Equal(new object[] { Module1.Bit_Type.Bit, Module1._SetType.SetReset, 100.0, true, false, (Module1._User)2 }, new object[] { pump.RType, pump.SetType, pump.WAddr, pump.Manual, pump.Door, pump.UserNum });
            PLCButton valve = (PLCButton)panel.Controls["btValve"];
            // Type 1 reads as RO and writes as R1, ColorIcon 2 gives Plum and Magenta, and Column
            // 1, Row 0 place the button in the panel's grid.
            Assert.Equal(new object[] { Module1.Bit_Type.RO, Module1.Bit_Type.R1, Color.Plum, Color.Magenta, 101.5, 1, 0 }, new object[] { valve.RType, valve.WType, valve.OffColor, valve.OnColor, valve.RAddr, panel.GetColumn(valve), panel.GetRow(valve) });
            PLCButton icon = (PLCButton)panel.Controls["btIcon"];
            // Type 2 gives BitIcon with White off and LightGray on, here with a ColorIcon of 3.
            Assert.Equal(new object[] { Module1.Bit_Type.BitIcon, Color.White, Color.LightGray }, new object[] { icon.RType, icon.OffColor, icon.OnColor });

            // The same button objects are checked after the switch, so the English texts must
            // reach the existing buttons.
            panel.Language = LanguageEnum.English;
            Assert.Equal(new[] { "Pump off", "Pump on", "Valve off", "Icon" }, new[] { pump.Text, pump.OnShowText, valve.Text, icon.Text });
        }
    }
}
