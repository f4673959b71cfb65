/*
 * Holds the options of one SQL search and raises PropertyChanged with the property's name whenever
 * a scalar option's setter receives a value different from the current one. The three collections
 * (object types, databases, and schemas keyed by database) have private setters and are filled in
 * place by callers, so changes to their contents raise no notification. UseWildCards, Tables and
 * the Get/Set method pairs read or write the same state as the main properties. A write through
 * any of them therefore notifies under the main property's name, e.g. SetMatchCase(true) raises
 * "MatchCase".
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Devart.SytaTor.SqlSearch.Common
{
	/// <summary>
	/// Search options with defaults of a metadata search, wildcards on and all objects searched. The one search model of
	/// the search window's generations (SearchModel, SearchStatement, SearchConfig): a change of an option is notified.
	/// </summary>
	internal class SqlSearchSettings : INotifyPropertyChanged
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

		private bool searchInComments;

		private bool showSystemObjects;

		public SqlSearchSettings()
		{
			// No handler can be subscribed during construction, so these setter calls raise no
			// events; SearchInComments and ShowSystemObjects keep their field default of false.
			SearchString = null;
			ObjectSearchMode = ObjectSearchMode.Metadata;
			// The capacities 30 and 10 are only initial sizes; both collections grow as entries
			// are added.
			ObjectTypes = new List<string>(30);
			DatabaseSchemas = new Dictionary<string, ICollection<string>>(10);
			// A HashSet keeps one entry per database name, so adding the same name twice has no
			// effect.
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
				// Strings compare by value here, so assigning equal text or null over null counts
				// as unchanged and raises nothing.
				if (searchString != value)
				{
					searchString = value;
					OnPropertyChanged("SearchString");
				}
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
				if (objectSearchMode != value)
				{
					objectSearchMode = value;
					OnPropertyChanged("ObjectSearchMode");
				}
			}
		}

		/// <summary>
		/// Returns the live list, so callers that add or remove types change these settings
		/// directly and no event is raised.
		/// </summary>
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
				if (matchCase != value)
				{
					matchCase = value;
					OnPropertyChanged("MatchCase");
				}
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
				if (matchWholeWord != value)
				{
					matchWholeWord = value;
					OnPropertyChanged("MatchWholeWord");
				}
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
				if (useWildcards != value)
				{
					useWildcards = value;
					OnPropertyChanged("UseWildcards");
				}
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
				if (searchInAllObjects != value)
				{
					searchInAllObjects = value;
					OnPropertyChanged("SearchInAllObjects");
				}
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
				if (searchProcessing != value)
				{
					searchProcessing = value;
					OnPropertyChanged("SearchProcessing");
				}
			}
		}
	
		/// <summary>
		/// Handlers receive the property name as a literal string, which must stay equal to the
		/// property's real name for bindings to match it.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Comments of the objects' definitions are searched too; off by default.
		/// </summary>
		public bool SearchInComments
		{
			get
			{
				return searchInComments;
			}
			set
			{
				if (searchInComments != value)
				{
					searchInComments = value;
					OnPropertyChanged("SearchInComments");
				}
			}
		}

		public bool ShowSystemObjects
		{
			get
			{
				return showSystemObjects;
			}
			set
			{
				if (showSystemObjects != value)
				{
					showSystemObjects = value;
					OnPropertyChanged("ShowSystemObjects");
				}
			}
		}

		/// <summary>
		/// Differs from UseWildcards only in casing; both share one field and one notification
		/// name.
		/// </summary>
		public bool UseWildCards
		{
			get
			{
				return UseWildcards;
			}
			set
			{
				UseWildcards = value;
			}
		}

		/// <summary>
		/// The tables of a data search by database: the database schemas.
		/// </summary>
		public IDictionary<string, ICollection<string>> Tables
		{
			get
			{
				return DatabaseSchemas;
			}
		}

		/// <summary>
		/// These methods wrap the properties, so each Set goes through the same change check and
		/// notification.
		/// </summary>
		public bool GetMatchCase()
		{
			return MatchCase;
		}

		public void SetMatchCase(bool value)
		{
			MatchCase = value;
		}

		public bool GetWholeWords()
		{
			return MatchWholeWord;
		}

		public void SetWholeWords(bool value)
		{
			MatchWholeWord = value;
		}

		public bool GetUseWildCards()
		{
			return UseWildcards;
		}

		public void SetUseWildCards(bool value)
		{
			UseWildcards = value;
		}

		public bool GetShowSystemObjects()
		{
			return ShowSystemObjects;
		}

		public void SetShowSystemObjects(bool value)
		{
			ShowSystemObjects = value;
		}

		/// <summary>
		/// Returns the same list instance as ObjectTypes, not a copy.
		/// </summary>
		public List<string> GetSelectedTypes()
		{
			return ObjectTypes;
		}

		public ICollection<string> GetDatabases()
		{
			return Databases;
		}

		private void OnPropertyChanged(string propertyName)
		{
			// With no subscribers the null-conditional call does nothing; the delegate is read
			// once before it is invoked.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
