namespace Devart.SytaTor.ScriptSupport.MySql
{
	/// <summary>
	/// The options after a CREATE TABLE's column list.
	/// </summary>
	public class TableOptions
	{
		public string Engine { get; set; }

		/// <summary>
		/// CONNECTION='...' of a FEDERATED table.
		/// </summary>
		public string Connection { get; set; }

		public string Comment { get; set; }
	}
}
