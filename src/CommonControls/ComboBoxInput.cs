/*
 * Editable combo box bound to a DataTable or DataView, showing one item per view row with the
 * display column's text, so item index equals view row index. Selecting an item copies that row's
 * display and value text into SelectedText and SelectedValue and raises SelectedValueChanged.
 * Assigning SelectedValue instead looks the display text up in a filtered copy of the table.
 * ListChanged on the view rebuilds the items, the drop-down widens to the widest item when opened,
 * and the typed text is restored after each paint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DALROTIA.Controls.BaseControl;

namespace DALROTIA.CommonControls
{
	public class ComboBoxInput : DALROTIA.Controls.BaseControl.ComboBoxBase
    {
        private DataView mydv;
        private System.Data.DataTable mydt;
        private object myObj;
        private string myDisplay = "";
        private string myValue = "";

        private string mySelectedValue;
        private string mySelectedText;

        public ComboBoxInput()
		{
            InitializeComponent();
			this.DropDownStyle = ComboBoxStyle.DropDown;
			this.SelectedIndexChanged += new EventHandler(ComboBoxInput_SelectedIndexChanged);
			this.DropDown += new EventHandler(ComboBoxInput_DropDown);
        }
        #region DataBind
        public object DataSource
        {
            get
            {
                return myObj;
            }
            set
            {
                // Binding to null first clears the items and unhooks the old view; the new source
                // is then bound only once display and value members are also non-empty, so the
                // three properties can be set in any order.
                myObj = null;
                this.DataBind();
                myObj = value;
                this.DataBind();
            }
        }
        public string DisplayMember
        {
            get
            {
                return myDisplay;
            }
            set
            {
                myDisplay = value;
                this.DataBind();
            }
        }
        public string ValueMember
        {
            get
            {
                return myValue;
            }
            set
            {
                myValue = value;
                this.DataBind();
            }
        }
        #endregion 

        #region ValueProperty
        public string SelectedValue
        {
            get
            {
                return mySelectedValue;
            }
            set
            {
                if (mydt != null)
                {
                    // Quotes are doubled for the filter literal, and filtering runs on a copy of
                    // the table so the bound view and items are untouched. The bound RowFilter is
                    // kept in parentheses: filter Type='A', column Code and value O'K give
                    // (Type='A') and Code='O''K'. With no match the text stays but the value is
                    // still stored.
                    string escapedValue = value == null ? null : value.Replace("'", "''");
                    DataView tmp = mydt.Copy().DefaultView;
                    if (mydv.RowFilter != "")
                    {
                        tmp.RowFilter = "(" + mydv.RowFilter + ") and " + myValue + "='" + escapedValue + "'";
                    }
                    else
                    {
                        tmp.RowFilter = myValue + "='" + escapedValue + "'";
                    }
                    if (tmp.Count > 0)
                    {
                        this.Text = tmp[0][myDisplay].ToString();
                        mySelectedText = tmp[0][myDisplay].ToString();
                    }
                }
                mySelectedValue = value;
            }
        }

        public string SelectedText
        {
            get
            {
                return mySelectedText;
            }
            set
            {
                mySelectedText = value;
            }
        }

        private void DataBind()
        {
            if (myObj == null)
            {
                Items.Clear();
                if (mydv != null) mydv.ListChanged -= new ListChangedEventHandler(mydv_ListChanged);
                mydt = null;
                mydv = null;
            }
            if (myObj != null && myDisplay != "" && myValue != "")
            {
                if (myObj is System.Data.DataTable)
                {
                    mydt = (System.Data.DataTable)myObj;
                    mydv = mydt.DefaultView;
                }
                else if (myObj is System.Data.DataView)
                {
                    mydv = (System.Data.DataView)myObj;
                    mydt = mydv.Table;
                }
                else
                {
                    // An unsupported source type returns before any items are built or any view is
                    // hooked.
                    MessageBox.Show("错误的数据源类型!", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Items.Clear();
                for (int i = 0; i < mydv.Count; i++)
                {
                    Items.Add(mydv[i][myDisplay].ToString());
                }
                if (Items.Count > 0)
                {
                    // Selecting the first item raises SelectedIndexChanged, which fills
                    // SelectedValue and SelectedText from row 0.
                    this.SelectedIndex = 0;
                }
                // Removing before adding keeps a single handler when the same view is bound again.
                mydv.ListChanged -= new ListChangedEventHandler(mydv_ListChanged);
                mydv.ListChanged += new ListChangedEventHandler(mydv_ListChanged);
            }
        }
        #endregion 

        #region SelectedValueChange
        // 定义SelectedValueChanged事件
        public delegate void SelectedValueChangedEventHandler(object sender, EventArgs e);
        public event SelectedValueChangedEventHandler SelectedValueChanged;
        #endregion

        /// <summary>
        /// Rebuilds the items whenever the view's rows, order or filter change; with no rows left
        /// SelectedValue becomes null while SelectedText keeps its old value.
        /// </summary>
        private void mydv_ListChanged(object sender, ListChangedEventArgs e)
        {
            Items.Clear();
            for (int i = 0; i < mydv.Count; i++)
            {
                Items.Add(mydv[i][myDisplay].ToString());
            }
            if (Items.Count > 0)
            {
                this.SelectedIndex = 0;
            }
            else
            {
                mySelectedValue = null;
            }
        }

        // 激发SelectedValueChanged事件
        private void ComboBoxInput_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.SelectedIndex != -1)
            {
                if (myObj != null && myDisplay != "" && myValue != "")
                {
                    // The index is used directly as the view row index, which holds because the
                    // items are rebuilt in view order.
                    this.Text =  mydv[this.SelectedIndex][myDisplay].ToString();
                    mySelectedText = mydv[this.SelectedIndex][myDisplay].ToString();
                    mySelectedValue = mydv[this.SelectedIndex][myValue].ToString();
                    if (SelectedValueChanged != null)
                    {
                        SelectedValueChanged(this, e);
                    }
                }
            }
        }

        private void ComboBoxInput_DropDown(object sender, System.EventArgs e)
        {
            Graphics mygraph = this.CreateGraphics();
            // Grows DropDownWidth to the widest item measured in the control's font, adding scroll
            // bar width when items outnumber MaxDropDownItems; it never shrinks. At width 121 with
            // a 150-pixel item, twelve items, eight visible and a 17-pixel scroll bar, it becomes
            // 167.
            int scrollBarWidth = (this.Items.Count > this.MaxDropDownItems ? SystemInformation.VerticalScrollBarWidth : 0);
            int itemX;
            
            int ddWidth = this.DropDownWidth;
            foreach (object obj in this.Items)
            {
                itemX = (int)mygraph.MeasureString(obj.ToString(), this.Font).Width + scrollBarWidth;
                if (ddWidth < itemX) ddWidth = itemX;
            }

            mygraph.Dispose();
            this.DropDownWidth = ddWidth;
        }

        #region WndProc
        protected override void WndProc(ref Message m)
        {
            bool isChangeText = false;
            string tmpText = "";
            // Text is saved before the base paint and written back after it, with the caret moved
            // to the end, whatever the base paint did to it.
            if (m.Msg == 0xF)  //WM_PAINT
            {
                isChangeText = true;
                tmpText = Text;
            }
            base.WndProc(ref m);
            if (isChangeText)
            {
                Text = tmpText;
                Select(Text.Length, 0);
            }
        }
        #endregion 

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Unhooks ListChanged so the bound view no longer calls into this control after
                // disposal.
                if (mydv != null) mydv.ListChanged -= new ListChangedEventHandler(mydv_ListChanged);
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
