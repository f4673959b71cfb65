namespace App.Activation
{
	/// <summary>
	/// Why an activation failed.
	/// </summary>
	internal enum ErrorCode
	{
		None,
		LicenseStorageError,
		ServerNotConfigured,
		ServerUnavailable,
		ActivationRefused,
		InvalidResponse
	}
}
