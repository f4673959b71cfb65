using DevExpress.XtraEditors;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A combo box whose value is one of its items; Initialized is false while the owner fills it, so the owner's change
	/// handlers can tell its own settings from the user's choice.
	/// </summary>
	public class ComboBoxWithActiveItem : ComboBoxEdit
	{
		/// <summary>
		/// Whether no item may be chosen.
		/// </summary>
		public bool CanBeEmpty { get; set; } = true;

		/// <summary>
		/// Whether the list is read again each time it drops down.
		/// </summary>
		public bool ForceRefresh { get; set; }

		public bool Initialized { get; set; } = true;
	}
}
