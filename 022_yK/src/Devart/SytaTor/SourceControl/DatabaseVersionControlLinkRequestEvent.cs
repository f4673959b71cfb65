using System;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.UI;

namespace Devart.SytaTor.SourceControl
{
  /// <summary>
  /// Represents the composite event that carries a link between a database 
  /// and version control.
  /// </summary>
  class DatabaseVersionControlLinkRequestEvent : CompositePresentationEvent<EventArgs<IDatabaseToVersionControlLink>>
  {
  }
}
