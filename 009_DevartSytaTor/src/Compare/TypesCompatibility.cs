namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The column types' compatibility of a server kind, as a comparison's container serves it; the column mapping forms
	/// ask it whether two types convert.
	/// </summary>
	public class TypesCompatibility
	{
	}
}
