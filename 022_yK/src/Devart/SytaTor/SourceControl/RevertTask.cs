/*
 * Deletes the local copies of revision items marked as unversioned, then leases a version-control
 * client for the linked repository and asks it to revert. Local deletion runs first and item by
 * item. A failure on one item is traced and the loop moves on, while a NotSupportedException from
 * the revert becomes a user-facing MessageException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.UI.Status;

namespace Devart.SytaTor.SourceControl
{
  internal class RevertTask : SourceControlTask
  {
    /// <summary>
    /// Must be set before the task runs, since RunAsync enumerates it without a null check and a
    /// null list throws there.
    /// </summary>
    private IList<IRevisionItem> _revisions;

    public RevertTask(ILoggerTarget logger, IProgressBar progressBar) : base(logger, progressBar)
    {
    }

    public IList<IRevisionItem> Revisions
    {
      get => this._revisions;
      set => this._revisions = value;
    }

    protected override async Task RunAsync(CancellationToken cancellationToken)
    {
      // Resolved up front but used only after all local deletions have finished.
      IVersionControlClientManager requiredService = ServiceManager.Container.Resolve<IVersionControlClientManager>();
      using (IEnumerator<IRevisionItem> enumerator = this.Revisions.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          IRevisionItem current = enumerator.Current;
          // Only unversioned items are removed from disk here; every other change type is left for
          // the client's RevertAsync call.
          if (current.ChangeType == ChangeType.Unversioned)
          {
            try
            {
              // Turns the item's repository path into a local file path using the link's
              // repository info and source folder.
              string str = VersionControlFactory.CreatePath(this.SourceControlModel.Link.RepositoryInfo, this.SourceControlModel.Link.SourceFolderPath).TranslatePath(current.Path, RepositoryPathType.Local);
              if (File.Exists(str))
                File.Delete(str);
              string directoryName = Path.GetDirectoryName(str);
              // Removes the containing folder once it is empty, but never the
              // repository's local root folder.
              if (!object.Equals((object) this.SourceControlModel.Link.RepositoryInfo.LocalFolder, (object) directoryName) && !Directory.EnumerateFileSystemEntries(directoryName).Any<string>())
                Directory.Delete(directoryName, true);
            }
            catch (Exception ex)
            {
              // Tracing instead of rethrowing lets the remaining items still be processed when one
              // file or folder cannot be removed.
              Common.Tracer.WriteException(ex);
            }
          }
        }
      }
      try
      {
        // The lease is disposed as soon as RevertAsync completes, whether or not it throws.
        using (ILease<IVersionControlClient> lease = await requiredService.LeaseClientAsync(this.SourceControlModel.Link.RepositoryInfo, false, cancellationToken))
          await lease.Value.RevertAsync(cancellationToken);
      }
      catch (NotSupportedException ex)
      {
        // Only NotSupportedException is converted; any other failure from leasing or reverting
        // propagates unchanged.
        throw new MessageException(SourceControlSR.RevertFailed, (Exception) ex);
      }
    }
  }
}
