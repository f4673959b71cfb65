using Devart.Shell;

namespace Devart.SytaTor.Utils.Profiles
{
	/// <summary>
	/// An option group of profiles kept as files under ProfilesLocation, named by the signature; its option
	/// "ActiveProfile" names the active profile. Until a profile file is read the active profile is the default profile.
	/// </summary>
	public abstract class ProfileOptionGroup : OptionGroup, IProfileOptionGroup
	{
		protected readonly IIocContainer container;
		private OptionProfile activeProfile;

		protected ProfileOptionGroup(IIocContainer container)
		{
			this.container = container;
			AddOption("ActiveProfile", string.Empty);
		}

		protected abstract string ProfileSignature { get; }

		protected abstract OptionProfile CreateProfileInstance(ProfileKind kind);

		protected abstract string RetrieveDefaltProfilesLocation();

		public string ProfilesLocation
		{
			get { return RetrieveDefaltProfilesLocation(); }
		}

		public OptionProfile ActiveProfile
		{
			get
			{
				if (activeProfile == null)
				{
					activeProfile = CreateProfileInstance(ProfileKind.Default);
					activeProfile.Name = ProfileSignature + ".Default";
				}
				return activeProfile;
			}
		}

		/// <summary>
		/// A copy made through the container, as the group takes it in its constructor; it shares the active profile.
		/// </summary>
		public override object Clone()
		{
			ProfileOptionGroup clone = (ProfileOptionGroup)container.Resolve(GetType());
			clone.Name = Name;
			CopyTo(clone);
			clone.activeProfile = activeProfile;
			return clone;
		}
	}
}
