/*
 * Holds display names for parts of database objects, each a static property returning a fixed
 * English literal. The properties are ordered alphabetically by name. They join the other
 * GlossaryRes files in one partial class, so a property name here must not repeat one declared in
 * those files, or the class fails to compile. Texts use sentence case and keep acronyms such as
 * XML and ILM in capitals.
 */
namespace Devart.Shell
{
	/// <summary>
	/// Names of the parts of database objects a comparison reads.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string ClusteredColumnsOfTable
		{
			get { return "Clustered columns of table"; }
		}

		public static string ColumnComment
		{
			get { return "Column comment"; }
		}

		public static string ColumnEncryptionKey
		{
			get { return "Column encryption key"; }
		}

		public static string ColumnMasterKey
		{
			get { return "Column master key"; }
		}

		public static string Columns
		{
			get { return "Columns"; }
		}

		public static string Comment
		{
			get { return "Comment"; }
		}

		public static string Constants
		{
			get { return "Constraints"; }
		}

		public static string Dependencies
		{
			get { return "Dependencies"; }
		}

		public static string EventNotifications
		{
			get { return "Event notifications"; }
		}

		public static string ExtendedConstraintProperty
		{
			get { return "Extended constraint property"; }
		}

		public static string ExtendedIndexProperties
		{
			get { return "Extended index properties"; }
		}

		public static string ExtendedParameterProperty
		{
			get { return "Extended parameter property"; }
		}

		public static string ExtendedProperties
		{
			get { return "Extended properties"; }
		}

		public static string ExternalTable
		{
			get { return "External table"; }
		}

		public static string FlashbackArchive
		{
			get { return "Flashback archive"; }
		}

		public static string HashExpression
		{
			get { return "Hash expression"; }
		}

		public static string IlmPolicy
		{
			get { return "ILM policy"; }
		}

		public static string IndexOrganizationInfo
		{
			get { return "Index organization info"; }
		}

		public static string Indexes
		{
			get { return "Indexes"; }
		}

		public static string Logs
		{
			get { return "Logs"; }
		}

		public static string PartitionInfo
		{
			get { return "Partition info"; }
		}

		public static string Partitions
		{
			get { return "Partitions"; }
		}

		public static string PlanGuide
		{
			get { return "Plan guide"; }
		}

		public static string PostDeployment
		{
			get { return "Post deployment"; }
		}

		public static string ProcNumberedSource
		{
			get { return "Numbered procedure source"; }
		}

		public static string SearchPropertyList
		{
			get { return "Search property list"; }
		}

		public static string SecurityPolicy
		{
			get { return "Security policy"; }
		}

		public static string Services
		{
			get { return "Services"; }
		}

		public static string SpatialIndex
		{
			get { return "Spatial index"; }
		}

		public static string Statistics
		{
			get { return "Statistics"; }
		}

		public static string SubPartitions
		{
			get { return "Sub partitions"; }
		}

		public static string Template
		{
			get { return "Template"; }
		}

		public static string XmlIndex
		{
			get { return "XML index"; }
		}

		/// <summary>
		/// The two XmlSelectiveIndex names share their text up to the last word, namespace against
		/// path.
		/// </summary>
		public static string XmlSelectiveIndexNamespace
		{
			get { return "XML selective index namespace"; }
		}

		public static string XmlSelectiveIndexPath
		{
			get { return "XML selective index path"; }
		}

		public static string XmlType
		{
			get { return "XML type"; }
		}
	}
}
