using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DALROTIA.CommonControls.NewControl;
using Xunit;

namespace DALROTIA.CommonControls.Tests
{
	public class ComboBoxTests
	{
		private static ComboBoxNotInput BoundNotInput(object source)
		{
			ComboBoxNotInput combo = new ComboBoxNotInput();
			combo.DataSource = source;
			combo.DisplayMember = "name";
			combo.ValueMember = "code";
			return combo;
		}

		[Fact]
		public void ComboBoxNotInputChoosingARowFillsTheSelectionAndRaisesTheEvent()
		{
			ComboBoxNotInput combo = BoundNotInput(Ui.FruitTable());
			int raised = 0;
			combo.SelectedValueChanged += delegate { raised++; };
			using(Ui.Show(combo))
			{
				combo.SelectedIndex = 1;
				Assert.Equal("02", combo.SelectedValue);
				Assert.Equal("Banana", combo.SelectedText);
				Assert.Equal("Banana", combo.Text);
				Assert.Equal(1, raised);
				Assert.True(combo.DropDownWidth > combo.Width);
			}
		}

		[Theory]
		[InlineData(typeof(ComboBoxNotInput))]
		[InlineData(typeof(ComboBoxInput))]
		public void SettingSelectedValueShowsOnlyARowWithinTheViewFilter(Type comboType)
		{
			DataView view = new DataView(Ui.FruitTable(), "code <> '03'", "", DataViewRowState.CurrentRows);
			ComboBox combo = (ComboBox)Activator.CreateInstance(comboType);
			dynamic bound = combo;
			bound.DataSource = view;
			bound.DisplayMember = "name";
			bound.ValueMember = "code";
			using(Ui.Show(combo))
			{
				bound.SelectedValue = "03";
				Assert.Equal("Apple", combo.Text);
				bound.SelectedValue = "02";
				Assert.Equal("Banana", combo.Text);
				Assert.Equal("Banana", (string)bound.SelectedText);
			}
		}

		[Fact]
		public void ComboBoxNotInputRebuildsItsListWhenTheViewChanges()
		{
			DataView view = new DataView(Ui.FruitTable());
			ComboBoxNotInput combo = BoundNotInput(view);
			using(Ui.Show(combo))
			{
				view.RowFilter = "name like 'C%'";
				Assert.Single(combo.Items);
				Assert.Equal("03", combo.SelectedValue);
				view.RowFilter = "code = 'none'";
				Assert.Empty(combo.Items);
				Assert.Null(combo.SelectedValue);
			}

			DataTable withDeleted = Ui.FruitTable();
			withDeleted.AcceptChanges();
			withDeleted.Rows[3].Delete();
			Assert.Equal(3, BoundNotInput(withDeleted).Items.Count);
		}

		[Fact]
		public void DisabledComboBoxNotInputShowsItsTextInTheStandInBox()
		{
			ComboBoxNotInput combo = BoundNotInput(Ui.FruitTable());
			using(Form form = Ui.Show(combo))
			{
				combo.SelectedIndex = 1;
				combo.Enabled = false;
				TextBox standIn = (TextBox)Ui.Field(combo, "txt");
				Assert.Same(form, standIn.Parent);
				Assert.True(standIn.Visible);
				Assert.True(standIn.ReadOnly);
				Assert.Equal(combo.Location, standIn.Location);
				Assert.Equal("Banana", standIn.Text);

				combo.SetTextBoxText("x");
				Assert.Equal("x", standIn.Text);

				combo.Enabled = true;
				Assert.False(standIn.Visible);
			}
		}

		[Fact]
		public void ComboBoxInputSelectsByRowAndWidensItsDropDownToTheWidestItem()
		{
			DataTable table = Ui.FruitTable();
			ComboBoxInput combo = new ComboBoxInput();
			combo.DataSource = table;
			combo.DisplayMember = "name";
			combo.ValueMember = "code";
			using(Ui.Show(combo))
			{
				combo.SelectedIndex = 2;
				Assert.Equal("03", combo.SelectedValue);
				Assert.Equal("Cherry", combo.Text);

				Ui.Call(combo, "OnDropDown", EventArgs.Empty);
				float widest = combo.CreateGraphics().MeasureString("Durian, a fruit with a long name", combo.Font).Width;
				Assert.True(combo.DropDownWidth >= (int)widest);

				combo.DataSource = null;
				table.DefaultView.RowFilter = "code = '01'";
				Assert.Empty(combo.Items);
			}
		}

