/*
 * Registers the error list service and, only when the IDE type is Normal, the error list's
 * commands and its context menu. RegisterServices binds IErrorListService to ErrorListService.
 * RegisterCommands adds four commands to the ErrorList group and builds the ErrorListPopup bar
 * that shows them. Both methods call the base first.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Integration.Interfaces;
using ErrorList;

namespace Devart.Shell
{
    [Guid("E39C17B5-1C73-4970-AC07-BCB789E3974D")]
    [Module("E39C17B5-1C73-4970-AC07-BCB789E3974D", false)]
    internal class ErrorListModule : ModuleBase
    {
        /// <summary>
        /// Identifier passed when the ErrorListPopup bar is created, so this popup menu always gets
        /// the same Guid.
        /// </summary>
        private static readonly Guid ErrorListMenuId = new("{7B6FD897-178D-4CDB-AD05-DC7CB4E075B4}");

        public override void RegisterServices(IServicesIntegration services)
        {
            base.RegisterServices(services);

            services.RegisterService<IErrorListService, ErrorListService>();
        }

        public override void RegisterCommands(ICommandsIntegration commands)
        {
            base.RegisterCommands(commands);

            // For any other IDE type neither the ErrorList commands nor the ErrorListPopup bar are
            // registered.
            if (ServiceManager.Shell.IdeType == IdeType.Normal)
            {
                commands.AddGroup("ErrorList");
                commands.Add("GoToError", "ErrorList", "ErrorList", ShellSR.GoToErrorCmdText, ShellSR.GoToErrorCmdTooltip, -1);
                commands.Add("Copy", "ErrorList", "ErrorList", ShellSR.CopyCmdText, ShellSR.CopyCmdTooltip, 6);
                commands.Add("WordWrap", "ErrorList", "ErrorList", TextEditorSR.EditWordWrapCmdText, TextEditorSR.EditWordWrapCmdTooltip, 212);
                commands.Add("ClearAll", "ErrorList", "ErrorList", ShellSR.ClearAllCmdText, ShellSR.ClearAllCmdTooltip, 51);

                var commandBars = ServiceManager.CommandBars;

                // Creates the popup bar that the four AddBarControl calls below name as their
                // parent, by the same "ErrorListPopup" string.
                commandBars.AddCommandBar(CommandBarType.Popup, "ErrorListPopup", null, null, -1, false, null, null, ErrorListMenuId);
                commandBars.AddBarControl(CommandBarControlType.Command, "GoToError", "ErrorList", "ErrorListPopup", 110);
                commandBars.AddBarControl(CommandBarControlType.Command, "Copy", "Standard", "ErrorListPopup", 210);
                commandBars.AddBarControl(CommandBarControlType.Command, "WordWrap", "ErrorList", "ErrorListPopup", 220);
                commandBars.AddBarControl(CommandBarControlType.Command, "ClearAll", "ErrorList", "ErrorListPopup", 310);
            }
        }
    }
}
