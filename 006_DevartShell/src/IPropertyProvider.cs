namespace Devart.Shell
{
	/// <summary>
	/// Named properties of an object (an editor, a server) that a caller may ask for and set.
	/// </summary>
	public interface IPropertyProvider
	{
		bool IsPropertySupported(string name);

		object GetProperty(string name);

		void SetProperty(string name, object value);
	}
}
