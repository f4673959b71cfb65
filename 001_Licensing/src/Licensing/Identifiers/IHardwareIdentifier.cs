/*
 * Gives a hardware ID; GetHardwareId takes no arguments, so the app context comes only through
 * Initialize.
 */
namespace Licensing.Identifiers
{
	interface IHardwareIdentifier
	{
		void Initialize(App.Activation.LicenseContext2 app);
		string GetHardwareId();
	}
}
