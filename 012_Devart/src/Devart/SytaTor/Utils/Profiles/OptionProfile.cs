using System.Xml.Linq;

namespace Devart.SytaTor.Utils.Profiles
{
	/// <summary>
	/// A named set of settings of a profile option group; Load reads the settings a profile file holds.
	/// </summary>
	public abstract class OptionProfile
	{
		protected OptionProfile(ProfileKind kind)
		{
			Kind = kind;
		}

		public ProfileKind Kind { get; }

		public string Name { get; set; }

		public virtual void Load(XElement profile)
		{
		}
	}
}
