using Devart.Shell;
using System;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.SqlSearch
{
  /// <summary>
  /// Both attributes carry the same identifier string and tag the class with the "Search" feature;
  /// keep the two values identical if either changes.
  /// </summary>
  [Guid("F7CD709A-0AB0-4CE2-83D1-C4BE98875073")]
  [Module("F7CD709A-0AB0-4CE2-83D1-C4BE98875073", false, Feature = "Search")]
  public class Module : IModule, IDisposable
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Module()
    {
    }

    /// <summary>
    /// Dispose has an empty body, so calling it any number of times, including through Detach, has
    /// no effect.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Dispose()
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual void Attach()
    {
      // Attaching does only one thing: it registers the search help keywords.
      SqlSearchHelpKeywords.Register();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public virtual void Detach()
    {
      // Detach just forwards to Dispose, so detaching releases nothing.
      Dispose();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Setup()
    {
      // no need to do anything here
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void InitializeCommands()
    {
      // no need to do anything here
    }
  }
}
