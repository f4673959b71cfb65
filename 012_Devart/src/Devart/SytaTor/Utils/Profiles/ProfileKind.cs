namespace Devart.SytaTor.Utils.Profiles
{
	/// <summary>
	/// A profile the product ships (Default) or one the user made.
	/// </summary>
	public enum ProfileKind
	{
		Default,
		User
	}
}
