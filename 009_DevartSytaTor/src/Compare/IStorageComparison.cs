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

		bool IsCancelRequested { get; }

		string[] SupportedObjectTypes { get; }

		void Start();

		void Cancel();

		void SaveToXml(XmlWriter writer);

		void LoadFromXml(XmlReader reader);
	}
}
