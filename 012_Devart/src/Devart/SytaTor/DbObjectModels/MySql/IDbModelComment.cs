namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// A model whose object carries a comment on the server (a table, a column, a routine, a trigger, an event…).
	/// </summary>
	public interface IDbModelComment
	{
		string Comment { get; set; }
	}
}
