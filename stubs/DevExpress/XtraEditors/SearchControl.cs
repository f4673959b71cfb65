// Stand-in for DevExpress.XtraEditors.SearchControl (DevExpress WinForms is not served): a button editor whose text is
// the find text of its client grid's view (Client or Properties.Client), which shows the rows it finds; its clear button empties it.
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class SearchControl : ButtonEdit
	{
		public SearchControl()
		{
			ButtonClick += (sender, e) =>
			{
				if (e.Button is ClearButton)
					Text = string.Empty;
			};
		}

		public new RepositoryItemSearchControl Properties
		{
			get { return (RepositoryItemSearchControl)base.Properties; }
		}

		protected override RepositoryItemTextEdit CreateProperties()
		{
			return new RepositoryItemSearchControl();
		}

		public object Client
		{
			get { return Properties.Client; }
			set { Properties.Client = value; }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (Client is DevExpress.XtraGrid.GridControl grid && grid.MainView is DevExpress.XtraGrid.Views.Base.ColumnView view)
			{
				grid.FindsInList = true;
				view.FindFilterText = Text;
			}
		}
	}
}
