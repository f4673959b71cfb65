// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit (DevExpress WinForms is not served): the
// settings of a check editor, applied to its CheckBox (Caption is its text, AllowGrayed its third state).
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemCheckEdit : RepositoryItem
	{
		private string caption;
		private bool allowGrayed;

		internal CheckBox CheckBox { get; set; }

		public string Caption
		{
			get { return caption; }
			set
			{
				caption = value;
				if (CheckBox != null)
					CheckBox.Text = value;
			}
		}

		public bool AllowGrayed
		{
			get { return allowGrayed; }
			set
			{
				allowGrayed = value;
				if (CheckBox != null)
					CheckBox.ThreeState = value;
			}
		}

		public bool AutoWidth { get; set; }

		public bool AutoHeight { get; set; } = true;

		/// <summary>The check state of the editor changed (before the value is posted).</summary>
		public event System.EventHandler CheckedChanged;

		/// <summary>Radio makes the box a radio button of the group RadioGroupIndex names.</summary>
		public DevExpress.XtraEditors.Controls.CheckStyles CheckStyle { get; set; }

		public int RadioGroupIndex { get; set; } = -1;
	}
}
