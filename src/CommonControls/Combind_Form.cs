/*
 * Shows a borderless pop-up picker: a text box over a list box, both working on one DataView. Each
 * edit of the text rewrites the view's RowFilter, first to rows whose display column contains the
 * text, else to rows whose value column starts with it. The list is then rebuilt from the filtered
 * view, so list and row indexes line up. Enter or double-click on an entry, or Enter in the text
 * box when one row is left, stores that row's value in SelectedValue and closes the form.
 * DisplayMember and ValueMember must be set before Load fills the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace DALROTIA.CommonControls
{
	public class Combind_Form : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.ListBox listBox1;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        private int textboxwidth;
        /// <summary>
        /// The view passed to the constructor is kept by reference, so the RowFilter set while
        /// typing stays on the caller's view after the form closes.
        /// </summary>
        private System.Data.DataView mydv = new DataView();
		public string SelectedValue = "";
        private string displaymember = "";
        private string valuemember ="";
		public Combind_Form(DataView dv)
		{
			mydv = dv;
			InitializeComponent();
		}
		public Combind_Form()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.AutoSize = false;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(1, 1);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(216, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // listBox1
            // 
            this.listBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(0, 19);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(216, 218);
            this.listBox1.TabIndex = 1;
            // 
            // Combind_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(216, 232);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Combind_Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Form2";
            this.Load += new System.EventHandler(this.Combind_Form_Load);
            this.ResumeLayout(false);

        }
		private void Combind_Form_Load(object sender, System.EventArgs e)
		{
            // With red as both background and transparency key, the form's own surface shows
            // through and only the text box and list box are drawn.
            this.BackColor = Color.Red;
            this.TransparencyKey = Color.Red;

            listBox1.Items.Clear();
            listBox1.DoubleClick += new EventHandler(listBox1_DoubleClick);
            textBox1.KeyDown +=new KeyEventHandler(textBox1_KeyDown);
            listBox1.KeyDown += new KeyEventHandler(listBox1_KeyDown);

            for (int i = 0; i < mydv.Count; i++)
				listBox1.Items.Add(mydv[i][valuemember].ToString() + mydv[i][displaymember].ToString());
            textBox1.Focus();
		}

        public int myWidth
        {
            get 
            {
                return 200;
            }
            set
            {
                this.Width = value;
                listBox1.Width = value;
            }
        }
        public int TextBoxWidth
        {
            get
            {
                return textboxwidth;
            }
            set
            {
                textboxwidth = value;
                textBox1.Width = textboxwidth;
            }
        }
        private void listBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && listBox1.SelectedIndex != -1)
            {
                // List index equals view row index because the list is always rebuilt from the
                // same filtered view. With no entry selected, Enter picks nothing.
                SelectedValue = mydv[listBox1.SelectedIndex][valuemember].ToString();
                this.Close();
            }
            else if (listBox1.SelectedIndex == 0 )
            {
                // Reached for keys other than Enter while the first entry is selected: Up clears
                // the selection and hands focus back to the text box.
                if (e.KeyCode == Keys.Up)
                {
                    listBox1.SelectedIndex = -1;
                    textBox1.Focus();
                }
            }
        }
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                if (listBox1.Items.Count < 1) return;
                listBox1.Focus();
                listBox1.SelectedIndex = 0;
            }
            // Enter from the text box picks a row only when the current filter leaves exactly one.
            if (e.KeyCode == Keys.Enter && mydv.Count == 1 )
            {
                SelectedValue = mydv[0][valuemember].ToString();
                this.Close();
            }
        }
        private void listBox1_DoubleClick(object sender, EventArgs e)
        {
            if (listBox1.SelectedIndex == -1) return;
            SelectedValue = mydv[listBox1.SelectedIndex][valuemember].ToString();
            this.Close();
        }
		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
            string filterText = EscapeLikeValue(textBox1.Text);
            // The escaped text gets % on both sides, so it may appear anywhere in the display
            // column; empty text gives like '%%' and keeps every row with a display value.
            mydv.RowFilter = displaymember + " like '%" + filterText + "%' or " + displaymember + " like '%" + filterText + "%'";                
			listBox1.Items.Clear();
			for(int i =0;i<mydv.Count;i++)
				listBox1.Items.Add(mydv[i][valuemember].ToString() + mydv[i][displaymember].ToString());

            if (listBox1.Items.Count <= 0)
            {
                // Used only when no display text matched; the view keeps this prefix filter, so
                // later index lookups read the same rows the list shows.
                mydv.RowFilter = valuemember + " like '" + filterText + "%'";
                for (int i = 0; i < mydv.Count; i++)
                    listBox1.Items.Add(mydv[i][valuemember].ToString() + mydv[i][displaymember].ToString());	
            }
		}

        // 转义 LIKE 表达式中的特殊字符
        private static string EscapeLikeValue(string value)
        {
            // Wraps *, %, [ and ] in brackets so they match literally and doubles single quotes
            // for the string literal; for example 50%'s becomes 50[%]''s.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
        public string DisplayMember
        {
            get
            {
                return displaymember;
            }
            set
            {
                displaymember = value;
            }
        }
        public string ValueMember
        {
            get
            {
                return valuemember;
            }
            set
            {
                valuemember = value;
            }
        }

	}
		
}
