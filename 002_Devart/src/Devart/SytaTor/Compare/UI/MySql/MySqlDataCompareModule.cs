/*
 * Plugs MySQL data comparison into the shell as a module gated by the DataComparer feature. Attach
 * builds the command handlers on the module's command target with the MySQL data compare
 * constants, and RegisterCommands adds the data compare commands through CompareUI.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

using Devart.SytaTor.Compare.MySql;
using Devart.SytaTor.Compare.UI;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.Compare.UI.MySql
{
    [Module("1252D87D-4EB5-4a30-B21D-967635724347", false, Feature = "DataComparer")]
    [Guid("1252D87D-4EB5-4a30-B21D-967635724347")]
    public class MySqlDataCompareModule : ModuleBase
    {
        /// <summary>
        /// Set in Attach; it holds the handler object built on CommandTarget.
        /// </summary>
        DataCompareModuleCommandHandlers moduleCommandHandlers;

        public MySqlDataCompareModule()
        {
        }

        public override void Attach(IShellIntegration shellIntegration)
        {
            moduleCommandHandlers = new DataCompareModuleCommandHandlers((ICommandHandlerRegistrator)CommandTarget, MySqlDataCompareUIConsts.Instance);
        }

        public override void RegisterCommands(ICommandsIntegration commands)
        {
            // createSubMenu is false once commands already contains "DataComparison" with
            // "DatabaseCompare", so an existing entry is reused rather than created again.
            bool createSubMenu = !commands.Contains("DataComparison", "DatabaseCompare");

            CompareUI.AddDataCompareCommands(MySqlDataCompareUIConsts.Instance, ServiceManager.Shell.IdeType == IdeType.Standalone, commands, createSubMenu);
        }

    }
}
