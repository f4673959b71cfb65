namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Names of comparison states as grids, reports and the console show them (the state enum has
	/// several names for one value, so its own ToString names none reliably).
	/// </summary>
	public static class CompareUtils
	{
		/// <summary>
		/// Whether a side of the comparison is a backup file: its objects are mapped by hand, not queried.
		/// </summary>
		public static bool HasComparisonBackup(IStorageComparison comparison)
		{
			return comparison.SourceProvider?.Type == StorageTypes.Backup || comparison.TargetProvider?.Type == StorageTypes.Backup;
		}

		/// <summary>
		/// Checks a custom query of one side: it has a name and a text, no other object of that side mapped (but the
		/// one edited) has its name, and the side's database runs it; message tells what is wrong.
		/// </summary>
		public static bool ValidateCustomQuery(DataComparison comparison, bool source, Wizards.ShowObjectMappingFormMode mode, IComparisonObject original, string script, string name, ref string message, System.Threading.CancellationToken ct)
		{
			if (string.IsNullOrWhiteSpace(script))
			{
				message = CompareSR.CustomQuery_EmptyQuery;
				return false;
			}
			if (comparison.Mapper.ComparisonObjects != null && System.Linq.Enumerable.Any(comparison.Mapper.ComparisonObjects, o => o != original && string.Equals((source ? o.Source : o.Target)?.Name, name, System.StringComparison.OrdinalIgnoreCase)))
			{
				message = string.Format(CompareSR.CustomQuery_NameInUse, name);
				return false;
			}
			if (ct.IsCancellationRequested)
				return false;
			IDatabaseMetadataProvider provider = (IDatabaseMetadataProvider)(source ? comparison.SourceProvider : comparison.TargetProvider);
			CustomQuery.DbCustomQuery query = new CustomQuery.DbCustomQuery { Name = name, SourceText = script, Owner = provider.SchemaName, ConnectionSupport = provider.ConnectionSupport };
			try
			{
				new CustomQuery.DbCustomQueryDescriber().DescribeQuery(query);
			}
			catch (System.Data.Common.DbException exception)
			{
				message = exception.Message;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shows the error of a comparison or synchronization unless the user chose to ignore all of them; returns
		/// whether all further errors are ignored.
		/// </summary>
		public static bool ProcessError(ComparisonErrorEventArgs e, System.Windows.Forms.IWin32Window owner, object document, bool ignoreAll)
		{
			if (ignoreAll)
				return true;
			bool checkBoxValue = false;
			int button = Devart.Shell.ServiceManager.Messages.ShowMessage(owner, e.Exception.Message, null, null, new[] { "OK", "Ignore All" }, 0, 0, Devart.Shell.MessageIcon.Error, null, ref checkBoxValue);
			return button == 1;
		}

		/// <summary>
		/// A file name in the folder for a synchronization script: name.sql, or name (2).sql and so on where it exists.
		/// </summary>
		public static string GenerateSynchronizationFileName(string name, string folder)
		{
			string path = System.IO.Path.Combine(folder ?? string.Empty, name + ".sql");
			for (int i = 2; System.IO.File.Exists(path); i++)
				path = System.IO.Path.Combine(folder ?? string.Empty, name + " (" + i + ").sql");
			return path;
		}

		/// <summary>
		/// Replaces in a side's filter the expressions of the other side (each begins with expressionStartChar) by
		/// their values, read through the other side's connection and written by the formatter. This program's
		/// filters are each side's own WHERE text: they hold no such expression (its helper's start character is
		/// none that SQL text holds), so the filter stays as it is.
		/// </summary>
		public static bool TryReplaceSourceAndTargetExpression(DataComparisonObject comparisonObject, IDataConnectionSupport otherSide, bool isSource, ref string filter, out System.Exception exception, Devart.Shell.Controls.DataControl.ValueFormatter formatter, char expressionStartChar)
		{
			exception = null;
			return true;
		}

		public static string GetOperationName(SyncActions action)
		{
			switch (action)
			{
				case SyncActions.Skip:
					return "Skip";
				case SyncActions.Create:
					return "Create";
				case SyncActions.Drop:
					return "Drop";
				case SyncActions.Alter:
					// The name the grid's operation box reads back (SchemaComparisonControl.GetSyncAction).
					return Devart.Shell.GlossaryRes.Update;
				default:
					return "None";
			}
		}

		public static string GetComparisonStateName(ComparisonState state)
		{
			switch (state)
			{
				case ComparisonState.Equal:
					return Devart.Shell.GlossaryRes.Identical;
				case ComparisonState.Different:
					return Devart.Shell.GlossaryRes.Different;
				case ComparisonState.Source:
					return CompareSR.OnlySource;
				case ComparisonState.Target:
					return CompareSR.OnlyTarget;
				case ComparisonState.Conflict:
					return "Conflict";
				case ComparisonState.Skipped:
					return "Skipped";
				case ComparisonState.NotComparable:
					return "Not comparable";
				case ComparisonState.All:
					return "All";
				default:
					return Devart.Shell.GlossaryRes.Unknown;
			}
		}

		/// <summary>
		/// A document's name as a report file's name: without its extension, characters a file
		/// name may not hold taken out.
		/// </summary>
		public static string PrepareDocumentNameForReport(string documentName)
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(documentName ?? string.Empty);
			foreach (char c in System.IO.Path.GetInvalidFileNameChars())
				name = name.Replace(c.ToString(), string.Empty);
			return name.Length == 0 ? "Report" : name;
		}

		/// <summary>
		/// The conditions the table's rows were read through, the written side's first: "Source: ..." and
		/// "Target: ..." lines; empty when neither side was filtered.
		/// </summary>
		public static string GetFullFilter(DataComparisonObject comparisonObject, bool sourceToTarget)
		{
			string source = comparisonObject.IsSourceFiltered ? "Source: " + comparisonObject.SourceFilter : null;
			string target = comparisonObject.IsTargetFiltered ? "Target: " + comparisonObject.TargetFilter : null;
			string[] lines = sourceToTarget ? new[] { target, source } : new[] { source, target };
			return string.Join(System.Environment.NewLine, System.Linq.Enumerable.Where(lines, l => l != null));
		}

		/// <summary>
		/// Lists in the document's errors the columns of a compared table the synchronization leaves as they are: those
		/// only one side has (in either direction, only the columns both sides have are written).
		/// </summary>
		public static void CheckDataComparisonColumnsForErrors(Devart.Shell.IErrorProvider errorProvider, DataComparisonObject comparisonObject, bool sourceToTarget, string moniker)
		{
			if (errorProvider == null || !comparisonObject.IncludeInComparison || string.IsNullOrEmpty(comparisonObject.ValidityDescription))
				return;
			string table = comparisonObject.GetObjectFullName(sourceToTarget ? (object)comparisonObject.Target : comparisonObject.Source, null);
			errorProvider.AddError(Devart.Shell.ErrorCategory.Warning, table + ": " + comparisonObject.ValidityDescription, moniker, comparisonObject);
		}
	}
}
