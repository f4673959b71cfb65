/*
 * Maps document models to slash-separated locations registered through RegisterPath, and turns
 * them into paths relative to the page set by SetOwner. SetOwner splits the owner's location into
 * segments, and EscapeText and BuildLabel add one "../" per directory level in those segments. An
 * unregistered owner clears the segments, so later paths get no "../" prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Devart.SytaTor.Documenter;
using DocModelOperations;

namespace PathResolution
{
	class RelativePathResolver : IDocNameFormatter
	{
		private readonly Dictionary<IDocModel, string> locations = new Dictionary<IDocModel, string>(20);
		/// <summary>
		/// The current owner's location split on '/', with the file name last; it is null when no
		/// registered owner is set.
		/// </summary>
		private string[] directories;

		public void SetOwner(IDocModel location)
		{
			string path;
			if (locations.TryGetValue(location, out path))
			{
				directories = path.Split('/');
				return;
			}

			directories = null;
		}

		public string EscapeText(string uri)
		{
			var sb = new StringBuilder(uri.Length);

			// For owner "a/b/p.md" (3 segments) and uri "logo.png" this gives
			// "../../Images/logo.png".
			for (var i = 0; directories != null && i < directories.Length - 1; i++)
			{
				sb.Append("..").Append('/');
			}

			sb.Append("Images").Append('/');
			sb.Append(uri);

			return sb.ToString();
		}

		public string BuildLabel(IDocModel model, bool relative)
		{
			string location;
			if (locations.TryGetValue(model, out location))
			{
				// With no owner, or when relative is false, the registered location is returned
				// unchanged.
				if (directories == null || !relative)
				{
					return location;
				}

				var dirs = location.Split('/');
				var sb = new StringBuilder(location.Length);
				var i = 0;
				// Counts the shared leading directories, leaving file names out. For owner
				// "a/b/p.md" and target "a/c/q.md", i becomes 1, which gives "../" then "c/" then
				// "q.md".
				for (var max = Math.Min(dirs.Length - 1, directories.Length - 1); i < max; i++)
				{
					if (dirs[i] != directories[i])
					{
						break;
					}
				}

				for (var j = i; j < directories.Length - 1; j++)
				{
					sb.Append("..").Append('/');
				}

				for (var j = i; j < dirs.Length - 1; j++)
				{
					sb.Append(dirs[j]).Append('/');
				}

				sb.Append(dirs[dirs.Length - 1]);

				return sb.ToString();
			}

			return null;
		}

		public void RegisterPath(IDocModel model, string location)
		{
			// Dictionary.Add throws ArgumentException if the same model is registered twice.
			locations.Add(model, location);
		}
	}
}
