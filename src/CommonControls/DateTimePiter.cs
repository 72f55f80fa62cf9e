/*
 * Makes a combo box behave as a date field. The accepted date is kept in currentTime and shown as
 * yyyy/MM/dd text. Typed text is limited to digits, gets slashes inserted once eight digits are
 * entered, and updates the date whenever it parses. Dropping the list down shows a MonthCalendar
 * placed on the owning form instead. Leaving the box validates the text and restores the last good
 * date on failure. ValueChanged is raised from both the calendar and the text path.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DALROTIA.CommonControls
{
	/// <summary>
	/// DateTimePiter 的摘要说明。
	/// </summary>
	public class DateTimePiter : DALROTIA.Controls.BaseControl.ComboBoxBase
	{
		
		/// <summary>
		/// The last accepted date. Text is rewritten from it on Leave and on Value set.
		/// </summary>
		private DateTime currentTime;
		private string strCustomFormat;
		private System.Windows.Forms.DateTimePickerFormat objFormat=DateTimePickerFormat.Custom;

		/// <summary>
		/// Created once per control, then added to the owning form's controls on each drop-down
		/// rather than to this control.
		/// </summary>
		private System.Windows.Forms.MonthCalendar myMonthCalendar = new System.Windows.Forms.MonthCalendar();
		public delegate void ValueChangedEventHandler(object sender, System.EventArgs e);
		public event ValueChangedEventHandler ValueChanged;
		
		public DateTimePiter():base()
		{
			InitializeComponent();
			currentTime = DateTime.Now;
			Size = new System.Drawing.Size(160, 22);
			// The escaped slashes are literal, so the separator is always '/' whatever the
			// culture's date separator.
			Text=currentTime.ToString("yyyy\\/MM\\/dd");
			this.DropDown+= new System.EventHandler(this.DateTimePiter_DropDown);
			this.TextChanged+= new System.EventHandler(this.DateTimePiter_TextChanged);
			this.MouseDown+= new System.Windows.Forms.MouseEventHandler(this.DateTimePiter_MouseDown);
			this.Click+= new System.EventHandler(this.DateTimePiter_Click);
			this.myMonthCalendar.DateSelected+= new DateRangeEventHandler(this.myMonthCalendar_DateSelected);
			this.myMonthCalendar.Leave+= new System.EventHandler(this.myMonthCalendar_Leave);
			this.Leave+=new EventHandler(DateTimePiter_Leave);
		}
		/// <summary>
		/// 构造带容器的组件
		/// </summary>
		//Container:组件容器，添加组件的容器，构造器的参数
		public DateTimePiter(IContainer Container):this()
		{
			Container.Add(this);
			// Ten characters fit exactly "yyyy/MM/dd". This limit is set only by the container
			// constructor.
			this.MaxLength=10;
		}
	

		protected override void OnPaint( PaintEventArgs pe )
		{base.OnPaint(pe);
		
		}
		/// <summary>
		/// 显示一个选定项
		/// </summary>
		public DateTime Value
		{
			// Setting Value rewrites Text, which runs the TextChanged parsing and can raise
			// ValueChanged.
			get { return currentTime; }		//赋给currentTime,currentTime是field
			set 
			{
				currentTime = value;
				Text=currentTime.ToString("yyyy\\/MM\\/dd");
			}		//currentTime是field被赋的值
		}
		
		public string CustomFormat
		{
			get { return strCustomFormat; }
			set { strCustomFormat = value; }
		}
		public System.Windows.Forms.DateTimePickerFormat Format
		{
			get { return objFormat; }
			set 
			{ 
				objFormat = value;
			}
		}
		public bool Checked
		{
			get 
			{ return false; }
			set 
			{ }
		}
		private void DateTimePiter_DropDown(object sender, System.EventArgs e)
		{
			
			// Items are cleared and the list is closed, so only the calendar appears.
			Items.Clear();	//清楚正在编辑的项
			DroppedDown=false;	//当combobox具有focus的情况下，右击，下列表框隐藏
		
			System.Windows.Forms.Form f=this.FindForm();
			//如果是在panel中，得到panel,再得到form
			f.Controls.Add(myMonthCalendar);
			// this.PointToScreen(p) minus f.PointToScreen(p) cancels p and leaves the control's
			// offset from the form's client origin; adding Height puts the calendar just below the
			// box. Example: with client width 400, calendar width 180 and X 300, the check below
			// moves X to 220.
			myMonthCalendar.Location=new System.Drawing.Point(
				this.PointToScreen(this.Location).X-f.PointToScreen(this.Location).X,
				this.PointToScreen(this.Location).Y-f.PointToScreen(this.Location).Y+this.Height);
			// Keeps the calendar inside the form's client area. It is pulled left when it would pass
			// the right edge and opens above the box when it would pass the bottom.
			myMonthCalendar.Location=new System.Drawing.Point(
				(myMonthCalendar.Location.X+myMonthCalendar.Width>f.ClientSize.Width)?
				f.ClientSize.Width-myMonthCalendar.Width:myMonthCalendar.Location.X,
				(myMonthCalendar.Location.Y+myMonthCalendar.Height>f.ClientSize.Height)?
				myMonthCalendar.Location.Y-myMonthCalendar.Height-this.Height:
				myMonthCalendar.Location.Y);
			DroppedDown=false;
			myMonthCalendar.Visible=true;
			myMonthCalendar.BringToFront();
			myMonthCalendar.Focus();
			myMonthCalendar.Show();
		}
		/// <summary>
		/// Stores the first selected day, hides the calendar, and raises ValueChanged with the
		/// calendar as sender.
		/// </summary>
		private void myMonthCalendar_DateSelected(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			currentTime = e.Start;
			Text=e.Start.ToString("yyyy\\/MM\\/dd");
			
			myMonthCalendar.Visible=false;
			if(ValueChanged!=null)
				ValueChanged(sender, e);
		}
		//当从日期编辑器失去焦点的时候，让日期编辑器隐藏，如果没有这一句，日期编辑器不会消失
		private void myMonthCalendar_Leave(object sender,System.EventArgs e)
		{
			if(myMonthCalendar!=null)
				myMonthCalendar.Visible=false;
		}
		private void DateTimePiter_Leave(object sender,System.EventArgs e)
		{
			try
			{
				// Empty text keeps the previous date and then rewrites it as text.
				if (this.Text != "")
				{
					DateTime dt = this.ParseText();
					// Dates before 1899-12-31 are rejected. That day itself is accepted here,
					// although TextChanged only accepts later dates.
					if (dt < new DateTime(1899,12,31) || dt > DateTime.MaxValue)
					{
						throw new Exception();
					}
					else
					{
						currentTime = dt;
					}
				}
				this.Text = currentTime.ToString("yyyy\\/MM\\/dd");
			}
			catch
			{
				// A parse failure or rejected date warns the user, restores the last good date and
				// keeps focus in the box.
				MessageBox.Show("错误的日期值!","警告",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				this.Text = currentTime.ToString("yyyy\\/MM\\/dd");
				this.Focus();
			}
		}
		private void DateTimePiter_TextChanged(object sender, System.EventArgs e)
		{
			if(this.Text!=""){
				// Only the last character is checked. A non-digit, including a typed '/', is
				// dropped, and setting base.Text raises TextChanged again.
				string newChar=this.Text.Substring(this.Text.Length-1);
				if(newChar.ToCharArray()[0]<'0'||newChar.ToCharArray()[0]>'9'){
					if(this.Text.Length>1){
						base.Text=base.Text.Substring(0,base.Text.Length-1);
					}
					else{
						base.Text="";
					}
					//used as the start position of text selection.
					this.SelectionStart=base.Text.Length;
					//new char do not equals to figure
				}
			}

			//test日期格式
			if(this.Text.Length==8)
			{
				// Example: "20240105" becomes "2024/0105" after the first insert at 4, then
				// "2024/01/05" after the insert at 7.
				if(this.Text.Split('/').Length<3)
				{
					string str = this.Text.Insert(4,@"/");
					str = str.Insert(7,@"/");
					this.Text = str;
					this.SelectionStart=10;
				}
			}


			//test有效性，如果可以解析，则将myMonthCalendar的日期设为text的内容
			try
			{
				// Any text that parses to a date after 1899-12-31 is taken at once, syncs the
				// calendar and raises ValueChanged. Text that fails to parse is ignored.
				DateTime dt = this.ParseText();
				if (dt > new DateTime(1899,12,31) && dt < DateTime.MaxValue)
				{
					this.myMonthCalendar.SetDate(dt);
					currentTime = dt;
					if(ValueChanged!=null)
						ValueChanged(sender, e);
				}
			}
			catch
			{
			}
		}
		//消除当鼠标点击日历后下拉框不消失的bug
		private void DateTimePiter_Click(object sender, System.EventArgs e)
		{
			// Keeps the combo list closed when the box is clicked.
			DroppedDown = false;
		}
		private void DateTimePiter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Keeps the combo list closed on mouse down.
			DroppedDown = false;
		}
		private DateTime ParseText()
		{
			try
			{
				// DateTime.Parse uses the current culture, so the accepted orders of day, month
				// and year follow the system settings.
				return DateTime.Parse(Text.Trim());
			}
			catch (Exception)
			{
				throw;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			// Dispose the calendar drop down if required
			if (myMonthCalendar != null)
				myMonthCalendar.Dispose();
			base.Dispose(disposing);
		}
		//组件设计器生成的代码
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		private void InitializeComponent()
		{
			this.components=new System.ComponentModel.Container();
		}
	}
}
