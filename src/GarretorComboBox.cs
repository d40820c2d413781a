/*
 * PLCComboBox whose items are refilled from the shared TextList whenever Language is set to a
 * language not yet applied. SetMyStyle reads row TextNumber at column language + 1 and swaps the
 * old items for the new ones. mLanguage starts at -1 and records the last language handled, so the
 * first assignment always runs and later repeats of the same value do nothing.
 */
using PLCAP.Language;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace RalmeNo
{
    /// <summary>
    /// Drop-down whose items come from one TextList cell, split on '\n'. Every instance is kept in
    /// GarretorComboBoxList until it is disposed.
    /// </summary>
    public class GarretorComboBox : PLCAP.PLCComboBox, garretorUIInterface
    {
        private System.ComponentModel.IContainer components = null;

        public GarretorComboBox()
        {
            InitializeComponent();
            GarretorComboBoxList.Add(this);
        }
        public GarretorComboBox(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            GarretorComboBoxList.Add(this);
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

        public static List<GarretorComboBox> GarretorComboBoxList = new List<GarretorComboBox>();
        public void SetMyStyle(int num)
        {
            if (num < 2)
            {
                if (this.TextList != null)
                {

                    // Nothing changes unless the cell exists and is not empty; an empty cell
                    // leaves the old items in place.
                    if (this.TextList.StringList != null && this.TextList.StringList.Count > TextNumber && this.TextList.StringList[TextNumber].Count > (num + 1)
                        && this.TextList.StringList[TextNumber][num+1] != "")
                    {
                        // The old item count is taken before the new items are appended, so the
                        // loop below removes exactly the old items from the front, and only the
                        // new items remain, in cell order.
                        int clearNum = this.Items.Count;
                        string[] strs = this.TextList.StringList[TextNumber][num+1].Split('\n');
                        foreach(string s in strs)
                        {
                            // Empty pieces are skipped, so "A\n\nB\n" gives two items, A and B.
                            if (s != "")
                            {
                                this.Items.Add(s);
                            }
                        }
                        //删除原来的值
                        for (int i=0;i< clearNum;i++){
                            this.Items.RemoveAt(0);
                        }
                    }
                }
                // Recorded even when no cell was found, so the same language is not tried again.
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
                GarretorComboBoxList.Remove(this);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
