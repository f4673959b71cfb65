namespace Devart.Shell
{
	/// <summary>
	/// The features the product's edition turns on; a module or provider whose Feature is not here is not loaded.
	/// </summary>
	public interface IFeaturesContainer
	{
		void AddFeature(string name);

		bool IsAvailable(string name);
	}
}
