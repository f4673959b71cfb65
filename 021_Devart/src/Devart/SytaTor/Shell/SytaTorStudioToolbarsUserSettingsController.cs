/*
 * Declares the studio's toolbar user settings controller; it adds no members and takes all its
 * behaviour from StudioToolbarsUserSettingsController.
 */
using System.Windows.Forms;

using Devart.Shell;
using Devart.Shell.Studio;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Studio.Menus;
using Devart.Windows.Forms;
using Devart.SytaTor.Core.Events.Shell;
using Devart.Shell.UI.Native.Docking;
using Devart.Shell.UI.Infrastructure.Docking;
using Devart.SytaTor.Shell.Settings;

using Devart.SytaTor.Shell.UserSettings;

using Devart.SytaTor.Core.Events;

using Devart.SytaTor.Shell.Documents;

using Devart.SytaTor.Shell.Utils;

using Devart.SytaTor.Shell.RecentFiles.Model;
using Devart.Shell.Studio.Services.Documents.Cache;
using Devart.Shell.UI;
using BinaryData = Devart.SytaTor.Core.Data.BinaryData;

namespace Devart.SytaTor.Shell
{
    /// <summary>
    /// The attributes list it as a General user settings provider with a ToolbarCustomization
    /// option, named and described by ShellSR resource keys, plus a ToolbarLayouts option.
    /// </summary>
    [UserSettingsOption("ToolbarCustomization", Category = "General",
                        Name = "UserSettings_ToolbarCustomizationCaption",
                        Description = "UserSettings_ToolbarCustomizationDescription",
                        Resource = typeof(ShellSR)), UserSettingsProvider, GeneralUserSettingsCategory, UserSettingsOption("ToolbarLayouts")]
    public class SytaTorStudioToolbarsUserSettingsController : StudioToolbarsUserSettingsController
    {
    }
}
