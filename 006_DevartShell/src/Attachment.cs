namespace Devart.Shell
{
	/// <summary>
	/// A file sent with a report; Temporary when the report wrote it and deletes it.
	/// </summary>
	public class Attachment
	{
		public Attachment (string filePath, bool temporary)
		{
			FilePath = filePath;
			Temporary = temporary;
		}

		public string FilePath { get; }

		public bool Temporary { get; }
	}
}
