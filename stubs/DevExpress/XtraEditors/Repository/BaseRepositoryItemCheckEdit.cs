// Stand-in for DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit (DevExpress WinForms is not served): the
// settings of a check editor, applied to its CheckBox (Caption is its text, AllowGrayed its third state).
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
	public class BaseRepositoryItemCheckEdit : RepositoryItem
	{
		private string caption;
		private bool allowGrayed;

		internal CheckBox CheckBox { get; set; }

		/// <summary>Whether the caption's HTML tags are drawn as formatting (the CheckBox shows the text as it is).</summary>
		public DevExpress.Utils.DefaultBoolean AllowHtmlDraw { get; set; }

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
	}
}
