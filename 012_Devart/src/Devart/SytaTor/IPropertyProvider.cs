namespace Devart.SytaTor
{
	/// <summary>
	/// Named properties and feature flags of an object (a server, a model).
	/// </summary>
	public interface IPropertyProvider
	{
		bool IsPropertySupported(string name);

		object GetProperty(string name);
	}
}
