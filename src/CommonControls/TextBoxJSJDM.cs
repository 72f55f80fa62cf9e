/*
 * A text box for codes made of letters, digits and parentheses, as given by the GetRegexString
 * pattern, that converts its text to upper case after every change. The container constructor also
 * adds the box to that container and turns the IME off.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DALROTIA.CommonControls 
{
	/// <summary>
	/// 计算机代码，只允许输入数字、字母、小括号。
	/// </summary>
	public class TextBoxJSJDM : LTextBox
	{
	
		private const string REGEX_STRING = "^[A-Za-z0-9()]+$";
		
		private System.ComponentModel.IContainer components;
		
		//IME对象表示可在控件上运行的输入法编辑器(IME)。
		
		public TextBoxJSJDM()
		{
			InitializeComponent();
		}
		public TextBoxJSJDM(System.ComponentModel.IContainer Container):this()
		{

			Container.Add(this);
			base.ImeMode = System.Windows.Forms.ImeMode.Off;
		}

		#region 重载
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}
		
		protected override string GetRegexString()
		{
			return REGEX_STRING;
		}
		

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			
			int iStart = SelectionStart;
			// Assigning Text moves the caret, so the saved position is restored afterwards.
			this.Text = this.Text.ToUpper();
			SelectionStart = (iStart>0?iStart:0);
		}
		#endregion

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
