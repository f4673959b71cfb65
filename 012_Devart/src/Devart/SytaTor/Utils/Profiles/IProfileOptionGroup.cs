namespace Devart.SytaTor.Utils.Profiles
{
	/// <summary>
	/// An option group whose settings come from the active one of its profiles.
	/// </summary>
	public interface IProfileOptionGroup
	{
		OptionProfile ActiveProfile { get; }

		string ProfilesLocation { get; }
	}
}
