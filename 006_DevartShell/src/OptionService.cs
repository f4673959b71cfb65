using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// Holds the registered option groups; each is read from and saved to the settings directory (OptionStore). An edit works on a copy of the group, which FinishEditGroup applies or drops; those who start an edit of one group at once share the copy.
	/// </summary>
	public class OptionService : IOptionService
	{
		private readonly Dictionary<string, IOptionGroup> groups = new Dictionary<string, IOptionGroup>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, IOptionGroup> edits = new Dictionary<string, IOptionGroup>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, int> editors = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		public event EventHandler<OptionsChangedEventArgs> OptionsChanged;

		/// <summary>
		/// The group takes its defaults (those a group's SetDefaults works out, such as folders under the shell's own),
		/// then its saved values.
		/// </summary>
		public void RegisterOptionGroup (IOptionGroup optionGroup)
		{
			optionGroup.SetDefaults();
			groups[optionGroup.Name] = optionGroup;
			OptionStore.Load(optionGroup);
		}

		public IOptionGroup GetOptionGroup (string groupName)
		{
			if (groups.TryGetValue(groupName, out IOptionGroup group))
				return group;
			throw new KeyNotFoundException(string.Format("The option group {0} is not registered.", groupName));
		}

		public object GetValue (string groupName, string optionName)
		{
			return GetOptionGroup(groupName).GetValue(optionName);
		}

		public T GetValue<T> (string groupName, string optionName)
		{
			return (T)GetValue(groupName, optionName);
		}

		public void SetValue (string groupName, string optionName, object value)
		{
			IOptionGroup group = GetOptionGroup(groupName);
			group.SetValue(optionName, value);
			OptionStore.Save(group);
			OnOptionsChanged(groupName);
		}

		public IOptionGroup StartEditGroup (string groupName)
		{
			if (!edits.TryGetValue(groupName, out IOptionGroup edit))
			{
				edit = (IOptionGroup)GetOptionGroup(groupName).Clone();
				edits.Add(groupName, edit);
			}
			editors[groupName] = editors.TryGetValue(groupName, out int count) ? count + 1 : 1;
			return edit;
		}

		public void FinishEditGroup (string groupName, bool apply)
		{
			if (!edits.TryGetValue(groupName, out IOptionGroup edit))
				return;
			// Those who started an edit of the group share it (two option pages of one group): each applies it, the
			// last one ends it.
			if (--editors[groupName] == 0)
			{
				edits.Remove(groupName);
				editors.Remove(groupName);
			}
			if (!apply)
				return;
			IOptionGroup group = GetOptionGroup(groupName);
			edit.CopyTo(group);
			OptionStore.Save(group);
			OnOptionsChanged(groupName);
		}

		/// <summary>
		/// The option pages the Options dialog offers.
		/// </summary>
		public List<Type> OptionPages { get; } = new List<Type>();

		public void EditOptions (string pageId)
		{
			using (UI.Forms.Options.OptionsForm form = new UI.Forms.Options.OptionsForm(OptionPages, pageId))
				form.ShowDialog(ServiceManager.Windows?.DialogOwner);
		}

		protected virtual void OnOptionsChanged (string groupName)
		{
			OptionsChanged?.Invoke(this, new OptionsChangedEventArgs(groupName) { OptionGroup = GetOptionGroup(groupName) });
		}
	}
}
