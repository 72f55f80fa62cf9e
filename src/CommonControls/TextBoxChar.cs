using System.Windows.Forms;

namespace DALROTIA.CommonControls 
{
	/// <summary>
	/// 自定义的文本框只能输入字符
	/// 可输入小写大写或数字字符
	/// </summary>
	public class TextBoxChar : LTextBox
	{
		/// <summary>
		/// Adds nothing to LTextBox; any input rule comes from the base class.
		/// </summary>
		public TextBoxChar()
		{

		}
     
	}
}
