namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A connection of this run, named after its server identity unless given a name; as a node (the connection pickers'
	/// hint reads it) it stands alone, with no explorer tree around it.
	/// </summary>
	public class MySqlDataConnection : IDataConnection, INode
	{
		private readonly string name;

		public MySqlDataConnection(string id, string name, MySqlDataConnectionSupport connectionSupport)
		{
			Id = id;
			this.name = name;
			ConnectionSupport = connectionSupport;
			connectionSupport.DataConnection = this;
		}

		public string Id { get; }

		public string Name
		{
			get { return string.IsNullOrEmpty(name) ? GetDefaultName() : name; }
		}

		public string Database
		{
			get { return ConnectionSupport.Database; }
		}

		public IDataConnectionSupport ConnectionSupport { get; }

		public string GetDefaultName()
		{
			return ConnectionSupport.ServerIdentity;
		}

		/// <summary>
		/// Connections of this program have no category.
		/// </summary>
		public System.Guid CategoryId
		{
			get { return System.Guid.Empty; }
		}

		public string Provider
		{
			get { return ConnectionSupport.Provider; }
		}

		INode INode.ParentNode
		{
			get { return null; }
		}

		object INode.NodeObject
		{
			get { return this; }
		}

		IHierarchy INode.ParentHierarchy
		{
			get { return null; }
		}

		bool INode.IsExpanded
		{
			get { return false; }
		}

		string INode.DisplayText
		{
			get { return Name; }
		}

		IHierarchy INode.NestedHierarchy
		{
			get { return null; }
		}

		/// <summary>
		/// The connection's name, server identity and database.
		/// </summary>
		string INode.ToolTip
		{
			get { return string.Join(System.Environment.NewLine, Name, ConnectionSupport.ServerIdentity, Database); }
		}
	}
}
