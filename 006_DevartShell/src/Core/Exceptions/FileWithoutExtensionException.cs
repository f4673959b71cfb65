using System;

namespace Devart.Shell.Core.Exceptions
{
	/// <summary>
	/// A file about to be written has no extension.
	/// </summary>
	public class FileWithoutExtensionException : Exception
	{
		public FileWithoutExtensionException(string fileName)
			: base(string.Format("The file name {0} has no extension.", fileName))
		{
			FileName = fileName;
		}

		public string FileName { get; }
	}
}
