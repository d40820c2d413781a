/*
 * PLCButton whose captions follow a shared TextList: setting Language copies that language's texts
 * into OffShowText and OnShowText through SetMyStyle. mLanguage records the last language applied
 * and starts at -1, so the first assignment always applies and repeats of the same value do
 * nothing. Both constructors register the instance, and only Dispose(true) removes it.
 */
using PLCAP.Language;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace RalmeNo
{
    /// <summary>
    /// Button whose off and on captions come from TextList row TextNumber and the row after it.
    /// Every instance is kept in GarretorButtonList until it is disposed.
    /// </summary>
    public class GarretorButton : PLCAP.PLCButton, garretorUIInterface
    {
        private System.ComponentModel.IContainer components = null;

        public GarretorButton()
        {
            InitializeComponent();
            GarretorButtonList.Add(this);
        }
        public GarretorButton(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            GarretorButtonList.Add(this);
        }
        [Category("Garretor")]
        [DisplayName("界面样式")]
        [Browsable(false)]
        [Editor(typeof(GarretorUIStyleEditInterface), typeof(UITypeEditor))]
        public GarretorStyle Mystyle { get; set; }

        private int mLanguage = -1;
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
        [DisplayName("文字列表")]
        public TextList TextList { get; set; }

        [Category("Garretor")]
        [DisplayName("文字编号")]
        public int TextNumber { get; set; }

        /// <summary>
        /// Static, so one list holds the buttons of every form in the process until each button is
        /// disposed.
        /// </summary>
        public static List<GarretorButton> GarretorButtonList = new List<GarretorButton>();
        public void SetMyStyle(int num)
        {
            // Only languages 0 and 1 are handled, and their texts sit in columns 1 and 2 of each
            // TextList row; for example, TextNumber 5 with language 1 reads the off text from
            // [5][2] and the on text from [6][2].
            if (num < 2)
            {
                if (this.TextList != null)
                {
                    // Captions change only when the off text exists and is not empty; otherwise
                    // both texts keep their earlier values.
                    if (this.TextList.StringList != null && this.TextList.StringList.Count > TextNumber && this.TextList.StringList[TextNumber].Count > (num + 1) 
                        && this.TextList.StringList[TextNumber][num+1] != "")
                    {
                        this.OffShowText = this.TextList.StringList[TextNumber][num+1];
                        // The on text is read from row TextNumber + 1, where that row has the column.
                        if (this.TextList.StringList.Count > TextNumber + 1 && this.TextList.StringList[TextNumber + 1].Count > (num + 1))
                        {
                            this.OnShowText = this.TextList.StringList[TextNumber + 1][num + 1];
                        }
                    }

                }
                // Recorded even when TextList is null, so a TextList assigned later is not applied
                // until the language changes or SetMyStyle is called directly.
                this.mLanguage = (int)this.Language;
            }
            else
            {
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
                // Removal happens only when disposing is true, matching the add in both
                // constructors.
                GarretorButtonList.Remove(this);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
