/*
 * Extends the WinForms DataGrid with one shared look, held in a single static DataGridStyleData
 * instance that every style property reads and writes back. When it is bound to a DataTable,
 * DataSet or DataView and has no table styles, it builds a default style with one column style per
 * data column. Whenever the style or the data source changes, the grid-level formats are copied
 * into every table style. It can also delete the current row from a right-click menu or the Delete
 * key, and toggle one boolean column by clicking its cell. The delete and mouse paths work out the
 * bound DataView the same way the style builder does.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DALROTIA.CommonControls
{
	/// <summary>
	/// DataGrid 的摘要说明。
	/// </summary>
	public class DataGrid : System.Windows.Forms.DataGrid
	{
		/// <summary>
		/// Holds the single delete item. It is attached to the grid only while AllowMenuDelete is
		/// true, and the mouse handler may detach it again per click.
		/// </summary>
		private System.Windows.Forms.ContextMenu ContextMenu1;
		private DALROTIA.CommonControl.VSNetMenuItem MenuItem1;
		private bool _AllowMenuDelete;  //用右击菜单删除
		private bool _AllowKeyDelete;  //用Delete键删除
		/// <summary>
		/// Once true, every later data source change clears all table styles before rebuilding,
		/// including any styles added after the first automatic one.
		/// </summary>
		private bool _systemAppendStyle;  //如果用戶沒有新添樣式並且綁定了一個數據源，則加入自改樣式
		
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// A value of -1 turns click toggling off. Otherwise it is a column index used both for
		/// grid cell bounds and for the DataRowView column ordinal.
		/// </summary>
		private int columnIndexForCheckBox=-1;
		/// <summary>
		/// Set while DataGrid_DataSourceChanged runs: Mono raises DataSourceChanged again from
		/// inside TableStyles.Add, and that nested call must do nothing.
		/// </summary>
		private bool _inDataSourceChanged;
		
		/// <summary>
		/// The handlers are attached after InitializeComponent, so the property assignments made
		/// there run before these handlers exist.
		/// </summary>
		public DataGrid()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			
			StyleChanged+=new EventHandler(DataGrid_StyleChanged);
			DataSourceChanged+= new EventHandler(DataGrid_DataSourceChanged);
			MenuItem1.Click+=new EventHandler(del_MenuItem_Click);
			MouseDown+=new MouseEventHandler(DataGrid_MouseDown);
			// On a new grid the collection is normally empty, and then this loop does nothing.
			foreach(DataGridTableStyle dts in TableStyles)
			{
				CopyFormatsToTableStyle(dts);
			}
		}
		/// <summary>
		/// Applies the shared defaults again through the setters, then registers the grid so the
		/// container disposes it.
		/// </summary>
		public DataGrid(IContainer Container):this()
		{
			SetDefaultStyle();
			Container.Add(this);
		}
		/// <summary>
		/// At least one table style must already exist, such as the one DataSourceChanged builds,
		/// because TableStyles[0] is read here. So call this after binding. Sorting is turned off
		/// on both the grid and that style.
		/// </summary>
		public void SetClickChangeCheckBoxEvent(int columnIndex)
		{
			columnIndexForCheckBox=columnIndex;
			this.AllowSorting=false;
			this.TableStyles[0].AllowSorting=false;
		}
		/// <summary>
		/// Each setter below ignores its argument and applies the shared value, so this re-reads
		/// the current DataGridCommon values into the base grid.
		/// </summary>
		private void SetDefaultStyle()
		{
			this.AlternatingBackColor=DataGridCommon.DataGridStyle.m_AlternatingBackColor;
			this.BackColor=DataGridCommon.DataGridStyle.m_BackColor;
			this.BackgroundColor=DataGridCommon.DataGridStyle.m_BackgroundColor;
			this.BorderStyle=DataGridCommon.DataGridStyle.m_BorderStyle;
			this.CaptionBackColor=DataGridCommon.DataGridStyle.m_CaptionBackColor;
			this.CaptionFont=DataGridCommon.DataGridStyle.m_CaptionFont;
			this.CaptionForeColor=DataGridCommon.DataGridStyle.m_CaptionForeColor;
			this.FlatMode=DataGridCommon.DataGridStyle.m_FlatMode;
			this.Font=DataGridCommon.DataGridStyle.m_Font;
			this.ForeColor=DataGridCommon.DataGridStyle.m_ForeColor;
			this.GridLineColor=DataGridCommon.DataGridStyle.m_GridLineColor;
			this.GridLineStyle=DataGridCommon.DataGridStyle.m_GridLineStyle;
			this.HeaderBackColor=DataGridCommon.DataGridStyle.m_HeaderBackColor;
			this.HeaderFont=DataGridCommon.DataGridStyle.m_HeaderFont;
			this.HeaderForeColor= DataGridCommon.DataGridStyle.m_HeaderForeColor;
			this.LinkColor=DataGridCommon.DataGridStyle.m_LinkColor;
			this.ParentRowsBackColor=DataGridCommon.DataGridStyle.m_ParentRowsBackColor;
			this.ParentRowsForeColor=DataGridCommon.DataGridStyle.m_ParentRowsForeColor;
			this.RowHeaderWidth=DataGridCommon.DataGridStyle.m_RowHeaderWidth;
			this.SelectionBackColor=DataGridCommon.DataGridStyle.m_SelectionBackColor;
			this.SelectionForeColor=DataGridCommon.DataGridStyle.m_SelectionForeColor;
		}
		
		//控制要不要绑定右击菜单
		private void bindContextMenu()
		{
			// Applies the flag at once. The mouse handler can later detach the menu for clicks on
			// the header or an empty grid.
			if(_AllowMenuDelete)
			{
				this.ContextMenu=this.ContextMenu1;
			}
			else
			{
				this.ContextMenu=null;
			}
		}
		//复制样式到表格样式
		public static  void CopyFormatsToTableStyle(DataGridTableStyle GridTableStyle)
		{
			GridTableStyle.AlternatingBackColor =  GridTableStyle.DataGrid.AlternatingBackColor;
			GridTableStyle.BackColor = GridTableStyle.DataGrid.BackColor;
			GridTableStyle.ColumnHeadersVisible = GridTableStyle.DataGrid.ColumnHeadersVisible;
			GridTableStyle.ForeColor = GridTableStyle.DataGrid.ForeColor;
			GridTableStyle.GridLineColor = GridTableStyle.DataGrid.GridLineColor;
			GridTableStyle.GridLineStyle  = GridTableStyle.DataGrid.GridLineStyle ;
			GridTableStyle.HeaderBackColor  = GridTableStyle.DataGrid.HeaderBackColor; 
			GridTableStyle.HeaderFont = GridTableStyle.DataGrid.HeaderFont;
			GridTableStyle.HeaderForeColor = GridTableStyle.DataGrid.HeaderForeColor ;
			GridTableStyle.LinkColor = GridTableStyle.DataGrid.LinkColor;
			GridTableStyle.RowHeadersVisible = GridTableStyle.DataGrid.RowHeadersVisible; 
			GridTableStyle.SelectionBackColor = GridTableStyle.DataGrid.SelectionBackColor;
			GridTableStyle.SelectionForeColor = GridTableStyle.DataGrid.SelectionForeColor; 
		}
		/// <summary>
		/// The copy runs before base.OnStyleChanged, so the table styles are already updated when
		/// StyleChanged subscribers run.
		/// </summary>
		protected override void OnStyleChanged(EventArgs e)
		{
			foreach(DataGridTableStyle dts in TableStyles)
			{
				CopyFormatsToTableStyle(dts);
			}
			base.OnStyleChanged(e);
		}
		/// <summary>
		/// Subscribed in the constructor to StyleChanged, which base.OnStyleChanged raises. It
		/// repeats the same copy.
		/// </summary>
		private void DataGrid_StyleChanged(object sender,EventArgs e)
		{
			foreach(DataGridTableStyle dts in TableStyles)
			{
				CopyFormatsToTableStyle(dts);
			}
		}
		//改变数据源事事件
		private void DataGrid_DataSourceChanged(object sender,EventArgs e)
		{
			if(this._inDataSourceChanged)
			{
				return;
			}
			this._inDataSourceChanged=true;
			// A null source skips building, but formats are still copied to any existing styles
			// below.
			if(this.DataSource!=null)
			{
				// Only styles this method created itself are cleared. User-supplied styles survive
				// until the first automatic build sets the flag.
				if(this._systemAppendStyle)
				{
					this.TableStyles.Clear();
				}
				// Only emptiness is checked. Whether an existing style's MappingName matches the
				// new source is not examined.
				bool foundStyle = false;
				foreach(DataGridTableStyle ts in this.TableStyles)
				{
					foundStyle = true;
					break;
				}

				if(!foundStyle)
				{
					this._systemAppendStyle=true;
					DataGridTableStyle newGridTable = new DataGridTableStyle();
					// Matches the exact runtime type name, so subclasses such as typed tables or
					// sets fall to default and get no style, though _systemAppendStyle is already
					// set.
					switch(this.DataSource.GetType().ToString())
					{
						case "System.Data.DataTable":
							DataTable newTable = (DataTable)(this.DataSource);
							newGridTable.MappingName = newTable.TableName;
							// The graphics object measures each header text in the grid's font, so
							// every column is at least as wide as its header.
							Graphics g = ((System.Windows.Forms.DataGrid)sender).CreateGraphics();
							for(int i=0;i<newTable.Columns.Count;i++)
							{
								DataGridColumnStyle columnStyle;
								// Boolean columns get a check box column at least 40 px wide; all
								// other columns get a text column at least 75 px wide. Example: a
								// header measuring 52.6 px gives 75, while 90.4 px gives 90
								// because the cast truncates.
								if(newTable.Columns[i].DataType.Equals(System.Type.GetType("System.Boolean")))
								{
									columnStyle = new DataGridBoolColumn();
									columnStyle.Width=g.MeasureString(newTable.Columns[i].ColumnName,this.Font).Width>40
										?(int)g.MeasureString(newTable.Columns[i].ColumnName,this.Font).Width:40;
								}
								else
								{
									columnStyle = new DataGridTextBoxColumn();
									columnStyle.Width=g.MeasureString(newTable.Columns[i].ColumnName,this.Font).Width>75
										?(int)g.MeasureString(newTable.Columns[i].ColumnName,this.Font).Width:75;
								}
								columnStyle.MappingName = newTable.Columns[i].ColumnName;
								columnStyle.HeaderText = newTable.Columns[i].ColumnName;
								
								newGridTable.GridColumnStyles.Add(columnStyle);
							}
							g.Dispose();
							// The grid is set before Add, so the style already points at this grid
							// when the collection takes it and the format copy below can read from
							// it.
							newGridTable.DataGrid = this;
							this.TableStyles.Add(newGridTable);
							break;
						case "System.Data.DataSet":
							// Only the first table of the set gets a style. The mapping name is
							// that table's name, and an empty set gets no style.
							if(((DataSet)this.DataSource).Tables.Count>0)
							{
								DataTable newTable1 = ((DataSet)this.DataSource).Tables[0];
								newGridTable.MappingName = newTable1.TableName;
								Graphics g1 = ((System.Windows.Forms.DataGrid)sender).CreateGraphics();
								for(int i=0;i<newTable1.Columns.Count;i++)
								{
									DataGridColumnStyle columnStyle;
									if(newTable1.Columns[i].DataType.Equals(System.Type.GetType("System.Boolean")))
									{
										columnStyle = new DataGridBoolColumn();
										columnStyle.Width=g1.MeasureString(newTable1.Columns[i].ColumnName,this.Font).Width>40
											?(int)g1.MeasureString(newTable1.Columns[i].ColumnName,this.Font).Width:40;
									}
									else
									{
										columnStyle = new DataGridTextBoxColumn();
										columnStyle.Width=g1.MeasureString(newTable1.Columns[i].ColumnName,this.Font).Width>75
											?(int)g1.MeasureString(newTable1.Columns[i].ColumnName,this.Font).Width:75;
									}
									columnStyle.MappingName = newTable1.Columns[i].ColumnName;
									columnStyle.HeaderText = newTable1.Columns[i].ColumnName;
									newGridTable.GridColumnStyles.Add(columnStyle);
								}
								g1.Dispose();
								newGridTable.DataGrid = this;
								this.TableStyles.Add(newGridTable);
							}
							break;
						case "System.Data.DataView":
							// The style maps to the underlying table's name. A view with no table
							// gets no style.
							if(((DataView)this.DataSource).Table!=null)
							{
								DataTable newTable2 = ((DataView)this.DataSource).Table;
								newGridTable.MappingName = newTable2.TableName;
								Graphics g2 = ((System.Windows.Forms.DataGrid)sender).CreateGraphics();
								for(int i=0;i<newTable2.Columns.Count;i++)
								{
									DataGridColumnStyle columnStyle;
									if(newTable2.Columns[i].DataType.Equals(System.Type.GetType("System.Boolean")))
									{
										columnStyle = new DataGridBoolColumn();
										columnStyle.Width=g2.MeasureString(newTable2.Columns[i].ColumnName,this.Font).Width>40
											?(int)g2.MeasureString(newTable2.Columns[i].ColumnName,this.Font).Width:40;
									}
									else
									{
										columnStyle = new DataGridTextBoxColumn();
										columnStyle.Width=g2.MeasureString(newTable2.Columns[i].ColumnName,this.Font).Width>75
											?(int)g2.MeasureString(newTable2.Columns[i].ColumnName,this.Font).Width:75;
									}
									columnStyle.MappingName = newTable2.Columns[i].ColumnName;
									columnStyle.HeaderText = newTable2.Columns[i].ColumnName;
									newGridTable.GridColumnStyles.Add(columnStyle);
								}
								g2.Dispose();
								newGridTable.DataGrid = this;
								this.TableStyles.Add(newGridTable);
							}
							break;
						default:break;
					}
				}
			}
			// Runs on every path, including the nested call that returns early, so all styles end
			// up matching the grid.
			foreach(DataGridTableStyle dts in TableStyles)
			{
				CopyFormatsToTableStyle(dts);
			}
			this._inDataSourceChanged=false;
		}

		/// <summary>
		/// Every style property below follows this pattern: the getter returns the shared value and
		/// the setter discards its argument. Any assignment, from code or the designer, reapplies
		/// DataGridCommon.DataGridStyle.
		/// </summary>
		public override System.Drawing.Color BackColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_BackColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_BackColor;
				base.BackColor = DataGridCommon.DataGridStyle.m_BackColor;
			}
		}
		/// <summary>
		/// Declared with new, not override, so code that holds a base System.Windows.Forms.DataGrid
		/// reference reaches the base property and can set another colour. BackColor, ForeColor and
		/// Font are overrides and have no such path.
		/// </summary>
		public new System.Drawing.Color BackgroundColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_BackgroundColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_BackgroundColor;
				base.BackgroundColor = DataGridCommon.DataGridStyle.m_BackgroundColor;
			}
		}
		public  override  System.Drawing.Color ForeColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_ForeColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_ForeColor;
				base.ForeColor = DataGridCommon.DataGridStyle.m_ForeColor;
			}
		}
		public  override  System.Drawing.Font Font
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_Font;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_Font;
				base.Font = DataGridCommon.DataGridStyle.m_Font;
			}
		}
		public new System.Drawing.Color AlternatingBackColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_AlternatingBackColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_AlternatingBackColor;
				base.AlternatingBackColor = DataGridCommon.DataGridStyle.m_AlternatingBackColor;
			}
		}
		public new System.Windows.Forms.BorderStyle BorderStyle
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_BorderStyle;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_BorderStyle;
				base.BorderStyle = DataGridCommon.DataGridStyle.m_BorderStyle;
			}
		}
		public new System.Drawing.Color CaptionBackColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_CaptionBackColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_CaptionBackColor;
				base.CaptionBackColor = DataGridCommon.DataGridStyle.m_CaptionBackColor;
			}
		}
		public new System.Drawing.Font CaptionFont
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_CaptionFont;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_CaptionFont;
				base.CaptionFont = DataGridCommon.DataGridStyle.m_CaptionFont;
			}
		}
		public new System.Drawing.Color CaptionForeColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_CaptionForeColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_CaptionForeColor;
				base.CaptionForeColor = DataGridCommon.DataGridStyle.m_CaptionForeColor;
			}
		}
		public new bool FlatMode
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_FlatMode;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_FlatMode;
				base.FlatMode = DataGridCommon.DataGridStyle.m_FlatMode;
			}
		}
		public new System.Drawing.Color GridLineColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_GridLineColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_GridLineColor;
				base.GridLineColor = DataGridCommon.DataGridStyle.m_GridLineColor;
			}
		}
		public new System.Windows.Forms.DataGridLineStyle GridLineStyle
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_GridLineStyle;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_GridLineStyle;
				base.GridLineStyle = DataGridCommon.DataGridStyle.m_GridLineStyle;
			}
		}
		public new  System.Drawing.Color HeaderBackColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_HeaderBackColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_HeaderBackColor;
				base.HeaderBackColor = DataGridCommon.DataGridStyle.m_HeaderBackColor;
			}
		}
		public new System.Drawing.Font HeaderFont
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_HeaderFont;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_HeaderFont;
				base.HeaderFont = DataGridCommon.DataGridStyle.m_HeaderFont;
			}
		}
		public new System.Drawing.Color HeaderForeColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_HeaderForeColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_HeaderForeColor;
				base.HeaderForeColor = DataGridCommon.DataGridStyle.m_HeaderForeColor;
			}
		}
		public new System.Drawing.Color LinkColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_LinkColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_LinkColor;
				base.LinkColor = DataGridCommon.DataGridStyle.m_LinkColor;
			}
		}
		public new System.Drawing.Color ParentRowsBackColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_ParentRowsBackColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_ParentRowsBackColor;
				base.ParentRowsBackColor = DataGridCommon.DataGridStyle.m_ParentRowsBackColor;
			}
		}
		public new System.Drawing.Color ParentRowsForeColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_ParentRowsForeColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_ParentRowsForeColor;
				base.ParentRowsForeColor = DataGridCommon.DataGridStyle.m_ParentRowsForeColor;
			}
		}
		public new System.Drawing.Color SelectionBackColor
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_SelectionBackColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_SelectionBackColor;
				base.SelectionBackColor = DataGridCommon.DataGridStyle.m_SelectionBackColor;
			}
		}
		public new System.Drawing.Color SelectionForeColor 
		{
			get
			{
				return DataGridCommon.DataGridStyle.m_SelectionForeColor;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_SelectionForeColor;
				base.SelectionForeColor = DataGridCommon.DataGridStyle.m_SelectionForeColor;
			}
		}
		public new int RowHeaderWidth
		{
			get
			{
				return  DataGridCommon.DataGridStyle.m_RowHeaderWidth;
			}
			set
			{
				value = DataGridCommon.DataGridStyle.m_RowHeaderWidth;
				base.RowHeaderWidth = DataGridCommon.DataGridStyle.m_RowHeaderWidth;
			}
		}

		/// <summary>
		/// Setting this updates the context menu at once through bindContextMenu.
		/// </summary>
		[Description("允许用右键删除记录"),Category("设置")]
		public bool AllowMenuDelete
		{
			get
			{
				return  _AllowMenuDelete;
			}
			set
			{
				_AllowMenuDelete = value;
				this.bindContextMenu();
			}
		}
		/// <summary>
		/// Setting this attaches or detaches the KeyDown handler at once.
		/// </summary>
		[Description("允许用delete键删除记录"),Category("设置")]
		public bool AllowKeyDelete
		{
			get
			{
				return  _AllowKeyDelete;
			}
			set
			{
				_AllowKeyDelete = value;
				BindKeyDelete();
			}
		}
		//绑定删除键
		private void BindKeyDelete()
		{
			if(_AllowKeyDelete)
			{
				// Removing first keeps repeated true assignments from attaching the handler twice.
				// Removing a handler that is not attached does nothing.
				this.KeyDown -= new KeyEventHandler(DeleteKey_KeyDown);
				this.KeyDown += new KeyEventHandler(DeleteKey_KeyDown);
			}
			else
			{
				this.KeyDown -= new KeyEventHandler(DeleteKey_KeyDown);
			}
		}

		/// <summary>
		/// 确认是否删除
		/// </summary>
		private void del_MenuItem_Click(object sender, System.EventArgs e)
		{
    		DeleteData();
		}
		//删除记录
		private void DeleteData()
		{
			if(this.DataSource!=null)
			{
				DataView dv;
				
				switch(DataSource.GetType().ToString())
				{
					case "System.Data.DataTable":
                        dv = ((DataTable)(DataSource)).DefaultView;
                        break;
					case "System.Data.DataSet":
						if(((DataSet)DataSource).Tables.Count==0)
						{
							return;
						}
                        dv = ((DataSet)this.DataSource).Tables[0].DefaultView;
                        break;
					case "System.Data.DataView":
                        if(((DataView)this.DataSource).Table==null)
                        {
                            return;
                        }
                        dv = (DataView)this.DataSource;
                        break;
					default:
                        return;
				}

				if (dv.Count > 0 && (System.Windows.Forms.MessageBox.Show("确实要删除这条记录吗？\u001F","提示",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question)==DialogResult.Yes))
				{
					// DataRow.Delete removes a newly added row outright; any other row stays in
					// the table marked Deleted until changes are accepted.
					dv[this.CurrentRowIndex].Row.Delete();
				}
			}
		}
		/// <summary>
		/// Mono's grid takes Delete as a dialog key, from itself or its cell text box, and deletes
		/// the selected rows without asking; with AllowKeyDelete the key raises KeyDown instead.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if(_AllowKeyDelete&&keyData==Keys.Delete)
			{
				// Routing through OnKeyDown lets DeleteKey_KeyDown, and any other KeyDown
				// subscribers, run. Returning true stops the base grid from handling the key
				// itself.
				this.OnKeyDown(new KeyEventArgs(keyData));
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
		//Delete键删除记录
		private void DeleteKey_KeyDown(object sender, KeyEventArgs e)
		{
			// Only the Delete key acts; every other key is ignored.
			switch (e.KeyCode)
			{
				case Keys.Delete:
					DeleteData();
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Runs for every mouse button, not only right clicks. It first resolves the bound
		/// DataView, then sets the context menu and the current row, then toggles the check box
		/// column.
		/// </summary>
		private void DataGrid_MouseDown(object sender,MouseEventArgs e)
		{
			DataView dv =null;
            int i;
			if(this.DataSource!=null)
			{
				switch(this.DataSource.GetType().ToString())
				{
					case "System.Data.DataTable":
						dv = ((DataTable)(this.DataSource)).DefaultView;
						break;
					case "System.Data.DataSet":
						if(((DataSet)this.DataSource).Tables.Count==0)
						{
							break;
						}
						dv = ((DataSet)this.DataSource).Tables[0].DefaultView;
						break;
					case "System.Data.DataView":
						if(((DataView)this.DataSource).Table==null)
						{
							break;
						}
						dv = (DataView)this.DataSource;
						break;
					default:
						break;
				}
			}
			else
			{
				// With no data source nothing changes, and the context menu stays as it was.
				return;
			}
			//右击菜单的代码开始
			if(this._AllowMenuDelete&&this.DataSource!=null&&dv!=null)
			{
				if(dv.Count>0)
				{
					// Clicks at or above the top of the first row's first cell, such as on the
					// column header, get no menu.
					if(e.Y>this.GetCellBounds(0,0).Y)
					{
						// Scans the rows for the one whose first-cell vertical band contains the
						// click and makes it current, so the menu's delete acts on the clicked
						// row.
						for(i=0;i<dv.Count;i++)
						{
							if(this.GetCellBounds(i,0).Location.Y<=e.Y&&(this.GetCellBounds(i,0).Location.Y+this.GetCellBounds(i,0).Height>=e.Y))
							{
								this.CurrentRowIndex=i;
								break;
							}
						}
						this.ContextMenu=this.ContextMenu1;
					}
					else
					{
						this.ContextMenu=null;
					}
				}
				else
				{
					this.ContextMenu=null;
				}
			}
			else
			{
				this.ContextMenu=null;
			}
			//右击菜单的代码结束
			//点击修改checkbox的代码段开始
			if(this.columnIndexForCheckBox>=0&&dv!=null&&dv.Count>0)
			{
				// The same row scan as above, except that the top edge is exclusive. Example: for
				// a row spanning Y 40 to 58, a click at 58 hits it, while a click at 40 does not
				// match it here, though the menu scan above does.
				if(e.Y>this.GetCellBounds(0,0).Y)
				{
					for(i=0;i<dv.Count;i++)
					{
						if(this.GetCellBounds(i,0).Location.Y<e.Y&&(this.GetCellBounds(i,0).Location.Y+this.GetCellBounds(i,0).Height>=e.Y))
						{
							// The click must also fall strictly inside the horizontal span of the
							// configured column's cell in that row.
							if((this.GetCellBounds(i,this.columnIndexForCheckBox).Location.X<e.X)&&(this.GetCellBounds(i,this.columnIndexForCheckBox).Location.X+this.GetCellBounds(i,this.columnIndexForCheckBox).Width>e.X))
							{
								// The grid column index is used as the table column ordinal. These
								// match for the generated style, which adds every column in order.
								// A DBNull value makes the bool cast throw.
								dv[i][this.columnIndexForCheckBox]=!((bool)dv[i][this.columnIndexForCheckBox]);
								this.Refresh();
								break;
							}
						}
					}
				}
			}
			//点击修改checkbox的代码段结束
		}
		/// <summary>
		/// Disposes the designer container before the base grid.
		/// </summary>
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

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ContextMenu1 = new System.Windows.Forms.ContextMenu();
			this.MenuItem1 = new DALROTIA.CommonControl.VSNetMenuItem();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// ContextMenu1
			// 
			this.ContextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.MenuItem1});
			// 
			// MenuItem1
			// 
			this.MenuItem1.Icon = null;
			this.MenuItem1.Index = 0;
			this.MenuItem1.OwnerDraw = true;
			this.MenuItem1.ShortcutText = "";
			this.MenuItem1.Text = " 删除";
			this.ReadOnly = true;
			this.AlternatingBackColor = DataGridCommon.DataGridStyle.m_AlternatingBackColor;
			this.BackColor = DataGridCommon.DataGridStyle.m_BackColor;
			this.BackgroundColor = DataGridCommon.DataGridStyle.m_BackgroundColor;
			this.BorderStyle = DataGridCommon.DataGridStyle.m_BorderStyle;
			this.CaptionBackColor = DataGridCommon.DataGridStyle.m_CaptionBackColor;
			this.CaptionFont = DataGridCommon.DataGridStyle.m_CaptionFont;
			this.CaptionForeColor = DataGridCommon.DataGridStyle.m_CaptionForeColor;
			this.FlatMode = DataGridCommon.DataGridStyle.m_FlatMode;
			this.Font = DataGridCommon.DataGridStyle.m_Font;
			this.ForeColor = DataGridCommon.DataGridStyle.m_ForeColor;
			this.GridLineColor = DataGridCommon.DataGridStyle.m_GridLineColor;
			this.GridLineStyle = DataGridCommon.DataGridStyle.m_GridLineStyle;
			this.HeaderBackColor = DataGridCommon.DataGridStyle.m_HeaderBackColor;
			this.HeaderFont = DataGridCommon.DataGridStyle.m_HeaderFont;
			this.HeaderForeColor = DataGridCommon.DataGridStyle.m_HeaderForeColor;
			this.LinkColor = DataGridCommon.DataGridStyle.m_LinkColor;
			this.ParentRowsBackColor = DataGridCommon.DataGridStyle.m_ParentRowsBackColor;
			this.ParentRowsForeColor = DataGridCommon.DataGridStyle.m_ParentRowsForeColor;
			this.RowHeaderWidth = DataGridCommon.DataGridStyle.m_RowHeaderWidth;
			this.SelectionBackColor = DataGridCommon.DataGridStyle.m_SelectionBackColor;
			this.SelectionForeColor = DataGridCommon.DataGridStyle.m_SelectionForeColor;

			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion
	}

	//样式对象
	internal class DataGridCommon
	{
		/// <summary>
		/// Serves only as the holder of the shared style instance.
		/// </summary>
		public DataGridCommon()
		{
		}
		/// <summary>
		/// One instance for the whole process, and its fields are public. A change to a field shows
		/// at once through every grid's getters, but reaches the base grid only when a setter or
		/// SetDefaultStyle runs again.
		/// </summary>
		internal static DataGridStyleData DataGridStyle = new DataGridStyleData();
	}
	//样式类

	public class DataGridStyleData
	{
		/// <summary>
		/// The defaults for every grid. They are read at construction and on each property access.
		/// </summary>
		public Color m_AlternatingBackColor = Color.White;
		public Color m_BackColor = Color.WhiteSmoke;
		public Color m_BackgroundColor = Color.White;
		/// <summary>
		/// No initializer, so it takes the enum default, BorderStyle.None.
		/// </summary>
		public BorderStyle m_BorderStyle;
		public Color m_CaptionBackColor = Color.LightSteelBlue;
		public Font m_CaptionFont = new Font("宋体",10.55F,FontStyle.Bold,GraphicsUnit.Point,((Byte)(0)));
		public Color m_CaptionForeColor = Color.MidnightBlue;
		public bool m_FlatMode = true;
		public Font m_Font = new Font("Tahoma",8F);
		public Color m_ForeColor = Color.FromArgb(24,24,115);
		public Color m_GridLineColor = Color.Gainsboro;
		public DataGridLineStyle m_GridLineStyle = DataGridLineStyle.Solid;
		public Color m_HeaderBackColor = Color.FromArgb(66, 113, 173);
		public Font m_HeaderFont = new Font("Tahoma",8F);
		public Color m_HeaderForeColor=Color.WhiteSmoke;
		public Color m_LinkColor = Color.Teal;
		public Color m_ParentRowsBackColor = Color.Gainsboro;
		public Color m_ParentRowsForeColor = Color.MidnightBlue;
		/// <summary>
		/// Row header width in pixels.
		/// </summary>
		public int m_RowHeaderWidth = 30;
		public Color m_SelectionBackColor = Color.MidnightBlue;
		public Color m_SelectionForeColor = Color.WhiteSmoke;
	}
}
