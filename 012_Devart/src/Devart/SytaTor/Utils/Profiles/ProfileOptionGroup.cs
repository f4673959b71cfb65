using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Devart.Shell;

namespace Devart.SytaTor.Utils.Profiles
{
	/// <summary>
	/// An option group of profiles: the product's profiles are the files under ProfilesLocation whose root element
	/// (Profile) carries the group's signature (Signature attribute) and a Name; without any, one default profile. The
	/// option "ActiveProfile" names the active profile; an empty or unknown name means the first one.
	/// </summary>
	public abstract class ProfileOptionGroup : OptionGroup, IProfileOptionGroup
	{
		protected readonly IIocContainer container;
		private List<OptionProfile> profiles;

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

		public IList<OptionProfile> Profiles
		{
			get { return profiles ?? (profiles = ReadProfiles()); }
		}

		public OptionProfile ActiveProfile
		{
			get
			{
				string name = GetValue("ActiveProfile") as string;
				return Profiles.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) ?? Profiles[0];
			}
		}

		private List<OptionProfile> ReadProfiles()
		{
			List<OptionProfile> result = new List<OptionProfile>();
			string location = ProfilesLocation;
			if (Directory.Exists(location))
			{
				foreach (string fileName in Directory.GetFiles(location, "*.xml").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
				{
					XElement root;
					try
					{
						root = XElement.Load(fileName);
					}
					catch (XmlException exception)
					{
						global::Devart.Shell.Common.Tracer.WriteException(exception);
						continue;
					}
					if (root.Name.LocalName != "Profile" || (string)root.Attribute("Signature") != ProfileSignature)
						continue;
					OptionProfile profile = CreateProfileInstance(ProfileKind.Default);
					profile.Name = (string)root.Attribute("Name") ?? Path.GetFileNameWithoutExtension(fileName);
					profile.Load(root);
					result.Add(profile);
				}
			}
			if (result.Count == 0)
			{
				OptionProfile profile = CreateProfileInstance(ProfileKind.Default);
				profile.Name = "Default";
				result.Add(profile);
			}
			return result;
		}

		/// <summary>
		/// A copy made through the container, as the group takes it in its constructor; it shares the profiles.
		/// </summary>
		public override object Clone()
		{
			ProfileOptionGroup clone = (ProfileOptionGroup)container.Resolve(GetType());
			clone.Name = Name;
			CopyTo(clone);
			clone.profiles = profiles;
			return clone;
		}
	}
}
