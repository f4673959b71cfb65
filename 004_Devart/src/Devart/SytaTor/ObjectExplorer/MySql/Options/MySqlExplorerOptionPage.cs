/*
 * Adds one MySQL-specific control to the database explorer's General option page. It creates a
 * check box for the table-size setting, places it in the page's layout panel and binds it to the
 * view model's ShowTableSize flag.
 */
using Devart.SytaTor.ObjectExplorer.Options;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.Utils.MVVM;
using System.Windows.Forms;
using System.Linq.Expressions;

namespace Devart.SytaTor.ObjectExplorer.MySql.Options
{
	[OptionPage(Id = "MySqlExplorerGeneral", Name = "General", Resource = typeof(GlossaryRes), Category = "DatabaseExplorer", Feature = "DatabaseExplorer")]
	[DatabaseExplorerOptionPageCategory]
	internal class MySqlExplorerOptionPage : DbExplorerOptionPageBase<MySqlExplorerOptionsViewModel>
	{
		protected override void AddSpecifics(DTableLayoutPanel panel, MVVMContextFluentAPI<MySqlExplorerOptionsViewModel> builder)
		{
			DCheckEdit cb = new DCheckEdit();
			cb.Name = "chkShowTableSize";
			cb.Text = ObjectExplorerRes.DbExplorerOptionPage_chkShowTableSize_Properties_Caption;

			// Column 0, row 2 of the panel, indented one step from the left.
			panel.Controls.Add(Paddings.IndentLeft(cb, 1), 0, 2);
			// Ties the box's Checked state to ShowTableSize, the value the view model loads and
			// saves.
			builder.SetBinding(cb, rb => rb.Checked, viewModel => viewModel.ShowTableSize);
		}
	}
}
