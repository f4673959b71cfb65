namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// A generator whatever its value type, as generators built of others take them.
	/// </summary>
	public interface IGenerator
	{
		object Generate(IDgContext context);
	}
}
