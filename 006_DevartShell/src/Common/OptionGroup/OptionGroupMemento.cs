using System;
using System.Collections.Generic;

namespace Devart.Shell.Common.OptionGroup
{
	/// <summary>
	/// Changes an option group for a while: each value set through it is put back as it was on Dispose.
	/// </summary>
	public sealed class OptionGroupMemento : IDisposable
	{
		private readonly IOptionGroup group;
		private readonly Dictionary<string, object> saved = new Dictionary<string, object>();

		public OptionGroupMemento (IOptionGroup group)
		{
			this.group = group;
		}

		public void SetValue (string optionName, object value)
		{
			if (!saved.ContainsKey(optionName))
				saved[optionName] = group.GetValue(optionName);
			group.SetValue(optionName, value);
		}

		public void Dispose ()
		{
			foreach (KeyValuePair<string, object> option in saved)
				group.SetValue(option.Key, option.Value);
			saved.Clear();
		}
	}
}
