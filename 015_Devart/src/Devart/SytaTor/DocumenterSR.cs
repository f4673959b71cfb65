/*
 * Holds constant Documenter texts: property and section names, command-line switch descriptions,
 * progress texts and messages. Every property returns the same literal on every read. Texts with
 * {0} or {1} are composite formats for string.Format.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the Documenter: names of the documented properties and sections, switch descriptions and messages.
	/// </summary>
	public class DocumenterSR
	{
		/// <summary>
		/// The protected constructor stops instances being created outside derived classes; every
		/// member is static.
		/// </summary>
		protected DocumenterSR()
		{
		}

		/// <summary>
		/// Cover page text.
		/// </summary>
		public static string AllRightsReserved
		{
			get { return "All rights reserved."; }
		}

		public static string ApplyDocumentSettings
		{
			get { return "Apply Document Settings"; }
		}

		/// <summary>
		/// Author and AuthorCommandLineParameterDescription are a pair: a caption and the help text
		/// of the matching switch.
		/// </summary>
		public static string Author
		{
			get { return "Author"; }
		}

		/// <summary>
		/// Command-line descriptions are plain sentences without placeholders, each describing one
		/// switch.
		/// </summary>
		public static string AuthorCommandLineParameterDescription
		{
			get { return "The author shown on the cover page."; }
		}

		public static string Breadcrumbs
		{
			get { return "Breadcrumbs"; }
		}

		/// <summary>
		/// The text names the two values the switch takes, yes and no.
		/// </summary>
		public static string BreadcrumbsCommandLineParameterDescription
		{
			get { return "Shows breadcrumbs in the documentation: yes or no."; }
		}

		public static string Browse
		{
			get { return "Browse"; }
		}

		/// <summary>
		/// BuildDocument and BuildDocumentDependencies name steps of a build, and Building is its
		/// progress text.
		/// </summary>
		public static string BuildDocument
		{
			get { return "Build Document"; }
		}

		public static string BuildDocumentDependencies
		{
			get { return "Build Document Dependencies"; }
		}

		public static string Building
		{
			get { return "Building..."; }
		}

		/// <summary>
		/// {0} receives the reason the preview browser failed to start.
		/// </summary>
		public static string CefStartError
		{
			get { return "The preview browser could not start: {0}"; }
		}

		/// <summary>
		/// Collapse, Collapse All, Expand and Expand All are paired tree actions.
		/// </summary>
		public static string Collapse
		{
			get { return "Collapse"; }
		}

		public static string CollapseAll
		{
			get { return "Collapse All"; }
		}

		/// <summary>
		/// The two placeholders follow a slash, so names are inserted without it; formatting with
		/// "x" and "y" gives "Neither /x nor /y is given."
		/// </summary>
		public static string CommandLineCheckOptionsErrorMessageTemplate
		{
			get { return "Neither /{0} nor /{1} is given."; }
		}

		/// <summary>
		/// This command-line text ends with a period, unlike Completed below.
		/// </summary>
		public static string CommandLineProgressCompleted
		{
			get { return "Completed."; }
		}

		public static string Completed
		{
			get { return "Completed"; }
		}

		/// <summary>
		/// {0} is the name of the document that uses the connection.
		/// </summary>
		public static string ConnectionIsUsedInDocument
		{
			get { return "The connection is used in the document {0}."; }
		}

		public static string ContinueRemovingConnection
		{
			get { return "Continue Removing Connection"; }
		}

		/// <summary>
		/// Copy and Copy To Clipboard are separate keys for separate commands.
		/// </summary>
		public static string Copy
		{
			get { return "Copy"; }
		}

		public static string CopyToClipboard
		{
			get { return "Copy To Clipboard"; }
		}

		public static string CopyrightCommandLineParameterDescription
		{
			get { return "The copyright shown on the cover page."; }
		}

		public static string CoverPageDisplayName
		{
			get { return "Cover Page"; }
		}

		public static string Created
		{
			get { return "Created"; }
		}

		/// <summary>
		/// Unlike the other cover page switches, this one describes a date format, not a text.
		/// </summary>
		public static string CreatedCommandLineParameterDescription
		{
			get { return "The creation date format shown on the cover page."; }
		}

		/// <summary>
		/// Takes a comma-separated database list, or the single keyword ALLDATABASES.
		/// </summary>
		public static string DatabaseCommandLineParameterDescription
		{
			get { return "The databases to document, separated by commas, or ALLDATABASES."; }
		}

		/// <summary>
		/// The trailing space lets a database name follow directly, as in "Database: " + name.
		/// </summary>
		public static string DatabaseCommandLineProgressTitle
		{
			get { return "Database: "; }
		}

		public static string DescriptionColumn
		{
			get { return "Description"; }
		}

		public static string DocDescriptionCommandLineParameterDescription
		{
			get { return "The description of the documentation."; }
		}

		public static string DocLogoCommandLineParameterDescription
		{
			get { return "The logo image file shown on the cover page."; }
		}

		public static string DocTitleCommandLineParameterDescription
		{
			get { return "The title of the documentation."; }
		}

		/// <summary>
		/// Names the three accepted formats, which match the three pages of the Generate
		/// Documentation dialog.
		/// </summary>
		public static string DocumentFormatCommandLineParameterDescription
		{
			get { return "The format of the documentation: html, pdf or markdown."; }
		}

		public static string DocumenterArgumentCommandLineParameterDescription
		{
			get { return "Generates the documentation of databases."; }
		}

		/// <summary>
		/// The DocumenterCmdEditor group holds the field labels of the command-line editor, one for
		/// each switch described above.
		/// </summary>
		public static string DocumenterCmdEditor_Author
		{
			get { return "Author"; }
		}

		public static string DocumenterCmdEditor_Breadcrumbs
		{
			get { return "Breadcrumbs"; }
		}

		public static string DocumenterCmdEditor_Connection
		{
			get { return "Connection"; }
		}

		public static string DocumenterCmdEditor_Copyright
		{
			get { return "Copyright"; }
		}

		public static string DocumenterCmdEditor_Created
		{
			get { return "Created"; }
		}

		public static string DocumenterCmdEditor_Database
		{
			get { return "Database"; }
		}

		public static string DocumenterCmdEditor_DocDescription
		{
			get { return "Doc Description"; }
		}

		public static string DocumenterCmdEditor_DocLogo
		{
			get { return "Doc Logo"; }
		}

		public static string DocumenterCmdEditor_DocTitle
		{
			get { return "Doc Title"; }
		}

		public static string DocumenterCmdEditor_DocumentFormat
		{
			get { return "Document Format"; }
		}

		public static string DocumenterCmdEditor_OutputFile
		{
			get { return "Output File"; }
		}

		public static string DocumenterCmdEditor_Project
		{
			get { return "Project"; }
		}

		/// <summary>
		/// A file dialog filter: display text and pattern are separated by "|", so only *.ddoc
		/// files are listed.
		/// </summary>
		public static string DocumenterDocumentFileFilter
		{
			get { return "Documentation projects (*.ddoc)|*.ddoc"; }
		}

		public static string ErrorConnectionNotSpecified
		{
			get { return "The connection is not specified."; }
		}

		/// <summary>
		/// {0} receives the project file that names no connection; the text without a placeholder
		/// above serves the non-command-line case.
		/// </summary>
		public static string ErrorConnectionNotSpecifiedCmd
		{
			get { return "The project {0} names no connection."; }
		}

		/// <summary>
		/// These error texts take the database or server name in {0}.
		/// </summary>
		public static string ErrorDatabaseModelNotFound
		{
			get { return "The database {0} was not found."; }
		}

		public static string ErrorDescribeDatabaseModel
		{
			get { return "The database {0} could not be described."; }
		}

		public static string ErrorDescribeDependecies
		{
			get { return "The dependencies of the database {0} could not be described."; }
		}

		public static string ErrorDocumentationPathInvalid
		{
			get { return "The documentation path is not valid."; }
		}

		/// <summary>
		/// The colon puts the failure text from {0} after the message.
		/// </summary>
		public static string ErrorServerDescribe
		{
			get { return "The server could not be described: {0}"; }
		}

		public static string ErrorServerModelNotFound
		{
			get { return "The server {0} was not found."; }
		}

		/// <summary>
		/// Exclude All and Include All are a pair of bulk actions.
		/// </summary>
		public static string ExcludeAll
		{
			get { return "Exclude All"; }
		}

		public static string Expand
		{
			get { return "Expand"; }
		}

		public static string ExpandAll
		{
			get { return "Expand All"; }
		}

		/// <summary>
		/// Progress texts follow: the command-line title, the captions, and GenerationProgress with
		/// the generated item in {0}.
		/// </summary>
		public static string GenerateCommandLineProgressTitle
		{
			get { return "Generating documentation"; }
		}

		public static string GenerateDocumetation
		{
			get { return "Generate Documentation"; }
		}

		public static string Generating
		{
			get { return "Generating..."; }
		}

		public static string GenerationProgress
		{
			get { return "Generating the documentation of {0}..."; }
		}

		/// <summary>
		/// Section and caption names used in the documented output.
		/// </summary>
		public static string Groups
		{
			get { return "Groups"; }
		}

		public static string Header
		{
			get { return "Header"; }
		}

		public static string IncludeAll
		{
			get { return "Include All"; }
		}

		public static string IncludeColumn
		{
			get { return "Include"; }
		}

		public static string InvalidDdocDocumentFile
		{
			// {0} receives the file that could not be read as a documentation project.
			get { return "The file {0} is not a valid documentation project."; }
		}

		public static string ItemsNoFound
		{
			get { return "No items found."; }
		}

		/// <summary>
		/// Two placeholders: the foreign key's name in {0} and the referenced object in {1}.
		/// </summary>
		public static string KeyInfoDescriptionForeignKeys
		{
			get { return "Foreign key {0} referencing {1}"; }
		}

		/// <summary>
		/// Index, primary key and unique key descriptions each take only the key's name in {0}.
		/// </summary>
		public static string KeyInfoDescriptionIndexes
		{
			get { return "Index {0}"; }
		}

		public static string KeyInfoDescriptionPrimaryKey
		{
			get { return "Primary key {0}"; }
		}

		public static string KeyInfoDescriptionUniqueKey
		{
			get { return "Unique key {0}"; }
		}

		/// <summary>
		/// Progress text shown while loading, ending in an ellipsis like the other progress texts.
		/// </summary>
		public static string Loading
		{
			get { return "Loading..."; }
		}

		/// <summary>
		/// The MemberName group labels member lists and property sections of users, roles and
		/// packages.
		/// </summary>
		public static string MemberNameDefaultRoles
		{
			get { return "Default Roles"; }
		}

		public static string MemberNamePackageBodyProperties
		{
			get { return "Package Body Properties"; }
		}

		public static string MemberNamePackageRoutinesList
		{
			get { return "Package Routines List"; }
		}

		public static string MemberNameRolePrivileges
		{
			get { return "Role Privileges"; }
		}

		public static string MemberNameUserMembers
		{
			get { return "User Members"; }
		}

		/// <summary>
		/// NameColumn and NameProperty return the same text under two keys, so each use can change
		/// on its own.
		/// </summary>
		public static string NameColumn
		{
			get { return "Name"; }
		}

		public static string NameProperty
		{
			get { return "Name"; }
		}

		public static string ObjectTypes
		{
			get { return "Object Types"; }
		}

		public static string Objects
		{
			get { return "Objects"; }
		}

		/// <summary>
		/// On and Off are the two displayed states of a switch.
		/// </summary>
		public static string Off
		{
			get { return "Off"; }
		}

		public static string On
		{
			get { return "On"; }
		}

		/// <summary>
		/// The documentation can be written to a single file or to a folder.
		/// </summary>
		public static string OutpuFileCommandLineParameterDescription
		{
			get { return "The file or folder the documentation is written to."; }
		}

		public static string Processing
		{
			get { return "Processing..."; }
		}

		public static string Project
		{
			get { return "Project"; }
		}

		public static string ProjectDescription
		{
			get { return "Project Description"; }
		}

		/// <summary>
		/// The switch names the .ddoc file that DocumenterDocumentFileFilter lists.
		/// </summary>
		public static string ProjfileCommandLineParameterDescription
		{
			get { return "The documentation project file (.ddoc) to use."; }
		}

		public static string Properties
		{
			get { return "Properties"; }
		}

		/// <summary>
		/// The PropertyName group begins here: captions of documented object properties, in
		/// alphabetical order of their keys.
		/// </summary>
		public static string PropertyNameAction
		{
			get { return "Action"; }
		}

		public static string PropertyNameAnsiQuotes
		{
			get { return "Ansi Quotes"; }
		}

		public static string PropertyNameAuthentication
		{
			get { return "Authentication"; }
		}

		public static string PropertyNameAuthenticationString
		{
			get { return "Authentication String"; }
		}

		public static string PropertyNameAutoIncrement
		{
			get { return "Auto Increment"; }
		}

		public static string PropertyNameAutoRecalculateStatistics
		{
			get { return "Auto Recalculate Statistics"; }
		}

		public static string PropertyNameAverageRowLength
		{
			get { return "Average Row Length"; }
		}

		public static string PropertyNameBaseDirectory
		{
			get { return "Base Directory"; }
		}

		public static string PropertyNameBinary
		{
			get { return "Binary"; }
		}

		public static string PropertyNameBlockSize
		{
			get { return "Block Size"; }
		}

		public static string PropertyNameBodyName
		{
			get { return "Body Name"; }
		}

		public static string PropertyNameCache
		{
			get { return "Cache"; }
		}

		public static string PropertyNameCharset
		{
			get { return "Charset"; }
		}

		public static string PropertyNameCheckConstraints
		{
			get { return "Check Constraints"; }
		}

		public static string PropertyNameChecksum
		{
			get { return "Checksum"; }
		}

		public static string PropertyNameCollationName
		{
			get { return "Collation Name"; }
		}

		/// <summary>
		/// Captions of table-level collections, such as columns, keys, indexes and triggers, belong
		/// to this group too.
		/// </summary>
		public static string PropertyNameColumns
		{
			get { return "Columns"; }
		}

		public static string PropertyNameCreated
		{
			get { return "Created"; }
		}

		public static string PropertyNameCycle
		{
			get { return "Cycle"; }
		}

		public static string PropertyNameDataType
		{
			get { return "Data Type"; }
		}

		public static string PropertyNameDatabases
		{
			get { return "Databases"; }
		}

		public static string PropertyNameDefault
		{
			get { return "Default"; }
		}

		public static string PropertyNameDefiner
		{
			get { return "Definer"; }
		}

		public static string PropertyNameDefinition
		{
			get { return "Definition"; }
		}

		public static string PropertyNameDelayKeyWrite
		{
			get { return "Delay Key Write"; }
		}

		public static string PropertyNameDeleteRule
		{
			get { return "Delete Rule"; }
		}

		public static string PropertyNameDependsOn
		{
			get { return "Depends On"; }
		}

		public static string PropertyNameDescription
		{
			get { return "Description"; }
		}

		public static string PropertyNameDeterministic
		{
			get { return "Deterministic"; }
		}

		public static string PropertyNameDropOnCompletion
		{
			get { return "Drop On Completion"; }
		}

		public static string PropertyNameEncryption
		{
			get { return "Encryption"; }
		}

		public static string PropertyNameEncryptionKeyId
		{
			get { return "Encryption Key Id"; }
		}

		/// <summary>
		/// Start time, end time, interval and execute-at captions describe scheduled events.
		/// </summary>
		public static string PropertyNameEndTime
		{
			get { return "End Time"; }
		}

		public static string PropertyNameEngine
		{
			get { return "Engine"; }
		}

		public static string PropertyNameEvent
		{
			get { return "Event"; }
		}

		public static string PropertyNameEventState
		{
			get { return "Event State"; }
		}

		public static string PropertyNameExecuteAt
		{
			get { return "Execute At"; }
		}

		public static string PropertyNameFollows
		{
			get { return "Follows"; }
		}

		public static string PropertyNameForeignKeys
		{
			get { return "Foreign Keys"; }
		}

		public static string PropertyNameGlobalPermissions
		{
			get { return "Global Permissions"; }
		}

		public static string PropertyNameHostname
		{
			get { return "Hostname"; }
		}

		public static string PropertyNameIncrement
		{
			get { return "Increment"; }
		}

		public static string PropertyNameIndexes
		{
			get { return "Indexes"; }
		}

		public static string PropertyNameInterval
		{
			get { return "Interval"; }
		}

		public static string PropertyNameIntervalQuantity
		{
			get { return "Interval Quantity"; }
		}

		public static string PropertyNameInvisible
		{
			get { return "Invisible"; }
		}

		/// <summary>
		/// The versioning captions read as yes/no questions about a table.
		/// </summary>
		public static string PropertyNameIsApplicationTimeVersioned
		{
			get { return "Is Application Time Versioned"; }
		}

		public static string PropertyNameIsPartitioned
		{
			get { return "Is Partitioned"; }
		}

		public static string PropertyNameIsSystemVersioned
		{
			get { return "Is System Versioned"; }
		}

		public static string PropertyNameIsTemporary
		{
			get { return "Is Temporary"; }
		}

		public static string PropertyNameKey
		{
			get { return "Key"; }
		}

		public static string PropertyNameKeyLengths
		{
			get { return "Key Lengths"; }
		}

		/// <summary>
		/// The key's wording differs from its text, which is "Version Compile OS"; callers go by
		/// the key.
		/// </summary>
		public static string PropertyNameLVersionCompileOs
		{
			get { return "Version Compile OS"; }
		}

		public static string PropertyNameLanguage
		{
			get { return "Language"; }
		}

		public static string PropertyNameLastModified
		{
			get { return "Last Modified"; }
		}

		public static string PropertyNameLength
		{
			get { return "Length"; }
		}

		/// <summary>
		/// The Max captions cover connection, query, row, update and user-connection limits.
		/// </summary>
		public static string PropertyNameMaxConnections
		{
			get { return "Max Connections"; }
		}

		public static string PropertyNameMaxQueries
		{
			get { return "Max Queries"; }
		}

		public static string PropertyNameMaxRows
		{
			get { return "Max Rows"; }
		}

		public static string PropertyNameMaxUpdates
		{
			get { return "Max Updates"; }
		}

		public static string PropertyNameMaxUserConnections
		{
			get { return "Max User Connections"; }
		}

		/// <summary>
		/// Min Value and Max Value are sequence bounds, next to Increment, Start With, Cache and
		/// Cycle.
		/// </summary>
		public static string PropertyNameMaxValue
		{
			get { return "Max Value"; }
		}

		public static string PropertyNameMinRows
		{
			get { return "Min Rows"; }
		}

		public static string PropertyNameMinValue
		{
			get { return "Min Value"; }
		}

		public static string PropertyNameNulls
		{
			get { return "Nulls"; }
		}

		public static string PropertyNameObjectLevelPermissions
		{
			get { return "Object Level Permissions"; }
		}

		public static string PropertyNameOwner
		{
			get { return "Owner"; }
		}

		public static string PropertyNamePackKeys
		{
			get { return "Pack Keys"; }
		}

		public static string PropertyNamePageChecksum
		{
			get { return "Page Checksum"; }
		}

		public static string PropertyNameParameters
		{
			get { return "Parameters"; }
		}

		/// <summary>
		/// The partition captions describe a partition's engine, expression, name, type and value.
		/// </summary>
		public static string PropertyNamePartitionEngine
		{
			get { return "Partition Engine"; }
		}

		public static string PropertyNamePartitionExpression
		{
			get { return "Partition Expression"; }
		}

		public static string PropertyNamePartitionName
		{
			get { return "Partition Name"; }
		}

		public static string PropertyNamePartitionType
		{
			get { return "Partition Type"; }
		}

		public static string PropertyNamePartitionValue
		{
			get { return "Partition Value"; }
		}

		public static string PropertyNamePartitionsList
		{
			get { return "Partitions List"; }
		}

		public static string PropertyNamePartitionsProperties
		{
			get { return "Partitions Properties"; }
		}

		/// <summary>
		/// The permission captions list global and object-level grants.
		/// </summary>
		public static string PropertyNamePermissions
		{
			get { return "Permissions"; }
		}

		public static string PropertyNamePersistentStatistics
		{
			get { return "Persistent Statistics"; }
		}

		public static string PropertyNamePort
		{
			get { return "Port"; }
		}

		public static string PropertyNamePrecedes
		{
			get { return "Precedes"; }
		}

		public static string PropertyNamePrecision
		{
			get { return "Precision"; }
		}

		public static string PropertyNameProduct
		{
			get { return "Product"; }
		}

		public static string PropertyNameProperties
		{
			get { return "Properties"; }
		}

		public static string PropertyNameRecurrent
		{
			get { return "Recurrent"; }
		}

		public static string PropertyNameRoles
		{
			get { return "Roles"; }
		}

		/// <summary>
		/// Row format, sample pages and statistics captions describe table storage settings.
		/// </summary>
		public static string PropertyNameRowFormat
		{
			get { return "Row Format"; }
		}

		public static string PropertyNameSamplePages
		{
			get { return "Sample Pages"; }
		}

		public static string PropertyNameScale
		{
			get { return "Scale"; }
		}

		public static string PropertyNameSecurity
		{
			get { return "Security"; }
		}

		public static string PropertyNameSqlAccess
		{
			get { return "SQL Access"; }
		}

		public static string PropertyNameSqlMode
		{
			get { return "SQL Mode"; }
		}

		public static string PropertyNameSqlScript
		{
			get { return "SQL Script"; }
		}

		public static string PropertyNameStartTime
		{
			get { return "Start Time"; }
		}

		public static string PropertyNameStartWith
		{
			get { return "Start With"; }
		}

		public static string PropertyNameStorageType
		{
			get { return "Storage Type"; }
		}

		/// <summary>
		/// The subpartition captions mirror the partition captions above.
		/// </summary>
		public static string PropertyNameSubpartitionEngine
		{
			get { return "Subpartition Engine"; }
		}

		public static string PropertyNameSubpartitionExpression
		{
			get { return "Subpartition Expression"; }
		}

		public static string PropertyNameSubpartitionName
		{
			get { return "Subpartition Name"; }
		}

		public static string PropertyNameSubpartitionType
		{
			get { return "Subpartition Type"; }
		}

		public static string PropertyNameTableType
		{
			get { return "Table Type"; }
		}

		public static string PropertyNameTiming
		{
			get { return "Timing"; }
		}

		public static string PropertyNameTransactional
		{
			get { return "Transactional"; }
		}

		public static string PropertyNameTriggers
		{
			get { return "Triggers"; }
		}

		public static string PropertyNameType
		{
			get { return "Type"; }
		}

		public static string PropertyNameUnique
		{
			get { return "Unique"; }
		}

		public static string PropertyNameUnsigned
		{
			get { return "Unsigned"; }
		}

		/// <summary>
		/// Update Rule pairs with Delete Rule for foreign keys.
		/// </summary>
		public static string PropertyNameUpdateRule
		{
			get { return "Update Rule"; }
		}

		public static string PropertyNameUsedBy
		{
			get { return "Used By"; }
		}

		public static string PropertyNameUsers
		{
			get { return "Users"; }
		}

		/// <summary>
		/// The version captions describe the server; the OS caption sits under a key placed earlier
		/// in the alphabet.
		/// </summary>
		public static string PropertyNameVersion
		{
			get { return "Version"; }
		}

		public static string PropertyNameVersionComment
		{
			get { return "Version Comment"; }
		}

		public static string PropertyNameVersionCompileMachine
		{
			get { return "Version Compile Machine"; }
		}

		public static string PropertyNameVirtual
		{
			get { return "Virtual"; }
		}

		public static string PropertyNameVirtualColumns
		{
			get { return "Virtual Columns"; }
		}

		public static string PropertyNameWithAdminOption
		{
			get { return "With Admin Option"; }
		}

		/// <summary>
		/// With Admin Option is a grant flag; With Check Option is a view setting.
		/// </summary>
		public static string PropertyNameWithCheckOption
		{
			get { return "With Check Option"; }
		}

		public static string PropertyNameWithoutSystemVersioning
		{
			get { return "Without System Versioning"; }
		}

		public static string PropertyNameZerofill
		{
			get { return "Zerofill"; }
		}

		/// <summary>
		/// Object Name and Object Type are the captions that head an object's details.
		/// </summary>
		public static string PropertyObjectName
		{
			get { return "Object Name"; }
		}

		public static string PropertyObjectType
		{
			get { return "Object Type"; }
		}

		/// <summary>
		/// Progress text shown while object metadata is being read.
		/// </summary>
		public static string RetrievingMetadata
		{
			get { return "Retrieving metadata..."; }
		}

		/// <summary>
		/// Search for and No items found serve the search field and its empty result.
		/// </summary>
		public static string SearchFor
		{
			get { return "Search for"; }
		}

		public static string SectionsToInclude
		{
			get { return "Sections To Include"; }
		}

		/// <summary>
		/// The trailing space lets the server name follow directly, like the database title.
		/// </summary>
		public static string ServerCommandLineProgressTitle
		{
			get { return "Server: "; }
		}

		public static string Servers
		{
			get { return "Servers"; }
		}

		public static string Title
		{
			get { return "Title"; }
		}

		/// <summary>
		/// Value pairs with Name and Description as column headers.
		/// </summary>
		public static string ValueColumn
		{
			get { return "Value"; }
		}
	}
}
