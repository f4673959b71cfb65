using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// Helpers shared by the product's features.
	/// </summary>
	public static class SytaTorUtils
	{
		/// <summary>
		/// The image of an object type. Images are numbered resources the program does not hold: every
		/// type shows the blank placeholder, 0.
		/// </summary>
		public static int GetImageByType(string objectType)
		{
			return 0;
		}

		/// <summary>
		/// The option's value in the group; defaultValue when the group is missing, lacks the option or holds no T.
		/// </summary>
		public static T GetOptionValue<T>(IOptionGroup options, string optionName, T defaultValue)
		{
			if (options == null || !options.IsOptionSupported(optionName))
				return defaultValue;
			return options.GetValue(optionName) is T value ? value : defaultValue;
		}
	}
}
