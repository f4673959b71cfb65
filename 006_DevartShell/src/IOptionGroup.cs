using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// A named set of options with default values.
	/// </summary>
	public interface IOptionGroup
	{
		string Name { get; set; }

		IEnumerable<string> OptionNames { get; }

		object GetValue(string optionName);

		void SetValue(string optionName, object value);

		bool IsOptionSupported(string optionName);

		void SetDefaults();

		void CopyTo(IOptionGroup optionGroup);

		object Clone();
	}
}
