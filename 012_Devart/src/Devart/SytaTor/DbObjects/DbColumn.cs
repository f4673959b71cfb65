namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// The base of the program's columns: a column belongs to its table and carries a comment.
	/// </summary>
	public abstract class DbColumn : DbObject, IDbColumn
	{
		public override string ObjectType
		{
			get { return "Column"; }
		}

		public virtual string Comment { get; set; }
	}
}
