using System.ComponentModel;
using System.Windows.Forms;
using Xunit;

namespace DALROTIA.CommonControls.Tests
{
	public class TextBoxTests
	{
		[Fact]
		public void TextBoxCharKeepsOnlyLettersAndDigits()
		{
			TextBoxChar box = new TextBoxChar();
			Ui.Type(box, "aZ9-.( ");
			Assert.Equal("aZ9", box.Text);
		}

		[Fact]
		public void LTextBoxChecksTheTextWithTheSelectionReplacedAndPassesControlKeys()
		{
			TextBoxNumber box = new TextBoxNumber();
			box.Text = "12";
			box.SelectAll();
			Ui.Type(box, "7");
			Assert.Equal("7", box.Text);

			KeyPressEventArgs paste = new KeyPressEventArgs('\u0016');
			Ui.Call(box, "OnKeyPress", paste);
			Assert.False(paste.Handled);
		}

		[Fact]
		public void TextBoxChineseTakesOnlyLettersOutsideLatinUnlessCtrlIsHeld()
		{
			TextBoxChinese box = new TextBoxChinese();
			Ui.Type(box, "中a1Z.文");
			Assert.Equal("中文", box.Text);

			KeyPressEventArgs paste = new KeyPressEventArgs('\u0016');
			Ui.KeyDown(box, Keys.Control | Keys.V);
			Ui.Call(box, "OnKeyPress", paste);
			Assert.False(paste.Handled);
			Ui.Call(box, "OnKeyUp", new KeyEventArgs(Keys.Control | Keys.V));
			paste = new KeyPressEventArgs('\u0016');
			Ui.Call(box, "OnKeyPress", paste);
			Assert.True(paste.Handled);

			Ui.KeyDown(box, Keys.ControlKey | Keys.Control);
			Ui.Call(box, "OnKeyUp", new KeyEventArgs(Keys.ControlKey));
			box.Text = "";
			Ui.Type(box, "a");
			Assert.Equal("", box.Text);
		}

		[Fact]
		public void TextBoxNumberKeepsOnlyDigits()
		{
			TextBoxNumber box = new TextBoxNumber();
			Ui.Type(box, "a1-2.3");
			Assert.Equal("123", box.Text);
		}

		[Fact]
		public void TextBoxJSJDMTakesLettersDigitsAndParenthesesInUpperCase()
		{
			TextBoxJSJDM box = new TextBoxJSJDM();
			Ui.Type(box, "ab(1)-x");
			Assert.Equal("AB(1)X", box.Text);
		}

		[Fact]
		public void TextBoxIntegerTakesALeadingMinusAndNineDigits()
		{
			TextBoxInteger box = new TextBoxInteger();
			Ui.Type(box, "-1234567890");
			Assert.Equal("-123456789", box.Text);

			box.Text = "5";
			box.SelectionStart = 1;
			Ui.Type(box, "-");
			Assert.Equal("5", box.Text);

			foreach(Keys key in new[] { Keys.Delete, Keys.Down })
			{
				KeyEventArgs e = new KeyEventArgs(key);
				Ui.Call(box, "OnKeyDown", e);
				Assert.False(e.Handled);
			}
		}

		[Fact]
		public void TextBoxDoubleLimitsTheDigitsBeforeAndAfterThePoint()
		{
			TextBoxDouble box = new TextBoxDouble();
			box.ForwardDotLength = 5;
			box.BehindDotLength = 2;
			Ui.Type(box, "123456.789");
			Assert.Equal("12345.78", box.Text);
		}

		[Fact]
		public void LeavingTextBoxDoubleClearsALonePointAndKeepsTheFocusOnANonNumber()
		{
			TextBoxDouble box = new TextBoxDouble();
			TextBox next = new TextBox();
			using(Form form = Ui.Show(box, next))
			{
				box.Focus();
				Ui.Type(box, ".");
				form.SelectNextControl(box, true, true, true, true);
				Application.DoEvents();
				Assert.Equal("", box.Text);
				Assert.True(next.Focused);

				box.Focus();
				Ui.Type(box, "-");
				form.SelectNextControl(box, true, true, true, true);
				Application.DoEvents();
				Assert.True(box.Focused);
			}
		}

		[Theory]
		[InlineData("", false)]
		[InlineData("-", true)]
		[InlineData("-2147483647", false)]
		[InlineData("2147483648", true)]
		public void TextBoxNumericalCancelsValidationForNoNumberOrOneOverMaxVal(string text, bool cancel)
		{
			TextBoxInteger box = new TextBoxInteger();
			box.Text = text;
			CancelEventArgs e = new CancelEventArgs();
			Ui.Call(box, "OnValidating", e);
			Assert.Equal(cancel, e.Cancel);
		}
	}
}
