/*
 * An integer text box that filters keys as they are typed and checks the text when focus leaves.
 * KeyDown sets isControl while Ctrl is held, and the next KeyPress lets its character through and
 * clears the flag. Otherwise KeyPress accepts only digits, backspace, and a minus typed into an
 * empty box. GetRegexString supplies an optional minus followed by up to nine digits.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace DALROTIA.CommonControls
{
	/// <summary>
	/// 整型文本框
	/// </summary>
	public class TextBoxInteger : DALROTIA.CommonControls.TextBoxNumerical
	{
		/// <summary>
		/// At most nine digits keeps every value within Int32, since 999999999 is below
		/// Int32.MaxValue.
		/// </summary>
		private const string REGEX_STRING = @"^-?[0-9]{0,9}$";
		private bool isControl;
		private System.ComponentModel.IContainer components;

		public TextBoxInteger()
		{
			InitializeComponent();
			maxVal = Int32.MaxValue;

			this.KeyDown +=new KeyEventHandler(TextBoxInteger_KeyDown);
			this.KeyPress +=new KeyPressEventHandler(TextBoxInteger_KeyPress);
		}

		protected override string GetRegexString()
		{
			return REGEX_STRING;
		}
		#region keydown
		private void TextBoxInteger_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(!isControl)
			{
				if( e.KeyChar == 8 )
				{// back space
					return;
				}//BackSpace   

				if(!(e.KeyChar>='0'
					&&e.KeyChar<='9'))
				{
					if(this.Text.Length==0)
					{
						if(e.KeyChar=='-')
						{
							return;
						}
					}
					e.Handled = true;
				}
			}
			else
			{
				isControl	=	false;
			}
		}

		private void TextBoxInteger_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(!e.Control)
			{
				if( e.KeyCode == Keys.Back )
				{
					return;
				}//BackSpace

				
				// Handled on KeyDown does not stop KeyPress, so this check does not affect
				// character input. Space, the paging keys, Home, End, the arrows and Delete pass.
				if((e.KeyValue<30||e.KeyCode>Keys.Down||e.Control)&&e.KeyCode!=Keys.Delete)
					e.Handled = true;
			}
			else
			{
				isControl = true;
			}
		}
		#endregion

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			if(this.Text=="")
				return;
			try
			{
				// Text such as "-" or a number beyond Int32 throws here, and focus is pulled back
				// so the entry must be corrected.
				Convert.ToInt32(this.Text);
			}
			catch
			{
				this.Focus();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

	}
}
