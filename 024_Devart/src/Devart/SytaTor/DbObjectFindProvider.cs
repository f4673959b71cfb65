/*
 * Runs a background search over a database server, either for database objects whose generated
 * script text matches a pattern or for table rows whose column values match it. StartSearch builds
 * a FindObjectOperation around the overridable SearchOperation. SearchOperation turns FindWhat and
 * NameFilter into a regex pattern and a SQL LIKE pattern. Subclasses then call FullTextSearch,
 * which describes objects and scans their alter scripts, or LookForData, which queries rows with a
 * generated WHERE clause. Hits become FindObjectResult items, and their full text is kept in a
 * shared text cache. Start and stop are reported through the OperationStart and OperationStop
 * events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Devart.ComponentModel;
using Devart.Data;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Data;
using Devart.SytaTor.DbObjects;// DbSourceObject, etc.
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.Lexer;
using Devart.SytaTor.LanguageService.MySql;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.AsyncOperation;
using Devart.Shell.Common.Utils;
using Devart.Shell.LanguageService;

namespace Devart.SytaTor
{
    /// <summary>
    /// Base class for provider-specific search. Subclasses supply object types and databases, and
    /// can override the SQL escaping, column filters, query text and describer tuning hooks.
    /// </summary>
    public abstract class DbObjectFindProvider : IDbObjectFindProvider, IDisposable
    {
        #region private members

        /// <summary>
        /// Raw text to find, as the user typed it; SearchOperation derives both data search
        /// patterns from it.
        /// </summary>
        private string findWhat;
        /// <summary>
        /// Raw object name filter; SearchOperation turns it into objectSearchPattern, and a filter
        /// made only of '*' turns into an empty pattern.
        /// </summary>
        private string nameFilter;
        private IDataConnectionSupport connectionSupport;
        /// <summary>
        /// Marshals AddResultItem calls onto the owner's thread; StartSearch fills it from
        /// ServiceManager.SyncInvoke when it is unset.
        /// </summary>
        private ISynchronizeInvoke synchronizer;

        private EventHandler<AsyncExceptionEventArgs> onAsyncFail;

        /// <summary>
        /// Comparison service and options that produce alter scripts for FullTextSearch;
        /// InitSynchronizationContext fills both, only once.
        /// </summary>
        private IComparisonService synchronizationService;
        private ISchemaComparisonOptions synchronizationOptions;

        /// <summary>
        /// Replaced by every StartSearch; FullTextSearch links its token to describer.Cancel, and
        /// CancelOperation cancels it.
        /// </summary>
        private CancellationTokenSource cts;
        private ICodeFormatter codeFormatter;
        /// <summary>
        /// The running search. OnOperationDone sets it to null only if it is still the same
        /// instance, so a newer search started afterwards is kept.
        /// </summary>
        protected FindObjectOperation operation;
        protected string objectSearchPattern;

        /// <summary>
        /// Regex built from FindWhat, upper-cased first unless MatchCase; GetMatches and
        /// LookForData use it on text.
        /// </summary>
        protected string dataSearchPattern;
        /// <summary>
        /// LIKE form of the same text, wrapped in '%' and escaped by DbObjectPatternToSqlPattern;
        /// GetWherePattern puts it into SQL.
        /// </summary>
        protected string dataSearchPatternConverted;
        protected readonly ISchemaObjectNameConverter nameConverter;

        /// <summary>
        /// Selected objects to search, as a map of string keys to collections of names.
        /// </summary>
        private IDictionary<string, ICollection<string>> findObjects;
        private string[] ownerObjects;
        private FindOptions findOptions;
        private List<string> findTypes;
        private List<IFindObjectResult> results;

        /// <summary>
        /// GetMatches splits scripts on '\n' only, and the '\r' left at each line end is removed
        /// through trimChars before matching.
        /// </summary>
        private readonly char[] tokenSeparators = { '\n' };
        private readonly char[] trimChars = new []{'\n', '\r', '\0'};

        /// <summary>
        /// Default row query: {0} is the object's full name and {1} the WHERE clause from
        /// GetWherePattern, so at most 500 rows of each table are read.
        /// </summary>
        protected string selectClausePattern = "SELECT TOP 500 * FROM {0} {1}";
        /// <summary>
        /// Holds the full script or row XML of each result, keyed by the result object's id; it is
        /// cleared by Dispose and by each first StartSearch.
        /// </summary>
        private readonly ITextCache textCache = new TextCache();

        private readonly IIocContainer container;
        EventHandler operationStart;

        EventHandler<EventArgs<bool>> operationStop;

        #endregion private members

        #region constructors

        /// <summary>
        /// The schema name converter is resolved once here, because result building and WHERE
        /// building quote names through it.
        /// </summary>
        protected DbObjectFindProvider(IIocContainer container)
        {
            this.container = container;
            this.results = new List<IFindObjectResult>();
            nameConverter = this.Container.Resolve<ISchemaObjectNameConverter>();
        }

        #endregion constructors

        #region IDisposable

        /// <summary>
        /// Only empties the result text cache; the running operation and the token source are left
        /// as they are.
        /// </summary>
        public void Dispose()
        {
            textCache.Clear();
        }

        #endregion IDisposable

        protected IIocContainer Container { get { return container; } }

        private ICodeFormatter CodeFormatter
        {
            // Resolved lazily on first use by Format, then reused.
            get { return codeFormatter ?? (codeFormatter = Container.Resolve<ICodeFormatter>()); }
        }

        /// <summary>
        /// Extra characters that DbObjectPatternToSqlPattern escapes beyond '%' and '_'; the base
        /// adds none.
        /// </summary>
        protected virtual char[] ProviderSpecificEscapedSqlChars { get { return Array.Empty<char>(); } }
        /// <summary>
        /// True escapes LIKE metacharacters with a backslash, as in "\%"; false wraps them in
        /// brackets, as in "[%]".
        /// </summary>
        protected virtual bool UseEscapeInLike { get { return true; } }

        #region public members

        #region IDbObjectFindProvider members

        public IDataConnectionSupport ConnectionSupport
        {
            get
            {
                return connectionSupport;
            }
            set
            {
                // Moves the Closing handler from the old connection to the new one, so only the
                // current connection can cancel the search.
                if (connectionSupport != null)
                {
                    connectionSupport.Closing -= this.OnClosing;
                }
                connectionSupport = value;
                connectionSupport.Closing += this.OnClosing;
            }
        }

        /// <summary>
        /// If true then columns Name and Source are combined in the search result
        /// </summary>
        public bool CombineNameAndSource { get; set; }

        /// <summary>
        /// Closing the connection cancels a search that has not finished yet.
        /// </summary>
        private void OnClosing(object sender, EventArgs e)
        {
            if (operation != null && !operation.IsDone)
            {
                operation.Cancel();
            }
        }

        public string FindWhat
        {
            get
            {
                return findWhat;
            }
            set
            {
                // A new search text makes both derived patterns stale, so they are cleared until
                // SearchOperation rebuilds them.
                findWhat = value;
                dataSearchPattern = string.Empty;
                dataSearchPatternConverted = string.Empty;
            }
        }

        public string NameFilter
        {
            get
            {
                return nameFilter;
            }
            set
            {
                this.nameFilter = value;
                // A new filter makes the derived regex stale, so it is cleared.
                this.objectSearchPattern = string.Empty;
            }
        }

        public IDictionary<string, ICollection<string>> FindObjects
        {
            get
            {
                return this.findObjects;
            }
            set
            {
                this.findObjects = value;
            }
        }

        public string[] OwnerObjects
        {
            get
            {
                return this.ownerObjects;
            }
            set
            {
                this.ownerObjects = value;
            }
        }

        public FindOptions FindOptions
        {
            get
            {
                return this.findOptions;
            }
            set
            {
                this.findOptions = value;
            }
        }

        /// <summary>
        /// List of object types to be searched in
        /// </summary>
        public List<string> FindTypes
        {
            get
            {
                return this.findTypes;
            }
            set
            {
                this.findTypes = value;
            }
        }

        /// <summary>
        /// Gets Results list.
        /// </summary>
        public List<IFindObjectResult> Results
        {
            get
            {
                return this.results;
            }
            private set
            {
                this.results = value;
            }
        }

        public abstract List<string> GetSearchObjectTypes(ObjectSearchMode mode);

        public virtual string GetDisplayGroupNameByType(string groupType)
        {
            return groupType;
        }

        public virtual string GetTypeGroupName(string typeName)
        {
            return null;
        }

        /// <summary>
        /// Get a list of available databases 
        /// </summary>
        /// <returns></returns>
        public abstract IEnumerable<string> GetAvailableDatabases();

        /// <summary>
        /// Gets tables and views of the owner to search data in
        /// </summary>
        public abstract bool GetObjectsForDataSearch(string owner, IAsyncOperation asyncCallback, out IEnumerable<string> tables, out IEnumerable<string> views);

        /// <summary>
        /// Passing firstOperation false continues a multi-step search: earlier results and cached
        /// texts are kept, and the status text is carried over, which needs a previous operation to
        /// exist.
        /// </summary>
        public void StartSearch(ObjectSearchMode searchMode, bool firstOperation = true)
        {
            // Cleared so no LIKE pattern from an earlier run is used before SearchOperation
            // rebuilds it.
            dataSearchPatternConverted = null;
            if (onAsyncFail == null)
                onAsyncFail = OnOperationFail;
            if (synchronizer == null)
                synchronizer = ServiceManager.SyncInvoke;

            // start searching operation
            cts = new CancellationTokenSource();
            // Only a first operation resets results and cached texts; a follow-up adds to them.
            if (firstOperation)
            {
                results.Clear();
                textCache.Clear();
            }

            string statusString = firstOperation ? string.Empty : operation.StatusText;
            operation = new FindObjectOperation(SearchOperation, searchMode)
            {
                StatusText = statusString,
                ConnectionSupport = ConnectionSupport,
                Databases = OwnerObjects
            };

            // Handlers are attached before Start so a quick failure or completion is not missed;
            // OnOperationDone detaches them again.
            operation.Failed += onAsyncFail;
            operation.Done += OnOperationDone;

            operation.Start(false);

            // Raised after Start(false) returns, so listeners hear of the start once the operation
            // has been launched.
            OnOperationStart();
        }

        /// <summary>
        /// Asynchronous cancel operation. Returns immediately
        /// </summary>
        public void CancelOperation()
        {
            // Requires StartSearch to have run, because cts is only created there; the token
            // cancels the describer and the operation cancel stops the loops that poll
            // CancelRequested.
            cts.Cancel();
            operation?.Cancel();
        }

        #endregion IDbObjectFindProvider members

        public virtual bool IsSystemDatabase(string database)
        {
            return false;
        }

        #endregion public members

        /// <summary>
        /// Search object in database server
        /// </summary>
        protected virtual void SearchOperation()
        {
            objectSearchPattern = nameFilter;
            dataSearchPattern = findWhat;

            // A filter such as "*" or "***" matches everything, so the empty pattern stands for
            // "no name filter".
            if (nameFilter.Trim('*') == string.Empty)
            {
                objectSearchPattern = string.Empty;
            }
            else
            {
                // In object mode the user's wildcard and whole-word options apply; in other modes
                // wildcards are always on and whole-word is used only when the filter contains a
                // wildcard.
                if (operation.SearchMode == ObjectSearchMode.DBObjects)
                {
                    objectSearchPattern = MiscUtils.GetRegexpPattern(objectSearchPattern, FindOptions.UseWildCards, FindOptions.MatchWholeWord);
                }
                else
                {
                    objectSearchPattern = MiscUtils.GetRegexpPattern(objectSearchPattern, true, MiscUtils.WildCardExist(objectSearchPattern));
                }
            }

            // Upper-casing happens before LIKE conversion so it agrees with GetSubCondition, which
            // wraps columns in UPPER() when case is ignored.
            if (!FindOptions.MatchCase)
            {
                dataSearchPattern = dataSearchPattern.ToUpper();
            }

            // Both forms come from the same upper-cased text: the LIKE one filters rows on the
            // server and the regex one confirms and counts matches on the client.
            dataSearchPatternConverted = DbObjectPatternToSqlPattern(dataSearchPattern, FindOptions.UseWildCards);
            dataSearchPattern = MiscUtils.GetRegexpPattern(dataSearchPattern, FindOptions.UseWildCards, FindOptions.MatchWholeWord);

            // Only data-source searches need alter scripts, so the comparison service is prepared
            // only here.
            if (operation.SearchMode == ObjectSearchMode.DataSource)
            {
                InitSynchronizationContext();
            }
        }

        protected virtual void TuneDescriber(IDbObjectDescriber describer)
        {
        }

        /// <summary>
        /// Fills describedObjects from the describer for one group and owner. Unless the owner's
        /// trigger entry is null, a Trigger group adds only triggers not already present and
        /// returns, while a Table group first adds each table's triggers that are not yet listed
        /// and not chosen by name in the Trigger group. Every other case appends all described
        /// objects.
        /// </summary>
        protected virtual void CopyToDescribedObjects(SortedList<string, SortedList<string, IList<KeyValuePair<string, string>>>> objectsInfo, List<IDbObject> describedObjects, IDbObjectDescriber describer, string groupName, string ownerName)
        {
            if (!IsTriggerAsTableProvider(objectsInfo, ownerName))
            {
                if (groupName == "Trigger")
                {
                    foreach (IDbObject o in describer.DescribedObjects)
                        if (!describedObjects.Contains(o))
                        {
                            describedObjects.Add(o);
                        }

                    return;
                }

                // add back references to triggers for tables if SelectedTriggers are not null
                if (groupName == "Table")
                    for (var i = 0; i < describer.DescribedObjects.Count; i++)
                    {
                        if (describer.DescribedObjects[i] is IDbTable table && table.Triggers != null)
                        {
                            foreach (IDbObject o in table.Triggers)
                            {
                                // Triggers picked explicitly are left out here because the Trigger
                                // group describes them itself.
                                if (!describedObjects.Contains(o) && !IsSelectedTrigger(objectsInfo, ownerName, o))
                                {
                                    describedObjects.Add(o);
                                }
                            }
                        }
                    }
            }

            describedObjects.AddRange(describer.DescribedObjects);
        }

        /// <summary>
        /// Perform search operation
        /// </summary>
        /// <param name="objects"></param>
        protected void FullTextSearch(IEnumerable<DbObjectInfo> objects)
        {
            IDbObjectDescriber describer = Container.Resolve<IDbObjectDescriberFactory>().Create();

            describer.ConnectionSupport = ConnectionSupport;
            // Caching is off and a private TextCache is used, so texts read here are dropped when
            // the using block ends.
            describer.CacheObjects = false;

            using (var cache = new TextCache())
            {
                describer.TextCache = cache;

                // Cancelling the token cancels the describer; ThrowIfCancellationRequested then
                // ends the loops with OperationCanceledException.
                CancellationTokenRegistration tokenRegistration = cts.Token.Register(() => describer.Cancel());
                try
                {
                    describer.Failed += (s, e) => { e.Rethrow = true; };
                    // Describer errors are logged and ignored through OnDescriberError, so one
                    // failing object does not stop its group.
                    describer.Error += OnDescriberError;

                    try
                    {
                        var describedObjects = new List<IDbObject>(objects.Count());

                        // Type -> database -> (schema, name) list, built by AddObjectInfo; sorted
                        // keys give a stable order by type and then database.
                        var objectsInfo = new SortedList<string, SortedList<string, IList<KeyValuePair<string, string>>>>();
                        foreach (DbObjectInfo objInfo in objects)
                        {
                            AddObjectInfo(objectsInfo, objInfo);
                        }

                        foreach (KeyValuePair<string, SortedList<string, IList<KeyValuePair<string, string>>>> p in objectsInfo)
                        {
                            string groupName = p.Key;
                            foreach (KeyValuePair<string, IList<KeyValuePair<string, string>>> p2 in p.Value)
                            {
                                // Only object names are passed as criteria (see GetCriteria); the
                                // schema part of each pair is dropped.
                                object[] searchObjects = p2.Value != null ? GetCriteria(p2.Value) : null;
                                try
                                {
                                    describedObjects.Clear();

                                    if (groupName == "Database" ||
                                        groupName == "Schema")
                                    {
                                        // A database or schema group with no names has nothing to
                                        // look up, so it is skipped.
                                        if (searchObjects == null)
                                            continue;

                                        foreach (object searchObject in searchObjects)
                                        {
                                            ThrowIfCancellationRequested(describer);

                                            var temp = Container.Resolve<IDbObjectCache>(ServiceManager.GetContainer(ConnectionSupport.Provider)).GetManager(ConnectionSupport);

                                            // String criteria are looked up as databases in the
                                            // object cache; any other criterion is used directly
                                            // as an IDbObject.
                                            IDbObject dbObject = searchObject is string ? temp.FindDatabase((string)searchObject) : (IDbObject)searchObject;
                                            if (dbObject == null && searchObject != null)
                                            {
                                                throw new NotExistedException(searchObject.ToString());
                                            }

                                            dbObject.Describe(true);
                                            describedObjects.Add(dbObject);
                                        }
                                    }
                                    else
                                    {
                                        // The group's database key is passed as DatabaseName, and
                                        // ForceRefresh makes the describer reload the objects.
                                        describer.DatabaseName = p2.Key;
                                        describer.GroupName = groupName;
                                        describer.Criteria = searchObjects;
                                        describer.ForceRefresh = true;
                                        TuneDescriber(describer);
                                        describer.Invoke();

                                        ThrowIfCancellationRequested(describer);

                                        CopyToDescribedObjects(objectsInfo, describedObjects, describer, groupName, p2.Key);
                                    }

                                    foreach (IDbObject dbObject in describedObjects)
                                    {
                                        ThrowIfCancellationRequested(describer);

                                        // The script compared is the alter script made with the
                                        // options set in InitSynchronizationContext, and null is
                                        // passed as the second object.
                                        string script = synchronizationService.GetAlterScript(dbObject, null, synchronizationOptions);

                                        ThrowIfCancellationRequested(describer);

                                        GetMatches(dbObject, script);
                                    }
                                }
                                finally
                                {
                                    // Cleared in finally so objects from a failed or cancelled
                                    // group are not kept for the next one.
                                    describedObjects.Clear();
                                }
                            }
                        }
                    }
                    finally
                    {
                        describer.Failed -= (s, e) => { e.Rethrow = true; };
                        describer.Error -= OnDescriberError;
                    }
                }
                finally
                {
                    tokenRegistration.Dispose();
                }
            }
        }

        protected virtual string GetObjectType(IDbObject dbObject)
        {
            return dbObject.ObjectType;
        }

        /// <summary>
        /// Converts Like pattern to SQL Like query condition.
        /// </summary>
        /// <param name="pattern">Pattern to find.</param>
        /// <param name="useWildCards">Parameter</param>
        /// <param name="escapeLikePattern"></param>
        /// <returns>SQL Like query condition.</returns>
        private string DbObjectPatternToSqlPattern(string pattern, bool useWildCards, bool escapeLikePattern = false)
        {
            StringBuilder sb = new StringBuilder(pattern.Length * 2);

            bool slashPresent = false;

            // Unless escapeLikePattern is set the result is wrapped in '%', so it matches anywhere
            // in the value.
            if (!escapeLikePattern)
                sb.Append("%");

            foreach (char ch in pattern)
            {
                switch (ch)
                {
                    #region symbols needed to be escaped in sql for every type of server
                    // Quotes are doubled in every mode, because the pattern is put inside '...' by
                    // GetSubCondition.
                    case '\'':
                        sb.Append("''");
                        continue;
                    #endregion symbols needed to be escaped in sql for every type of server
                    case '%':
                    case '_':
                    #region symbols needed to be escaped in sql for specific server
                    // Checked before wildcard handling, so a literal '%' or '_' typed by the user
                    // stays literal, while '*' and '?' below turn into the unescaped SQL
                    // wildcards.
                    case char c when ProviderSpecificEscapedSqlChars.Contains(c):
                    #endregion symbols needed to be escaped in sql for specific server
                        sb.AppendFormat(UseEscapeInLike ? "\\{0}" : "[{0}]", ch);
                        continue;
                }

                if (useWildCards)
                {
                    switch (ch)
                    {
                        case '\\':
                            if (slashPresent)
                            {
                                //escape slash if one are the
                                sb.Append(new string('\\', UseEscapeInLike ? 4 : 2));
                            }
                            // Toggles, so "\\" counts as one escaped backslash and leaves no
                            // pending escape for the next character.
                            slashPresent = !slashPresent;
                            continue;
                        case '?':
                        case '*':
                            if (slashPresent)
                            {
                                //if slash present in the string - process them like regular chars
                                sb.Append(ch);
                                slashPresent = false;
                            }
                            else
                            {
                                //or convert to wildcards in sql server
                                sb.Append(ch == '?' ? "_" : "%");
                            }
                            continue;
                    }
                }
                else if (ch == '\\')
                {
                    sb.Append(new string('\\', UseEscapeInLike ? 4 : 1));
                    continue;
                }
                // Any plain character ends a pending escape, which is how a lone backslash before
                // it disappears.
                slashPresent = false;
                sb.Append(ch);
            }

            if (!escapeLikePattern)
            {
                sb.Append("%");
            }

            return sb.ToString();
        }

        /// <summary> build search description and search for a data
        /// </summary>
        /// <param name="currentObject"></param>
        /// <param name="script"></param>
        private void GetMatches(IDbObject currentObject, string script)
        {
            RegexOptions regexOptions = RegexOptions.None;

            if (!FindOptions.MatchCase)
            {
                regexOptions |= RegexOptions.IgnoreCase;
            }

            script = Format(currentObject, script);

            var matchInfo = new List<Tuple<int, string>>();

            // Null means comments are searched; otherwise CommentsRemover masks comment text line
            // by line, which needs lines in ascending order as the loop provides.
            var uncommentedScript = FindOptions.SearchInComments ? null : new CommentsRemover(script, Container);

            var lines = script.Split(tokenSeparators);
            for (var lineNumber = 0; lineNumber < lines.Length; lineNumber++)
            {
                string text = uncommentedScript?.MaskLine(lineNumber, lines[lineNumber]) ?? lines[lineNumber];
                if (string.IsNullOrEmpty(text))
                    continue;

                // Matching runs on the trimmed line, while the stored entry keeps the untrimmed,
                // comment-masked text.
                for (Match match = Regex.Match(text.Trim(trimChars), dataSearchPattern, regexOptions);
                    match.Success;
                    match = match.NextMatch())
                {
                    // Ends without adding a result, so a cancelled object produces no partial
                    // entry.
                    if (operation.CancelRequested)
                    {
                        //we dont need this operation anymore
                        return;
                    }

                    matchInfo.Add(new Tuple<int, string>(lineNumber + 1, text)); // Let's count from 1
                }
            }

            if (matchInfo.Count > 0)
            {
                operation.StatusBarText(currentObject.Owner, currentObject.Name);

                var objInfo = new DbObjectInfo(currentObject.Owner, currentObject.SchemaName, currentObject.Name,
                    GetObjectType(currentObject), null, null, nameConverter);

                AddResult(objInfo, matchInfo, script);
            }
        }

        /// <summary>
        /// Adds objInfo to the type -&gt; database -&gt; (schema, name) map. Aggregate,
        /// table-valued and scalar functions all go under "Function", so one describer call covers
        /// them. For example, two ScalarFunction entries in database D end up as
        /// objectsInfo["Function"]["D"] holding both pairs.
        /// </summary>
        private void AddObjectInfo(SortedList<string, SortedList<string, IList<KeyValuePair<string, string>>>> objectsInfo, DbObjectInfo objInfo)
        {
            string type = (objInfo.DbType == "AggregateFunction" ||
                           objInfo.DbType == "TableValuedFunction" ||
                           objInfo.DbType == "ScalarFunction"
                ? "Function"
                : objInfo.DbType);

            SortedList<string, IList<KeyValuePair<string, string>>> group;

            if (objectsInfo.ContainsKey(type))
            {
                group = objectsInfo[type];
            }
            else
            {
                group = new SortedList<string, IList<KeyValuePair<string, string>>>();
                objectsInfo.Add(type, group);
            }

            if (!@group.ContainsKey(objInfo.Database))
            {
                group.Add(objInfo.Database, new List<KeyValuePair<string, string>>());
            }

            @group[objInfo.Database].Add(new KeyValuePair<string, string>(objInfo.Schema, objInfo.Name));
        }

        /// <summary>
        /// True when the Trigger group holds ownerName with a null list; in that case
        /// CopyToDescribedObjects skips its trigger handling and only appends the described
        /// objects.
        /// </summary>
        private bool IsTriggerAsTableProvider(SortedList<string, SortedList<string, IList<KeyValuePair<string, string>>>> objectsInfo, string ownerName)
        {
            if(objectsInfo.ContainsKey("Trigger"))
            {
                var triggers = objectsInfo["Trigger"];
                if (triggers.ContainsKey(ownerName) && triggers[ownerName] == null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when the trigger is also chosen in the trigger group for the owner.
        /// </summary>
        private static bool IsSelectedTrigger(SortedList<string, SortedList<string, IList<KeyValuePair<string, string>>>> objectsInfo, string ownerName, IDbObject trigger)
        {
            // Triggers are compared by name only and ordinally, so case must agree exactly.
            if (!objectsInfo.ContainsKey("Trigger") || !objectsInfo["Trigger"].ContainsKey(ownerName))
                return false;
            var triggers = objectsInfo["Trigger"][ownerName];
            return triggers != null && triggers.Any(t => string.Equals(t.Value, trigger.Name, StringComparison.Ordinal));
        }

        private void ThrowIfCancellationRequested(IDbObjectDescriber describer)
        {
            if (describer.CancelRequested)
                throw new OperationCanceledException();
        }

        /// <summary>
        /// Returns only the name part of each pair; overrides can also use the schema.
        /// </summary>
        protected virtual object[] GetCriteria(IEnumerable<KeyValuePair<string, string>> objects)
        {
            object[] criteria =
                objects.Select(o => o.Value).ToArray();
            return criteria;
        }

        /// <summary>
        /// Checks if the string entirely matches the pattern.
        /// </summary>
        /// <param name="s">String to check,</param>
        /// <param name="searchPattern">Pattern to check.</param>
        /// <param name="ignoreCase">Specifies whether case shold be ignored.</param>
        /// <returns>True if string matches pattern. Otherwise, false.</returns>
        protected bool IsMatch(string s, string searchPattern, bool ignoreCase)
        {
            Match m = ignoreCase
                ? Regex.Match(s, searchPattern, RegexOptions.IgnoreCase)
                : Regex.Match(s, searchPattern);
            return m.Success && m.Length == s.Length;
        }

        /// <summary>
        /// This method is used to create search and group condition for query
        /// </summary>
        /// <param name="owner">owner parameter</param>
        /// <param name="dataBases">sub owner parameter</param>
        /// <returns>search string</returns>
        protected string GetSchemaSearchString(string owner, string[] dataBases)
        {
            StringBuilder sb = new StringBuilder();

            if (dataBases != null && dataBases.Length > 0 && !FindOptions.CheckAllOwners)
            {
                var flag = false;

                foreach (string database in dataBases)
                {
                    // The shared flag makes the first call open "owner in (" and later calls add
                    // ", 'name'"; the closing bracket is added once below.
                    sb.Append(GetObjectSearchString(ref flag, owner, string.Format(CultureInfo.InvariantCulture, "{0}{1}{0}", "'", nameConverter.DoubleStringQuote(database))));
                }
            }
            string s = sb.ToString();
            if (s != string.Empty)
            {
                s += ")";
            }
            return s;
        }

        protected string GetObjectSearchString(ref bool flag, string field, string meaning)
        {
            // Returns a fragment, not the whole list: "field in (meaning" the first time, when
            // flag is false and is set to true, and ", meaning" after that.
            string commaString = string.Empty;
            if (!flag)
            {
                flag = true;
                commaString = field + " in (" + meaning;
            }
            else
            {
                commaString = commaString + ", " + meaning;
            }
            return commaString;
        }

        /// <summary>
        /// Returns a query used only to read column metadata through GetSchemaTable.
        /// </summary>
        protected virtual string GetSchemaTableQuery(string tableName)
        {
            return string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0}", tableName);
        }

        /// <summary>
        /// Serializes the table as indented XML under a "data" root, with the table renamed to
        /// "CacheTable"; this XML is the text cached for data results.
        /// </summary>
        protected string DataTableToString(DataTable dataTable)
        {
            string returnValue = string.Empty;
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter))
                {
                    dataTable.TableName = "CacheTable";
                    xmlTextWriter.Formatting = Formatting.Indented;
                    xmlTextWriter.WriteStartDocument();
                    xmlTextWriter.WriteStartElement("data");
                    ((IXmlSerializable)dataTable).WriteXml(xmlTextWriter);
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndDocument();
                    xmlTextWriter.Flush();
                    xmlTextWriter.Close();
                    stringWriter.Flush();
                    returnValue = stringWriter.ToString();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// The base ignores rows and columnNumber; overrides can use them to build their own column
        /// list.
        /// </summary>
        protected virtual string GetLookForDataQuery(string objectName, DataRowCollection rows, int columnNumber, string wherePattern)
        {
            return string.Format(selectClausePattern, objectName, wherePattern);
        }

        /// <summary>
        /// Start search for data in specified table.
        /// </summary>
        /// <param name="info">Object which data is searched for.</param>
        /// <param name="database">Table's database name.</param>
        protected void LookForData(DbObjectInfo info, string database)
        {
            IDataReader dataReader = null;
            DataTable schemaTable;
            try
            {
                // Objects whose full name contains "xml" in any case are skipped without any
                // query.
                if (operation.CancelRequested || info.FullName.ToLower().IndexOf("xml") >= 0)
                {
                    return;
                }

                schemaTable = operation.GetCommand(database).GetSchemaTable(GetSchemaTableQuery(info.FullName));
                Argument.VerifyNotNull(schemaTable, "DbObjectFindProvider.LookForData: \"table\" is null");
            }
            catch (Exception ex)
            {
                Tracer.WriteException(ex);
                Tracer.WriteErrorLine($"#1.ConnectionSupport is null: {ConnectionSupport == null}");
                if (ConnectionSupport.IsFatalError(ex))
                {
                    throw;
                }
                return;
            }

            var columndtOriginalCaseNames = new Dictionary<string, string>();
            // Also fills columndtOriginalCaseNames with each column's bare name and its condition;
            // the map goes with the result.
            string wherePattern = GetWherePattern(
                dataSearchPatternConverted, schemaTable.Rows, schemaTable.Columns.IndexOf(SchemaTableColumn.ColumnName),
                columndtOriginalCaseNames);

            // No column passed CheckColumnType, so a query would have no condition; the table is
            // skipped.
            if (wherePattern == string.Empty) // where part has all columns excluded, no reason to proceed further
            {
                return;
            }

            try
            {
                if (operation.CancelRequested)
                {
                    //we dont need this operation anymore
                    return;
                }

                dataReader = operation.GetCommand(database).ExecuteReader(GetLookForDataQuery(info.FullName, schemaTable.Rows, schemaTable.Columns.IndexOf(SchemaTableColumn.ColumnName), wherePattern));

                if (dataReader == null)
                {
                    return;
                }

                if (operation.CancelRequested)
                {
                    //we dont need this operation anymore
                    return;
                }

                // Replaced by the schema of the actual result, so ordinals below match the
                // reader's fields and their provider types.
                schemaTable = dataReader.GetSchemaTable();

                int matchedRowCount = 0;
                int matchedValueCount = 0;
                DataTable resultTable = null;

                while (dataReader.Read())
                {
                    // Created on the first row only, so a table with no rows creates no result
                    // table.
                    if (resultTable == null)
                    {
                        resultTable = new DataTable { Locale = CultureInfo.InvariantCulture };
                        for (int fieldOrdinal = 0; fieldOrdinal < dataReader.FieldCount; fieldOrdinal++)
                        {
                            resultTable.Columns.Add().ColumnName = schemaTable.Rows[fieldOrdinal][SchemaTableColumn.ColumnName].ToString();
                        }
                    }

                    bool foundInRows = false;
                    string editedValue = string.Empty;
                    var addedData = new List<object>();
                    for (int fieldOrdinal = 0; fieldOrdinal < dataReader.FieldCount; fieldOrdinal++)
                    {
                        editedValue = string.Empty;
                        if (operation.CancelRequested)
                        {
                            //we dont need this operation anymore
                            return;
                        }

                        // Excluded or null fields still add an empty string, so each row keeps one
                        // cell per column.
                        if (dataReader.GetValue(fieldOrdinal) == null || !CheckColumnType(Convert.ToInt32(schemaTable.Rows[fieldOrdinal]["ProviderType"])))
                        {
                            addedData.Add(editedValue);
                            continue;
                        }

                        // Line breaks and NUL characters are removed before matching, so a value
                        // split over lines matches as one line.
                        editedValue = new StringBuilder(GetStringFromFieldValue(dataReader, fieldOrdinal))
                            .Replace("\r\n", "")
                            .Replace("\n", "")
                            .Replace("\0", "").ToString();

                        MatchCollection matches = Regex.Matches(editedValue, dataSearchPattern, CreateLookForDataOptions(Convert.ToInt32(schemaTable.Rows[fieldOrdinal]["ProviderType"])));

                        if (operation.CancelRequested)
                        {
                            //we dont need this operation anymore
                            return;
                        }

                        // matchedValueCount adds every regex hit, so one value with three hits
                        // counts three.
                        if (matches.Count > 0)
                        {
                            foundInRows = true;
                            matchedValueCount += matches.Count;
                        }
                        // Values over 2048 characters are cut after matching, so matches past that
                        // point are counted but not kept in the stored row.
                        if (editedValue.Length > 2048)
                        {
                            editedValue = editedValue.Substring(0, 2048);
                        }
                        addedData.Add(editedValue);
                    }

                    // Only rows with at least one matching field are kept; the rest are read and
                    // dropped.
                    if (foundInRows)
                    {
                        matchedRowCount++;
                        resultTable.Rows.Add(addedData.ToArray());
                    }

                    if (operation.CancelRequested)
                    {
                        //we dont need this operation anymore
                        return;
                    }
                }

                if (matchedRowCount > 0)
                {
                    operation.StatusBarText(info.Database, info.Name);
                    var dbObjectInfo = new DbObjectInfo(info.Database, info.Schema, info.Name,
                                                info.DbType, null, null, nameConverter);

                    AddResult(dbObjectInfo, DataTableToString(resultTable), matchedValueCount, columndtOriginalCaseNames);
                }
            }
            catch (Exception ex)
            {
                Tracer.WriteException(ex);
                Tracer.WriteErrorLine($"#2.ConnectionSupport is null: {ConnectionSupport == null}");
                if (ConnectionSupport.IsFatalError(ex))
                {
                    throw;
                }
            }
            finally
            {
                dataReader?.Close();
            }
        }

        /// <summary>
        /// The base uses Multiline, plus IgnoreCase unless MatchCase is set; columnType lets
        /// overrides vary this by column type.
        /// </summary>
        protected virtual RegexOptions CreateLookForDataOptions(int columnType)
        {
            var result = RegexOptions.Multiline;
            if (!FindOptions.MatchCase)
            {
                result |= RegexOptions.IgnoreCase;
            }
            return result;
        }

        /// <summary>
        /// Builds " WHERE ( c1 OR c2) " from one condition per column that passes CheckColumnType,
        /// and returns an empty string when none does. With columns A and B and MatchCase off, each
        /// condition is "UPPER(&lt;quoted A&gt;) LIKE '%X%'". The where map keeps the first
        /// condition for each bare name and ignores duplicates.
        /// </summary>
        private string GetWherePattern(string pattern, DataRowCollection rows, int columnNameOrdinal, Dictionary<string, string> where)
        {
            var wherePattern = new StringBuilder();

            var hasWhere = false;
            foreach (DataRow row in rows)
            {
                var type = Convert.ToInt32(row["ProviderType"]);
                if (CheckColumnType(type))
                {
                    wherePattern.Append(hasWhere ? " OR " : " ");

                    // Square brackets and quotes are stripped from the column name, so the map
                    // key uses the bare name; the condition quotes it.
                    var columdt = nameConverter.Validate(row[columnNameOrdinal] as string, ValidateOptions.RemoveSquare | ValidateOptions.RemoveQuotes);
                    var meaning = string.Format(GetSubCondition(type), nameConverter.Validate(columdt, ValidateOptions.Quote), pattern);

                    wherePattern.Append(meaning);
                    hasWhere = true;

                    if (!where.ContainsKey(columdt))
                    {
                        where.Add(columdt, meaning);
                    }
                }
            }

            if (wherePattern.Length > 0)
            {
                wherePattern.Insert(0, " WHERE (");
                wherePattern.Append(") ");
            }

            return wherePattern.ToString();
        }

        /// <summary>
        /// Filter for the provider type code of a column; the base searches every column.
        /// </summary>
        protected virtual bool CheckColumnType(int type)
        {
            return true;
        }

        /// <summary>
        /// Adds a result with no cached text; the owner and owner type go into the DbObjectInfo and
        /// the schema is empty.
        /// </summary>
        protected void AddResult(string database, string owner, string ownerType, string objectName, string objectType)
        {
            var info = new DbObjectInfo(database, string.Empty, objectName, objectType, owner, ownerType, nameConverter);
            AddResult(info, string.Empty);
        }

        /// <summary>
        /// Data result: the row XML goes into the text cache under the result object's id, and the
        /// match count and column conditions go with the result.
        /// </summary>
        private void AddResult(DbObjectInfo info, string data, int matchedValueCount, Dictionary<string, string> where)
        {
            var temp = new FindObjectResult(ConnectionSupport, info, textCache, matchedValueCount, where);

            textCache.AddObject(temp.CreateDbObject().GetObjectId(), data);

            // In combined mode each result goes straight to AddResultItem on the synchronizer's
            // thread and is not put in Results; with no handler it is dropped.
            if (CombineNameAndSource)
            {
                if (AddResultItem != null)
                {
                    synchronizer.Invoke(AddResultItem, new object[] { temp });
                }
            }
            else
            {
                Results.Add(temp);
            }
            // Each added result pauses the worker for 10 ms.
            Thread.Sleep(10);
        }

        /// <summary>
        /// Add occurrence result.
        /// </summary>
        /// <param name="info">Represent result set.</param>
        /// <param name="matchData"></param>
        protected void AddResult(DbObjectInfo info, string matchData)
        {
            var temp = new FindObjectResult(ConnectionSupport, info, textCache, matchData);

            if (CombineNameAndSource)
            {
                if (AddResultItem != null)
                {
                    synchronizer.Invoke(AddResultItem, new object[] { temp });
                }
            }
            else
            {
                Results.Add(temp);
            }
            Thread.Sleep(10);
        }

        /// <summary>
        /// Add occurrence result.
        /// </summary>
        /// <param name="info">Represent result set.</param>
        /// <param name="matches"></param>
        /// <param name="data"></param>
        private void AddResult(DbObjectInfo info, IEnumerable<Tuple<int, string>> matches, string data)
        {
            var temp = new FindObjectResult(ConnectionSupport, info, textCache, matches);
            textCache.AddObject(temp.CreateDbObject().GetObjectId(), data);

            if (CombineNameAndSource)
            {
                if (AddResultItem != null)
                {
                    synchronizer.Invoke(AddResultItem, new object[] { temp });
                }
            }
            else
            {
                Results.Add(temp);
            }
            Thread.Sleep(10);
        }

        /// <summary>
        /// The format has {0} for the quoted column and {1} for the LIKE pattern. The UPPER form
        /// relies on the pattern having been upper-cased in SearchOperation.
        /// </summary>
        protected virtual string GetSubCondition(int typeId)
        {
            if (!FindOptions.MatchCase)
                return "UPPER({0}) LIKE '{1}'";

            return "{0} LIKE '{1}'";
        }

        /// <summary>
        ///  search operation started
        /// </summary>
        public event EventHandler OperationStart
        {
            add { operationStart = (EventHandler)Delegate.Combine(operationStart, value); }
            remove { operationStart = (EventHandler)Delegate.Remove(operationStart, value); }
        }

        /// <summary>
        ///  search operation stopped
        /// </summary>
        public event EventHandler<EventArgs<bool>> OperationStop
        {
            add { operationStop = (EventHandler<EventArgs<bool>>)Delegate.Combine(operationStop, value); }
            remove { operationStop = (EventHandler<EventArgs<bool>>)Delegate.Remove(operationStop, value); }
        }

        /// <summary>
        /// Invoked to add results to result list
        /// </summary>
        public event DelegateAddItem AddResultItem;

        #region private implementation

        /// <summary>
        /// Initializes synchronization context to compare dynamically loaded object with default (generated from scratch) one.
        /// </summary>
        private void InitSynchronizationContext()
        {
            if (synchronizationService == null)
            {
                IIocContainer cont = ServiceManager.GetContainer(ConnectionSupport.Provider);

                synchronizationService = cont.Resolve<IComparisonService>();
                synchronizationOptions = synchronizationService.Container.Resolve<ISchemaComparisonOptions>();

                var container = ServiceManager.GetContainer(ConnectionSupport.Provider);
                container.Resolve<IDbObjectScriptGenerationHelper>().TuneSynchronizationOptions(synchronizationOptions);

                if (synchronizationOptions.IsOptionSupported("UseSubSchemaNamePrefix"))
                    synchronizationOptions.SetValue("UseSubSchemaNamePrefix", true);

                if (synchronizationOptions.IsOptionSupported("ExcludeComments"))
                    synchronizationOptions.SetValue("ExcludeComments", true);

                if (synchronizationOptions.IsOptionSupported("IgnoreConstraintSystemNames"))
                    synchronizationOptions.SetValue("IgnoreConstraintSystemNames", false);

                if (synchronizationOptions.IsOptionSupported("IgnoreTableDMLTriggers"))
                    synchronizationOptions.SetValue("IgnoreTableDMLTriggers", false);

                if (synchronizationOptions.IsOptionSupported("UseCreateOrAlter"))
                    synchronizationOptions.SetValue("UseCreateOrAlter", false);
            }
        }

        /// <summary>
        /// Logs the error and sets Ignore, so describing goes on with the remaining objects.
        /// </summary>
        private void OnDescriberError(object sender, DbObjectErrorEventArgs e)
        {
            Tracer.WriteException(e.Exception);
            e.Action = ErrorAction.Ignore;
        }

        /// <summary>
        /// Formats the object text if the object supports formatting.
        /// </summary>
        /// <param name="currentObject"></param>
        /// <param name="text">text to format.</param>
        /// <returns></returns>
        private string Format(IDbObject currentObject, string text)
        {
            if (CanFormatObjectText(currentObject))
            {
                var startIndex = 0;
                for (; startIndex < text.Length && char.IsControl(text[startIndex]); ++startIndex) ;

                text = CodeFormatter.FormatText(text.Substring(startIndex), null, new CodeFormatterSettings(Container,ConnectionSupport?.ServerInformation));
            }
            return text;
        }

        /// <summary>
        /// The base formats every object except DbSourceObject instances.
        /// </summary>
        protected virtual bool CanFormatObjectText(IDbObject dbObject)
        {
            return !(dbObject is DbSourceObject);
        }

        private string GetStringFromFieldValue(IDataReader dataReader, int fieldOrdinal)
        {
            object fieldValue = dataReader.GetValue(fieldOrdinal);

            // Only byte[] values count as binary; other values, including DBNull, are converted to
            // text.
            bool isBlob = !Convert.IsDBNull(fieldValue) &&
                          (fieldValue is byte[]);

            // Binary values are decoded with the system ANSI code page, so text stored as bytes
            // can still match. Dates read as the server writes them, as the LIKE query saw them.
            return isBlob
                ? System.Text.Encoding.Default.GetString(fieldValue as byte[])
                : fieldValue is DateTime date ? date.ToString("yyyy-MM-dd HH:mm:ss.FFFFFF", CultureInfo.InvariantCulture)
                : Convert.ToString(fieldValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Failures are always logged, but reported to the user only if the operation was not
        /// cancelled.
        /// </summary>
        private void OnOperationFail(object sender, AsyncExceptionEventArgs e)
        {
            Tracer.WriteException(e.Exception);
            if (!e.AsyncOperation.CancelRequested)
                ServiceManager.HandleException(sender, e.Exception);
        }

        /// <summary>
        /// OperationStop gets true when the operation did not complete or was cancelled. Handlers
        /// are detached and the operation disposed before the field is cleared.
        /// </summary>
        private void OnOperationDone(object sender, AsyncOperationEventArgs e)
        {
            OnOperationStop(!e.AsyncOperation.HasCompleted || e.AsyncOperation.CancelRequested);

            FindObjectOperation o = (FindObjectOperation)sender;
            o.Failed -= onAsyncFail;
            o.Done -= OnOperationDone;
            o.TryDispose();
            if (operation == o)
            {
                operation = null;
            }
        }

        private void OnOperationStart()
        {
            operationStart?.Invoke(this, EventArgs.Empty);
        }

        private void OnOperationStop(bool haveError)
        {
            operationStop?.Invoke(this, new EventArgs<bool>(haveError));
        }

        private void OnError(object sender, DbObjectErrorEventArgs e)
        {
            e.Handled = true;
            e.Action = ErrorAction.Retry;
        }

        #endregion private implementation

        /// <summary>
        /// Blanks comment text line by line, using comment token spans from the language service's
        /// tokenizer. Its enumerator only moves forward, so MaskLine must be called with
        /// non-decreasing line numbers, and span Y values are taken as the same zero-based line
        /// index.
        /// </summary>
        private class CommentsRemover
        {
            readonly IEnumerator<TextSpan> commentedSpanEnumenator;
            bool eof;

            public CommentsRemover(string text, IIocContainer container)
            {
                var commentedSpans = container.Resolve<ITokenSourceProvider>().GetTokens(text).AsEnumerable()
                    .Where(t => TokenInfo.IsComment(t.Type))
                    .Select(t => new TextSpan(t.Start, t.End));

                commentedSpanEnumenator = commentedSpans.GetEnumerator();
                // eof means no comment spans remain, and each later line is returned as it is.
                eof = !commentedSpanEnumenator.MoveNext();
            }

            private int SpanStartX { get { return commentedSpanEnumenator.Current.Start.X; } }
            private int SpanEndX { get { return commentedSpanEnumenator.Current.End.X; } }
            private int SpanStartY { get { return commentedSpanEnumenator.Current.Start.Y; } }
            private int SpanEndY { get { return commentedSpanEnumenator.Current.End.Y; } }

            /// <summary>
            /// Returns the line unchanged if the next comment starts later, and returns an empty
            /// string if the line lies inside a comment. Otherwise it replaces commented columns
            /// with spaces, so columns keep their positions. For example, a span on this line from
            /// X 2 to 6 blanks characters 2 through 5.
            /// </summary>
            public string MaskLine(int lineNumber, string text)
            {
                if (eof || SpanStartY > lineNumber)
                {
                    return text;
                }

                if (SpanStartY < lineNumber && SpanEndY > lineNumber)
                {
                    return string.Empty;
                }

                var sb = new StringBuilder(text);
                do
                {
                    var start = SpanStartY == lineNumber ? SpanStartX : 0;
                    var end = SpanEndY == lineNumber ? SpanEndX : text.Length;
                    for (int x = start; x < end; x++)
                    {
                        sb[x] = ' ';
                    }
                    // A comment that goes on to the next line is not consumed, so the next call
                    // still sees it.
                    if (SpanEndY != lineNumber) break;
                    eof = !commentedSpanEnumenator.MoveNext();
                }
                while (!eof && SpanStartY == lineNumber);
                return sb.ToString();
            }
        }
    }
}
