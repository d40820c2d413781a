/*
 * Group box whose caption is rewritten from the shared TextList each time Language is set to a
 * value not yet applied. SetMyStyle does the lookup, and mLanguage starts at -1 and remembers the
 * last language, so the first assignment always applies. Both constructors register the instance
 * in the static list, and Dispose(true) removes it.
 */
using PLCAP.Language;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace RalmeNo
{
    /// <summary>
    /// Group box whose caption comes from TextList row TextNumber, column language + 1. Every
    /// instance is kept in GarretorGroupBoxList until it is disposed.
    /// </summary>
    public class GarretorGroupBox : System.Windows.Forms.GroupBox, garretorUIInterface
    {
        private System.ComponentModel.IContainer components = null;

        public GarretorGroupBox()
        {
            InitializeComponent();
            GarretorGroupBoxList.Add(this);
        }
        public GarretorGroupBox(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            GarretorGroupBoxList.Add(this);
        }

        private int mLanguage = -1;

        [Category("Garretor")]
        [DisplayName("文字列表")]
        public TextList TextList { get; set; }

        [Category("Garretor")]
        [DisplayName("文字编号")]
        public int TextNumber { get; set; }

        private PLCAP.Language.LanguageEnum _Language;
        [Category("Garretor")]
        [DisplayName("语言")]
        public PLCAP.Language.LanguageEnum Language
        {
            get
            {
                return _Language;
            }
            set
            {
                _Language = value;
                if (mLanguage != (int)_Language)
                {
                    SetMyStyle((int)_Language);
                }
            }
        }
        [Category("Garretor")]
        [DisplayName("界面样式")]
        [Browsable(false)]
        [Editor(typeof(GarretorUIStyleEditInterface), typeof(UITypeEditor))]
        public GarretorStyle Mystyle { get; set; }

        /// <summary>
        /// Static, so it holds group boxes from every form until each one is disposed.
        /// </summary>
        public static List<GarretorGroupBox> GarretorGroupBoxList=new List<GarretorGroupBox>();
        public void SetMyStyle(int num)
        {
            if (num < 2)
            {
                if (this.TextList != null)
                {
                    // Unlike the button and combo box, an empty cell is still copied and so clears
                    // the caption; for example, TextNumber 3 with language 0 reads [3][1].
                    if (this.TextList.StringList != null && this.TextList.StringList.Count > TextNumber && this.TextList.StringList[TextNumber].Count > (num + 1))
                    {
                        this.Text = this.TextList.StringList[TextNumber][num+1];
                    }

                }
                this.mLanguage = (int)this._Language;
            }
            else
            {
                // Languages other than 0 and 1 only show a message; Text and mLanguage stay as
                // they were.
                MessageBox.Show("未定义的语言类型（0-中文，1-英语）！");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                GarretorGroupBoxList.Remove(this);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
