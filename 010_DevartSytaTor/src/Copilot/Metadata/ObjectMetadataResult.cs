using System;

namespace Devart.SytaTor.Copilot.Metadata
{
	/// <summary>
	/// Represents the result of a metadata retrieval operation.
	/// </summary>
	public class ObjectMetadataResult
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectMetadataResult"/> class.
		/// </summary>
		/// <param name="text">The metadata text.</param>
		/// <param name="objectsCount">The number of objects in the result.</param>
		/// <param name="error">The error that occurred during the retrieval.</param>
		public ObjectMetadataResult(string text, int objectsCount = 0, Exception error = null)
		{
			// Text is null for Empty and empty for MetadataProvider error results, so check Error
			// before relying on Text.
			Text = text;
			// Stays 0 unless a count is given.
			ObjectsCount = objectsCount;
			Error = error;
		}

		/// <summary>
		/// Gets an empty <see cref="ObjectMetadataResult"/> instance.
		/// </summary>
		public static readonly ObjectMetadataResult Empty = new(null);

		/// <summary>
		/// Gets the metadata text.
		/// </summary>
		public string Text { get; }

		/// <summary>
		/// Gets the number of objects in the result.
		/// </summary>
		public int ObjectsCount { get; }

		/// <summary>
		/// Gets the error
		/// </summary>
		public Exception Error { get; }
	}
}
