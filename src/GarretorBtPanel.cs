/*
 * Grid panel that fills its parent and builds one PLCButton for each BtList entry, placing each
 * button in the cell that entry names. Each entry is a list of values read by position, and BtPara
 * gives the positions: cell, button type, address, name, manual and door flags, authority, a
 * colour code, and off/on texts for two languages. Buttons are created lazily by the first resize
 * that finds the panel empty, and the Language property later rewrites their texts from the same
 * entries. mLanguage records the language last applied, which keeps SetLanguage from running again
 * for an unchanged value.
 */
using PLCAP.Language;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalmeNo
{
    public class GarretorBtPanel : TableLayoutPanel
    {
        private System.ComponentModel.IContainer components = null;

        public GarretorBtPanel()
        {
            InitializeComponent();
            // Both constructors apply fill docking and single cell borders after
            // InitializeComponent.
            this.Dock = DockStyle.Fill;
            this.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
        }
        public GarretorBtPanel(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            this.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
        }
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            // Buttons are built only while the panel has no child controls, so this runs on the
            // first resize after BtList is set; if no entry produces a button, every later resize
            // tries again.
            if (this.Controls.Count == 0)
            {
                this.LoadButton();
            }
        }

        /// <summary>
        /// Last language whose texts were applied; it starts at -1 so the first Language assignment
        /// always runs SetLanguage.
        /// </summary>
        private int mLanguage = -1;

        [Category("Garretor")]
        [DisplayName("按键设计")]
        [Editor(typeof(GarretorPanelEditInterface), typeof(System.Drawing.Design.UITypeEditor))]
        public List<List<object>> BtList
        {
            get;
            set;
        }

        [Category("Garretor")]
        [DisplayName("图标列表")]
        public ImageList ImageList { get; set; }
        /// <summary>
        /// Positions of the values inside each BtList entry; the texts come in off/on pairs per
        /// language, at indexes 9 and 10 for language 0 and 11 and 12 for language 1.
        /// </summary>
        internal enum BtPara
        {
            Column = 0,
            Row = 1,
            Type = 2,
            Addr = 3,
            Name = 4,
            Manual = 5,
            Door = 6,
            Authority = 7,
            ColorIcon = 8,
            TextOff = 9,
            TextOn = 10,
            TextEnOff = 11,
            TextEnOn = 12
        }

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
                // SetLanguage is skipped when the new value equals the one last applied.
                if (mLanguage != (int)_Language)
                {
                    SetLanguage((int)_Language);
                }
            }
        }

        private void LoadButton()
        {
            try
            {
                if (BtList != null && BtList.Count > 0)
                {
                    foreach (List<object> list in BtList)
                    {
                        // Entries whose column or row lies outside the current grid size are
                        // skipped without a message.
                        if (Convert.ToInt32(list[(int)BtPara.Column]) < ColumnCount && Convert.ToInt32(list[(int)BtPara.Row]) < RowCount)
                        {
                            PLCAP.PLCButton btn = new PLCAP.PLCButton();
                            // The same address is used for both reading and writing.
                            btn.RAddr = Convert.ToDouble(list[(int)BtPara.Addr]);
                            btn.WAddr = Convert.ToDouble(list[(int)BtPara.Addr]);
                            switch (Convert.ToInt32(list[(int)BtPara.Type]))//类型：0常点 1常关 2复归图标设置状态 3复归图标复位状态
                            {
                                case 0:
                                    btn.RType = PLCAP.Module1.Bit_Type.Bit;
                                    btn.WType = PLCAP.Module1.Bit_Type.Bit;
                                    // The off colour comes from the colour code and the on colour
                                    // from the code + 10; for example, code 1 gives PaleGreen off
                                    // and Lime on, and code 7 gives White for both through
                                    // GetColor's default.
                                    btn.OffColor = GetColor(Convert.ToInt32(list[(int)BtPara.ColorIcon]));
                                    btn.OnColor = GetColor(Convert.ToInt32(list[(int)BtPara.ColorIcon]) + 10);
                                    btn.SetType = PLCAP.Module1._SetType.SetReset;
                                    break;
                                case 1:
                                    btn.RType = PLCAP.Module1.Bit_Type.RO;
                                    btn.WType = PLCAP.Module1.Bit_Type.R1;
                                    btn.OffColor = GetColor(Convert.ToInt32(list[(int)BtPara.ColorIcon]));
                                    btn.OnColor = GetColor(Convert.ToInt32(list[(int)BtPara.ColorIcon]) + 10);
                                    btn.SetType = PLCAP.Module1._SetType.Reset;
                                    break;
                                // Types 2 and 3 use the panel's ImageList with fixed White and
                                // LightGray colours instead of the colour code.
                                case 2:
                                    btn.RType = PLCAP.Module1.Bit_Type.BitIcon;
                                    btn.WType = PLCAP.Module1.Bit_Type.BitIcon;
                                    btn.ImageList = ImageList;
                                    btn.ImageKeyNum = 2;
                                    btn.OffColor = Color.White;
                                    btn.OnColor = Color.LightGray;
                                    btn.SetType = PLCAP.Module1._SetType.Reset;
                                    break;
                                case 3:
                                    btn.RType = PLCAP.Module1.Bit_Type.BitIconEX;
                                    btn.WType = PLCAP.Module1.Bit_Type.BitIconEX;
                                    btn.ImageList = ImageList;
                                    btn.ImageKeyNum = 2;
                                    btn.OffColor = Color.White;
                                    btn.OnColor = Color.LightGray;
                                    btn.SetType = PLCAP.Module1._SetType.Reset;
                                    break;
                                // Any other type value is set up the same way as type 1.
                                default:
                                    btn.RType = PLCAP.Module1.Bit_Type.RO;
                                    btn.WType = PLCAP.Module1.Bit_Type.R1;
                                    btn.OffColor = GetColor(Convert.ToInt32(list[(int)BtPara.ColorIcon]));
                                    btn.OnColor = GetColor(Convert.ToInt32(list[(int)BtPara.ColorIcon]) + 10);
                                    btn.SetType = PLCAP.Module1._SetType.Reset;
                                    break;
                            }
                            // The text index moves by two per language: language 1 reads TextOff +
                            // 2 = 11 and TextOn + 2 = 12.
                            btn.OffShowText= Convert.ToString(list[(int)BtPara.TextOff + 2*(int)_Language]);
                            btn.OnShowText = Convert.ToString(list[(int)BtPara.TextOn + 2 * (int)_Language]);
                            // Door and manual values are converted to int first, so 0 gives false
                            // and any other number gives true.
                            btn.Door = Convert.ToBoolean(Convert.ToInt32(list[(int)BtPara.Door]));
                            btn.Manual = Convert.ToBoolean(Convert.ToInt32(list[(int)BtPara.Manual]));
                            btn.UserNum = (PLCAP.Module1._User)Convert.ToInt32(list[(int)BtPara.Authority]);
                            btn.Name = Convert.ToString(list[(int)BtPara.Name]);
                            btn.DoorNum = 0;
                            btn.ManualNum = 0;
                            btn.Affirm = false;
                            btn.AffirmStr = "操作确认?";
                            btn.BackgroundImageLayout = ImageLayout.Center;
                            btn.EEnabled = true;
                            btn.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Point);
                            btn.StrDatabaseEN = false;
                            btn.UseVisualStyleBackColor = false;
                            btn.Dock = DockStyle.Fill;
                            btn.Margin = new System.Windows.Forms.Padding(0);
                            btn.FlatStyle = FlatStyle.Flat;
                            btn.FlatAppearance.BorderColor = Color.Black;
                            btn.FlatAppearance.BorderSize = 0;
                            Controls.Add(btn,Convert.ToInt32(list[(int)BtPara.Column]),Convert.ToInt32(list[(int)BtPara.Row]));
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // An exception from any entry, such as a list that is too short or a value that
                // will not convert, ends the loop, and the buttons added before it stay on the
                // panel.
                MessageBox.Show(exp.ToString());
            }
        }
        /// <summary>
        /// Maps colour codes 0 to 6 to off colours and 10 to 15 to on colours; any other code,
        /// including 7 to 9, gives White.
        /// </summary>
        private Color GetColor(int num)
        {
            switch (num)
            {
                case 0:
                    return Color.White;
                case 1:
                    return Color.PaleGreen;
                case 2:
                    return Color.Plum;
                case 3:
                    return Color.Moccasin;
                case 4:
                    return Color.LemonChiffon;
                case 5:
                    return Color.LightBlue;
                case 6:
                    return Color.LightCyan;
                case 10:
                    return Color.LightGray;
                case 11:
                    return Color.Lime;
                case 12:
                    return Color.Magenta;
                case 13:
                    return Color.Chocolate;
                case 14:
                    return Color.RoyalBlue;
                case 15:
                    return Color.Aqua;
                default:
                    return Color.White;
            }
        }
        private void SetLanguage(int num)
        {
            try
            {
                // Only 0 and 1 are accepted; other values show a message and leave mLanguage
                // unchanged, so setting the same value again retries.
                if (num < 2)
                {
                    if (this.BtList != null)
                    {
                        // Each child control is matched to the first BtList entry with the same
                        // row and column, and that entry's texts for the current language replace
                        // its captions.
                        foreach (PLCAP.PLCButton btn in this.Controls)
                        {
                            int row = this.GetRow(btn);
                            int column = this.GetColumn(btn);
                            foreach (List<object> list in this.BtList)
                            {
                                if (row==Convert.ToInt32(list[(int)BtPara.Row]) && column== Convert.ToInt32(list[(int)BtPara.Column]))
                                {
                                    // The index uses _Language rather than num; the Language
                                    // setter passes the same value.
                                    btn.OffShowText = Convert.ToString(list[(int)BtPara.TextOff + 2 * (int)_Language]);
                                    btn.OnShowText = Convert.ToString(list[(int)BtPara.TextOn + 2 * (int)_Language]);
                                    break;
                                }
                            }
                        }
                        // Recorded only when BtList is set; if no buttons exist yet, LoadButton
                        // later reads _Language itself, so the buttons still get the right texts.
                        mLanguage = (int)this._Language;
                    }
                }
                else
                {
                    MessageBox.Show("未定义的语言类型（0-中文，1-英语）！");
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
