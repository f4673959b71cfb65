/*
 * Plugs the search window into the shell. RegisterCommands adds the find-object and find-data
 * commands and maps the two find events to this module. Attach registers help keywords, binds the
 * command handlers and subscribes to those events. Both routes end in ShowSearchWindow, which
 * shows the search tool window and starts a search in metadata or data mode. Events supply their
 * own connection and database, while commands take them from the database explorer's state; both
 * may be null.
 */
using System;
using System.Runtime.InteropServices;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor.Events.SqlSearchEvents;

namespace Devart.SytaTor.SqlSearch
{
	[Module("F2D8E607-1A5A-4510-B3A9-F88CBC894182", false, Feature = "Search")]
	[Guid("F2D8E607-1A5A-4510-B3A9-F88CBC894182")]
	public sealed class SqlSearchModule : ModuleBase
	{
		public SqlSearchModule()
		{
		}

		public override void Attach(IShellIntegration shellIntegration)
		{
			base.Attach(shellIntegration);
			SqlSearchHelpKeywords.Register();
			RegisterCommandHandlers();

			// Event-driven searches use the connection and database carried by the event and never
			// consult the explorer.
			ServiceManager.Events.GetEvent<FindObjectEvent>().Subscribe(OnFindObjectEvent);
			ServiceManager.Events.GetEvent<FindObjectDataEvent>().Subscribe(OnFindObjectDataEvent);
		}

		public override void RegisterCommands(ICommandsIntegration commands)
		{
			// The two SytaTor commands share text and tooltip, and RegisterCommandHandlers binds
			// both to DatabaseFind_Invoke; FindData goes to FindData_Invoke.
			commands.Add("FindObject", "SytaTor", "Database", CommonServicesSR.DatabaseFindCmdText, CommonServicesSR.DatabaseFindCmdTooltip, 1303);
			commands.Add("FindObjectMenu", "SytaTor", "Database", CommonServicesSR.DatabaseFindCmdText, CommonServicesSR.DatabaseFindCmdTooltip, 1303);
			commands.Add("FindData", "Standard", null, StudioSR.FindDataCmdText, StudioSR.FindDataCmdTooltip, 1303);

			ServiceManager.Events.MapModule<FindObjectEvent, SqlSearchModule>();
			ServiceManager.Events.MapModule<FindObjectDataEvent, SqlSearchModule>();
		}

		private void RegisterCommandHandlers()
		{
			CommandTarget.RegisterCommandHandlers("FindObjectMenu", "SytaTor", DatabaseFind_Invoke, null);
			CommandTarget.RegisterCommandHandlers("FindObject", "SytaTor", DatabaseFind_Invoke, null);
			CommandTarget.RegisterCommandHandlers("FindData", "Standard", FindData_Invoke, null);
		}

		private void OnFindObjectEvent(FindEventArgs args)
		{
			ShowSearchWindow(ObjectSearchMode.Metadata, args.Connection, args.Database);
		}

		private void OnFindObjectDataEvent(FindEventArgs args)
		{
			ShowSearchWindow(ObjectSearchMode.Data, args.Connection, args.Database);
		}

		/// <summary>
		/// Both outputs start as null and stay null if no explorer service is registered. With a
		/// current connection, the database defaults to the connection's own. A Database object
		/// found at or above the first selected node replaces it, but only when it belongs to that
		/// same connection. Without a current connection, a first selected node that is itself a
		/// data connection supplies both values.
		/// </summary>
		private void GetConnectionAndDatabaseFromDbExplorer(out IDataConnectionSupport connection, out string database)
		{
			connection = null;
			database = null;

			if (ServiceManager.Container.IsRegistered<IExplorerService>() && ServiceManager.Container.Resolve<IExplorerService>() is IExplorerService explorerService)
			{
				if (explorerService.CurrentConnection != null)
				{
					connection = explorerService.CurrentConnection.ConnectionSupport;
					database = connection.Database;

					if (explorerService.HierarchyWindow?.SelectedNodes != null && explorerService.HierarchyWindow.SelectedNodes.Count > 0)
					{
						IDbObject dbObject = null;
						INode node;
						// Walks up from the first selected node through ParentNode until a
						// Database object is found. For example, a table node under database Sales
						// stops at the Sales node.
						for (node = explorerService.HierarchyWindow.SelectedNodes[0]; node != null; node = node.ParentNode)
						{
							if (node.NodeObject is IDbObject dbObj && dbObj.ObjectType == "Database")
							{
								dbObject = dbObj;
								break;
							}
						}
						// The cast requires the database object to implement IConnectionProvider.
						// Interface == compares references, so only a database from the very same
						// connection object is accepted.
						if (node != null && dbObject != null && ((IConnectionProvider)dbObject).ConnectionSupport == connection)
						{
							database = dbObject.Name;
						}
					}
				}
				else if (explorerService.HierarchyWindow != null && explorerService.HierarchyWindow.SelectedNodes != null && explorerService.HierarchyWindow.SelectedNodes.Count > 0)
				{
					// Only the first selected node is checked, and only when it is a connection
					// node itself.
					if (explorerService.HierarchyWindow.SelectedNodes[0] is IDataConnection conn)
					{
						connection = conn.ConnectionSupport;
						database = connection.Database;
					}
				}
			}
		}

		private void ShowSearchWindow(ObjectSearchMode mode, IDataConnectionSupport connection, string database)
		{
			IToolWindow window = ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch);
			window.Show();

			// The window is shown first; if its hosted control is not a SqlSearchToolWindow, it
			// stays open with no search set up.
			if (window.HostedControl is SqlSearchToolWindow sqlSearchControl)
			{
				sqlSearchControl.InitializeSearch(mode, connection, database);
			}
		}

		/// <summary>
		/// Leaves the command status untouched and opens a metadata search, possibly with null
		/// connection and database.
		/// </summary>
		private void DatabaseFind_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			GetConnectionAndDatabaseFromDbExplorer(out var connection, out var database);
			ShowSearchWindow(ObjectSearchMode.Metadata, connection, database);
		}

		/// <summary>
		/// Same path as DatabaseFind_Invoke, but the window opens in data mode.
		/// </summary>
		private void FindData_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			GetConnectionAndDatabaseFromDbExplorer(out var connection, out var database);
			ShowSearchWindow(ObjectSearchMode.Data, connection, database);
		}
	}
}
