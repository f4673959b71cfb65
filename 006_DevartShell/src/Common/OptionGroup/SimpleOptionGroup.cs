namespace Devart.Shell.Common.OptionGroup
{
	/// <summary>
	/// An option group made only of options added with AddOption, each read back with its default.
	/// </summary>
	public class SimpleOptionGroup : Devart.Shell.OptionGroup
	{
		protected T GetDefaultValue<T> (string optionName)
		{
			return (T)GetDefaultValue(optionName);
		}

		/// <summary>
		/// Adds an option with its default (the group is built by its user).
		/// </summary>
		public new void AddOption (string optionName, object defaultValue)
		{
			base.AddOption(optionName, defaultValue);
		}
	}
}
