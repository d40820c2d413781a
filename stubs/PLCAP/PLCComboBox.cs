// Stand-in for the PLC control library's drop-down: with no PLC connected it is a plain ComboBox.
using System.Windows.Forms;

namespace PLCAP
{
    public class PLCComboBox : ComboBox
    {
    }
}
