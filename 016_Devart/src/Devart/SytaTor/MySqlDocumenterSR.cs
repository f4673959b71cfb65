namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the MySQL documenter: names of the documented MySQL properties and sections.
	/// </summary>
	internal static class MySqlDocumenterSR
	{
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

		public static string PropertyNameAnsiQuotes
		{
			get { return "ANSI Quotes"; }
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

		public static string PropertyNameCycle
		{
			get { return "Cycle"; }
		}

		public static string PropertyNameDefiner
		{
			get { return "Definer"; }
		}

		public static string PropertyNameDelayKeyWrite
		{
			get { return "Delay Key Write"; }
		}

		public static string PropertyNameDeleteRule
		{
			get { return "Delete Rule"; }
		}

		public static string PropertyNameDeterministic
		{
			get { return "Deterministic"; }
		}

		public static string PropertyNameDropOnCompletion
		{
			get { return "Drop On Completion"; }
		}

		public static string PropertyNameEncryptionKeyId
		{
			get { return "Encryption Key ID"; }
		}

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

		public static string PropertyNameGlobalPermissions
		{
			get { return "Global Permissions"; }
		}

		public static string PropertyNameHostname
		{
			get { return "Host Name"; }
		}

		public static string PropertyNameIncrement
		{
			get { return "Increment"; }
		}

		public static string PropertyNameInterval
		{
			get { return "Interval"; }
		}

		public static string PropertyNameIntervalQuantity
		{
			get { return "Interval Quantity"; }
		}

		public static string PropertyNameIsApplicationTimeVersioned
		{
			get { return "Application Time Versioned"; }
		}

		public static string PropertyNameIsSystemVersioned
		{
			get { return "System Versioned"; }
		}

		public static string PropertyNameIsTemporary
		{
			get { return "Temporary"; }
		}

		public static string PropertyNameKeyLengths
		{
			get { return "Key Lengths"; }
		}

		public static string PropertyNameLVersionCompileOs
		{
			get { return "Version Compile OS"; }
		}

		public static string PropertyNameLanguage
		{
			get { return "Language"; }
		}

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

		public static string PropertyNamePackKeys
		{
			get { return "Pack Keys"; }
		}

		public static string PropertyNamePageChecksum
		{
			get { return "Page Checksum"; }
		}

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

		public static string PropertyNameRecurrent
		{
			get { return "Recurrent"; }
		}

		public static string PropertyNameRoles
		{
			get { return "Roles"; }
		}

		public static string PropertyNameRowFormat
		{
			get { return "Row Format"; }
		}

		public static string PropertyNameSamplePages
		{
			get { return "Sample Pages"; }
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

		public static string PropertyNameStartTime
		{
			get { return "Start Time"; }
		}

		public static string PropertyNameStartWith
		{
			get { return "Start With"; }
		}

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

		public static string PropertyNameUnsigned
		{
			get { return "Unsigned"; }
		}

		public static string PropertyNameUpdateRule
		{
			get { return "Update Rule"; }
		}

		public static string PropertyNameUsers
		{
			get { return "Users"; }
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
	}
}
