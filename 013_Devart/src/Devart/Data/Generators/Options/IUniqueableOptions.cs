namespace Devart.Data.Generators.Options
{
	/// <summary>
	/// Options of a generator that can keep its values distinct.
	/// </summary>
	public interface IUniqueableOptions
	{
		bool IsUnique { get; set; }
	}
}
