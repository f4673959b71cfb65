using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Devart.Shell.Common.OptionGroup
{
	/// <summary>
	/// The options an option group's type declares (its public fields and [Persistent] properties), each with the name
	/// and description its DisplayName and Description attributes give.
	/// </summary>
	public class OptionGroupInfo
	{
		private OptionGroupInfo (IEnumerable<OptionInfo> options)
		{
			Options = options.ToArray();
		}

		public IEnumerable<OptionInfo> Options { get; }

		public static OptionGroupInfo FromType (Type type)
		{
			IEnumerable<MemberInfo> members = type.GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>()
				.Concat(type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
					.Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.IsDefined(typeof(PersistentAttribute))));
			return new OptionGroupInfo(members.Select(member => new OptionInfo(member)));
		}
	}
}
