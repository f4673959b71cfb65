using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Devart.Shell.UI.Forms.Options
{
	/// <summary>
	/// A page of the Options dialog editing options of the group OptionGroupId: LoadToControls shows the group's values,
	/// ApplyChanges or DiscardChanges ends the edit.
	/// </summary>
	public class OptionPage : UserControl
	{
		public virtual string OptionGroupId
		{
			get { return null; }
		}

		/// <summary>
		/// The options of the group this page edits, which a reset sets back to their defaults.
		/// </summary>
		public virtual IEnumerable<string> PageOptions
		{
			get { return Enumerable.Empty<string>(); }
		}

		public virtual IEnumerable<string> SearchExclusions
		{
			get { return Enumerable.Empty<string>(); }
		}

		public virtual bool CanResetPageDefaults
		{
			get { return false; }
		}

		public virtual bool CustomResetPageDefault
		{
			get { return false; }
		}

		public virtual bool IsPageAvailable
		{
			get { return true; }
		}

		public virtual string HelpKeyword
		{
			get { return null; }
		}

		public virtual void LoadToControls ()
		{
		}

		public virtual void LoadToControls (IOptionGroup optionGroup)
		{
			UpdateFromGroup(optionGroup);
		}

		public virtual void ApplyChanges ()
		{
		}

		public virtual void DiscardChanges ()
		{
		}

		public virtual void UpdateFromGroup (IOptionGroup group)
		{
		}

		/// <summary>
		/// Sets the page's options in the group back to their defaults and shows them.
		/// </summary>
		public virtual void ResetPageToDefault (IOptionGroup optionGroup)
		{
			if (optionGroup is OptionGroup group)
			{
				foreach (string optionName in PageOptions)
					group.SetValue(optionName, group.GetDefaultValue(optionName));
			}
			UpdateFromGroup(optionGroup);
		}

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The components of the page (bindings, contexts), disposed with it.
		/// </summary>
		protected System.ComponentModel.IContainer Components
		{
			get { return components ?? (components = new System.ComponentModel.Container()); }
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
				components?.Dispose();
			base.Dispose(disposing);
		}
	}
}
