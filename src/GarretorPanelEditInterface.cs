using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace RalmeNo
{
    /// <summary>
    /// Designer editor of GarretorBtPanel.BtList: one grid row for each button, one column for each
    /// BtPara. Values come back as the grid holds them.
    /// </summary>
    public class GarretorPanelEditInterface : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return GarretorListEditForm.Edit(provider, "按键设计", Enum.GetNames(typeof(GarretorBtPanel.BtPara)), (List<List<object>>)value) ?? value;
        }
    }
}
