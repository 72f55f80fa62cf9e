using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace DALROTIA.CommonControls
{
	/// <summary>
	/// 功能:  多选改良性的组合框，默认为下拉式文字编辑框。
	/// 用法:  1.控制下拉列表框的高和宽
	///        2.主要属性和方法详见MSDN
	/// 修改记录:
	/// 1. 进行汉化(2004/7)
	/// 2. 增加点击操作栏后旧下拉框自动关闭(2004/7)
	/// 3. 根据焦点自动调整下拉框的位置(2004/7)
	/// 4. 增加右键弹出菜单,提供快捷操作(4项)(2004/7)
	/// </summary>
	public class MultiSelectComboBox : System.Windows.Forms.TextBox
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool isDropDown = false;                                  //判明是否已下拉
		private bool isEventAdded = false;                                //判明是否已添加了Form的点击相应事件
		private bool isBindDataCorrent = false;                           //判明数据绑定是否正确,正确才允许进行其它操作
		private int iCodeFieldLen = 0;                                    //编码字段最大字符串的字节长
		private int iMCFieldLen = 0;                                      //名称字段最大字符串的字节长
		private bool isShowDM = false;                                    //判明右键弹出菜单的菜单项"显示/隐藏代码"为显示还是隐藏
		public event System.EventHandler ValueChanged;
		private Label myLabel = new Label();
		private ListView myListView = new ListView();
		private ContextMenu myMenu = new ContextMenu();                  //右键弹出菜单
		private ToolTip myToolTip = new ToolTip();
		private DataView myDataSource = new DataView();
		private string myDisplayMember;
		private string myValueMember;
		private int myDropDownHeight = 100;
		private int myDropDownWidth;
		private bool bChange = true;



		/// <summary>
		/// 名称：MultiSelectComboBox()
		/// 功能:  构造函数,组件初始化
		/// 修改记录：
		/// 1.增加右键弹出菜单的支持,MenuItems为菜单项(2004/7)
		/// </summary>
		public MultiSelectComboBox()
		{
			InitializeComponent();
			// Hiding or showing the list refreshes the summary text from the current checks.
			myListView.VisibleChanged += new System.EventHandler(showText);
			myListView.Leave += new System.EventHandler(myLeave);
			myLabel.Click += new EventHandler(myDropDown);
			myLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(PopMenu);
			this.Leave += new System.EventHandler(myLeave);
			myMenu.MenuItems.Add("全选", new System.EventHandler(SelectAllClick));
			myMenu.MenuItems.Add("全空", new EventHandler(ClearAllClick));
			myMenu.MenuItems.Add("-");
			myMenu.MenuItems.Add("升序排列", new System.EventHandler(AscendClick));
			myMenu.MenuItems.Add("降序排列", new System.EventHandler(DescendClick));
			myMenu.MenuItems.Add("-");
			myMenu.MenuItems.Add("显示代码", new EventHandler(ShowDMClick));
			// This is the width at construction time, before any later resize.
			myDropDownWidth = this.Width; //缺省情形下的下拉式框的宽度为本身的宽度
		}

		/// <summary>
		/// 参数:  container 由工具箱拖来的组件container
		/// </summary>
		public MultiSelectComboBox(IContainer container):this()
		{
			// Adding to the designer container ties this control's disposal to that container.
			container.Add(this);
		}

		/// <summary>
		/// 名称：InitializeComponent
		/// 功能:  组件初始化,主要是对成员变量赋初值
		/// </summary>
		private void InitializeComponent()
		{
			Text = "";
			this.SizeChanged += new System.EventHandler(mySizeChanged);
			BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			ReadOnly = true;
			BackColor = System.Drawing.Color.White;
			Cursor = System.Windows.Forms.Cursors.Arrow;
			Controls.Add(myLabel);
			myLabel.BackColor = System.Drawing.Color.LightGray;
			myLabel.Height = Height - 2;
			myLabel.Width = 15;
			myLabel.Location = new System.Drawing.Point(Width - myLabel.Width - 1, 1);
			myLabel.TextAlign = ContentAlignment.MiddleCenter;
			myLabel.Text = "↓";
			myListView.BorderStyle = BorderStyle.FixedSingle;
			myListView.View = View.Details;
			myListView.HeaderStyle = ColumnHeaderStyle.None;
			myListView.CheckBoxes = true;
			AutoSize = false;  //让右下角的三角形箭头始终保持在右下角
			BackColor = System.Drawing.Color.White;
			BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			Cursor = System.Windows.Forms.Cursors.Arrow;
			ReadOnly = true;
			Size = new System.Drawing.Size(100, 22);
			this.SizeChanged += new System.EventHandler(mySizeChanged);
			this.LocationChanged += new EventHandler(MultiSelectComboBox_LocationChanged);
		}



		/// <summary>
		/// 名称：mySizeChanged
		/// 功能：当组合下拉式框的大小改变时调用
		/// </summary>
		private void mySizeChanged(object sender, EventArgs e)
		{
			//保持箭头在右侧
			myLabel.Location = new System.Drawing.Point(Width - myLabel.Width - 1, 1);
			myLabel.Height = Height - 2;
		}

		/// <summary>
		/// 属性:NewDataSource,写入用于指定组合下拉式框的数据源                                                                     
		/// </summary>
		public System.Data.DataView NewDataSource
		{
			set
			{
				// A null view is ignored. Any ListChanged on the assigned view rebuilds the list
				// and clears the selection; the previous view is no longer followed.
				if (value == null) return;
				myDataSource.ListChanged -= new System.ComponentModel.ListChangedEventHandler(DataViewListChanged);
				myDataSource = value;
				myDataSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(DataViewListChanged);                         
				AddDataToList();
			}

			get
			{
				return myDataSource;
			}
		}

		/// <summary>
		/// 属性:NewDisplayMember,获得在组合框中显示的列
		///                       写入用于指定组合下拉式框中的显示列                                            
		/// </summary>
		public string NewDisplayMember
		{
			set
			{
				myDisplayMember = value;
				AddDataToList();
			}

			get
			{
				return myDisplayMember;
			}
		}

		/// <summary>
		/// 属性:NewValueMember,获得作为组合框实际值的列                                                     
		/// </summary>
		public string NewValueMember
		{
			set
			{
				myValueMember = value;
				AddDataToList();
			}

			get
			{
				return myValueMember;
			}
		}

		/// <summary>
		///                   获得多选组合下拉式框当前的编码值,以ArrayList类型存储  
		///                   写入用于指定多选组合下拉式框被选择的编码(只可以用于初始绑定)
		///	参考
		///					string item;
		///					System.Collections.ArrayList al=new System.Collections.ArrayList(); 
		///					al.Add("计划类");
		///					al.Add("计划明细类");
		///					multiCombo.Value=al;
		///					foreach(item in multiCombo.Value)
		///					{
		///						MessageBox.Show(item);
		///					}
		/// </summary>
		public System.Collections.ArrayList Value
		{
			set
			{
				// The list holds codes (the value-member text in the first column), so the codes
				// passed in are matched against each item's Text. A null list unchecks every item.
				if (myListView == null) return;
				int iCount = 0;
				foreach (ListViewItem lvItem in myListView.Items)
				{
					if (value == null)
					{
						lvItem.Checked = false;
						continue;
					}
					if (value.Contains(lvItem.Text))
					{
						lvItem.Checked = true;
						iCount++;
					}
					else
					{
						lvItem.Checked = false;
					}
				}
				// The summary rules match showText: every item checked (and at least one item)
				// gives the "all selected" text, none gives an empty box, and otherwise the text
				// shows the count.
				if (iCount == myListView.Items.Count && iCount != 0)
				{
					Text = "已全部选择";
				}
				else if (iCount == 0)
				{
					Text = "";
				}
				else
				{
					Text = "已选择" + Convert.ToString(iCount) + "个项目";
				}
			}

			get
			{
				System.Collections.ArrayList al = new System.Collections.ArrayList();  
				if (myDataSource == null || myListView == null || myListView.Items.Count == 0)
				{
					return al;
				}
				// Item i is read as the row at view index i. This holds only while the items are
				// rebuilt in view order, as AddDataToList and the sort handlers do.
				for (int i = 0; i < myDataSource.Count; i++)
				{
					if (myListView.Items[i].Checked == true)
					{
						al.Add(myDataSource[i].Row[this.myValueMember].ToString());//打包时将显示值修改为值 add 2005-05-11
					}
				}
				return al;
			}
		}

		/// <summary>
		/// 属性:McValue,獲取用戶選擇的名稱值
		/// </summary>
		public System.Collections.ArrayList McValue
		{
			get
			{
				System.Collections.ArrayList al = new ArrayList();
				if (myDataSource == null || myListView.Items.Count == 0)
				{
					return al;
				}
				// This returns the display-member names of the checked rows, using the same index
				// pairing as Value.
				for (int i = 0; i < myDataSource.Count; i++)
				{
					if (myListView.Items[i].Checked == true)
					{
						al.Add(myDataSource[i].Row[myDisplayMember].ToString());
					}
				}
				return al;
			}
		}

		/// <summary>
		///当前用于设置多选组合下拉式框的高度
		/// </summary>
		public int DropDownHeight
		{
			set
			{
				// Heights of 20 or less are ignored and the previous height is kept.
				if (value > 20)
				{
					myDropDownHeight = value;
				}
			}

			get
			{
				return myDropDownHeight;
			}
		}

		/// <summary>
		///当前用于设置多选下拉式框的宽度
		/// </summary>
		public int DropDownWidth
		{
			set
			{
				// The width never drops below the box's own width. Setting it turns bChange back
				// on so the next rebuild may widen it further.
				if (value > this.Width)
				{
					myDropDownWidth = value;
				}
				else
				{
					myDropDownWidth = this.Width;
				}
				bChange = true;
			}

			get
			{
				return myDropDownWidth;
			}
		}

		/// <summary>
		/// 名称：showText
		/// 功能：根据用户的选择显示多选组合下拉式框的文本	                
		/// </summary>
		private void showText(object sender, System.EventArgs e)
		{
			int iCount = 0;
			for (int i = 0; i < myListView.Items.Count; i++)
			{
				if (myListView.Items[i].Checked == true)
				{
					iCount++;
				}
			}
			if (iCount == myListView.Items.Count && iCount != 0)
			{
				this.Text = "已全部选择";
			}
			else if (iCount == 0)
			{
				this.Text = "";
			}
			else
			{
				this.Text = "已选择" + Convert.ToString(iCount) + "个项目";
			}
		}

		/// <summary>
		/// 名称:myDropDown()
		/// 功能:当用户点击右下角的标签时下拉
		/// night:如果數據綁定不正確,禁止進行相關操作,防止非給數據源情形下的崩潰(原先為無數據源下拉時會崩潰)
		/// 修改記錄
		/// 1.增加了點擊別的操作條時,自動隱藏下拉框,並顯示下拉標簽(2004/7)
		/// 2.根據Form的大小,自動調整下拉框的位置(2004/7)
		/// </summary>
		private void myDropDown(object Sender, EventArgs e)
		{

			// Every user action is ignored until both bound columns exist in the table.
			if (!isBindDataCorrent) return;      //如果數據綁定不正確,則不允許做任何操作,解決無數據源時崩潰
			// Click and LocationChanged are hooked once on every ancestor up to the top-level
			// control. A click on any of them closes the list, and a move of any of them
			// re-positions it.
			if (!isEventAdded)    //防止重複添加
			{
				System.Windows.Forms.Control FindFormCtl = this;
				while (FindFormCtl.Parent != null)
				{
					FindFormCtl.Click += new EventHandler(myClick);
					FindFormCtl.LocationChanged += new EventHandler(MultiSelectComboBox_LocationChanged);
					FindFormCtl = FindFormCtl.Parent;                
				}
				FindFormCtl.Click += new EventHandler(myClick);                 //當有父容器層時,實現容器層的點擊清除下拉事件並啟用被下拉容器層的相應位置
				FindFormCtl.LocationChanged += new EventHandler(MultiSelectComboBox_LocationChanged);              //當容器層位置發生改變時,自動設置下拉框的位置
				isEventAdded = true;
			}
			if (isDropDown)
			{
				isDropDown = false;
				myLabel.BackColor = System.Drawing.Color.LightGray;     //用戶已下拉過,收起下拉列表顯示
				myLabel.ForeColor = System.Drawing.Color.Black;
				myListView.Visible = false;
				// ValueChanged is raised on every close, whether or not any check changed.
				OnValueChanged(this, e);
			}
			else
			{
				isDropDown = true;              //用戶還沒下拉,操作為下拉供用戶選擇
				this.Focus();
				myLabel.BackColor = System.Drawing.Color.LightSteelBlue;    //由於作為子窗體的component，顏色要特別設置
				myLabel.ForeColor = System.Drawing.Color.White;     //安前景色設置為白色
				int iLocX = 0, iLocY = 0;                                 //保存根據結果重新計算出來的X和Y
				// The name is taken from the form's control count at each drop-down.
				this.myListView.Name = "myListView" + Convert.ToString(this.FindForm().Controls.Count + 1);      //使用一個絕對沒有使用的名字來命名,防止下拉框沿用組件名TextBox1而與用戶界面的TextBox1糾纏(重要),每次下拉菜單都添加到最後一個控件
				// The list is added to the form only once and reused on later drop-downs.
				if (!this.FindForm().Controls.Contains(this.myListView))        //(重要)由於使用了同一個上下文菜單,只能判斷父窗體是否已存在一個同一個下拉框,如果已經存在不再填加
				{
					// The list is hosted on the form, not on this control's parent, so it can
					// overlap sibling controls. BringToFront then keeps it above them.
					this.FindForm().Controls.Add(this.myListView);
				}
				myListView.Visible = true;
				if (myDropDownWidth < this.Width)
				{
					myListView.Width = this.Width;
				}
				else
				{
					myListView.Width = myDropDownWidth;              //下拉框的位置默認是在組合框的正下方
				}
				myListView.Height = myDropDownHeight;
				// Passing the same point to both PointToScreen calls cancels it out, leaving this
				// control's offset from the form's client origin. Adding Height places the list
				// just below the box.
				myListView.Location = new Point(this.PointToScreen(this.Location).X - this.FindForm().PointToScreen(this.Location).X, this.PointToScreen(this.Location).Y - this.FindForm().PointToScreen(this.Location).Y + this.Height);
				// If the list would pass the form's right edge, it is shifted left so its right
				// edge meets the form's client width.
				if (myListView.Location.X + myListView.Width > this.FindForm().ClientSize.Width)
					iLocX = this.FindForm().ClientSize.Width - myListView.Width;
				else
					iLocX = myListView.Location.X;
				// If the list would pass the form's bottom, it opens above the box instead. For
				// example, a box at Y 200 with height 22 and a list of 100 in a 300-high client area
				// gives 222 + 100 > 300, so Y = 222 - 100 - 22 = 100 and the list ends at 200.
				if (myListView.Location.Y + myListView.Height > this.FindForm().ClientSize.Height)
					iLocY = myListView.Location.Y - myListView.Height - this.Height;
				else
					iLocY = myListView.Location.Y;
				myListView.Location = new Point(iLocX, iLocY);
				myListView.BringToFront();
			}
		}

		/// <summary>
		/// 名称:MeLeave()
		/// 功能:用戶點到其他組件時,隱藏下拉選項
		///	修改記錄
		///	1.下拉框的顯示、隱藏不會影響到組合框數據的提交(2004/7)
		/// night:如果數據綁定不正確,禁止進行相關操作,防止非給數據源情形下的崩潰(原先為無數據源下拉時會崩潰)
		/// </summary>
		private void myLeave(object sender, System.EventArgs e)
		{
			if (!isBindDataCorrent) return;      //如果數據綁定不正確,則不允許做任何操作,解決無數據源時崩潰
			// When focus moves from the box into the list, this handler fires. Returning here
			// keeps the list open. Mono raises Leave before the focus moves, when the form's
			// ActiveControl is already the new control, so the list's own Leave is not checked.
			if (sender == this && (myListView.Focused || this.FindForm().ActiveControl == myListView)) return;      //添加了容器型組件==>父容器獲取了該組件的離開焦點事件
			            //mouseDown事件導致該事件出發,而父容器並沒有焦點,所以導致下拉按鈕重新賦予了Lightgray(解決)
			myLabel.BackColor = System.Drawing.Color.LightGray;     //用戶已下拉過,收起下拉列表顯示
			myLabel.ForeColor = System.Drawing.Color.Black;
			myListView.Visible = false;
			isDropDown = false;                           
			OnValueChanged(this, e);
		}

		/// <summary>
		/// 名称:myClick()
		/// 功能:用戶點擊操作區其他操作條時隱藏下拉選項
		/// </summary>
		private void myClick(object sender, System.EventArgs e)
		{
			if (!isBindDataCorrent) return;      //如果數據綁定不正確,則不允許做任何操作,解決無數據源時崩潰
			if (!isDropDown) return;
			myLabel.BackColor = System.Drawing.Color.LightGray;     //用戶已下拉過,收起下拉列表顯示
			myLabel.ForeColor = System.Drawing.Color.Black;
			myListView.Visible = false;
			isDropDown = false;
			OnValueChanged(this, e);
		}

		/// <summary>
		/// 名称:PopMenu
		/// 功能:當用帶鼠標右鍵點擊時彈出菜單
		/// night:如果數據綁定不正確,禁止進行相關操作,防止非給數據源情形下的崩潰(原先為無數據源下拉時會崩潰)
		/// </summary>
		private void PopMenu(object sender, MouseEventArgs e)
		{
			if (!isBindDataCorrent) return;      //如果數據綁定不正確,則不允許做任何操作,解決無數據源時崩潰
			// Only the right button opens the menu, shown at the click point relative to the
			// label.
			if (e.Button.Equals(MouseButtons.Right))
			{
				myMenu.Show(myLabel, new System.Drawing.Point(e.X, e.Y)); //彈出菜單
			}
		}

		/// <summary>
		/// 名称:SelectAllClick()
		/// 功能:全選
		/// night:如果數據綁定不正確,禁止進行相關操作,防止非給數據源情形下的崩潰(原先為無數據源下拉時會崩潰)
		/// </summary>
		private void SelectAllClick(object Sender, EventArgs e)
		{
			if (!isBindDataCorrent) return;      //如果數據綁定不正確,則不允許做任何操作,解決無數據源時崩潰
			foreach (ListViewItem lvItem in myListView.Items)
			{
				lvItem.Checked = true;
			}
			this.Text = "已全部选择";
		}

		/// <summary>
		/// 名称:ClearAllClick()
		/// 功能:全空
		/// night:如果數據綁定不正確,禁止進行相關操作,防止非給數據源情形下的崩潰(原先為無數據源下拉時會崩潰)
		/// </summary>
		private void ClearAllClick(object Sender, EventArgs e)
		{
			if (!isBindDataCorrent) return;      //如果數據綁定不正確,則不允許做任何操作,解決無數據源時崩潰
			foreach (ListViewItem lvItem in myListView.Items)
			{
				lvItem.Checked = false;
			}
			this.Text = "";
		}

		/// <summary>
		/// 名称:DataViewListChanged()
		/// 功能:當是數據綁定源的數據視圖變化時默認自動重新綁定數據到列表
		/// </summary>
		private void DataViewListChanged(object Sender, ListChangedEventArgs e)
		{
			AddDataToList();
		}

		/// <summary>
		/// 名称:AddDataToList()
		/// 功能:將數據綁定源的數據加入列表
		/// night:若用戶以代碼的形式為數據源DataView賦值,爲了使依賴項能更新還需要調用ListChanged方法,若沒有用戶使用數據表主鍵作　
		/// 爲綁定源就會生成空的數據行,因而使用數據表中不存在的列作爲綁定字段時會產生異常"系統找不到給定的名的列"
		///       修改上述BUG著重加入了兩項列存在性檢查，同時用標誌isBindDataCorrent來標明數據綁定的正確性
		///       同時著重考慮了第一列爲空的情形(主鍵爲空的情形)
		/// </summary>
		private void AddDataToList()
		{
			// This does nothing until the data source with its table, display member and value
			// member are all set, so the setters can be assigned in any order. It also stops when a
			// member names no column of the table.
			if (myDataSource == null || myDataSource.Table == null || myDisplayMember == null || myValueMember == null) return;

			//註意1.由於編碼和名稱的長度爲已知,爲獲得能容納編碼和名稱的最大長度,故以偽初始化為起點
			//    2.為生成自適應列寬的列表框,故著重獲取編碼和名稱的最大長度
			if (myDataSource.Table.Columns.Contains(myDisplayMember) == false || myDataSource.Table.Columns.Contains(myValueMember) == false) isBindDataCorrent = false; else isBindDataCorrent = true;     //主鍵獲取來了列也為正確的
			if (!isBindDataCorrent) return;

			if (myDataSource.Count > 0)
			{
				for (int i = 0; i < myDataSource.Count; i++)
				{
					//圖形設備
					System.Drawing.Graphics grap = myListView.CreateGraphics();
					// The first row seeds the maximum measured widths, and later rows only raise
					// them.
					if (i == 0)       //初始化
					{
						iCodeFieldLen = (int)Math.Ceiling(grap.MeasureString(myDataSource[0][myValueMember].ToString().Trim(), myListView.Font).Width);
						iMCFieldLen = (int)Math.Ceiling(grap.MeasureString(myDataSource[0][myDisplayMember].ToString().Trim(), myListView.Font).Width);
					}
					else
					{
						int iCodeLen = (int)Math.Ceiling(grap.MeasureString(myDataSource[i][myValueMember].ToString().Trim(), myListView.Font).Width);
						int iMCLen = (int)Math.Ceiling(grap.MeasureString(myDataSource[i][myDisplayMember].ToString().Trim(), myListView.Font).Width);
						if (iCodeFieldLen < iCodeLen) iCodeFieldLen = iCodeLen;
						if (iMCFieldLen < iMCLen) iMCFieldLen = iMCLen;
					}
					grap.Dispose();
				}
			}
			myListView.Columns.Clear();
			// The code column starts 20 wide, which counts as "codes hidden". Showing the codes
			// widens it to 20 + the widest code.
			myListView.Columns.Add(myValueMember, 20, HorizontalAlignment.Left);
			myListView.Columns.Add(myDisplayMember, 20 + iMCFieldLen, HorizontalAlignment.Left);
			// Rebuilding the items drops every check, so the summary text is cleared at the end to
			// match.
			myListView.Items.Clear();
			Graphics grapForWidth = myListView.CreateGraphics();                                //圖形設備
			for (int i = 0; i < myDataSource.Count; i++)
			{
				myListView.Items.Add(new ListViewItem(myDataSource[i][myValueMember].ToString())); //note:不能省略new
				myListView.Items[i].SubItems.Add(myDataSource[i][myDisplayMember].ToString());
				int iLen = 40 + (int)Math.Ceiling(grapForWidth.MeasureString(myDataSource[i][myDisplayMember].ToString(), myListView.Font).Width);
				// While bChange is set, the drop-down width grows to 40 + the widest name,
				// measured row by row.
				if (bChange && iLen > myDropDownWidth)   //由於賦值到名字過程是逐一操作，不能簡單和一次性操作那樣一次性得出當前數據源的最大寬度，所以采用不斷和歷史最大值比較
				{
					myDropDownWidth = iLen;
				}
			}
			grapForWidth.Dispose();
			myListView.Width = myDropDownWidth;
			Text = "";                       //調用了DataBind方法，以前選擇的應該清空
		}

		/// <summary>
		/// 名称: AscendClick()
		/// 功能: 升序排列
		/// 修改記錄
		/// 1.保持籤在前面的升降序操作不影響用戶上次的選擇操作(2004/7)
		/// night:為了添加右鍵菜單的升序降序操作,將AddDataToList中的升序操作提取出來,添加Sort方法
		/// bug:有允許列升降排序時，如果標簽名習慣上設置爲用戶能理解的列，則不應該重排序，重新
		/// 設置標簽(解決)
		/// </summary>
		private void AscendClick(Object sender, EventArgs e)
		{
			//升序排列之前首先保存用戶的選擇狀態,之後再根據用戶以前的選定狀態,設置籤
			ArrayList al = this.Value;                                  //獲得用戶先前的選定狀態
			// A code column only 20 wide means the codes are hidden, so the sort uses the names.
			// Otherwise it uses the codes.
			if (myListView.Columns[0].Width == 20)               //如果界面沒有顯示編碼菜單項可排
            {
				myDataSource.Sort = myDisplayMember + " ASC";
			}
			else
			{
				myDataSource.Sort = myValueMember + " ASC";
			}
			// Setting Sort reorders the view, so the items are rebuilt in the new order to keep
			// index i paired with row i. The checks are then restored from the codes read before
			// sorting.
			myListView.Items.Clear();
			for (int i = 0; i < myDataSource.Count; i++)
			{
				myListView.Items.Add(new ListViewItem(myDataSource[i][myValueMember].ToString())); //防止在頭部添加項
				myListView.Items[i].SubItems.Add(myDataSource[i][myDisplayMember].ToString());
			}
			//設置簽
			for (int i = 0; i < myListView.Items.Count; i++)
			{
				if (al.Contains(myDataSource[i][myValueMember].ToString()))
				{
					myListView.Items[i].Checked = true;
				}
			}
			// The column width is restored from isShowDM so the show or hide state of the codes
			// survives the sort.
			if (isShowDM)
			{
				myListView.Columns[0].Width = 20 + iCodeFieldLen;        //用戶以前可能隱藏了界面上的編碼菜單項，注意執行該操作
			}
			else
			{
				myListView.Columns[0].Width = 20;                    //設置為保持不變
			}
			// Setting Sort rebuilt the list and cleared the summary text, so it is shown again.
			showText(this, e);
		}

		/// <summary>
		/// 名称: DescendClick()
		/// 功能: 降序排列
		/// 修改記錄
		/// 1.保持籤在前面的升降序操作不影響用戶上次的選擇操作(2004/7)
		/// night:用戶獲取前一次的選定數值,保證二次排序對用戶正確操作沒有影響.
		/// bug:有允許列名升降排序時，如果標簽設置爲用戶能理解的列，而並不是
		/// 實際的編碼，則不應該重新排序原始標簽(解決)
		/// </summary>
		private void DescendClick(Object sender, EventArgs e)
		{
			//降序排列之前首先保存用戶的選擇狀態,之後再根據用戶的以前的選定狀態,設置籤
			ArrayList al = this.Value;   //用戶上次的選定數值
			// This follows the same column-width rule and rebuild as AscendClick, only in
			// descending order.
			if (myListView.Columns[0].Width == 20)  //此處的具體含義見AscendClick方法注釋
            {
				myDataSource.Sort = myDisplayMember + " DESC";
			}
			else
			{
				myDataSource.Sort = myValueMember + " DESC";
			}
			myListView.Items.Clear();
			for (int i = 0; i < myDataSource.Count; i++)
			{
				myListView.Items.Add(new ListViewItem(myDataSource[i][myValueMember].ToString())); //防止在頭部添加項
				myListView.Items[i].SubItems.Add(myDataSource[i][myDisplayMember].ToString());
			}

			//設置簽
			for (int i = 0; i < myListView.Items.Count; i++)
			{
				if (al.Contains(myDataSource[i][myValueMember].ToString()))
				{
					myListView.Items[i].Checked = true;
				}
			}
			if (isShowDM)
			{
				myListView.Columns[0].Width = 20 + iCodeFieldLen;
			}
			else
			{
				myListView.Columns[0].Width = 20;                    //設置為保持不變
			}
			// Setting Sort rebuilt the list and cleared the summary text, so it is shown again.
			showText(this, e);
		}

		/// <summary>
		/// 名称:ShowDMClick
		/// 功能: 顯示或隱藏代碼
		/// </summary>
		private void ShowDMClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MenuItem mItem = (MenuItem)sender;
			// The menu item's caption is the toggle state. isShowDM mirrors it so the sort
			// handlers can restore the width.
			if (mItem.Text == "显示代码")
			{
				myListView.Columns[0].Width = 20 + iCodeFieldLen;
				mItem.Text = "隐藏代码";
				isShowDM = true;
			}
			else
			{
				myListView.Columns[0].Width = 20;
				mItem.Text = "显示代码";
				isShowDM = false;
			}

		}

		/// <summary>
		/// 名称:DataBind()
		/// 功能:用于當用戶對數據源DataView的表和狀態修改之後將界面綁定到數據源中
		/// night:根據用戶的需求,AddData的操作保證了用戶的原先選擇的結果不變,但是如果用戶
		/// 修改了表的結構,則可能出現用戶獲取DataValue所指定的列不存在異常,此時可使用DataBind
		/// 方法刷新組件		
		/// </summary>
		public void DataBind()
		{
			AddDataToList();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (myListView != null)
				{
					// The list lives in the form's controls, so it is hidden before being
					// disposed.
					myListView.Visible = false;
					myListView.Dispose();
				}
				if (myLabel != null) myLabel.Dispose();
				if (myMenu != null) myMenu.Dispose();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// 名稱:MultiSelectComboBox_LocationChanged
		/// 功能:容器Panel1(或非直接Form的容器的Panel)位置的調整會觸發該事件,進而影響下拉框的位置
		/// new:解決Panel容器位置調整導致的Form中下拉框錯位的問題!!
		/// </summary>
		private void MultiSelectComboBox_LocationChanged(object sender, System.EventArgs e)
		{
			if (!isBindDataCorrent) return;      //如果數據綁定不正確,則不允許做任何操作,解決無數據源時崩潰
			// Nothing is re-positioned while the list is closed.
			if (myListView == null || !myListView.Visible) return;
			int iLocX = 0, iLocY = 0;                                 //保存根據結果重新計算出來的X和Y
			myListView.Location = new Point(this.PointToScreen(this.Location).X - this.FindForm().PointToScreen(this.Location).X, this.PointToScreen(this.Location).Y - this.FindForm().PointToScreen(this.Location).Y + this.Height);
			if (myListView.Location.X + myListView.Width > this.FindForm().ClientSize.Width)
				iLocX = this.FindForm().ClientSize.Width - myListView.Width;
			else
				iLocX = myListView.Location.X;
			if (myListView.Location.Y + myListView.Height > this.FindForm().ClientSize.Height)
				iLocY = myListView.Location.Y - myListView.Height - this.Height;
			else
				iLocY = myListView.Location.Y;
			myListView.Location = new Point(iLocX, iLocY);
		}

		protected virtual void OnValueChanged(object sender, EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

	}
}
