using System;

namespace Devart.Shell
{
	public class OptionsChangedEventArgs : EventArgs
	{
		public OptionsChangedEventArgs (string groupName)
		{
			GroupName = groupName;
		}

		public string GroupName { get; }

		public string OptionGroupId
		{
			get { return GroupName; }
		}
	}
}
