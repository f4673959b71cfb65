namespace Devart.Shell
{
	/// <summary>
	/// Shows that the program is busy from Start to Stop.
	/// </summary>
	public interface IWaitService
	{
		void Start();

		void Stop();
	}
}
