using System;
using System.Windows.Forms;

namespace DALROTIA.CommonControls
{
	/// <summary>
	/// 控制中文输入，不接受Ctrl+v等键
	/// </summary>
	public class TextBoxChinese : LTextBox
	{
		public TextBoxChinese()
		{
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxChinese_KeyDown);
			this.KeyPress += new KeyPressEventHandler(TextBoxChinese_KeyPress);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextBoxChinese_KeyUp);
		}

		#region keydown
		private void TextBoxChinese_KeyPress(object sender, KeyPressEventArgs e)
		{
			// While Ctrl is held, key presses pass through untouched.
			if(!_isControl)
			{
				// Everything is blocked by default and only backspace or a letter outside A–Z and
				// a–z is let through, so Latin letters, digits and punctuation are rejected.
				e.Handled = true;
				
				if(e.KeyChar == 8)
				{
					e.Handled = false;
					return;
				}//BackSpace

				if(Char.IsLetter(e.KeyChar)&&!Char.IsNumber(e.KeyChar))
				{
					if((e.KeyChar>'z'||e.KeyChar<'a'))
					{
						if(e.KeyChar>'Z'||e.KeyChar<'A')
							e.Handled = false;
					}
				}
			}
		}
		bool _isControl;
		/// <summary>
		/// _isControl tracks Ctrl between KeyDown and KeyUp; it clears when a KeyUp arrives with
		/// Ctrl still reported, or when Ctrl itself is released.
		/// </summary>
		private void TextBoxChinese_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.Control)
			{
				_isControl = true;
			}
		}

		private void TextBoxChinese_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.Control||e.KeyCode==Keys.ControlKey)
			{
				_isControl = false;
			}
		}
		#endregion
	}
}
