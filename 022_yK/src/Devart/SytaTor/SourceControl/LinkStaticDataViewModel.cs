using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The static-data list of a linked database: its tables (a provider reads them), the ones whose rows go with the
	/// link checked. Apply makes the checked tables that have a primary key the link's static data, saves the links and
	/// tells of the changed link (its open document refreshes).
	/// </summary>
	public abstract class LinkStaticDataViewModel
	{
		private CancellationTokenSource loading;

		public IDatabaseToVersionControlLink Link { get; private set; }

		public IDatabase Database { get; private set; }

		public IList<StaticDataTableItem> Tables { get; private set; } = new List<StaticDataTableItem>();

		public void InitializeFrom(IDatabaseToVersionControlLink link, IDatabase database)
		{
			Link = link;
			Database = database;
		}

		/// <summary>
		/// Reads the tables (off the calling thread) and checks those the link holds.
		/// </summary>
		public async Task<IList<StaticDataTableItem>> LoadData()
		{
			loading = new CancellationTokenSource();
			CancellationToken cancellationToken = loading.Token;
			List<StaticDataTableItem> tables = await Task.Run(() => GetTables(cancellationToken).ToList(), cancellationToken);
			HashSet<string> linked = new HashSet<string>(Link.LinkedData ?? new List<string>(), System.StringComparer.OrdinalIgnoreCase);
			foreach (StaticDataTableItem table in tables)
				table.Linked = table.LinkedEnabled && linked.Contains(GetLinkedName(table));
			Tables = tables;
			return tables;
		}

		/// <summary>
		/// The row index of the table, or -1.
		/// </summary>
		public int FindTable(string schemaName, string name)
		{
			ISchemaObjectNameConverter nameConverter = NameConverter;
			for (int i = 0; i < Tables.Count; i++)
			{
				if (nameConverter.Compare(Tables[i].Name, name, false) == 0 && (string.IsNullOrEmpty(schemaName) || string.IsNullOrEmpty(Tables[i].Owner) || nameConverter.Compare(Tables[i].Owner, schemaName, false) == 0))
					return i;
			}
			return -1;
		}

		public void Apply()
		{
			Link.LinkedData = Tables.Where(t => t.Linked && t.LinkedEnabled).Select(GetLinkedName).ToList();
			(ServiceManager.Container.Resolve<ISourceControlService>() as SourceControlActions.SourceControlService)?.SaveLinks();
			ServiceManager.Events.GetEvent<SourceControlActions.LinkChangedEvent>().Publish(new EventArgs<IDatabaseToVersionControlLink>(Link));
		}

		/// <summary>
		/// Stops a load that is running.
		/// </summary>
		public void Cancel()
		{
			loading?.Cancel();
		}

		protected abstract IEnumerable<StaticDataTableItem> GetTables(CancellationToken cancellationToken);

		private ISchemaObjectNameConverter NameConverter
		{
			get { return ServiceManager.GetContainer(Link.ConnectionModel.Provider).Resolve<ISchemaObjectNameConverter>(); }
		}

		/// <summary>
		/// A table as the link's static data names it: its validated name.
		/// </summary>
		private string GetLinkedName(StaticDataTableItem table)
		{
			return NameConverter.Validate(table.Name, Database.ServerInformation);
		}
	}
}
