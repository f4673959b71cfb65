using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// Decides how an options editor shows the options of a group in a context (a comparison, a synchronization): their
	/// names, texts, whether they are shown and editable, their values and defaults, and what an edit also changes
	/// (the names of the options to show again go into optionsToRefresh).
	/// </summary>
	public interface IOptionGroupController
	{
		string GetName(object context, IOptionGroup group, string name);

		string GetDisplayText(object context, IOptionGroup group, string name);

		string GetDescription(object context, IOptionGroup group, string name);

		bool IsEnabled(object context, IOptionGroup group, string name);

		bool IsVisible(object context, IOptionGroup group, string name);

		bool HasSpecialEditor(object context, IOptionGroup group, string name);

		object GetValue(object context, IOptionGroup group, string name);

		object GetDefaultValue(object context, IOptionGroup group, string name);

		bool SetValue(object context, IOptionGroup group, string name, object value, IList<string> optionsToRefresh);

		bool Edit(object context, IOptionGroup group, string name, IList<string> optionsToRefresh);

		bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh);
	}
}
