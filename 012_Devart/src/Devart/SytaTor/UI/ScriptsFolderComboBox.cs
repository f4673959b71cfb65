using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.UI
{
	/// <summary>
	/// Chooses a scripts folder: the folders used before drop down; beside the list a browse button (index 1) and a
	/// button that makes a new folder (index 2, shown when InplaceNewButtonVisible).
	/// </summary>
	public class ScriptsFolderComboBox : ComboBoxEdit
	{
		public ScriptsFolderComboBox()
		{
			Properties.TextEditStyle = TextEditStyles.Standard;
			Properties.Buttons.Add(new EditorButton(ButtonPredefines.DropDown));
			Properties.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
			Properties.Buttons.Add(new EditorButton(ButtonPredefines.Plus) { Visible = false });
			Properties.ButtonClick += (sender, e) =>
			{
				if (e.Button.Kind == ButtonPredefines.Plus)
					NewFolder();
			};
		}

		/// <summary>
		/// The new-folder button: the folder made (or picked) in the folder dialog becomes the one chosen.
		/// </summary>
		private void NewFolder()
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog { ShowNewFolderButton = true, SelectedPath = ScriptsFolderPath ?? string.Empty })
			{
				if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
					Initialize(dialog.SelectedPath);
			}
		}

		/// <summary>
		/// Whether the list is read again each time it drops down.
		/// </summary>
		public bool ForceRefresh { get; set; }

		public bool InplaceNewButtonVisible
		{
			get { return Properties.Buttons[2].Visible; }
			set { Properties.Buttons[2].Visible = value; }
		}

		/// <summary>
		/// The folder chosen; null when none is.
		/// </summary>
		public string ScriptsFolderPath
		{
			get
			{
				string path = Convert.ToString(EditValue);
				return string.IsNullOrWhiteSpace(path) ? null : path.Trim();
			}
		}

		/// <summary>
		/// Shows the folder as the one chosen, listing it first among the folders used.
		/// </summary>
		public void Initialize(string path)
		{
			if (!string.IsNullOrEmpty(path) && !Properties.Items.Contains(path))
				Properties.Items.Insert(0, path);
			EditValue = path;
		}
	}
}
