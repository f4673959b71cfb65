using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Win32;

namespace Devart.Shell.Common
{
	/// <summary>
	/// A most-recently-used list: the latest item first, each item once, at most MaxCount of them; kept in a registry
	/// key as values Item0, Item1... under a subkey of the list's name.
	/// </summary>
	public class MruList
	{
		private readonly BindingList<string> items = new BindingList<string>();

		public string ItemName { get; set; }

		public int MaxCount { get; set; } = 10;

		public IList<string> ItemList
		{
			get { return items; }
		}

		public event EventHandler MruListChanged;

		public void AddItem(string item)
		{
			if (string.IsNullOrEmpty(item))
				return;
			int index = items.IndexOf(item);
			if (index == 0)
				return;
			if (index > 0)
				items.RemoveAt(index);
			items.Insert(0, item);
			while (items.Count > MaxCount)
				items.RemoveAt(items.Count - 1);
			MruListChanged?.Invoke(this, EventArgs.Empty);
		}

		public void RemoveItem(string item)
		{
			if (items.Remove(item))
				MruListChanged?.Invoke(this, EventArgs.Empty);
		}

		public void LoadFromRegistry(RegistryKey key, string name)
		{
			items.Clear();
			using (RegistryKey list = key.OpenSubKey(name))
			{
				if (list != null)
				{
					foreach (string value in Enumerable.Range(0, MaxCount).Select(i => list.GetValue("Item" + i) as string).TakeWhile(v => v != null))
						if (!items.Contains(value))
							items.Add(value);
				}
			}
			MruListChanged?.Invoke(this, EventArgs.Empty);
		}

		public void SaveToRegistry(RegistryKey key, string name)
		{
			key.DeleteSubKeyTree(name, false);
			using (RegistryKey list = key.CreateSubKey(name))
			{
				for (int i = 0; i < items.Count; i++)
					list.SetValue("Item" + i, items[i]);
			}
		}
	
		public bool Contains(string item)
		{
			return items.Contains(item);
		}

		/// <summary>
		/// The item's place in the list, 0 the most recent; -1 when it is not there.
		/// </summary>
		public int IndexOf(string item)
		{
			return items.IndexOf(item);
		}
	}
}
