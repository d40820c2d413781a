/*
 * Tests the two designer editors without a designer. EditorService plays the editor service, lets
 * each test change the dialog's grid as a user would, and then returns OK or Cancel. The OK tests
 * check the column headers and that the edited rows come back in the shape the edited property
 * expects. The Cancel test checks that the old value comes back untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xunit;

namespace RalmeNo.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Stands in for the designer: ShowDialog hands the dialog's grid to edit and answers result.
        /// </summary>
        private class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            private readonly Action<DataGridView> edit;
            private readonly DialogResult result;
            /// <summary>
            /// Headers of the dialog's grid, recorded when ShowDialog runs so the tests can check
            /// the editor's column names.
            /// </summary>
            public List<string> Headers;

            public EditorService(Action<DataGridView> edit, DialogResult result)
            {
                this.edit = edit;
                this.result = result;
            }

            public object GetService(Type serviceType)
            {
                // GarretorListEditForm.Edit asks the provider for this service type, so the fake
                // answers with itself; other types get null.
                return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            }

            public DialogResult ShowDialog(Form dialog)
            {
                // The dialog must hold exactly one grid, or Single fails the test.
                DataGridView grid = dialog.Controls.OfType<DataGridView>().Single();
                Headers = grid.Columns.Cast<DataGridViewColumn>().Select(column => column.HeaderText).ToList();
                // The edit runs in place of the user, before the result decides whether the grid
                // rows are returned.
                edit(grid);
                return result;
            }

            public void DropDownControl(Control control)
            {
            }

            public void CloseDropDown()
            {
            }
        }

        [Fact]
        public void TextListEditInterface_Ok_ReturnsTheGridRows()
        {
            List<List<string>> value = new List<List<string>>
            {
                new List<string> { "0", "手动\n自动", "Manual\nAuto" },
                new List<string> { "1", "启动" }
            };
            EditorService service = new EditorService(grid =>
            {
                grid.Rows[1].Cells[2].Value = "Start";
                // Rows.Add places the row before the grid's row for new entries, which GetRows
                // leaves out; the missing third cell stays null.
                grid.Rows.Add("2", "停止");
            }, DialogResult.OK);

            List<List<string>> result = (List<List<string>>)new TextListEditInterface().EditValue(null, service, value);

            Assert.Equal(new[] { "0", "中文", "English" }, service.Headers);
            Assert.Equal(new[] { "0", "手动\n自动", "Manual\nAuto" }, result[0]);
            Assert.Equal(new[] { "1", "启动", "Start" }, result[1]);
            // Convert.ToString turns the null English cell into "".
            Assert.Equal(new[] { "2", "停止", "" }, result[2]);
            // The editor returns new lists, so the value passed in keeps its two-cell row.
            Assert.Equal(new[] { "1", "启动" }, value[1]);
        }

        [Fact]
        public void GarretorPanelEditInterface_Ok_ReturnsTheGridRowsForThePanel()
        {
            List<List<object>> value = new List<List<object>>
            {
                new List<object> { 0, 0, 0, 100, "btPump", 0, 0, 0, 1, "泵关", "泵开", "Pump off", "Pump on" },
                new List<object> { 1, 0, 0, 101, "btValve", 0, 0, 0, 1, "阀关", "阀开", "Valve off", "Valve on" }
            };
            EditorService service = new EditorService(grid =>
            {
                grid.Rows.RemoveAt(0);
                // Cell 8 is ColorIcon; the grid edit arrives as the string "2", while untouched
                // cells keep their int values.
                grid.Rows[0].Cells[8].Value = "2";
            }, DialogResult.OK);

            GarretorBtPanel panel = new GarretorBtPanel();
            panel.ColumnCount = 2;
            panel.RowCount = 1;
            panel.BtList = (List<List<object>>)new GarretorPanelEditInterface().EditValue(null, service, value);
            panel.Size = new System.Drawing.Size(200, 50);

            Assert.Equal(new[] { "Column", "Row", "Type", "Addr", "Name", "Manual", "Door", "Authority", "ColorIcon", "TextOff", "TextOn", "TextEnOff", "TextEnOn" }, service.Headers);
            Assert.Equal(new object[] { 1, 0, 0, 101, "btValve", 0, 0, 0, "2", "阀关", "阀开", "Valve off", "Valve on" }, panel.BtList.Single());
            // The panel still reads the string "2" as ColorIcon 2 and gives the valve Plum.
            Assert.Equal(System.Drawing.Color.Plum, ((PLCAP.PLCButton)panel.Controls.Cast<Control>().Single()).OffColor);
        }

        [Fact]
        public void Cancel_ReturnsTheOldValue()
        {
            List<List<string>> value = new List<List<string>> { new List<string> { "0", "启动", "Start" } };
            EditorService service = new EditorService(grid => grid.Rows[0].Cells[1].Value = "停止", DialogResult.Cancel);

            // Cancel returns the very same list, and the grid edit does not reach it.
            Assert.Same(value, new TextListEditInterface().EditValue(null, service, value));
            Assert.Equal("启动", value[0][1]);
        }
    }
}
