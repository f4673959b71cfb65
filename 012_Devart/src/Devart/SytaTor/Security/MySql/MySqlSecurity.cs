using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor.Security.MySql
{
	/// <summary>
	/// The users and roles of a MySQL database (its principals, each with the permissions it was granted), on the
	/// database's connection. Lookups by name scan the list until EnableFastObjectPrivilegesAccess indexes it.
	/// </summary>
	public class MySqlSecurity
	{
		private readonly List<IDbObject> principals = new List<IDbObject>();
		private Dictionary<string, IDbObject> principalsByName;

		public MySqlSecurity(IIocContainer container, IDataConnectionSupport connectionSupport, IServerInformation serverInformation)
		{
			Container = container;
			ConnectionSupport = connectionSupport;
			ServerInformation = serverInformation;
		}

		public IIocContainer Container { get; }

		public IDataConnectionSupport ConnectionSupport { get; }

		public IServerInformation ServerInformation { get; }

		public IList<IDbObject> Principals
		{
			get { return principals; }
		}

		/// <summary>
		/// Adds the principals read (users and roles); a later Fill adds to them and drops the index.
		/// </summary>
		public void Fill(IEnumerable<IDbObject> members)
		{
			principals.AddRange(members);
			principalsByName = null;
		}

		/// <summary>
		/// Indexes the principals by full name (a user's name with its host), the first of a name winning.
		/// </summary>
		public void EnableFastObjectPrivilegesAccess()
		{
			principalsByName = new Dictionary<string, IDbObject>(StringComparer.OrdinalIgnoreCase);
			foreach (IDbObject principal in principals.Where(p => p.FullName != null))
			{
				if (!principalsByName.ContainsKey(principal.FullName))
					principalsByName.Add(principal.FullName, principal);
			}
		}

		/// <summary>
		/// The principal of the full name given, or null.
		/// </summary>
		public IDbObject FindPrincipal(string fullName)
		{
			if (principalsByName != null)
				return principalsByName.TryGetValue(fullName, out IDbObject principal) ? principal : null;
			return principals.FirstOrDefault(p => string.Equals(p.FullName, fullName, StringComparison.OrdinalIgnoreCase));
		}
	}
}
