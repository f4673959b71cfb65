namespace Devart.SytaTor.Utils.Profiles
{
	/// <summary>
	/// A named set of settings of a profile option group.
	/// </summary>
	public abstract class OptionProfile
	{
		protected OptionProfile(ProfileKind kind)
		{
			Kind = kind;
		}

		public ProfileKind Kind { get; }

		public string Name { get; set; }
	}
}
