/*
 * Drives the option grid for schema comparison and gives special handling to one option,
 * MappingSimilar, whose percent is stored in a hidden companion option, MappingSimilarPercent.
 * Other options fall through to the group's own values, with no display text and no description,
 * and they are always enabled.
 */
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor;

namespace Devart.SytaTor.Compare
{
	public class SchemaComparisonOptionGroupController : IOptionGroupController
	{
		/// <summary>
		/// The name shown is the display text, so it is null for every option except
		/// MappingSimilar.
		/// </summary>
		public virtual string GetName(object context, IOptionGroup group, string name)
		{
			return GetDisplayText(context, group, name);
		}

		public virtual string GetDisplayText(object context, IOptionGroup group, string name)
		{
			if (name == "MappingSimilar")
			{
				// The stored percent is clamped to 0..100 and written back before formatting, so
				// displaying the option also repairs it; for example, 130 becomes 100 and -5
				// becomes 0.
				int num = group.GetValue<int>("MappingSimilarPercent");
				num = ((num > 100) ? 100 : num);
				num = ((num < 0) ? 0 : num);
				group.SetValue("MappingSimilarPercent", num);
				return string.Format(CompareSR.SchemaComparison_MappingSimilar, num);
			}
			return null;
		}

		public virtual string GetDescription(object context, IOptionGroup group, string name)
		{
			return null;
		}

		public virtual bool IsEnabled(object context, IOptionGroup group, string name)
		{
			return true;
		}

		public virtual bool IsVisible(object context, IOptionGroup group, string name)
		{
			// The percent is edited only through MappingSimilar's dialog, so its own row is
			// hidden.
			return name != "MappingSimilarPercent";
		}

		public virtual bool HasSpecialEditor(object context, IOptionGroup group, string name)
		{
			return name == "MappingSimilar";
		}

		public virtual object GetDefaultValue(object context, IOptionGroup group, string name)
		{
			return group.GetDefaultValue(name);
		}

		public virtual object GetValue(object context, IOptionGroup group, string name)
		{
			return group.GetValue(name);
		}

		public virtual bool SetValue(object context, IOptionGroup group, string name, object value, System.Collections.Generic.IList<string> optionsToRefresh)
		{
			// Every value is stored as given and accepted, and optionsToRefresh is left unchanged.
			group.SetValue(name, value);
			return true;
		}

		public virtual bool Edit(object context, IOptionGroup group, string name, System.Collections.Generic.IList<string> optionsToRefresh)
		{
			if (name == "MappingSimilar")
			{
				int value = group.GetValue<int>("MappingSimilarPercent");
				using (CustomValueEditor customValueEditor = new CustomValueEditor(value, CompareSR.SchemaComparison_MappingSimilarPercent))
				{
					customValueEditor.AllowZeroValue = true;
					customValueEditor.MaxValue = 100;
					customValueEditor.SetCurrentItem(value.ToString());
					// Cancelling returns false and leaves both options untouched. On OK the option
					// is switched on together with the new percent, and the dialog's limit of 100
					// with zero allowed matches the clamp in GetDisplayText.
					if (customValueEditor.ShowDialog(ServiceManager.Windows.DialogOwner) != DialogResult.OK)
					{
						return false;
					}
					group.SetValue("MappingSimilar", true);
					group.SetValue("MappingSimilarPercent", customValueEditor.Result);
					return true;
				}
			}
			return false;
		}

		public virtual bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, System.Collections.Generic.IList<string> optionsToRefresh)
		{
			return true;
		}
	}
}
