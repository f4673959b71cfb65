using System;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The MySQL provider as its callers know it by GUID; the MySQL connection service takes that GUID's text for the
	/// provider id (Constants.MySqlProviderId).
	/// </summary>
	public class MySqlDatabaseProvider : IDatabaseProvider
	{
		public static readonly Guid Id = new Guid("8B0C6F3E-5D2A-4E71-9C4B-2F6A1D3E7B95");

		public Guid Guid
		{
			get { return Id; }
		}
	}
}
