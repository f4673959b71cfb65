namespace Devart.Shell.Common.ObjectSerializer
{
	/// <summary>
	/// How the elements a storage writes are named.
	/// </summary>
	public enum NamingConvention
	{
		/// <summary>
		/// Each value's element is named after its option.
		/// </summary>
		OptionName
	}
}
