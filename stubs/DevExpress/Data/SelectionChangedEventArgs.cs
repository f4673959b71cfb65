// Stand-in for DevExpress.Data.SelectionChangedEventArgs and CollectionChangeAction use (DevExpress WinForms is not
// served): which row's selection changed.
using System;
using System.ComponentModel;

namespace DevExpress.Data
{
	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

	public class SelectionChangedEventArgs : EventArgs
	{
		/// <summary>The selection changed as a whole (several rows at once).</summary>
		public SelectionChangedEventArgs()
			: this(CollectionChangeAction.Refresh, int.MinValue)
		{
		}

		public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow)
		{
			Action = action;
			ControllerRow = controllerRow;
		}

		public CollectionChangeAction Action { get; }

		public int ControllerRow { get; }
	}
}
