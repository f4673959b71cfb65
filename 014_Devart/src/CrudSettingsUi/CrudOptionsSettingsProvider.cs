/*
 * Registers the CRUD feature's settings provider and its options page in the Options category; the
 * class itself adds no members.
 */
namespace CrudSettingsUi;

using Devart.Shell;
using Devart.Shell.Common;

using Devart.SytaTor;

[UserSettingsProvider(Feature = "CRUD")]
[UserSettingsOption("CRUD", Category = "Options", Name = "CrudOptionsPage", Description = "CrudOptionsPage", Resource = typeof(SqlCompleteSR))]
[OptionsUserSettingsCategory]
internal class CrudOptionsSettingsProvider : UserSettingsProvider
    { }
