/*
 * Represents one search hit and turns it into actions: showing match text, generating DDL,
 * dropping, navigating in the explorer and opening editors. Each action resolves the live object
 * again through the provider's IDbObjectProvider instead of holding it. The constructor used
 * decides what the hit carries: a match count with SQL filter patterns for data search, a ready
 * match string, or matching DDL lines that are highlighted when the source editor opens.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Devart.Data;
using Devart.Shell.Common.Utils;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Data;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.SqlSearch;
using Devart.Shell;

namespace Devart.SytaTor
{
	public class FindObjectResult : IFindObjectResult
	{
		readonly IDataConnectionSupport connectionSupport;
		readonly string matchData;
		readonly IDictionary<string, string> sqlPatterns;
		readonly DbObjectInfo info;
		readonly ITextCache resultCache;
		readonly IDbObjectProvider dbObjectProvider;

		/// <summary>
		/// Data-search form; Edit later turns sqlPatterns into the WHERE clause.
		/// </summary>
		public FindObjectResult(IDataConnectionSupport connectionSupport, DbObjectInfo info, ITextCache cache, int matchesCount, Dictionary<string, string> sqlPatterns)
			: this(connectionSupport, info, cache)
		{
			this.sqlPatterns = sqlPatterns;
			MatchesCount = matchesCount;
			DDLMatches = new List<Tuple<int, string>>();
		}

		public FindObjectResult(IDataConnectionSupport connectionSupport, DbObjectInfo info, ITextCache cache, string matchData)
			: this(connectionSupport, info, cache)
		{
			this.matchData = matchData;
			DDLMatches = new List<Tuple<int, string>>();
		}

		/// <summary>
		/// Source-search form; each tuple pairs a line number, which AddTextMarkers treats as
		/// 1-based, with that line's text.
		/// </summary>
		public FindObjectResult(IDataConnectionSupport connectionSupport, DbObjectInfo info, ITextCache cache, IEnumerable<Tuple<int, string>> ddlMatches)
			: this(connectionSupport, info, cache)
		{
			matchData = string.Empty;
			DDLMatches = ddlMatches;
		}

		/// <summary>
		/// Shared setup: the image index comes from the object type, and the object provider is
		/// resolved from this connection's provider container.
		/// </summary>
		private FindObjectResult(IDataConnectionSupport connectionSupport, DbObjectInfo info, ITextCache cache)
		{
			this.connectionSupport = connectionSupport;
			resultCache = cache;
			this.info = info;
			ImageIndex = SytaTorUtils.GetImageByType(this.info.DbType);
			var container = ServiceManager.GetContainer(this.connectionSupport.Provider);
			dbObjectProvider = container.Resolve<IDbObjectProvider>();
		}

		public string Name
		{
			get { return info.Name; }
		}

		public string Schema
		{
			get { return info.Schema; }
		}

		public string Owner
		{
			get { return info.Database; }
		}

		public string OwnerObject
		{
			get { return info.OwnerObjectName; }
		}

		public string OwnerObjectType
		{
			get { return info.OwnerObjectType; }
		}

		public string ObjectType
		{
			get { return info.DbType; }
		}

		public string FullName
		{
			get { return info.FullName; }
		}

		public int MatchesCount { get; }
		public int Position { get; set; }
		public string MatchData
		{
			get
			{
				// A stored match string wins. Otherwise the text comes only from the cache, keyed
				// by object id, and nothing is generated here, so an uncached object gives an
				// empty string.
				if (!string.IsNullOrEmpty(matchData))
					return matchData;
				if (resultCache == null)
					return string.Empty;
				var obj = CreateDbObject();
				return obj != null ? resultCache.GetObjectText(obj.GetObjectId()) : string.Empty;
			}
		}
		public IEnumerable<Tuple<int, string>> DDLMatches { get; }
		public int ImageIndex { get; }

		public bool IsInvalidObject { get; set; }

		/// <summary>
		/// Returns the cached script when there is one. Otherwise it describes the object, builds a
		/// script through the comparison service with fixed options, and caches it under the object
		/// id.
		/// </summary>
		public string GenerateDDL()
		{
			var obj = CreateDbObject();
			if (obj == null)
				return string.Empty;

			// get owner object for child objects like columns
			var owner = obj.OwnerObject;
			// A child of a table, such as a column, is scripted as its whole table, so the cache
			// lookup and the script both use the table's id.
			if (owner != null && owner is IDbTable)
				obj = obj.OwnerObject;

			if (resultCache != null)
			{
				var cachedResult = resultCache.GetObjectText(obj.GetObjectId());
				if (!string.IsNullOrEmpty(cachedResult))
					return cachedResult;
			}

			// Generation needs an open connection; if opening fails or is cancelled, the result is
			// empty and nothing is cached.
			if (!EnsureConnectionOpen())
				return string.Empty;

			var container = ServiceManager.GetContainer(((IConnectionProvider)obj).ConnectionSupport.Provider);
			var describeFactory = container.Resolve<IDbObjectDescriberFactory>();
			var describer = describeFactory.Create();
			describer.DescribeSingleObject(obj, null);

			var comparisonService = container.Resolve<IComparisonService>();
			var options = comparisonService.Container.Resolve<ISchemaComparisonOptions>();
			var helper = container.Resolve<IDbObjectScriptGenerationHelper>();
			helper.TuneSynchronizationOptions(options);

			// Each option is set only when the provider supports it: sub-schema name prefixes on,
			// comments excluded, constraint system names kept, CREATE OR ALTER off.
			if (options.IsOptionSupported("UseSubSchemaNamePrefix"))
				options.SetValue("UseSubSchemaNamePrefix", true);
			if (options.IsOptionSupported("ExcludeComments"))
				options.SetValue("ExcludeComments", true);
			if (options.IsOptionSupported("IgnoreConstraintSystemNames"))
				options.SetValue("IgnoreConstraintSystemNames", false);
			if (options.IsOptionSupported("UseCreateOrAlter"))
				options.SetValue("UseCreateOrAlter", false);
			string result;
			try
			{
				// Objects the comparison service cannot script throw NotSupportedException and
				// fall back to the object's own DDL text.
				result = comparisonService.GetAlterScript((IDbObject)obj, null, options, true, false, true);
			} catch (NotSupportedException)
			{
				result = obj.GetDdlText(null);
			}
			// An empty result is cached too, but the lookup above ignores empty cached text, so it
			// is generated again next time.
			resultCache?.AddObject(obj.GetObjectId(), result);
			return result;
		}

		public IDbObject CreateDbObject()
		{
			return dbObjectProvider.GetDbObject(this, connectionSupport);
		}

		/// <summary>
		/// Deletes the object through the explorer hierarchy of its connection. Returns false when
		/// the object no longer resolves or no hierarchy exists, and otherwise the hierarchy's own
		/// result.
		/// </summary>
		public bool Drop()
		{
			var obj = CreateDbObject();
			if (obj == null)
				return false;

			var hierarchy = ServiceManager.Container.Resolve<IExplorerService>().GetHierarchy(((IConnectionProvider)obj).ConnectionSupport);
			return hierarchy != null && hierarchy.DeleteObject(obj, true);
		}

		/// <summary>
		/// async void, so callers cannot await it or catch its exceptions. Providers that register
		/// both INavigable and IDbObjectPathBuilder get a model-based path navigated
		/// asynchronously. Other providers expand the object's path in the explorer tree,
		/// describing the object and retrying once if the first expansion finds no node.
		/// </summary>
		public async void Navigate()
		{
			if (!EnsureConnectionOpen())
				return;

			var obj = CreateDbObject();
			if (obj == null)
			{
				ServiceManager.Messages.ShowWarning(null, string.Format(CultureInfo.CurrentCulture, DbErrorsRes.ObjectNotExists, FullName));
				return;
			}

			INode selectedNode = null;

			// The wait indicator starts before the await, and the finally stops it only once
			// navigation finishes or an early return happens.
			ServiceManager.Wait.Start();
			try
			{
				var container = ServiceManager.GetContainer(obj.ConnectionSupport.Provider);
				if (container.IsRegistered<INavigable>() && container.IsRegistered<IDbObjectPathBuilder>())
				{
					IDbObjectModel model = container.Resolve<IDbObjectTransformer>().ToModelFromDbObject(obj);
					model.Name = obj.Name;
					// GetParentReference builds the parent chain recursively; see there for its
					// shape.
					model.Parent = GetParentReference(container, model, obj as DbObject);
					var navPath = container.Resolve<IDbObjectPathBuilder>().BuildPath(obj.ConnectionSupport, model);
					if (navPath != null)
					{
						var result = await container.Resolve<INavigable>().Navigate(navPath, null);
						if (result.Status == NavigationStatus.Error && !string.IsNullOrEmpty(result.Message))
						{
							ServiceManager.Messages.ShowWarning(null, result.Message);
							return;
						}
					}
				}
				else
				{
					if (!PopupProviderUtils.CanNavigateToObject(obj, true))
					{
						ServiceManager.Messages.ShowWarning(null, string.Format(CultureInfo.CurrentCulture, SR.FindObjectForm_CannotFindObject, FullName));
						return;
					}
					ServiceManager.Windows.FindToolWindow(ToolWindows.Explorer).Show();
					var explorerService = ServiceManager.Container.Resolve<IExplorerService>();
					var hierarchy = explorerService.GetHierarchy(obj.ConnectionSupport);
					if (hierarchy != null)
					{
						selectedNode = hierarchy.ExpandPath(obj.GetPath(), false, true, true);
						if (selectedNode == null)
						{
							obj.Describe(true, null);
							selectedNode = hierarchy.ExpandPath(obj.GetPath(), false, true, true);
						}
						if (selectedNode != null)
							selectedNode.ParentHierarchy.HierarchyWindow.SelectNode(selectedNode, true);
						else
							ServiceManager.Messages.ShowWarning(null, string.Format(CultureInfo.CurrentCulture, DbErrorsRes.ObjectNotExists, FullName));
					}
				}
			}
			finally
			{
				ServiceManager.Wait.Stop();
			}
		}

		/// <summary>
		/// Without the DbObjectEditors feature, summary objects are shown in the Summary window's
		/// Source view and any other object falls back to Navigate. With the feature, the editor
		/// opens through Edit.
		/// </summary>
		public void NavigateToSource(ObjectSearchMode searchMode)
		{
			if (!ServiceManager.Features.IsAvailable("DbObjectEditors"))
			{
				var summary = CreateDbObject();
				if (!(summary is ISummaryObject))
				{
					Navigate();
					return;
				}

				if (!PopupProviderUtils.CanNavigateToObject(summary, true))
					ServiceManager.Messages.ShowWarning(ServiceManager.MainWindow, String.Format(DbErrorsRes.CannotNavigateToDbObject, summary.FullName));
				else
					((ISummaryWindowControl)ServiceManager.Windows.FindToolWindow(ToolWindows.Summary).HostedControl).ShowSummaryObject((ISummaryObject)summary, SummaryTypes.Source);
			}
			else
			{
				Edit(searchMode);
			}
		}

		/// <summary>
		/// Opens the object according to the search mode. Data retrieves rows filtered by the
		/// stored SQL patterns, and Source opens the editor and highlights the DDL matches. Any
		/// other mode opens the owning object when there is one, so a child opens its owner.
		/// </summary>
		public void Edit(ObjectSearchMode searchMode)
		{
			if (!EnsureConnectionOpen())
				return;

			var obj = CreateDbObject();
			if (obj == null)
			{
				ServiceManager.Messages.ShowWarning(null, string.Format(DbErrorsRes.ObjectNotExists, FullName));
				return;
			}

			if (searchMode == ObjectSearchMode.Data)
			{
				string whereClause = GenerateWhereClauseFromFound(sqlPatterns);
				// With no patterns the query is just SELECT * FROM, the full name and a trailing
				// space.
				DocumentUtils.RetrieveData(obj, $"SELECT * FROM {obj.FullName} {whereClause}");
			}
			else if (searchMode == ObjectSearchMode.Source)
			{
				var doc = DocumentUtils.EditObject(null, obj, false) as IDbObjectDocument;
				if (doc != null && DDLMatches != null && DDLMatches.Count() > 0)
					doc.GetLoadingTask().ContinueWith(t =>
					{
						if (doc.Window != null)
							AddTextMarkers(doc);
					}, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
			}
			else
			{
				if (obj.OwnerObject != null)
					DocumentUtils.EditObject(null, obj.OwnerObject, false);
				else
					DocumentUtils.EditObject(null, obj, false);
			}
		}

		/// <summary>
		/// Switches the document to its Code view, rebuilds the regex from the current find
		/// options, and highlights every hit inside each matched line. The caret moves to the first
		/// hit.
		/// </summary>
		void AddTextMarkers(IDocument document)
		{
			var codeView = document.Window.Views.Find("Code");
			if (codeView == null)
				return;

			if (document.Window.ActiveView != codeView)
				document.Window.ShowView(codeView, false);

			var first = true;
			var editor = (ITextEditor)codeView.Control;

			var findProvider = ServiceManager.GetContainer(connectionSupport.Provider).Resolve<IDbObjectFindProvider>();
			var regexOptions = RegexOptions.None;
			if (!findProvider.FindOptions.MatchCase)
				regexOptions |= RegexOptions.IgnoreCase;

			var pattern = MiscUtils.GetRegexpPattern(findProvider.FindWhat, findProvider.FindOptions.UseWildCards, findProvider.FindOptions.MatchWholeWord, false);

			foreach (var match in DDLMatches)
				foreach (Match result in Regex.Matches(match.Item2, pattern, regexOptions))
				{
					// The row is Item1 - 1, so Item1 is treated as 1-based, and the columns are
					// the hit's index within the line text. E.g. a hit at index 4 with length 3 in
					// line (10, text) spans columns 4 to 7 on row 9.
					editor.Markers.Add(TextMarkerType.BackgroundHighlight, new TextSpan(result.Index, match.Item1 - 1, result.Index + result.Length, match.Item1 - 1));
					if (first)
					{
						editor.CaretPosition = new System.Drawing.Point(result.Index, match.Item1 - 1);
						first = false;
					}
				}
		}

		/// <summary>
		/// Builds the parent chain for a model, and a database has none. An object without an owner
		/// gets a schema reference (if it has a schema name) whose parent is a database reference,
		/// or else the database reference alone. An owned object gets a reference to its owner's
		/// model, whose parent comes by recursion and is also copied onto the returned reference.
		/// E.g. a column in table T of schema S yields T, then S, then the database.
		/// </summary>
		private IDbObjectReference GetParentReference(IIocContainer container, IDbObjectModel model, DbObject dbObject)
		{
			if (model.Type == DbObjectType.Database)
			{
				return null;
			}

			var dbObjectTransformer = container.Resolve<IDbObjectTransformer>();
			if (dbObject.OwnerObject == null)
			{
				IDbObjectReference schemaRef = null;
				if (!string.IsNullOrEmpty(dbObject.SchemaName))
				{
					schemaRef = new DbObjectReference
					{
						ObjectType = DbObjectType.Schema,
						Name = dbObject.SchemaName
					};
				}
				IDbObjectModel databaseModel = dbObjectTransformer.ToModelFromDbObject(dbObject.Database);
				databaseModel.Name = dbObject.Database.Name;

				var databaseRef = new DbObjectReference
				{
					ObjectType = DbObjectType.Database,
					Object = databaseModel,
				};

				if (schemaRef == null)
				{
					return databaseRef;
				}

				schemaRef.Parent = databaseRef;
				return schemaRef;
			}
			var ownerModel = dbObjectTransformer.ToModelFromDbObject(dbObject.OwnerObject);
			ownerModel.Name = dbObject.OwnerObject.Name;
			ownerModel.Parent = GetParentReference(container, ownerModel, dbObject.OwnerObject);
			return new DbObjectReference
			{
				ObjectType = DbObjectType.FromString(dbObject.OwnerObject.ObjectType),
				Parent = ownerModel.Parent,
				Object = ownerModel
			};
		}

		/// <summary>
		/// Reports whether the connection ends up open, opening it if needed. Missing connection
		/// data or a cancelled open gives false; other exceptions from Open propagate.
		/// </summary>
		private bool EnsureConnectionOpen()
		{
			if (connectionSupport == null || connectionSupport.DataConnection == null)
				return false;

			try
			{
				if (!connectionSupport.IsOpen)
					connectionSupport.Open();
			}
			catch (OperationCanceledException)
			{
				return false;
			}

			return connectionSupport.IsOpen;
		}

		private string GenerateWhereClauseFromFound(IDictionary<string, string> sqlPatterns)
		{
			if (sqlPatterns == null || sqlPatterns.Count == 0)
			{
				return string.Empty;
			}

			// Patterns are joined with OR in dictionary order. E.g. values a and b give a new
			// line, "WHERE a", a new line, then "OR b".
			StringBuilder whereClauseBuilder = new StringBuilder(Environment.NewLine).Append("WHERE ");

			bool needOr = false;
			foreach (var pattern in sqlPatterns.Values)
			{
				if (needOr)
				{
					whereClauseBuilder.AppendLine().Append("OR ");
				}
				else
				{
					needOr = true;
				}
				whereClauseBuilder.Append(pattern);
			}

			return whereClauseBuilder.ToString();
		}
	}
}
