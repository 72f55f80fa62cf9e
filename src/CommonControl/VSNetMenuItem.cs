using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DALROTIA.CommonControl
{
	/// <summary>
	/// VS.NET风格的自绘菜单项：左侧图标栏、文字、右侧快捷键文字。
	/// </summary>
	public class VSNetMenuItem : System.Windows.Forms.MenuItem
	{
		private const int ICON_COLUMN_WIDTH = 24;
		private Icon icon;
		private string shortcutText = "";

		public VSNetMenuItem()
		{
			// Mono measures an owner-drawn item only when the MeasureItem event has a handler.
			this.MeasureItem += new MeasureItemEventHandler(VSNetMenuItem_MeasureItem);
			this.DrawItem += new DrawItemEventHandler(VSNetMenuItem_DrawItem);
		}

		public Icon Icon
		{
			get
			{
				return icon;
			}
			set
			{
				icon = value;
			}
		}

		public string ShortcutText
		{
			get
			{
				return shortcutText;
			}
			set
			{
				shortcutText = value;
			}
		}

		private void VSNetMenuItem_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			Font font = SystemInformation.MenuFont;
			SizeF textSize = e.Graphics.MeasureString(this.Text, font);
			SizeF shortcutSize = e.Graphics.MeasureString(shortcutText, font);
			e.ItemWidth = ICON_COLUMN_WIDTH + 8 + (int)textSize.Width + 16 + (int)shortcutSize.Width;
			e.ItemHeight = Math.Max((int)textSize.Height + 6, 22);
		}

		private void VSNetMenuItem_DrawItem(object sender, DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle bounds = e.Bounds;
			Font font = SystemInformation.MenuFont;
			bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

			// 背景：左侧图标栏为控件色，其余为菜单色；选中时整行高亮并加边框
			if(selected && this.Enabled)
			{
				using(Brush highlight = new SolidBrush(Color.FromArgb(182, 189, 210)))
				{
					g.FillRectangle(highlight, bounds);
				}
				g.DrawRectangle(SystemPens.Highlight, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			}
			else
			{
				g.FillRectangle(SystemBrushes.Menu, bounds);
				g.FillRectangle(SystemBrushes.Control, bounds.X, bounds.Y, ICON_COLUMN_WIDTH, bounds.Height);
			}

			if(icon != null)
			{
				g.DrawIcon(icon, new Rectangle(bounds.X + (ICON_COLUMN_WIDTH - 16) / 2, bounds.Y + (bounds.Height - 16) / 2, 16, 16));
			}

			using(StringFormat format = new StringFormat())
			using(Brush textBrush = new SolidBrush(this.Enabled ? SystemColors.MenuText : SystemColors.GrayText))
			{
				format.LineAlignment = StringAlignment.Center;
				format.HotkeyPrefix = HotkeyPrefix.Show;
				Rectangle textBounds = new Rectangle(bounds.X + ICON_COLUMN_WIDTH + 8, bounds.Y, bounds.Width - ICON_COLUMN_WIDTH - 16, bounds.Height);
				g.DrawString(this.Text, font, textBrush, textBounds, format);
				format.Alignment = StringAlignment.Far;
				g.DrawString(shortcutText, font, textBrush, textBounds, format);
			}
		}
	}
}
