using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Devart.Shell.Common
{
	/// <summary>
	/// A set of user settings that the settings' export and import carry: the option groups its UserSettingsOption
	/// attributes name.
	/// </summary>
	public class UserSettingsProvider
	{
		public virtual IEnumerable<string> OptionGroups
		{
			get { return GetType().GetCustomAttributes<UserSettingsOptionAttribute>().Select(a => a.OptionGroup).ToArray(); }
		}
	}
}
