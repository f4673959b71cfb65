namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// A column as the script builders read it: its name, its SQL type and its part in the keys.
	/// </summary>
	public interface IColumnModel : IDbObjectModel
	{
		/// <summary>
		/// The column's type as SQL writes it, for example varchar(10).
		/// </summary>
		string TypeName { get; }

		bool IsPrimary { get; }

		bool IsAutoIncrement { get; }

		bool IsVirtual { get; }
	}
}
