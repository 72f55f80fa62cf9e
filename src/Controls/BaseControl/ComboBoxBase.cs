using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALROTIA.Controls.BaseControl
{
	/// <summary>
	/// 组合框的基类。
	/// 禁用时由只读文本框txt代替显示文字；自绘模式时绘制各项。
	/// </summary>
	public class ComboBoxBase : System.Windows.Forms.ComboBox
	{
		/// <summary>
		/// Read-only box that stands in front of the combo, on its parent, while it is disabled.
		/// </summary>
		protected TextBox txt = new TextBox();

		public ComboBoxBase()
		{
			txt.ReadOnly = true;
			txt.Visible = false;
			this.EnabledChanged += new EventHandler(ComboBoxBase_EnabledChanged);
			this.ParentChanged += new EventHandler(ComboBoxBase_EnabledChanged);
			this.DrawItem += new DrawItemEventHandler(ComboBoxBase_DrawItem);
		}

		private void ComboBoxBase_EnabledChanged(object sender, EventArgs e)
		{
			if(!this.Enabled && this.Parent != null)
			{
				txt.Bounds = this.Bounds;
				txt.Text = this.Text;
				this.Parent.Controls.Add(txt);
				txt.Visible = true;
				txt.BringToFront();
			}
			else
			{
				txt.Visible = false;
			}
		}

		// 自绘模式下绘制每一项
		private void ComboBoxBase_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if(e.Index >= 0 && e.Index < Items.Count)
			{
				using(Brush brush = new SolidBrush(e.ForeColor))
				{
					e.Graphics.DrawString(GetItemText(Items[e.Index]), e.Font, brush, e.Bounds);
				}
			}
			e.DrawFocusRectangle();
		}
	}
}
