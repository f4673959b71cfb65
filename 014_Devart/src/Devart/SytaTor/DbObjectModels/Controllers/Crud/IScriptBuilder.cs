namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// Writes one kind of CRUD procedure script for a table.
	/// </summary>
	public interface IScriptBuilder
	{
		string Build(TableModel tableModel);
	}
}
