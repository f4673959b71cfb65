namespace Devart.Shell
{
	/// <summary>
	/// A shell service that is loaded after it is created and unloaded when the shell closes.
	/// </summary>
	public interface IService
	{
		void Load();

		void Unload();
	}
}
