namespace App.Activation
{
	/// <summary>
	/// The licence server's answer for one product.
	/// </summary>
	internal enum ServerErrorCode
	{
		None,
		Unavailable,
		Refused
	}
}
