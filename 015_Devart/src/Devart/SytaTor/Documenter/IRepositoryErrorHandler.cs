using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Documenter
{
	/// <summary>
	/// Takes the errors met while the documenter's repository is read (ProcessException: true when reading goes on).
	/// </summary>
	public interface IRepositoryErrorHandler : ICategorizedErrorHandler
	{
		ErrorHandlingMode ErrorHandlingMode { get; set; }

		/// <summary>
		/// Forgets the errors reported so far.
		/// </summary>
		void Reset();
	}
}
