using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DALROTIA.CommonControls
{
	/// <summary>
	/// 按正则表达式限制输入的文本框。
	/// 子类重载GetRegexString给出自己的规则。
	/// </summary>
	public class LTextBox : System.Windows.Forms.TextBox
	{
		// 只允许大小写字母和数字
		private const string REGEX_STRING = "^[A-Za-z0-9]*$";

		protected virtual string GetRegexString()
		{
			return REGEX_STRING;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// A typed character is refused when the text it would make does not match the pattern.
			// Control characters (backspace, Ctrl+C, Ctrl+V, Ctrl+X) are not checked. The check comes
			// before the KeyPress event, so the subclasses' own handlers have the last word.
			if(!char.IsControl(e.KeyChar))
			{
				string newText = this.Text.Remove(this.SelectionStart, this.SelectionLength).Insert(this.SelectionStart, e.KeyChar.ToString());
				if(!Regex.IsMatch(newText, GetRegexString()))
				{
					e.Handled = true;
				}
			}
			base.OnKeyPress(e);
		}
	}
}
