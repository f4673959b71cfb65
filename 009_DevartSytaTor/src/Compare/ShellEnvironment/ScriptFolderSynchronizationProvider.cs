/*
 * Registers, through attributes only, a user-settings provider for the
 * "ScriptsFolderSynchronization" option group in the Options category, available with the
 * ComparerScriptsFolder feature. All of its behavior comes from UserSettingsProvider.
 */
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.Compare.ShellEnvironment
{
  [UserSettingsOption("ScriptsFolderSynchronization",
    Category = "Options",
    Name = "UserSettings_ScriptsFolderStructureCaption",
    Description = "UserSettings_ScriptsFolderStructureDescription",
    Order = 48,
    Resource = typeof(CompareSR))]
  [UserSettingsProvider(Feature = "ComparerScriptsFolder")]
  [OptionsUserSettingsCategory]
  internal class ScriptFolderSynchronizationProvider : UserSettingsProvider
  {
  }
}
