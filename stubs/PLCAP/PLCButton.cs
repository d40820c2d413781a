// Stand-in for the PLC control library's button. No PLC is connected, so the bit always reads
// off: the button shows OffShowText as its text and OffColor as its back colour, and reads or
// writes no address.
using System.Drawing;
using System.Windows.Forms;

namespace PLCAP
{
    public class PLCButton : Button
    {
        public double RAddr { get; set; }
        public double WAddr { get; set; }
        public Module1.Bit_Type RType { get; set; }
        public Module1.Bit_Type WType { get; set; }
        public Color OnColor { get; set; }
        public Module1._SetType SetType { get; set; }
        public int ImageKeyNum { get; set; }
        public int DoorNum { get; set; }
        public int ManualNum { get; set; }
        public string OnShowText { get; set; }
        public string AffirmStr { get; set; }
        public bool Door { get; set; }
        public bool Manual { get; set; }
        public bool Affirm { get; set; }
        public bool EEnabled { get; set; }
        public bool StrDatabaseEN { get; set; }
        public Module1._User UserNum { get; set; }

        private Color _OffColor;
        public Color OffColor
        {
            get { return _OffColor; }
            set
            {
                _OffColor = value;
                BackColor = value;
            }
        }

        private string _OffShowText;
        public string OffShowText
        {
            get { return _OffShowText; }
            set
            {
                _OffShowText = value;
                Text = value;
            }
        }
    }
}
