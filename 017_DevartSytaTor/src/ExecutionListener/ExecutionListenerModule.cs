/*
 * Sets up execution listening when the shell attaches this module, and tears it down when the
 * shell unloads modules. Attach creates the listener service and registers listeners in order: the
 * execution warnings manager first (only when the ExecutionWarnings feature is available), then
 * the notifications listener, then the transaction listener. Because the service calls listeners
 * in that order, the warnings manager always sees a script first. Detach, InitializeCommands and
 * Setup do nothing, so cleanup depends only on the ModulesUnloading handler.
 */
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.Shell;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.ExecutionListener
{
	[Module("816D831B-092A-4235-A797-E0ED69F396C8", false, Feature = "ExecutionListener")]
	[Guid("816D831B-092A-4235-A797-E0ED69F396C8")]
	[ModuleDependency("C45F8674-34DE-456F-AF53-790ACC602C68")]
	public class ExecutionListenerModule : IModule
	{
		private IExecutionListenerService service;
		private IExecutionWarningsManager executionWarningsManager;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExecutionListenerModule()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Attach()
		{
			service = new ExecutionListenerService();
			ServiceManager.Shell.ModulesUnloading += Shell_ModulesUnloading;

			// When the feature is unavailable, executionWarningsManager stays null and the
			// unloading handler skips it.
			if(ServiceManager.Features.IsAvailable("ExecutionWarnings"))
			{
				executionWarningsManager = ServiceManager.Container.Resolve<IExecutionWarningsManager>();
				service.RegistrateListener(executionWarningsManager);
			}
			service.RegistrateListener(new Listeners.ExecutionNotifictionsListener());
			service.RegistrateListener(new Listeners.ExecutionTransactionListener());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Detach()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void InitializeCommands()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Setup()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Shell_ModulesUnloading()
		{
			// Each field is nulled after disposal, so a second ModulesUnloading call does nothing.
			if(service != null)
			{
				service.Dispose();
				service = null;
			}

			if(executionWarningsManager != null)
			{
				executionWarningsManager.Dispose();
				executionWarningsManager = null;
			}
		}
	}
}
