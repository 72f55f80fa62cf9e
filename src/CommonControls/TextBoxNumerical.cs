using System;
using System.ComponentModel;
using System.Globalization;

namespace DALROTIA.CommonControls
{
	/// <summary>
	/// 数值文本框的基类：离开时校验文本是否为范围内的数字。
	/// </summary>
	public class TextBoxNumerical : LTextBox
	{
		/// <summary>
		/// The largest absolute value that passes validation; set by the subclasses.
		/// </summary>
		protected decimal maxVal;

		protected override void OnValidating(CancelEventArgs e)
		{
			// An empty text passes. A text that is no number, or whose absolute value is over
			// maxVal, cancels the validation, so the focus stays in the box.
			if(this.Text != "")
			{
				decimal val;
				if(!decimal.TryParse(this.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out val) || Math.Abs(val) > maxVal)
				{
					e.Cancel = true;
				}
			}
			base.OnValidating(e);
		}
	}
}
