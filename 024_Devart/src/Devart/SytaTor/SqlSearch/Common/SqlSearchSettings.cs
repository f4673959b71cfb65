using System.Collections.Generic;

namespace Devart.SytaTor.SqlSearch.Common
{
	/// <summary>
	/// Search options with defaults of a metadata search, wildcards on and all objects searched.
	/// </summary>
	internal class SqlSearchSettings
	{
		private string searchString;

		private ObjectSearchMode objectSearchMode;

		private List<string> objectTypes;

		private ICollection<string> databases;

		private IDictionary<string, ICollection<string>> databaseSchemas;

		private bool matchCase;

		private bool matchWholeWord;

		private bool useWildcards;

		private bool searchInAllObjects;

		private bool searchProcessing;

		public SqlSearchSettings()
		{
			// The search string starts null, not empty.
			SearchString = null;
			ObjectSearchMode = ObjectSearchMode.Metadata;
			// Collections are created here and have private setters, so they are never null and
			// callers change their contents rather than replacing them.
			ObjectTypes = new List<string>(30);
			DatabaseSchemas = new Dictionary<string, ICollection<string>>(10);
			// A HashSet, so adding a database name twice keeps one entry.
			Databases = new HashSet<string>();
			SearchProcessing = false;
			MatchCase = false;
			MatchWholeWord = false;
			UseWildcards = true;
			SearchInAllObjects = true;
		}

		public string SearchString
		{
			get
			{
				return searchString;
			}
			set
			{
				searchString = value;
			}
		}

		public ObjectSearchMode ObjectSearchMode
		{
			get
			{
				return objectSearchMode;
			}
			set
			{
				objectSearchMode = value;
			}
		}

		public List<string> ObjectTypes
		{
			get
			{
				return objectTypes;
			}
			private set
			{
				objectTypes = value;
			}
		}

		public ICollection<string> Databases
		{
			get
			{
				return databases;
			}
			private set
			{
				databases = value;
			}
		}

		public IDictionary<string, ICollection<string>> DatabaseSchemas
		{
			get
			{
				return databaseSchemas;
			}
			private set
			{
				databaseSchemas = value;
			}
		}

		public bool MatchCase
		{
			get
			{
				return matchCase;
			}
			set
			{
				matchCase = value;
			}
		}

		public bool MatchWholeWord
		{
			get
			{
				return matchWholeWord;
			}
			set
			{
				matchWholeWord = value;
			}
		}

		public bool UseWildcards
		{
			get
			{
				return useWildcards;
			}
			set
			{
				useWildcards = value;
			}
		}

		public bool SearchInAllObjects
		{
			get
			{
				return searchInAllObjects;
			}
			set
			{
				searchInAllObjects = value;
			}
		}

		public bool SearchProcessing
		{
			get
			{
				return searchProcessing;
			}
			set
			{
				searchProcessing = value;
			}
		}
	}
}
