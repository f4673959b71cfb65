/*
 * Declares, through attributes, a "Comparison" shortcut context and shortcut add-ons for the
 * Default and MSSMS schemes. Each add-on passes its own type and scheme name to
 * ShortcutSchemeComponent.
 */
using System;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.Core;

namespace Devart.SytaTor.Compare.ShellEnvironment
{
  [ShortcutContext(Id = "Comparison", Name = "ContextComparison", Resource = typeof(CommonServicesSR))]
  internal class ComparisonShortcutContext : IShortcutContextComponent
  {
  }

  [ShortcutSchemeAddon(@"Default")]
  internal class DefaultShortcutSchemeAddon2 : ShortcutSchemeComponent
  {
    public DefaultShortcutSchemeAddon2() : base(typeof(DefaultShortcutSchemeAddon2), @"Default")
    {
    }
  }

  [ShortcutSchemeAddon(@"MSSMS")]
  internal class MSSMSShortcutSchemeAddon2 : ShortcutSchemeComponent
  {
    public MSSMSShortcutSchemeAddon2() : base(typeof(MSSMSShortcutSchemeAddon2), @"MSSMS")
    {
    }
  }
}
