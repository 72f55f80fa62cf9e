/*
 * Pairs a free-typing code box on the left with a bound ComboBoxNotInput on the right, keeping
 * both on the same DataView row. Typing a code searches the view's value column and selects the
 * matching row in the combo, or clears it; choosing in the combo copies its value back into the
 * box. A shared onChange flag stops each side from re-syncing the other while it is being updated,
 * yet both public change events still fire. Key presses from both inner controls are re-raised as
 * this control's KeyDown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace DALROTIA.CommonControls
{
    public class ComboBind : System.Windows.Forms.UserControl
    {
        System.Data.DataView _dataViewOfDataSource;
        int maxLength;
        string displayMember;
        string valueMember;

        private System.Windows.Forms.Panel panel1;
        protected System.Windows.Forms.TextBox txtValue;
        protected DALROTIA.CommonControls.ComboBoxNotInput comboBox;
        private System.ComponentModel.Container components = null;

        public void Bind(System.Data.DataView dv, string displayName, string valueName)
        {
            this.DataSource = dv;
            this._dataViewOfDataSource = dv;
            this.DisplayMember = displayName;
            this.ValueMember = valueName;
        }
        public string GetValueMemberName() 
        {
            return valueMember;
        }
        public System.Data.DataView GetDataSource()
        {
            return this._dataViewOfDataSource;
        }
        public void SetNullRow()
        {
            throw new ApplicationException("error using");
        }
        /// <summary>
        /// Handlers are wired here rather than in the constructor, so text or selection changes
        /// made before Load neither sync the two inner controls nor raise this control's events.
        /// </summary>
        private void ComboBind_Load(object sender, System.EventArgs e)
        {
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.SelectedIndexChanged += new EventHandler(OnSelectedValueChanged);
            txtValue.TextChanged += new EventHandler(TextBox_TextChanged);
            txtValue.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            comboBox.KeyDown += new KeyEventHandler(ComboBox_KeyDown);            
        }

        /// <summary>
        /// Gives the text box a third of the width and the combo the rest less a 2-pixel gap: at
        /// width 224 the box is 74 wide and the combo starts at x 76 with width 148. The control is
        /// one pixel taller than the text box.
        /// </summary>
        private void ComboBind_SizeChanged(object sender, EventArgs e)
        {
            txtValue.Width = this.Width/3;
            comboBox.Location = new Point(txtValue.Location.X + txtValue.Width +2, txtValue.Location.Y);
            comboBox.Height = txtValue.Height;
            comboBox.Width = this.Width - txtValue.Width -2 ;
            this.Height = txtValue.Height + 1;
        }

        public int MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                // Zero stores Int16.MaxValue without touching the text box, while other values
                // reach the text box at once; DataBind later copies the stored value to the text
                // box either way.
                if (value == 0)
                {
                    //不设长度
                    maxLength = Int16.MaxValue;
                }
                else
                {
                    maxLength = value;
                    txtValue.MaxLength = value;
                }
            }
        }

        public int ComboDropDownWidth
        {
            get
            {
                return comboBox.DropDownWidth;
            }
            set
            {
                comboBox.DropDownWidth = value;
            }
        }

        public System.Data.DataView DataSource
        {
            get
            {
                return _dataViewOfDataSource;
            }
            set
            {
                // The old view is unhooked before the new one is hooked, so replacing or
                // reassigning the source leaves one ListChanged handler per view.
                if (_dataViewOfDataSource != null)
                    _dataViewOfDataSource.ListChanged -= new ListChangedEventHandler(comdv_ListChanged);
                _dataViewOfDataSource = value;
                comboBox.DataSource = value;

                if (_dataViewOfDataSource != null)
                {
                    _dataViewOfDataSource.ListChanged +=new ListChangedEventHandler(comdv_ListChanged);
                    if (_dataViewOfDataSource.Count == 0)
                    {
                        this.comboBox.Text = "";
                    }
                }
            }
        }

        public string DisplayMember
        {
            get
            {
                return displayMember;
            }
            set
            {
                displayMember = value;
                comboBox.DisplayMember = value;
            }
        }
        public string ValueMember
        {
            get
            {
                return valueMember;
            }
            set
            {
                valueMember = value;
                comboBox.ValueMember = value;
            }
        }
        public string SelectedText
        {
            get
            {
                return comboBox.Text;
            }
        }
        public string SelectedValue
        {
            get
            {
                return comboBox.SelectedValue;
            }
            set
            {
                // Null or empty input changes nothing. The loop selects the first row whose value
                // cell Equals the given string, then the combo's SelectedValue and the text box
                // are both set to the value.
                if (value != null && value != "")
                {
                    System.Data.DataView dv = this.GetDataSource();
                    if (dv != null)
                    {
                        for (int i = 0; i < dv.Count; i++)
                        {
                            if (dv[i][this.ValueMember].Equals(value))
                            {
                                comboBox.SelectedIndex = i;
                                comboBox.Text = dv[i][displayMember].ToString();
                                break;
                            }
                        }
                    }
                    comboBox.SelectedValue = value;
                    this.txtValue.Text = value;
                }
            }
        }

        public void DataBind()
        {
            // Source, display and value are set in that order, which ComboBoxNotInput needs
            // because clearing its source also blanks both member names.
            this.comboBox.DataSource = this._dataViewOfDataSource;
            this.comboBox.DisplayMember = this.displayMember;
            this.comboBox.ValueMember = this.valueMember;
            // Any exception in this block, such as from a source never set, is swallowed so the
            // length limit below is still applied.
            try
            {
                if (this._dataViewOfDataSource.Count == 0)
                {
                    this.comboBox.Text = "";
                    this.txtValue.Text = "";
                }
                else
                {
                    this.txtValue.Text = comboBox.SelectedValue;
                }
            }
            catch
            {
            }
            this.txtValue.MaxLength = maxLength;
        }
        #region SelectedValueChange
        // 定义SelectedValueChanged事件
        public delegate void SelectedValueChangedEventHandler(object sender, EventArgs e);
        public event SelectedValueChangedEventHandler SelectedValueChanged;

        // 激发SelectedValueChanged事件
        private bool onChange = false;

        private void OnSelectedValueChanged(object sender, System.EventArgs e)
        {
            if (((Control)sender).Name == "comboBox")
            {

                if (!onChange)
                {
                    // While onChange is true the text and combo handlers skip their sync step but
                    // still raise their events.
                    onChange = true;
                    // Copying the value into the text box raises its TextChanged, which sees
                    // onChange set and only raises TextValueChanged. If either side ends up blank
                    // the other is blanked too, so a value is never shown without display text or
                    // the reverse.
                    this.txtValue.Text = this.comboBox.SelectedValue;
                    if (this.txtValue.Text == "")
                    {
                        this.comboBox.Text = "";
                    }
                    if (this.comboBox.Text == "")
                    {
                        this.txtValue.Text = "";
                    }
                    onChange = false;
                }
                if (SelectedValueChanged != null)
                {
                    SelectedValueChanged(this, e);
                }
            }
        }
        #endregion

        #region TextValueChange
        // 定义TextValueChanged事件
        public delegate void TextValueChangedEventHandler(object sender, EventArgs e);
        public event TextValueChangedEventHandler TextValueChanged;

        // 激发TextValueChanged事件
        private void TextBox_TextChanged(object sender, System.EventArgs e)
        {
            if (_dataViewOfDataSource != null)
            {
                if (!onChange)
                {
                    onChange = true;
                    if (this.comboBox.SelectedIndex == -1)
                    {
                        comboBox.SelectedValue = null;
                        this.comboBox.Text = "";
                    }
                    bool isFind = false;
                    // Looks for an exact text match in the view's value column; the first hit
                    // gives the combo that value and its display text, and no hit clears the
                    // combo's selection and text. Selection moves made here reach
                    // OnSelectedValueChanged with onChange set.
                    for (int i = 0; i < _dataViewOfDataSource.Count; i++)
                    {
                        if (_dataViewOfDataSource[i][valueMember].ToString() ==  txtValue.Text)
                        {
                            comboBox.SelectedValue = this.txtValue.Text;
                            this.comboBox.Text = _dataViewOfDataSource[i][displayMember].ToString();
                            isFind = true;
                            break;
                        }
                    }
                    if (!isFind)
                    {
                        comboBox.SelectedIndex = -1;
                        comboBox.SelectedValue = null;
                        this.comboBox.Text = "";
                    }
                    onChange = false;
                }
            }
            // Raised for every text change, including ones made by the sync code, and even when no
            // source is bound.
            if (TextValueChanged != null)
            {
                TextValueChanged(this, e);
            }

        }
        #endregion

        protected override void OnGotFocus(EventArgs e)
        {
            this.txtValue.Focus();
        }

        #region KeyDown
        // 定义KeyDown事件
        public delegate void KeyDownEventHandler(object sender, KeyEventArgs e);
        public event KeyDownEventHandler KeyDown;

        // 激发KeyDown事件

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in a blank box opens the combo's list instead of being forwarded; every
                // other key, and Enter with text, is re-raised with this control as sender.
                if (this.txtValue.Text.Trim() == "")
                {
                    comboBox.Focus();
                    comboBox.DroppedDown = true;
                }
                else
                {
                    if (KeyDown != null)
                    {
                        KeyDown(this, e);
                    }
                }
            }
            else
            {
                if (KeyDown != null)
                {
                    KeyDown(this, e);
                }
            }
        }
        #endregion

        private void comdv_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Clearing the text box when the view empties also clears the combo through
            // TextBox_TextChanged.
            if (_dataViewOfDataSource.Count == 0)
                this.txtValue.Text = "";
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }
        }
        public ComboBind()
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBox = new DALROTIA.CommonControls.ComboBoxNotInput();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.comboBox);
            this.panel1.Controls.Add(this.txtValue);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(224, 22);
            this.panel1.TabIndex = 0;
            // 
            // comboBox
            // 
            this.comboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.Location = new System.Drawing.Point(102, -1);
            this.comboBox.Name = "comboBox";
            this.comboBox.SelectedValue = null;
            this.comboBox.Size = new System.Drawing.Size(121, 22);
            this.comboBox.TabIndex = 1;
            // 
            // txtValue
            // 
            this.txtValue.AutoSize = false;
            this.txtValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtValue.Location = new System.Drawing.Point(0, -1);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(100, 21);
            this.txtValue.TabIndex = 0;
            this.txtValue.Text = "";
            // 
            // ComboBind
            // 
            this.Controls.Add(this.panel1);
            this.Name = "ComboBind";
            this.Size = new System.Drawing.Size(224, 22);
            this.SizeChanged += new System.EventHandler(this.ComboBind_SizeChanged);
            this.Load += new System.EventHandler(this.ComboBind_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
