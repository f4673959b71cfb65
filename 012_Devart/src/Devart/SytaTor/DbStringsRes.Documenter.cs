namespace Devart.SytaTor
{
	public static partial class DbStringsRes
	{
		public static string ConnectionNotFoundText
		{
			get { return "The document '{0}' uses the connection '{1}', which is not found.{2} Create a new connection with its settings or choose an existing one."; }
		}

		public static string CreateNewConnectionButton
		{
			get { return "Create New Connection"; }
		}

		public static string ChooseExistingConnectionButton
		{
			get { return "Choose Existing Connection"; }
		}
	}
}
