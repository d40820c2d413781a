using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RalmeNo
{
    /// <summary>
    /// Designer editor of TextList.StringList: one grid row for each text row, column 0 then the
    /// texts of language 0 and 1, as the controls read index language + 1.
    /// </summary>
    public class TextListEditInterface : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            using (GarretorListEditForm form = new GarretorListEditForm("文字列表", new string[] { "0", "中文", "English" }, (List<List<string>>)value))
            {
                if (service.ShowDialog(form) != DialogResult.OK)
                {
                    return value;
                }
                // 空单元格返回 ""
                return form.GetRows().Select(row => row.Select(cell => Convert.ToString(cell)).ToList()).ToList();
            }
        }
    }
}
