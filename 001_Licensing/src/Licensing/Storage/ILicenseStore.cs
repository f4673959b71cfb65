/*
 * Reads and clears named string values; it declares no setter.
 */
namespace Licensing.Storage
{
	interface ILicenseStore
	{
		string GetValue(string name);
		void ClearValue(string name);
	}
}
