/*
 * Keeps the object-search history as a list of SuggestInfo entries stored as XML in the user data
 * directory. The constructor loads the file; a file that fails to deserialize is deleted and the
 * list starts empty. Add and Remove re-sort the list by SuggestInfo's own ordering, and Save keeps
 * only the first 100 entries of that order before overwriting the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using Devart.Shell;

namespace Devart.SytaTor.SqlSearch
{
	class SuggestCache
	{
		XmlSerializer serializer;
		string file;
		List<SuggestInfo> suggestInfo;
		public static readonly string ValueField = "Value";

		public SuggestCache()
		{
			serializer = new XmlSerializer(typeof(List<SuggestInfo>));
			file = Path.Combine(ServiceManager.Shell.GetDirectory(ShellDirectoryType.UserData), "ObjectSearchHistory.xml");
			try
			{
				if (File.Exists(file))
				{
					using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						suggestInfo = serializer.Deserialize(stream) as List<SuggestInfo>;
				}
				else
				{
					suggestInfo = new List<SuggestInfo>();
				}
			}
			catch (FileNotFoundException)
			{
				suggestInfo = new List<SuggestInfo>();
			}
			catch (InvalidOperationException)
			{
				File.Delete(file);
				suggestInfo = new List<SuggestInfo>();
			}
		}

		public object Source
		{
			get { return suggestInfo; }
		}
		
		public void Save()
		{
			// E.g. with 130 entries, indices 100 to 129 are dropped.
			if (suggestInfo.Count > 100)
				suggestInfo.RemoveRange(100, suggestInfo.Count - 100);
			using (FileStream stream = new FileStream(file, FileMode.Create))
				serializer.Serialize(stream, suggestInfo);
		}

		public void Add(string item)
		{
			SuggestInfo info = new SuggestInfo();
			info.Value = item;
			info.Count = 0;
			info.TimeStamp = DateTime.Now;
			suggestInfo.Add(info);
			suggestInfo.Sort();
		}

		public void Remove(SuggestInfo item)
		{
			// The entry stays in the list; only its count and time stamp change before the
			// re-sort.
			item.Count++;
			item.TimeStamp = DateTime.Now;
			suggestInfo.Sort();
		}
		
	}
}
