using System;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary> 
    ///  Represents the code analysis module that provides the base methods for custom modules to provide context for code analysis command handlers in sytaTor products.
    /// </summary>
    public abstract class CodeAnalysisModule : IModuleBase, IModuleCommands, ICommandTarget
    {
        /// <summary>
        /// Only the provider id is kept here; the container is resolved from it on first use of
        /// Container and then cached.
        /// </summary>
        private Guid provider;
        private IIocContainer container;

        private readonly CommandTargetHelper commandTargetHelper = new CommandTargetHelper();

        /// <summary>
        ///  Initializes a new instance of the <see cref="CodeAnalysisModule">CodeAnalysisModule</see>.
        /// </summary>
        /// <param name="providerId">The ID that uniquely identifies the provider.</param>
        public CodeAnalysisModule(Guid providerId)
        {
            provider = providerId;
        }

        /// <summary>
        ///  Gets the inversion of control (IoC) container of the provider.
        /// </summary>
        protected IIocContainer Container => container ?? (container = ServiceManager.GetContainer(provider));

        /// <summary>
        ///  Carries out the attaching operations.
        /// </summary>
        /// <param name="shellIntegration">The shell integration.</param>
        public void Attach(IShellIntegration shellIntegration)
        {
        }

        /// <summary>
        ///  Detaches this instance.
        /// </summary>
        public void Detach()
        {
        }

        /// <summary>
        /// Registers commands to module integrator.
        /// </summary>
        /// <param name="commands">The commands integrator.</param>
        public void RegisterCommands(ICommandsIntegration commands)
        {
            commands.AddGroup("CodeAnalysis");
            // The command starts disabled and is pressable, so a derived module's update handler
            // has to enable it for it to be usable.
            commands.Add("AnalyzeCode", "CodeAnalysis", "Edit", CodeAnalysisSR.AnalyzeCmdText, CodeAnalysisSR.AnalyzeCmdToolTip, 815, CommandBehaviour.Pressable | CommandBehaviour.DefaultDisabled);
        }

        /// <summary>
        ///  Invokes the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>CommandStatus.</returns>
        public CommandStatus InvokeCommand(ICommand command, object instance)
        {
            // Dispatches to the handlers registered through RegisterCommandHandlers; a derived
            // module must register the analyze command by name and group for this to reach it.
            return commandTargetHelper.InvokeCommand(command, instance);
        }

        /// <summary>
        ///  Gets the status of the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>CommandStatus.</returns>
        public CommandStatus UpdateCommand(ICommand command, object instance)
        {
            return commandTargetHelper.UpdateCommand(command, instance);
        }

        /// <summary>
        ///  Registers the specified callbacks for the specified command.
        /// </summary>
        /// <param name="commandName">The name of the user command.</param>
        /// <param name="commandGroup">The group of the command.</param>
        /// <param name="invoke">The callback function that is being invoked by the command.</param>
        /// <param name="update">The callback function that is being invoked when the command is being updated.</param>
        protected void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
        {
            commandTargetHelper.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
        }
    }
}
