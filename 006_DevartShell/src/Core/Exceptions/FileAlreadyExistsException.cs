using System;

namespace Devart.Shell.Core.Exceptions
{
	/// <summary>
	/// A file about to be written exists already.
	/// </summary>
	public class FileAlreadyExistsException : Exception
	{
		public FileAlreadyExistsException(string fileName)
			: base(string.Format("The file {0} already exists.", fileName))
		{
			FileName = fileName;
		}

		public string FileName { get; }
	}
}
