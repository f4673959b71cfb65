using System;

namespace Devart.Shell
{
	public interface IOptionService
	{
		event EventHandler<OptionsChangedEventArgs> OptionsChanged;

		void RegisterOptionGroup(IOptionGroup optionGroup);

		IOptionGroup GetOptionGroup(string groupName);

		object GetValue(string groupName, string optionName);

		T GetValue<T>(string groupName, string optionName);

		void SetValue(string groupName, string optionName, object value);

		IOptionGroup StartEditGroup(string groupName);

		void FinishEditGroup(string groupName, bool apply);

		/// <summary>
		/// Shows the Options dialog at the page the id names (the first page for none).
		/// </summary>
		void EditOptions(string pageId);
	}
}
