/*
 * Sets tab page captions from a shared string table according to a chosen language. Setting
 * Language calls SetMyStyle only when the value differs from the last one applied, which mLanguage
 * records and which starts at -1. SetMyStyle maps tab page i to row TextNumber + i and language n
 * to column n + 1, so column 0 of each row is never read here. Each instance adds itself to a
 * static list when constructed and removes itself when disposed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using PLCAP.Language;

namespace RalmeNo
{
    public class GarretorTabControl : TabControl , garretorUIInterface
    {
        #region 字段&属性

        /// <summary>
        /// Every instance from either constructor is added here, so code elsewhere can reach all
        /// tab controls. Dispose removes the entry.
        /// </summary>
        public static List<GarretorTabControl> GarretorTabControlList = new List<GarretorTabControl>();

        [Category("Garretor")]
        [DisplayName("文字列表")]
        public TextList TextList { get; set; }

        /// <summary>
        /// 第一项编号
        /// </summary>
        [Category("Garretor")]
        [DisplayName("文字编号")]
        public int TextNumber { get; set; }

        /// <summary>
        /// The setter stores this before any check, so Language returns the new value even when
        /// SetMyStyle rejects it.
        /// </summary>
        private LanguageEnum _Language;
        /// <summary>
        /// 当前语言
        /// </summary>
        [Category("Garretor")]
        [DisplayName("语言")]
        public LanguageEnum Language
        {
            get { return _Language; }
            set
            {
                _Language = value;
                // The comparison uses mLanguage, which changes only after a successful update, so
                // a rejected language is tried again on every later set.
                if (mLanguage != (int)_Language)
                    SetMyStyle((int)_Language);
            }
        }

        /// <summary>
        /// 当前语言
        /// </summary>
        private int mLanguage = -1;

        /// <summary>
        /// 界面样式
        /// </summary>
        [Category("Garretor")]
        [DisplayName("界面样式")]
        [Browsable(false)]
        [Editor(typeof(GarretorUIStyleEditInterface), typeof(UITypeEditor))]
        public GarretorStyle Mystyle { get; set; }

        public void SetMyStyle(int num)
        {
            // Only 0 and 1 are accepted. For example, with num 1 and TextNumber 5, page 0 reads
            // StringList[5][2] and page 1 reads StringList[6][2]. If the first row lacks the
            // column, no page changes at all.
            if (num < 2)
            {
                // Page i reads row TextNumber + i; a page without such a row or column keeps its
                // caption.
                if (TextList != null && TextList.StringList != null && TextList.StringList.Count > TextNumber && TextList.StringList[TextNumber].Count > num + 1)
                {
                    int i = 0;
                    foreach (TabPage item in Controls)
                    {
                        if (TextList.StringList.Count > TextNumber + i && TextList.StringList[TextNumber + i].Count > num + 1)
                        {
                            item.Text = TextList.StringList[TextNumber + i][num + 1];
                        }
                        // The counter advances even when a row is missing, so later pages keep
                        // their own rows.
                        i++;
                    }
                }
                // This records _Language, not num, so a direct call with another num is still
                // tracked as the current Language.
                mLanguage = (int)_Language;
            }
            else
            {
                // Any value of 2 or more only shows this message and leaves every caption and
                // mLanguage unchanged.
                MessageBox.Show("未定义的语言类型（0-中文，1-英语）！");
            }
        }

        #endregion


        #region 构造&释放

        private IContainer components = null;

        public GarretorTabControl()
        {
            InitializeComponent();
            GarretorTabControlList.Add(this);
        }
        public GarretorTabControl(IContainer container)
        {
            // The control joins the designer container before its own components are created.
            container.Add(this);
            InitializeComponent();
            GarretorTabControlList.Add(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The static list holds every live instance, so the entry is removed here only when
            // disposing is true.
            if (disposing)
            {
                GarretorTabControlList.Remove(this);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion
    }
}
