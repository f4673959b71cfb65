namespace Devart.SytaTor
{
	/// <summary>
	/// Receives one search hit as it is found.
	/// </summary>
	public delegate void DelegateAddItem(IFindObjectResult result);
}