		[Fact]
		public void NewCombBoxInputPicksFromTheSearchPopupAndMovesOnWithEnter()
		{
			NewCombBoxInput combo = new NewCombBoxInput();
			combo.DataSource = new DataView(Ui.FruitTable());
			combo.DisplayMember = "name";
			combo.ValueMember = "code";
			TextBox next = new TextBox();
			using(Form form = Ui.Show(combo, next))
			{
				form.Location = new System.Drawing.Point(200, 150);
				Application.DoEvents();
				System.Drawing.Point shownAt = System.Drawing.Point.Empty;
				Ui.WhenModal(delegate(Form popup)
				{
					shownAt = popup.Location;
					TextBox search = ((Combind_Form)popup).textBox1;
					search.Text = "Ban";
					Ui.KeyDown(search, Keys.Return);
				});
				combo.Focus();
				Ui.KeyDown(combo, Keys.F9);
				Assert.Equal(combo.PointToScreen(new System.Drawing.Point(0, combo.Height)), shownAt);
				Assert.Equal("02", combo.SelectedValue);
				Assert.Equal("Banana", combo.Text);

				Ui.KeyDown(combo, Keys.Return);
				Assert.Same(next, form.ActiveControl);
			}
		}

		[Fact]
		public void CombindFormFiltersByNameElseByCodePrefixAndPicksWithDownAndEnter()
		{
			DataView view = new DataView(Ui.FruitTable());
			using(Combind_Form popup = new Combind_Form(view))
			{
				popup.DisplayMember = "name";
				popup.ValueMember = "code";
				popup.Show();
				Application.DoEvents();
				popup.textBox1.Text = "an";
				Assert.Equal(2, view.Count);

				popup.textBox1.Text = "1";
				Assert.Equal("10", Assert.Single(view.Cast<DataRowView>())["code"]);

				ListBox list = (ListBox)Ui.Field(popup, "listBox1");
				Ui.Call(list, "OnDoubleClick", EventArgs.Empty);
				Assert.Equal("", popup.SelectedValue);
				Assert.True(popup.Visible);

				Ui.KeyDown(popup.textBox1, Keys.Down);
				Ui.KeyDown(list, Keys.Return);
				Assert.Equal("10", popup.SelectedValue);
			}
		}

		[Fact]
		public void ComboBindKeepsTheCodeAndTheListInStep()
		{
			ComboBind bind = new ComboBind();
			bind.Bind(new DataView(Ui.FruitTable()), "name", "code");
			int valueChanged = 0;
			int textChanged = 0;
			bind.SelectedValueChanged += delegate { valueChanged++; };
			bind.TextValueChanged += delegate { textChanged++; };
			using(Ui.Show(bind))
			{
				TextBox code = (TextBox)bind.Controls.Find("txtValue", true)[0];
				ComboBoxNotInput list = (ComboBoxNotInput)bind.Controls.Find("comboBox", true)[0];
				code.Text = "03";
				Assert.Equal("Cherry", bind.SelectedText);
				Assert.Equal("03", bind.SelectedValue);
				Assert.True(textChanged > 0);

				list.SelectedIndex = 1;
				Assert.Equal("02", code.Text);
				Assert.Equal("02", bind.SelectedValue);
				Assert.True(valueChanged > 0);
			}
		}

		[Fact]
		public void ComboBindClearsTheListForAnUnknownCodeAndOpensItOnEnterWithNoCode()
		{
			ComboBind bind = new ComboBind();
			bind.Bind(new DataView(Ui.FruitTable()), "name", "code");
			Keys passedOn = Keys.None;
			bind.KeyDown += delegate(object sender, KeyEventArgs e) { passedOn = e.KeyCode; };
			using(Ui.Show(bind))
			{
				TextBox code = (TextBox)bind.Controls.Find("txtValue", true)[0];
				ComboBoxNotInput list = (ComboBoxNotInput)bind.Controls.Find("comboBox", true)[0];
				code.Text = "01";
				code.Text = "99";
				Assert.Equal(-1, list.SelectedIndex);
				Assert.Equal("", bind.SelectedText);

				Ui.KeyDown(code, Keys.Return);
				Assert.Equal(Keys.Return, passedOn);

				passedOn = Keys.None;
				code.Text = "";
				Ui.KeyDown(code, Keys.Return);
				Assert.True(list.DroppedDown);
				Assert.Equal(Keys.None, passedOn);
				list.DroppedDown = false;
			}
		}
	}
}
