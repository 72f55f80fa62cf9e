/*
 * A text box whose GetRegexString pattern accepts one or more ASCII digits; the container
 * constructor also registers it and turns the IME off.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DALROTIA.CommonControls 
{
	/// <summary>
	/// 只能输入自然数
	/// </summary>
	public class TextBoxNumber : LTextBox
	{
		
		private const string REGEX_STRING = "^[0-9]+$";
		
		public TextBoxNumber()
		{
		}
		public TextBoxNumber(System.ComponentModel.IContainer Container):this()
		{
			Container.Add(this);
			this.ImeMode = System.Windows.Forms.ImeMode.Off;
		}
		
		protected override string GetRegexString()
		{
			return REGEX_STRING;
		}	
	}
}
