using System.Linq;

namespace Devart.Shell
{
	public static class OptionsUtils
	{
		/// <summary>
		/// Whether two option groups hold the same values: every option of the first is an option of the second with an
		/// equal value (two nulls are equal).
		/// </summary>
		public static bool OptionsEqual(IOptionGroup first, IOptionGroup second)
		{
			if (first == null || second == null)
				return first == second;
			return first.OptionNames.All(name => second.IsOptionSupported(name) && Equals(first.GetValue(name), second.GetValue(name)));
		}
	}
}
