namespace Devart.SytaTor
{
	/// <summary>
	/// The texts of database errors (partial: each part adds the texts its callers name).
	/// </summary>
	public static partial class DbErrorsRes
	{
		public static string ObjectNotExists
		{
			get { return "The object '{0}' does not exist."; }
		}

		public static string CannotNavigateToDbObject
		{
			get { return "Cannot navigate to the object '{0}'."; }
		}
	}
}
