/*
 * Sets the texts of tool strip buttons and split-button menu entries from a shared string table
 * according to a chosen language. Setting Language calls SetMyStyle only when the value differs
 * from mLanguage, which starts at -1 and changes only after a successful update. SetMyStyle walks
 * Items in order and reads column num + 1 from consecutive rows starting at TextNumber. Each split
 * button's menu entries take the rows right after it. For example, with items button, label, split
 * button with two menu items, button and TextNumber 10, the counted items read rows 10 through 14
 * and the label reads none. Instances are tracked in a static list from construction until
 * disposal.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using PLCAP.Language;

namespace RalmeNo
{
    public class GarretorToolStrip : ToolStrip, garretorUIInterface
    {
        #region 字段&属性

        /// <summary>
        /// The constructors add every instance to this list, and Dispose removes it.
        /// </summary>
        public static List<GarretorToolStrip> GarretorToolStripList = new List<GarretorToolStrip>();

        /// <summary>
        /// 文字列表
        /// </summary>
        [Category("Garretor")]
        [DisplayName("文字列表")]
        public TextList TextList { get; set; }

        /// <summary>
        /// 第一项编号
        /// </summary>
        [Category("Garretor")]
        [DisplayName("文字编号")]
        public int TextNumber { get; set; }

        private LanguageEnum _Language;
        /// <summary>
        /// 当前语言
        /// </summary>
        [Category("Garretor")]
        [DisplayName("语言")]
        public LanguageEnum Language
        {
            get { return _Language; }
            set {
                _Language = value;
                // A language that was rejected leaves mLanguage unchanged, so setting it again
                // retries the update.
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
            // Only 0 and 1 are accepted. If row TextNumber lacks column num + 1, no item changes.
            if (num < 2)
            {
                // Every counted item takes its own row from TextNumber onward, read at num + 1;
                // an item without such a row or column keeps its text.
                if (TextList != null && TextList.StringList != null && TextList.StringList.Count > TextNumber && TextList.StringList[TextNumber].Count > num + 1)
                {
                    int i = 0;
                    foreach (ToolStripItem item in Items)
                    {
                        // The exact type test means subclasses of these buttons, labels,
                        // separators and other items take no row.
                        if (item.GetType() == typeof(ToolStripSplitButton) || item.GetType() == typeof(ToolStripButton))
                        {
                            if (TextList.StringList.Count > TextNumber + i && TextList.StringList[TextNumber + i].Count > num + 1)
                            {
                                item.Text = TextList.StringList[TextNumber + i][num + 1];
                            }
                            // The counter advances whether or not the text was set, which keeps
                            // later items on their own rows.
                            i++;
                            if (item.GetType() == typeof(ToolStripSplitButton))
                            {
                                ToolStripSplitButton toolStripSplitButton = (ToolStripSplitButton)item;
                                foreach (ToolStripItem dropDownItem in toolStripSplitButton.DropDownItems)
                                {
                                    // Inside a drop-down, only exact ToolStripMenuItem entries
                                    // take a row, and their own nested drop-downs are not visited.
                                    if (dropDownItem.GetType() == typeof(ToolStripMenuItem))
                                    {
                                        if (TextList.StringList.Count > TextNumber + i && TextList.StringList[TextNumber + i].Count > num + 1)
                                        {
                                            dropDownItem.Text = TextList.StringList[TextNumber + i][num + 1];
                                        }
                                        i++;
                                    }
                                }
                            }
                        }
                    }
                }
                // This stores the property value, not num, as the last applied language.
                mLanguage = (int)_Language;
            }
            else
            {
                // Any value of 2 or more only shows this message and changes no text.
                MessageBox.Show("未定义的语言类型（0-中文，1-英语）！");
            }
        }
        #endregion


        #region 构造&释放

        private IContainer components = null;

        public GarretorToolStrip()
        {
            InitializeComponent();
            GarretorToolStripList.Add(this);
        }
        public GarretorToolStrip(IContainer container)
        {
            // The strip joins the designer container before its own components are created.
            container.Add(this);
            InitializeComponent();
            GarretorToolStripList.Add(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The entry leaves the static list only when disposing is true.
                GarretorToolStripList.Remove(this);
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
