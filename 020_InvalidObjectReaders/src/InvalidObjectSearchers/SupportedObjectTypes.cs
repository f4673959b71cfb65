using System.Collections.Generic;
namespace InvalidObjectSearchers
{
	/// <summary>
	/// Array list of database model types applying for the FindInvalidObjects feature.
	/// </summary>
	internal static class SupportedObjectTypes
	{
		public static IEnumerable<string> GetAll()
		{
			return SupportedObjectTypes.objectTypes;
		}

		/// <summary>
		/// Order is the list order seen by callers of GetAll; the same list instance is returned
		/// each time, so callers must not change it.
		/// </summary>
		private static List<string> objectTypes = new List<string>
		{
			"Procedure",
			"Function",
			"Trigger",
			"View",
			"Table",
			"Event"
		};
	}
}
