namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the MySQL documenter: the documenter's own texts (DocumenterSR holds every name it documents).
	/// </summary>
	internal sealed class MySqlDocumenterSR : DocumenterSR
	{
		private MySqlDocumenterSR()
		{
		}
	}
}
