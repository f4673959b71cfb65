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

		/// <summary>
		/// The group that changed, when the service that raised the event gives it.
		/// </summary>
		public IOptionGroup OptionGroup { get; set; }
	}
}
