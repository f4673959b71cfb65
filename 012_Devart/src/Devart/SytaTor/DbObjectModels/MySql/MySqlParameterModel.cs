namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// A parameter of a MySQL procedure or function.
	/// </summary>
	public class MySqlParameterModel : ParameterModel
	{
		public MySqlParameterModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}
	}
}
