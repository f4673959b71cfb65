// Stand-in for DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit (DevExpress WinForms is not served): the
// settings of a check editor, applied to its CheckBox (Caption is its text, without its HTML tags where they are allowed;
// AllowGrayed its third state; AutoWidth makes the editor as wide as the caption).
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
	public class BaseRepositoryItemCheckEdit : RepositoryItem
	{
		private string caption;
		private bool allowGrayed;

		internal CheckBox CheckBox { get; set; }

		/// <summary>Whether the caption's HTML tags are formatting rather than text (the CheckBox leaves them out).</summary>
		public override DevExpress.Utils.DefaultBoolean AllowHtmlDraw
		{
			get { return base.AllowHtmlDraw; }
			set
			{
				base.AllowHtmlDraw = value;
				Caption = caption;
			}
		}

		public string Caption
		{
			get { return caption; }
			set
			{
				caption = value;
				if (CheckBox != null)
					CheckBox.Text = AllowHtmlDraw == DevExpress.Utils.DefaultBoolean.True && value != null ? Regex.Replace(value, "<[^>]*>", string.Empty) : value;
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

		/// <summary>Whether the editor is as wide as its box and caption (the CheckBox measures its text).</summary>
		public bool AutoWidth { get; set; }
	}
}
