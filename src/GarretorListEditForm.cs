using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RalmeNo
{
    /// <summary>
    /// Dialog of TextListEditInterface and GarretorPanelEditInterface: one grid row for each inner
    /// list, rows can be added and deleted, with OK and Cancel.
    /// </summary>
    internal class GarretorListEditForm : Form
    {
        private DataGridView grid = new DataGridView();

        /// <summary>
        /// Shows the dialog through the designer's editor service: the grid rows on OK, null on
        /// Cancel.
        /// </summary>
        public static List<List<object>> Edit(IServiceProvider provider, string title, string[] columns, IEnumerable<IEnumerable> rows)
        {
            IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            using (GarretorListEditForm form = new GarretorListEditForm(title, columns, rows))
            {
                return service.ShowDialog(form) == DialogResult.OK ? form.GetRows() : null;
            }
        }

        private GarretorListEditForm(string title, string[] columns, IEnumerable<IEnumerable> rows)
        {
            Text = title;
            Width = 800;
            Height = 500;

            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = true;
            grid.AllowUserToDeleteRows = true;
            // 多行文字（如下拉框的选项）以换行显示
            grid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            foreach (string column in columns)
            {
                grid.Columns.Add(column, column);
            }
            if (rows != null)
            {
                foreach (IEnumerable row in rows)
                {
                    grid.Rows.Add(row.Cast<object>().ToArray());
                }
            }

            Button ok = new Button();
            ok.Text = "确定";
            ok.DialogResult = DialogResult.OK;
            ok.Dock = DockStyle.Right;
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Dock = DockStyle.Right;
            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 30;
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);

            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The values of every grid row, the row for new entries left out.
        /// </summary>
        private List<List<object>> GetRows()
        {
            List<List<object>> rows = new List<List<object>>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (!row.IsNewRow)
                {
                    rows.Add(row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value).ToList());
                }
            }
            return rows;
        }
    }
}
