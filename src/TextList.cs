/*
 * Holds the string table that the tab control and tool strip read, one row per entry and one
 * column per language after column 0.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace RalmeNo
{
    public class TextList : Component
    {
        /// <summary>
        /// Nothing here sets StringList, so it can be null; its readers check for that.
        /// </summary>
        [Category("Garretor")]
        [DisplayName("文字列表")]
        [Editor(typeof(TextListEditInterface), typeof(UITypeEditor))]
        public List<List<string>> StringList { get; set; }

        private IContainer components = null;

        public TextList()
        {
            InitializeComponent();
        }

        public TextList(IContainer container)
        {
            // The component is added to the designer container before its own components are
            // created.
            container.Add(this);

            InitializeComponent();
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
            components = new Container();
        }
    }
}
