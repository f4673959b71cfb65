namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The store of declarations read from the connected servers.
	/// </summary>
	public interface IDeclarationRepository
	{
		/// <summary>
		/// Drops every scope read so far, so the next search reads the server again.
		/// </summary>
		void Clear();
	}
}
