using System.Xml;

namespace Devart.SytaTor.Compare
{
	public interface IStorageComparison : IStorageRoutine
	{
		/// <summary>
		/// Null until a run has ended.
		/// </summary>
		IComparisonResult Result { get; }

		bool IsRunning { get; }

		/// <summary>
		/// The pairing of the sides' objects the comparison runs on.
		/// </summary>
		IComparisonObjectMapper Mapper { get; }

		bool IsCancelRequested { get; }

		string[] SupportedObjectTypes { get; }

		void Start();

		/// <summary>
		/// Starts a run as an operation: with wait on the calling thread, else on a worker thread.
		/// </summary>
		ComparisonOperation Start(ComparisonOperationType operationType, bool wait);

		void Cancel();

		void SaveToXml(XmlWriter writer);

		void LoadFromXml(XmlReader reader);

		/// <summary>
		/// Whether the target is made like the source (false: the source like the target).
		/// </summary>
		bool SourceToTargetDirection { get; set; }
	}
}
