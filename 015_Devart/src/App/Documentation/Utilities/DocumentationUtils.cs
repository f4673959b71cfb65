/*
 * Static helpers for the documentation code. They make model names safe to use as file names, open
 * a path or address through Process.Start, list a model's ancestor chain, copy directory trees,
 * and run a depth-first visitor over the included parts of a model tree. CountProgressSteps uses
 * the visitor to size the progress bar. The visitor checks the progress cancellation token before
 * each member and each object, so a long walk can stop early.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Repository;
using Devart.Shell;

namespace App.Documentation.Utilities
{
	internal static class DocumentationUtils
	{

		/// <summary>
		/// Despite its name, this set holds every character that is invalid in file names plus '#'
		/// and space.
		/// </summary>
		private static IEnumerable<char> directorySeparatorChars;

        static DocumentationUtils()
        {
            directorySeparatorChars = new List<char>(Path.GetInvalidFileNameChars()) { '#', ' ' };
        }
        /// <summary>
        /// If Start fails with Win32Exception, a warning is shown. For one specific native error
        /// code the warning shows the path itself, and otherwise it shows the exception message.
        /// Other exception types propagate to the caller.
        /// </summary>
        internal static void StartProcess(string path)
		{
			using (Process process = new Process())
			{
				process.StartInfo.FileName = path;
				try
				{
					process.Start();
				}
				catch (Win32Exception ex)
				{
					if (ex.NativeErrorCode == -2147221003)
					{
						ServiceManager.Messages.ShowWarning(null, path);
					}
					else
					{
						ServiceManager.Messages.ShowWarning(null, ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Replaces each character from the set with '_' and keeps the length. Example: "Order
		/// Details#1" becomes "Order_Details_1". A null text throws at text.Length.
		/// </summary>
		internal static string SanitizeName(string text)
		{
			StringBuilder stringBuilder = new StringBuilder(text.Length);
			string text2 = text;
			foreach (char c in text2)
			{
				if (directorySeparatorChars.Contains(c))
				{
					stringBuilder.Append("_");
				}
				else
				{
					stringBuilder.Append(c);
				}
			}
			return stringBuilder.ToString();
		}

		internal static IDocModel[] GetAncestorsAndSelf(IDocModel modelNode)
		{
			List<IDocModel> list = new List<IDocModel>();
			// Example: table T owned by schema S, owned by a root node with no owner, gives [root,
			// S, T]. A node without an owner gives just [node].
			for (IDocModel owner = modelNode; owner.Owner != null; owner = owner.Owner)
			{
				list.Insert(0, owner.Owner);
			}
			list.Add(modelNode);
			return list.ToArray();
		}

        internal static void CopyDirectory(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(sourceDirName);
            if (!directoryInfo.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // The subdirectory list is read before the destination is created, so a destination
            // placed directly inside the source is not copied into itself at this level.
            DirectoryInfo[] directories = directoryInfo.GetDirectories();

            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            FileInfo[] files = directoryInfo.GetFiles();
            foreach (FileInfo fileInfo in files)
            {
                string destFileName = Path.Combine(destDirName, fileInfo.Name);
                // Existing files at the destination are overwritten.
                fileInfo.CopyTo(destFileName, true);
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo directoryInfo2 in directories)
                {
                    string destDirName2 = Path.Combine(destDirName, directoryInfo2.Name);
                    CopyDirectory(directoryInfo2.FullName, destDirName2, copySubDirs);
                }
            }
        }

        internal static void VisitIncludedModels(DocModel docModel, GenerationModel generationModel, IProgress progress, ModelAction callback)
        {
            foreach (IProperty property in docModel.Members)
            {
                progress.CancellationToken.ThrowIfCancellationRequested();
                DocModelCollection collection = property.Value as DocModelCollection;
                // An excluded collection skips its whole subtree.
                if (collection != null && collection.Included)
                {
                    // The collection itself is reported only when it holds objects. A collection
                    // with no objects is treated as a grouping node, and its own members are
                    // visited instead.
                    if (DocModelExtensions.HasObjects(collection))
                    {
                        callback(collection, generationModel, progress);
                    }
                    if (collection.ObjectsCount == 0)
                    {
                        VisitIncludedModels(collection, generationModel, progress, callback);
                    }
                    else
                    {
                        foreach (DocModel doc in collection)
                        {
                            progress.CancellationToken.ThrowIfCancellationRequested();
                            // Visits in pre-order: each included object is reported before its
                            // children. An excluded object hides all of its descendants.
                            if (doc.Included)
                            {
                                callback(doc, generationModel, progress);
                                VisitIncludedModels(doc, generationModel, progress, callback);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callback that the visitor invokes for each included collection or object it reports.
        /// </summary>
        internal delegate void ModelAction(DocModel docModel, GenerationModel generationModel, IProgress progress);
    }
}
