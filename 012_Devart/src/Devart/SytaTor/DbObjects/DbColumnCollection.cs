using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// A list of columns in their order, found by position or by name.
	/// </summary>
	public class DbColumnCollection : CollectionBase, IDbColumnCollection
	{
		public IDbColumn this[string name]
		{
			get { return InnerList.Cast<IDbColumn>().FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); }
		}

		public IDbColumn this[int index]
		{
			get { return (IDbColumn)InnerList[index]; }
		}

		public void Add(IDbColumn column)
		{
			InnerList.Add(column);
		}

		public bool Contains(IDbColumn column)
		{
			return InnerList.Contains(column);
		}

		IEnumerator<IDbColumn> IEnumerable<IDbColumn>.GetEnumerator()
		{
			return InnerList.Cast<IDbColumn>().GetEnumerator();
		}
	}
}
