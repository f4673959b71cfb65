/*
 * Returns the contents of a randomly chosen file from a folder. The file list is built on the
 * first call after each Reset and then kept, so files added or removed later are not seen until
 * the next Reset. The chosen file is read anew on every call.
 */
using System;
using System.IO;
using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// The contents of a file drawn from the options' folder: bytes (cut to the column's length) for binary columns, else text cut to MaxLength.
	/// </summary>
	public class FilesFolderGenerator : DataGenerator<object>
	{
		private string[] files;

		public FilesFolderGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		public override void Reset()
		{
			base.Reset();
			files = null;
		}

		protected override object GenerateNextRandom(IDgContext context)
		{
			FilesFolderGeneratorOptions options = (FilesFolderGeneratorOptions)Options;
			if (files == null)
			{
				if (string.IsNullOrEmpty(options.Folder) || !Directory.Exists(options.Folder))
					throw new InvalidOperationException(string.Format("The folder '{0}' is not found.", options.Folder));
				// Ordinal sorting gives a fixed order, as Directory.GetFiles promises none, so the
				// same random sequence picks the same files; an empty mask means all files.
				files = Directory.GetFiles(options.Folder, string.IsNullOrEmpty(options.FileMask) ? "*.*" : options.FileMask).OrderBy(f => f, StringComparer.Ordinal).ToArray();
				if (files.Length == 0)
					throw new InvalidOperationException(string.Format("The folder '{0}' holds no files.", options.Folder));
			}
			string file = files[Random.Next(files.Length)];
			if (options.ColumnIsBinary)
			{
				byte[] data = File.ReadAllBytes(file);
				// A ColumnLength or MaxLength of 0 or less leaves the data uncut.
				if (options.ColumnLength > 0 && data.Length > options.ColumnLength)
					Array.Resize(ref data, options.ColumnLength);
				return data;
			}
			string text = File.ReadAllText(file);
			return options.MaxLength > 0 && text.Length > options.MaxLength ? text.Substring(0, options.MaxLength) : text;
		}
	}
}
