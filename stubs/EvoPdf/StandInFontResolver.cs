// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace EvoPdf
{
	/// <summary>
	/// Gives PDFsharp one regular and one bold TrueType face found on the machine (DejaVu Sans,
	/// Liberation Sans or Arial, else the first TrueType font found), whatever family is asked for.
	/// </summary>
	internal class StandInFontResolver : IFontResolver
	{
		public const string Family = "StandIn Sans";

		private static readonly string[] Folders = { "/usr/share/fonts", "/usr/local/share/fonts", "/Library/Fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) };

		private static readonly string[][] Preferred = { new[] { "DejaVuSans.ttf", "DejaVuSans-Bold.ttf" }, new[] { "LiberationSans-Regular.ttf", "LiberationSans-Bold.ttf" }, new[] { "arial.ttf", "arialbd.ttf" } };

		private readonly Dictionary<string, string> faces = new Dictionary<string, string>();

		public StandInFontResolver()
		{
			List<string> files = new List<string>();
			foreach (string folder in Folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)))
			{
				try
				{
					files.AddRange(Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories));
				}
				catch (Exception)
				{
				}
			}
			foreach (string[] pair in Preferred)
			{
				string regular = files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), pair[0], StringComparison.OrdinalIgnoreCase));
				if (regular != null)
				{
					faces["regular"] = regular;
					faces["bold"] = files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), pair[1], StringComparison.OrdinalIgnoreCase)) ?? regular;
					return;
				}
			}
			if (files.Count > 0)
			{
				faces["regular"] = faces["bold"] = files[0];
			}
		}

		public bool HasFont
		{
			get { return faces.Count > 0; }
		}

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			return new FontResolverInfo(isBold ? "bold" : "regular");
		}

		public byte[] GetFont(string faceName)
		{
			return File.ReadAllBytes(faces[faceName]);
		}
	}
}
