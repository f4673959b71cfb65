/*
 * Holds a data connection's provider, connection string, name and category as plain settable
 * properties that an XML serializer can write and read. The internal constructor copies these
 * values from an IDataConnection. The public parameterless constructor leaves them empty, ready to
 * be filled by deserialization.
 */
using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.Documenter.Serialization
{
	[Serializable]
	public class ConnectionSerializationModel
	{
		private string m_provider;
		private string m_connectionString;
		private string m_connectionName;
		private Guid m_categoryId;

		public ConnectionSerializationModel()
		{
		}

		/// <summary>
		/// Reads the values through connection.ConnectionSupport, so neither connection nor its
		/// ConnectionSupport may be null.
		/// </summary>
		internal ConnectionSerializationModel(IDataConnection connection)
		{
			Provider = connection.ConnectionSupport.Provider;
			ConnectionString = connection.ConnectionSupport.ConnectionString;
			ConnectionName = connection.Name;
			// The category is a Guid, so it round-trips as text in the XML.
			CategoryId = connection.CategoryId;
		}

		public string Provider
		{
			get { return m_provider; }
			set { m_provider = value; }
		}

		public string ConnectionString
		{
			get { return m_connectionString; }
			set { m_connectionString = value; }
		}

		public string ConnectionName
		{
			get { return m_connectionName; }
			set { m_connectionName = value; }
		}

		public Guid CategoryId
		{
			get { return m_categoryId; }
			set { m_categoryId = value; }
		}
	}
}
