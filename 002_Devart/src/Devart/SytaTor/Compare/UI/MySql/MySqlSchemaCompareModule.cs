/*
 * Plugs MySQL schema comparison into the shell as a module gated by the SchemaComparer feature.
 * Attach runs the base attach first, then builds the schema compare command handlers on the
 * module's command target. RegisterCommands likewise runs the base first, then adds the schema
 * compare commands, always asking for a submenu.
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
    [Module("22F8D2A4-BE57-4991-BF07-B015FFD35EDA", false, Feature = "SchemaComparer")]
    [Guid("22F8D2A4-BE57-4991-BF07-B015FFD35EDA")]
    internal class MySqlSchemaCompareModule : ModuleBase
    {
        SchemaCompareModuleCommandHandlers moduleCommandHandlers;
        public override void RegisterCommands(ICommandsIntegration commands)
        {
            base.RegisterCommands(commands);

            // The boolean passed here tells CompareUI whether the shell runs standalone.
            CompareUI.AddSchemaCompareCommands(MySqlSchemaCompareUIConsts.Instance, ServiceManager.Shell.IdeType == IdeType.Standalone, commands, true);
        }

        public override void Attach(IShellIntegration shellIntegration)
        {
            base.Attach(shellIntegration);
            moduleCommandHandlers = new SchemaCompareModuleCommandHandlers((ICommandHandlerRegistrator)CommandTarget, MySqlSchemaCompareUIConsts.Instance);
        }
    }
}
