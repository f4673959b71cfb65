namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Which records of a compared table go into the synchronization: marks by record index and their counts.
	/// </summary>
	public interface ISyncRecordsStorage
	{
		long TotalCount { get; }

		long IncludedCount { get; }

		long ExcludedCount { get; }

		bool AllIncluded { get; set; }

		bool AllExcluded { get; set; }

		bool IsRecordExcluded(int index);

		void IncludeRecord(int index);

		void ExcludeRecord(int index);
	}
}
