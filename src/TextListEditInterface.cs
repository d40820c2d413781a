using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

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
            List<List<object>> rows = GarretorListEditForm.Edit(provider, "文字列表", new string[] { "0", "中文", "English" }, (List<List<string>>)value);
            if (rows == null)
            {
                return value;
            }
            // 空单元格返回 ""
            return rows.Select(row => row.Select(cell => Convert.ToString(cell)).ToList()).ToList();
        }
    }
}
