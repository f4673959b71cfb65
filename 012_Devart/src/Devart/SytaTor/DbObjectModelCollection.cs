using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Devart.SytaTor
{
	/// <summary>
	/// A model's members, in the order they were added.
	/// </summary>
	public class DbObjectModelCollection : Collection<IDbObjectModel>
	{
		public DbObjectModelCollection GetMembersOfType(DbObjectType type)
		{
			DbObjectModelCollection result = new DbObjectModelCollection();
			foreach (IDbObjectModel member in this.Where(m => m.Type == type))
			{
				result.Add(member);
			}
			return result;
		}

		public IDbObjectModel GetMember(DbObjectType type, string name)
		{
			return this.FirstOrDefault(m => m.Type == type && string.Equals(m.Name, name, StringComparison.Ordinal));
		}

		/// <summary>
		/// The members of any of the kinds in mask (kinds joined by |).
		/// </summary>
		public DbObjectModelCollection GetMembersByMask(DbObjectType mask)
		{
			DbObjectModelCollection result = new DbObjectModelCollection();
			foreach (IDbObjectModel member in this.Where(m => mask.Contains(m.Type)))
			{
				result.Add(member);
			}
			return result;
		}

		public bool IsEmpty
		{
			get { return Count == 0; }
		}

		/// <summary>
		/// The kinds of members the collection is known to hold in full once loaded (a database read
		/// from the server's list: its schema members still to be described).
		/// </summary>
		public DbObjectType LoadUpMask { get; set; }
	}
}
