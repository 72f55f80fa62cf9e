/*
 * A signed decimal text box whose digit counts before and after the point are capped by
 * ForwardDotLength and BehindDotLength, which GetRegexString fills into the pattern. On
 * validation, a lone "." or "-." is emptied and the base validation is skipped.
 */
using System;
using System.Windows.Forms;

namespace DALROTIA.CommonControls
{
	/// <summary>
	/// 双精度浮点类型文本框。
	/// 数字可以跟小数点，但只可以有一个小数点。
	/// 数字可正可负，只可以输入正负号,
	/// 前导数字可以有零或无，后接小数点--小数点部分也是可有可无的。
	/// data type: NUMERIC实际是包含DECIMAL的。
	/// </summary>
	public class TextBoxDouble : DALROTIA.CommonControls.TextBoxNumerical
	{
		// 表达式最后追加$符起到精确匹配校验的作用，即使有双行，也无法通过匹配。
		private const string REGEX_STRING = @"^-?([1-9]{0,F}|[1-9]{0,F}\.|[1-9]{0,F}\.[0-9]{0,B}|[1-9]\d{0,F}|[1-9]\d{0,F}\.|[1-9]\d{0,F}\.[0-9]{0,B}|0|0\.|0\.[0-9]{0,B})$";
		private bool isControl;
		
		private int _forwardDotLength=1000;
		private int _behindDotLength=1000;

		public TextBoxDouble()
		{
			maxVal = decimal.MaxValue;
		}
		
		public int ForwardDotLength
		{
			get
			{
				return _forwardDotLength;
			}
			set
			{
				_forwardDotLength = value;
			}
		}
		
		public int BehindDotLength
		{
			get
			{
				return _behindDotLength;
			}
			set
			{
				_behindDotLength = value;
			}
		}
		
		protected override string GetRegexString()
		{
			// F gets one less than ForwardDotLength because the leading nonzero digit sits outside
			// \d{0,F}; for example, 5 and 2 give [1-9]\d{0,4}\.[0-9]{0,2}, which matches 12345.67.
			return REGEX_STRING.Replace("F",(_forwardDotLength-1).ToString()).Replace("B",_behindDotLength.ToString());
		}
		
		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			if(this.Text=="." || this.Text=="-.")
			{
				this.Text = "";
				return;
			}
			base.OnValidating (e);
		}
		
	}
}
