namespace App.Activation
{
	/// <summary>
	/// The kind of licence a product runs under.
	/// </summary>
	internal enum LicenseType
	{
		None,
		Trial,
		Commercial
	}
}
