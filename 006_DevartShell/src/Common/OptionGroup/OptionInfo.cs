using System.ComponentModel;
using System.Reflection;

namespace Devart.Shell.Common.OptionGroup
{
	/// <summary>
	/// An option an option group's type declares: its id (the member's name), the name shown for it and its description.
	/// </summary>
	public class OptionInfo
	{
		public OptionInfo (MemberInfo member)
		{
			MemberInfo = member;
		}

		public MemberInfo MemberInfo { get; }

		public string Id => MemberInfo.Name;

		public string Name => MemberInfo.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? MemberInfo.Name;

		public string Description => MemberInfo.GetCustomAttribute<DescriptionAttribute>()?.Description;

		/// <summary>
		/// An option kept only to read settings written by an older version (DeserializeOnlyAttribute); it is not
		/// compared nor written.
		/// </summary>
		public bool IsDeserializeOnly => MemberInfo.GetCustomAttribute<DeserializeOnlyAttribute>() != null;
	}
}
