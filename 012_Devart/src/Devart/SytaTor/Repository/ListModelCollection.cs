/*
 * Keeps describe models in the order they were added and finds them by position or by name.
 * Duplicates are kept.
 */
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Repository
{
	public class ListModelCollection : IDescribeModelCollection
	{
		private readonly List<IDbObjectModel> models = new List<IDbObjectModel>();

		public int Count
		{
			get { return models.Count; }
		}

		public void Add(IDbObjectModel model)
		{
			models.Add(model);
		}

		public IDbObjectModel Get(int index)
		{
			// An index out of range, such as -1 or Count, gives null instead of throwing.
			return index >= 0 && index < models.Count ? models[index] : null;
		}

		public IDbObjectModel Get<TKey>(TKey key)
		{
			object value = key;
			if (value is int)
			{
				return Get((int)value);
			}
			string name = value as string;
			// When several models share the name, the first one added wins.
			return models.FirstOrDefault(m => m.Name == name);
		}
	}
}
