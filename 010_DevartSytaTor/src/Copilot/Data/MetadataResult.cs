/*
 * Pairs a database name with a result text as one kind of message load result; both are set once
 * in the constructor.
 */
namespace Devart.SytaTor.Copilot.Data
{
	public class MetadataResult : IMessageLoadResult
	{
		public string Database { get; }
		
		public string Result { get; }

		public MetadataResult(string database, string result)
		{
			this.Database = database;
			this.Result     = result;
		}
	}
}
