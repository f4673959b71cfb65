/*
 * Registers, through its attributes alone, a user-settings provider for the RestoreDocuments
 * option group in the Documents category; the class adds no members of its own.
 */
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.Shell.RestoreDocuments
{
  [EnvironmentUserSettingsCategory]
  [OptionsUserSettingsCategory]
  [DocumentsUserSettingsCategory]
  [UserSettingsOptionAttribute("RestoreDocuments", Name = "OptionsForm_RestoreDocuments",
    Description = "UserSettings_RestoreDocumentsDescription", Category = "Documents", Resource = typeof(ShellSR),
    Order = 30)]
  [UserSettingsProviderAttribute]
  internal class RestoreDocumentsSettingsProvider : UserSettingsProvider
  {
  }
}
