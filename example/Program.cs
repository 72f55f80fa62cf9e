using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DALROTIA.CommonControls;
using DALROTIA.CommonControls.NewControl;

namespace Example
{
	/// <summary>
	/// One form that shows every control of the library, bound to a small table built in code.
	/// </summary>
	public class ExampleForm : Form
	{
		private IContainer components = new Container();
		private DataTable table = new DataTable("Fruit");
		private int nextTop = 8;
		private ComboBoxNotInput comboBoxNotInput = new ComboBoxNotInput();
		private CheckBox checkBoxEnabled = new CheckBox();
		private NewProgressBar newProgressBar = new NewProgressBar();

		public ExampleForm()
		{
			Text = "CommonControls Example";
			ClientSize = new Size(700, 560);
			table.Columns.Add("code", typeof(string));
			table.Columns.Add("name", typeof(string));
			table.Columns.Add("checked", typeof(bool));
			table.Rows.Add("01", "Apple", true);
			table.Rows.Add("02", "Banana", false);
			table.Rows.Add("03", "Cherry", false);
			table.Rows.Add("10", "Durian, a fruit with a long name", true);

			AddRow("TextBoxChar", new TextBoxChar());
			AddRow("TextBoxChinese", new TextBoxChinese());
			AddRow("TextBoxNumber", new TextBoxNumber(components));
			AddRow("TextBoxJSJDM", new TextBoxJSJDM(components));
			AddRow("TextBoxInteger", new TextBoxInteger());
			TextBoxDouble textBoxDouble = new TextBoxDouble();
			textBoxDouble.ForwardDotLength = 5;
			textBoxDouble.BehindDotLength = 2;
			AddRow("TextBoxDouble", textBoxDouble);

			AddRow("ComboBoxNotInput", comboBoxNotInput);
			comboBoxNotInput.DataSource = table;
			comboBoxNotInput.DisplayMember = "name";
			comboBoxNotInput.ValueMember = "code";
			checkBoxEnabled.Text = "Enabled";
			checkBoxEnabled.Checked = true;
			checkBoxEnabled.Location = new Point(290, comboBoxNotInput.Top);
			checkBoxEnabled.CheckedChanged += new EventHandler(checkBoxEnabled_CheckedChanged);
			Controls.Add(checkBoxEnabled);

			ComboBoxInput comboBoxInput = new ComboBoxInput();
			AddRow("ComboBoxInput", comboBoxInput);
			comboBoxInput.DataSource = table;
			comboBoxInput.DisplayMember = "name";
			comboBoxInput.ValueMember = "code";

			NewCombBoxInput newCombBoxInput = new NewCombBoxInput();
			AddRow("NewCombBoxInput (F9)", newCombBoxInput);
			newCombBoxInput.DataSource = new DataView(table);
			newCombBoxInput.DisplayMember = "name";
			newCombBoxInput.ValueMember = "code";

			ComboBind comboBind = new ComboBind();
			AddRow("ComboBind", comboBind);
			comboBind.Bind(new DataView(table), "name", "code");

			AddRow("DateTimePiter", new DateTimePiter(components));

			MultiSelectComboBox multiSelectComboBox = new MultiSelectComboBox(components);
			AddRow("MultiSelectComboBox", multiSelectComboBox);
			multiSelectComboBox.NewDataSource = new DataView(table);
			multiSelectComboBox.NewDisplayMember = "name";
			multiSelectComboBox.NewValueMember = "code";

			AddRow("NewProgressBar", newProgressBar);

			DALROTIA.CommonControls.Panel panel = new DALROTIA.CommonControls.Panel();
			panel.Size = new Size(180, 30);
			AddRow("Panel", panel);

			DALROTIA.CommonControls.DataGrid dataGrid = new DALROTIA.CommonControls.DataGrid(components);
			dataGrid.Location = new Point(420, 8);
			dataGrid.Size = new Size(270, 300);
			Controls.Add(dataGrid);
			dataGrid.DataSource = table;
			dataGrid.AllowMenuDelete = true;
			dataGrid.AllowKeyDelete = true;
			dataGrid.SetClickChangeCheckBoxEvent(2);

			this.Shown += new EventHandler(ExampleForm_Shown);
		}

		// 标签在左，控件在右，逐行向下排列
		private void AddRow(string caption, Control control)
		{
			Label label = new Label();
			label.Text = caption;
			label.Location = new Point(8, nextTop + 3);
			label.Size = new Size(130, 20);
			control.Location = new Point(140, nextTop);
			if(control.Width < 140)
			{
				control.Width = 140;
			}
			Controls.Add(label);
			Controls.Add(control);
			nextTop += control.Height + 8;
		}

		private void checkBoxEnabled_CheckedChanged(object sender, EventArgs e)
		{
			comboBoxNotInput.Enabled = checkBoxEnabled.Checked;
		}

		// The progress bar stops its timer on Load; the caller runs it.
		private void ExampleForm_Shown(object sender, EventArgs e)
		{
			newProgressBar.tmrBarJD.Start();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[STAThread]
		public static void Main()
		{
			Application.Run(new ExampleForm());
		}
	}
}
