namespace Devart.SytaTor
{
	/// <summary>
	/// An object whose script text a shared cache may keep (so a second read of the text asks no server).
	/// </summary>
	public interface ISupportTextCache
	{
		void SetTextCache(ITextCache cache);
	}
}
