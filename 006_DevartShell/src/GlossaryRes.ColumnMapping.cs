namespace Devart.Shell
{
	/// <summary>
	/// Words of the column mapping dialogs.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string None
		{
			get { return "None"; }
		}

		public static string Key
		{
			get { return "Key"; }
		}

		public static string Property
		{
			get { return "Property"; }
		}
	}
}
