using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DALROTIA.CommonControls.Tests
{
	public class OtherControlTests
	{
		[Fact]
		public void DateTimePiterTakesADateFromTheCalendar()
		{
			DateTimePiter piter = new DateTimePiter(new Container());
			int raised = 0;
			piter.ValueChanged += delegate { raised++; };
			using(Form form = Ui.Show(piter))
			{
				Ui.Call(piter, "OnDropDown", EventArgs.Empty);
				MonthCalendar calendar = Assert.Single(form.Controls.OfType<MonthCalendar>());
				Assert.True(calendar.Visible);

				DateTime picked = new DateTime(2024, 2, 29);
				Ui.Call(calendar, "OnDateSelected", new DateRangeEventArgs(picked, picked));
				Assert.Equal(picked, piter.Value);
				Assert.Equal("2024/02/29", piter.Text);
				Assert.True(raised > 0);
				Assert.False(calendar.Visible);
			}
		}

		[Fact]
		public void DateTimePiterGivesEightDigitsTheirSlashes()
		{
			DateTimePiter piter = new DateTimePiter(new Container());
			using(Ui.Show(piter))
			{
				piter.Text = "2024013";
				piter.Text = "20240131";
				Assert.Equal("2024/01/31", piter.Text);
				Assert.Equal(new DateTime(2024, 1, 31), piter.Value);
			}
		}

		[Fact]
		public void LeavingDateTimePiterWithABadDateWarnsAndRestoresTheLastGoodDate()
		{
			DateTimePiter piter = new DateTimePiter(new Container());
			using(Ui.Show(piter))
			{
				piter.Value = new DateTime(2024, 1, 31);
				piter.Text = "2024/13/99";
				string warning = null;
				Ui.WhenModal(delegate(Form box)
				{
					warning = box.Text;
					box.DialogResult = DialogResult.OK;
				});
				Ui.Call(piter, "OnLeave", EventArgs.Empty);
				Assert.Equal("警告", warning);
				Assert.Equal("2024/01/31", piter.Text);
			}
		}

		private static MultiSelectComboBox BoundMultiSelect(DataView view)
		{
			MultiSelectComboBox multi = new MultiSelectComboBox(new Container());
			multi.NewDataSource = view;
			multi.NewDisplayMember = "name";
			multi.NewValueMember = "code";
			return multi;
		}

		[Fact]
		public void MultiSelectComboBoxOpensAndClosesWithItsArrowAndStaysOpenWhileTheListHasTheFocus()
		{
			// Made as the forms designer makes it, with the members set before the source.
			MultiSelectComboBox multi = new MultiSelectComboBox();
			multi.NewDisplayMember = "name";
			multi.NewValueMember = "code";
			multi.NewDataSource = new DataView(Ui.FruitTable());
			TextBox other = new TextBox();
			int raised = 0;
			multi.ValueChanged += delegate { raised++; };
			using(Form form = Ui.Show(multi, other))
			{
				Label arrow = Assert.Single(multi.Controls.OfType<Label>());
				Ui.Call(arrow, "OnClick", EventArgs.Empty);
				ListView list = Assert.Single(form.Controls.OfType<ListView>());
				Assert.True(list.Visible);
				list.Focus();
				Application.DoEvents();
				Assert.True(list.Visible);

				list.Items[0].Checked = true;
				list.Items[2].Checked = true;
				Ui.Call(arrow, "OnClick", EventArgs.Empty);
				Assert.False(list.Visible);
				Assert.True(raised > 0);
				Assert.Equal("已选择2个项目", multi.Text);
				Assert.Equal(new[] { "01", "03" }, multi.Value.Cast<string>());
				Assert.Equal(new[] { "Apple", "Cherry" }, multi.McValue.Cast<string>());

				Ui.Call(arrow, "OnClick", EventArgs.Empty);
				list.Focus();
				other.Focus();
				Application.DoEvents();
				Assert.False(list.Visible);

				multi.NewValueMember = "nosuch";
				Ui.Call(arrow, "OnClick", EventArgs.Empty);
				Assert.False(list.Visible);
			}
		}

		[Fact]
		public void MultiSelectComboBoxValueChecksTheRowsAndSumsUpTheChoice()
		{
			MultiSelectComboBox multi = BoundMultiSelect(new DataView(Ui.FruitTable()));
			using(Ui.Show(multi))
			{
				multi.Value = new ArrayList(new[] { "01", "02", "03", "10" });
				Assert.Equal("已全部选择", multi.Text);
				multi.Value = new ArrayList(new[] { "10" });
				Assert.Equal("已选择1个项目", multi.Text);
				Assert.Equal(new[] { "10" }, multi.Value.Cast<string>());
				multi.Value = null;
				Assert.Equal("", multi.Text);
				Assert.Empty(multi.Value);
			}
		}

		[Fact]
		public void MultiSelectComboBoxMenuSelectsClearsAndSortsKeepingTheChecks()
		{
			DataView view = new DataView(Ui.FruitTable());
			MultiSelectComboBox multi = BoundMultiSelect(view);
			using(Ui.Show(multi))
			{
				ContextMenu menu = (ContextMenu)Ui.Field(multi, "myMenu");
				menu.MenuItems[0].PerformClick();
				Assert.Equal("已全部选择", multi.Text);
				Assert.Equal(4, multi.Value.Count);
				menu.MenuItems[1].PerformClick();
				Assert.Equal("", multi.Text);
				Assert.Empty(multi.Value);

				multi.Value = new ArrayList(new[] { "02" });
				menu.MenuItems[4].PerformClick();
				Assert.Equal("Durian, a fruit with a long name", view[0]["name"]);
				Assert.Equal(new[] { "02" }, multi.Value.Cast<string>());

				menu.MenuItems[6].PerformClick();
				menu.MenuItems[3].PerformClick();
				Assert.Equal("01", view[0]["code"]);
				Assert.Equal(new[] { "Banana" }, multi.McValue.Cast<string>());
			}
		}

		[Fact]
		public void NewProgressBarStopsOnLoadAndStartsOverAtMaximum()
		{
			NewProgressBar bar = new NewProgressBar();
			using(Ui.Show(bar))
			{
				Assert.False(bar.tmrBarJD.Enabled);
				bar.barJD.Value = bar.barJD.Maximum;
				bar.tmrBarJD.Start();
				DateTime end = DateTime.Now.AddSeconds(3);
				while(bar.barJD.Value == bar.barJD.Maximum && DateTime.Now < end)
				{
					Ui.Pump(50);
				}
				bar.tmrBarJD.Stop();
				Assert.InRange(bar.barJD.Value, 1, 2);
			}
		}
	}
}
