/*
 * Drop-down-list combo box bound to a DataTable or DataView: each view row becomes an item with
 * the display column's text, and item index is used as view row index. Picking an item stores that
 * row's display and value text and raises SelectedValueChanged; assigning SelectedValue looks the
 * display text up in a filtered copy of the table. View changes rebuild the items, and binding
 * widens the drop-down from a character estimate over the table. Clearing the source also blanks
 * both member names, so members must be set after DataSource.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DALROTIA.Controls.BaseControl;

namespace DALROTIA.CommonControls
{
    public class ComboBoxNotInput : DALROTIA.Controls.BaseControl.ComboBoxBase
    {
        #region  成员变量定义

        private System.Data.DataView mydv;
        private object myObj;
        private System.Data.DataTable mydt;
        private string myDisplay = "";
        private string myValue = "";

        /// <summary>
        /// Starts as an empty string; a list change that leaves no rows sets it to null.
        /// </summary>
        private string mySelectedValue = "";
        private string mySelectedText = "";
        #endregion

        #region  构造函数和属性设置
        public ComboBoxNotInput()
        {
            InitializeComponent();

            DropDownStyle = ComboBoxStyle.DropDownList;
            SelectedIndexChanged += new EventHandler(ComboBoxNotInput_SelectedIndexChanged);
        }
        #endregion

        #region  Override OnPaint
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
        #endregion

        #region DataBind
        public object DataSource
        {
            get
            {
                return myObj;
            }
            set
            {
                // Clearing first wipes the items, the view hook and both member names, so the
                // second DataBind builds nothing until both names are set again; setting
                // DataSource, then DisplayMember, then ValueMember binds on the last step.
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
           set
            {
                if (mydt != null)
                {
                    // Matches inside a copy of the table while keeping the bound view's RowFilter:
                    // filter Dept='A', column Id and value 7 give (Dept='A') and Id='7'. Only the
                    // first match's display text is shown; with no match the text stays but the
                    // value is still stored.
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
            get
            {
                return mySelectedValue;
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

        public void SetTextBoxText(string input)
        {
            // Only while the combo is disabled is input written to txt.Text; otherwise the call
            // has no effect.
            if (!this.Enabled)
            {
                txt.Text = input;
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
                myDisplay = "";
                myValue = "";
            }
            // Binding needs a source and both member names non-null and non-empty; until then the
            // combo is left as it is.
            if (myObj != null && myDisplay != null && myDisplay != "" && myValue != null && myValue != "")
            {
                if (myObj is System.Data.DataTable)
                {
                    mydt = (System.Data.DataTable)myObj;
                    mydv = mydt.DefaultView;

                    // The width estimate runs before the items are filled and reads the whole
                    // table, not the filtered view.
                    SetDropDownWidth();
                }
                else if (myObj is System.Data.DataView)
                {
                    mydv = (System.Data.DataView)myObj;
                    mydt = mydv.Table;

                    SetDropDownWidth();
                }
                else
                {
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
                    // Selecting item 0 raises SelectedIndexChanged, which fills SelectedText and
                    // SelectedValue from the first view row.
                    this.SelectedIndex = 0;
                }
                mydv.ListChanged -= new ListChangedEventHandler(mydv_ListChanged);
                mydv.ListChanged += new ListChangedEventHandler(mydv_ListChanged);
            }
        }

        // 根据显示的内容计算DropDownWidth
        private void SetDropDownWidth()
        {
            // 由于内容中可能有两字节的字符，所以此处不能直接用字符长度计算
            int maxItemLength = -1;
            // Scans every table row but deleted ones, including rows the view filter hides.
            // Characters above 127 count 2 units and others 1, starting from -1. "AB" plus two
            // such characters gives -1+1+1+2+2 = 5 units.
            for (int i = 0; i < mydt.Rows.Count; i++)
            {
                if (mydt.Rows[i].RowState == DataRowState.Deleted) continue;
                char[] allChars = mydt.Rows[i][myDisplay].ToString().ToCharArray();
                int itemLength = -1;
                foreach (char c in allChars)
                {
                    if (Convert.ToInt32(c) > 127)
                    {
                        itemLength += 2;
                    }
                    else
                    {
                        itemLength++;
                    }
                }
                if (maxItemLength < itemLength)
                {
                    maxItemLength = itemLength;
                }
            }
            // Converts units to pixels as 6 per unit plus 29 and widens the drop-down only when
            // the control is narrower: 20 units give 149, applied for a 121-wide control but not a
            // 160-wide one. With no rows, only deleted rows or only empty texts the estimate stays
            // -1 and nothing changes.
            if (maxItemLength != -1 && this.Width < (maxItemLength * 6 + 29))
            {
                this.DropDownWidth = maxItemLength * 6 + 29;
            }
        }
        #endregion

        #region SelectedValueChange
        // 定义SelectedValueChanged事件
        public delegate void SelectedValueChangedEventHandler(object sender, EventArgs e);
        public event SelectedValueChangedEventHandler SelectedValueChanged;
        #endregion

        /// <summary>
        /// Runs on any change to the view, including a new RowFilter or Sort, rebuilding the items
        /// in view order; with no rows the stored value becomes null while SelectedText keeps its
        /// last value.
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
        private void ComboBoxNotInput_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.SelectedIndex != -1)
            {
                if (myObj != null && myDisplay != "" && myValue != "")
                {
                    // The selected index is read as a view row index, which holds because items
                    // are rebuilt in view order on every change.
                    this.Text = mydv[this.SelectedIndex][myDisplay].ToString();
                    mySelectedText = mydv[this.SelectedIndex][myDisplay].ToString();
                    mySelectedValue = mydv[this.SelectedIndex][myValue].ToString();
                    if (SelectedValueChanged != null)
                    {
                        SelectedValueChanged(this, e);
                    }
                }
            }
        }

        #region WndProc
        protected override void WndProc(ref Message m)
        {
            bool isChangeText = false;
            string tmpText = "";
            // Text saved before the base paint is written back afterwards with the caret at its
            // end.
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
                // Unhooks ListChanged so the bound view stops calling into the disposed control.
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
