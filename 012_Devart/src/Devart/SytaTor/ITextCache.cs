namespace Devart.SytaTor
{
	/// <summary>
	/// Texts (scripts, row data) kept by object id.
	/// </summary>
	public interface ITextCache : System.IDisposable
	{
		void AddObject(object objectId, string text);

		/// <summary>
		/// The kept text; null when there is none.
		/// </summary>
		string GetObjectText(object objectId);

		void Clear();
	}
}
