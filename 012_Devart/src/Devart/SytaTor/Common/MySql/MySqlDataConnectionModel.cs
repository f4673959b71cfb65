using System;
using System.Security.Cryptography;
using System.Text;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A MySQL connection's lasting identity: the id is made from its server identity
	/// ("user@host:port"), so the same server and login get the same id in every run.
	/// </summary>
	public class MySqlDataConnectionModel : IDataConnectionModel
	{
		private readonly MySqlDataConnectionSupport connectionSupport;

		public MySqlDataConnectionModel(MySqlDataConnectionSupport connectionSupport)
		{
			this.connectionSupport = connectionSupport;
			using (MD5 md5 = MD5.Create())
			{
				Id = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(connectionSupport.ServerIdentity.ToLowerInvariant())));
			}
		}

		public Guid Id { get; }

		public string Name
		{
			get { return connectionSupport.Name; }
		}

		public string Provider
		{
			get { return Constants.MySqlProviderId; }
		}

		/// <summary>
		/// What a new connection for the model opens with.
		/// </summary>
		internal string OpeningConnectionString
		{
			get { return connectionSupport.OpeningConnectionString; }
		}

		/// <summary>
		/// "user@host:port" of the connection the model was made for.
		/// </summary>
		internal string ServerIdentity
		{
			get { return connectionSupport.ServerIdentity; }
		}
	}
}
