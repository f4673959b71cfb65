using System;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Two MySQL connection models stand for the same server when their server identities ("user@host:port", which
	/// their ids are made from) are the same; no other property parts them.
	/// </summary>
	public class MySqlConnectionModelComparer : IConnectionModelComparer
	{
		public string GetServerIdentity(IDataConnectionModel model, IDataConnectionSupport connectionSupport)
		{
			if (connectionSupport != null)
				return connectionSupport.ServerIdentity;
			return (model as MySqlDataConnectionModel)?.ServerIdentity ?? model?.Name;
		}

		public bool CompareServer(IDataConnectionModel first, IDataConnectionModel second, string[] ignoredProperties)
		{
			return first != null && second != null && first.Provider == second.Provider && first.Id == second.Id;
		}
	}
}
