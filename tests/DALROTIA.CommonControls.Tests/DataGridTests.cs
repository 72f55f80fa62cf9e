using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DALROTIA.CommonControl;
using Xunit;

namespace DALROTIA.CommonControls.Tests
{
	public class DataGridTests
	{
		private static object Source(string kind, DataTable table)
		{
			if(kind == "DataSet")
			{
				DataSet set = new DataSet();
				set.Tables.Add(table);
				return set;
			}
			return kind == "DataView" ? (object)new DataView(table) : table;
		}

		[Theory]
		[InlineData("DataTable")]
		[InlineData("DataSet")]
		[InlineData("DataView")]
		public void BindingGeneratesOneTableStyleWithACheckBoxForTheBoolColumn(string kind)
		{
			DataGrid grid = new DataGrid(new Container());
			using(Form form = new Form())
			{
				form.Controls.Add(grid);
				grid.DataSource = Source(kind, Ui.FruitTable());
				form.Show();
				DataGridTableStyle style = Assert.Single(grid.TableStyles.Cast<DataGridTableStyle>());
				Assert.Equal("Fruit", style.MappingName);
				Assert.Equal(3, style.GridColumnStyles.Count);
				Assert.IsType<DataGridTextBoxColumn>(style.GridColumnStyles[1]);
				Assert.IsType<DataGridBoolColumn>(style.GridColumnStyles[2]);
			}
		}

		private static void Press(DataGrid grid, MouseButtons button, int row, int column)
		{
			Rectangle cell = grid.GetCellBounds(row, column);
			Ui.Call(grid, "OnMouseDown", new MouseEventArgs(button, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0));
		}

		[Fact]
		public void AClickInTheCheckBoxColumnFlipsThatRowOnly()
		{
			DataTable table = Ui.FruitTable();
			DataGrid grid = new DataGrid(new Container());
			grid.Size = new Size(400, 200);
			using(Ui.Show(grid))
			{
				grid.DataSource = table;
				grid.SetClickChangeCheckBoxEvent(2);
				Press(grid, MouseButtons.Left, 1, 2);
				Assert.Equal(true, table.Rows[1]["checked"]);
				Press(grid, MouseButtons.Left, 2, 1);
				Assert.Equal(false, table.Rows[2]["checked"]);
				Assert.Equal(true, table.Rows[0]["checked"]);

				table.Rows.Clear();
				Ui.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 60, 0));
			}
		}

		[Fact]
		public void TheMenuDeletesTheRightClickedRowAfterYes()
		{
			DataTable table = Ui.FruitTable();
			DataGrid grid = new DataGrid(new Container());
			grid.Size = new Size(400, 200);
			using(Ui.Show(grid))
			{
				grid.DataSource = table;
				grid.AllowMenuDelete = true;
				Press(grid, MouseButtons.Right, 2, 1);
				Assert.Equal(2, grid.CurrentRowIndex);
				VSNetMenuItem item = Assert.IsType<VSNetMenuItem>(Assert.Single(grid.ContextMenu.MenuItems.Cast<MenuItem>()));
				Assert.Equal(" 删除", item.Text);

				Ui.Answer(DialogResult.No);
				item.PerformClick();
				Assert.Equal(4, table.Select().Length);

				Ui.Answer(DialogResult.Yes);
				item.PerformClick();
				Assert.Empty(table.Select("code = '03'"));
				Assert.Equal(3, table.Select().Length);
			}
		}

		[Fact]
		public void TheDeleteKeyDeletesTheCurrentRowAfterYes()
		{
			DataTable table = Ui.FruitTable();
			DataGrid grid = new DataGrid(new Container());
			using(Ui.Show(grid))
			{
				grid.DataSource = table;
				grid.AllowKeyDelete = true;
				grid.CurrentRowIndex = 1;
				Ui.Answer(DialogResult.Yes);
				Assert.True((bool)Ui.Call(grid, "ProcessDialogKey", Keys.Delete));
				Assert.Empty(table.Select("code = '02'"));
				Assert.Equal(3, table.Select().Length);
			}
		}
	}
}
