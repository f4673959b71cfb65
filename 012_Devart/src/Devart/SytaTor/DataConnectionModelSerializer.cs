using System;
using System.Data.Common;
using System.Xml.Serialization;
using Devart.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// The XML form of a connection model kept with saved work: the provider and the connection
	/// string of the model's connection, its password stored protected. Reading it back makes (or
	/// finds) that connection in this run and gives its model.
	/// </summary>
	[Serializable]
	public class DataConnectionModelSerializer
	{
		private static readonly string[] ProtectedKeys = { "Password", "Pwd" };

		private IDataConnectionModel dataConnectionModel;

		public DataConnectionModelSerializer()
		{
		}

		public DataConnectionModelSerializer(IDataConnectionModel model)
		{
			Argument.VerifyNotNull(model, "model");
			dataConnectionModel = model;
			Provider = model.Provider;
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().FindConnection(model, null);
			if (connection == null)
				throw new InvalidOperationException(string.Format("No connection of this run has the model '{0}'.", model.Name));
			ConnectionString = Protect(connection.ConnectionSupport.ConnectionString, true);
		}

		/// <summary>
		/// The connection given itself (of several with one model, such as one login's connections to two databases).
		/// </summary>
		public DataConnectionModelSerializer(IDataConnection connection)
		{
			dataConnectionModel = connection.ConnectionSupport.DataConnectionModel;
			Provider = connection.Provider;
			ConnectionString = Protect(connection.ConnectionSupport.ConnectionString, true);
		}

		public string Provider { get; set; }

		public string ConnectionString { get; set; }

		[XmlIgnore]
		public IDataConnectionModel DataConnectionModel
		{
			get
			{
				if (dataConnectionModel == null)
				{
					Guard.ArgumentNotNullOrEmpty(ConnectionString, "ConnectionString");
					dataConnectionModel = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Provider, Protect(ConnectionString, false)).ConnectionSupport.DataConnectionModel;
				}
				return dataConnectionModel;
			}
		}

		private static string Protect(string connectionString, bool protect)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
			foreach (string key in ProtectedKeys)
			{
				if (!builder.ShouldSerialize(key))
					continue;
				string value = (string)builder[key];
				builder[key] = protect ? Convert.ToBase64String(StoredOption.Format(value)) : StoredOption.Parse(Convert.FromBase64String(value));
			}
			return builder.ToString();
		}
	}
}
