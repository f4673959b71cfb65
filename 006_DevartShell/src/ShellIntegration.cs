/*
 * Collects what modules register with the shell. Commands are kept in a table keyed by group and
 * name, groups are kept in a set, and both ignore case. Service registrations go straight to the
 * container given to the constructor. Commands and Services both return this same object.
 */
using System;
using System.Collections.Generic;
using Devart.Shell.Integration.Interfaces;

namespace Devart.Shell
{
	/// <summary>
	/// What the shell hands its modules: the command table and the service registrations, which go to the shell's container.
	/// </summary>
	public class ShellIntegration : IShellIntegration, ICommandsIntegration, IServicesIntegration
	{
		private readonly IIocContainer container;
		/// <summary>
		/// Names are compared without regard to case, so "Edit" and "EDIT" count as one group.
		/// </summary>
		private readonly HashSet<string> groups = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, CommandInfo> commands = new Dictionary<string, CommandInfo>(StringComparer.OrdinalIgnoreCase);

		public ShellIntegration (IIocContainer container)
		{
			this.container = container;
		}

		public ICommandsIntegration Commands
		{
			get { return this; }
		}

		public IServicesIntegration Services
		{
			get { return this; }
		}

		public IEnumerable<CommandInfo> RegisteredCommands
		{
			get { return commands.Values; }
		}

		/// <summary>
		/// The group and the name joined by a dot, for example group "Edit" and name "Copy" give
		/// "Edit.Copy".
		/// </summary>
		private static string Key (string name, string group)
		{
			return group + "." + name;
		}

		public void Add (string name, string group, string category, string text, string toolTip, int imageId = -1, CommandBehaviour behavior = CommandBehaviour.None)
		{
			// Adding the same group and name again, in any case, replaces the earlier CommandInfo
			// instead of throwing.
			commands[Key(name, group)] = new CommandInfo { Name = name, Group = group, Category = category, Text = text, ToolTip = toolTip, ImageId = imageId, Behaviour = behavior };
		}

		public bool Contains (string commandName, string commandGroup)
		{
			return commands.ContainsKey(Key(commandName, commandGroup));
		}

		public void AddGroup (string name)
		{
			groups.Add(name);
		}

		public bool ContainsGroup (string name)
		{
			return groups.Contains(name);
		}

		public void RegisterService<TInterface, TService> ()
		{
			// Calls the container's parameterless generic RegisterSingletone through reflection,
			// closed over TService and then TInterface; the call throws if the container does not
			// implement IIocContainerBuilder.
			typeof(IIocContainerBuilder).GetMethod("RegisterSingletone", Type.EmptyTypes).MakeGenericMethod(typeof(TService), typeof(TInterface)).Invoke(container, null);
		}

		public void RegisterService<TInterface> (object instance)
		{
			// The cast throws InvalidCastException when the instance does not implement
			// TInterface.
			container.RegisterInstance((TInterface)instance);
		}
	}
}
