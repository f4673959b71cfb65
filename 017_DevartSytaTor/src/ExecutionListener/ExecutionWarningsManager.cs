/*
 * Checks a script against active warning rules before it runs and lets the user cancel.
 * IocModuleRegistration registers the manager as a singleton and binds the options interface to
 * its option group. The manager reads rules from a cloned snapshot of the
 * "ExecutionWarningsOptions" group and re-clones it whenever that group changes. It writes
 * category changes and hidden rules to the live group through StartEditGroup and FinishEditGroup.
 * A warning surfaces as a thrown ExecutionWarningException, which the manager turns into a modal
 * prompt.
 */
using Devart.SytaTor.ExecutionListener.ExecutionWarnings;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.Shell;
using Devart.Shell.Common;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Devart.SytaTor.ExecutionListener
{
	[IocRegistration(Feature = "ExecutionListener")]
	public class IocModuleRegistration : IIocModuleRegistration
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Register(IIocContainerBuilder builder)
		{
			// Being a singleton, the instance the module resolves is the one it later disposes.
			ServiceManager.Container.RegisterSingletone<ExecutionWarningsManager, IExecutionWarningsManager>();

			ServiceManager.Container.Register<ExecutionWarningsOptionGroup, IExecutionWarningsOptions>();
		}
	}

	internal class ExecutionWarningsManager : IExecutionWarningsManager
	{
		private IExecutionWarningsOptions options;
		private IOptionService optionService;
		private IMessageService messageService;
		private ICategoryService categoryService;
		/// <summary>
		/// Set once by Dispose(bool) so later calls return at once.
		/// </summary>
		private bool disposed;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExecutionWarningsManager()
			: this(ServiceManager.Messages, ServiceManager.Options, ServiceManager.GetService<ICategoryService>())
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExecutionWarningsManager(IMessageService messageServiceInstance, IOptionService optionServiceInstance, ICategoryService categoryService)
		{
			Guard.ArgumentNotNull(messageServiceInstance, "messageServiceInstance");
			Guard.ArgumentNotNull(optionServiceInstance, "optionServiceInstance");
			Guard.ArgumentNotNull(categoryService, "categoryService");

			this.optionService = optionServiceInstance;
			// A clone is kept so rule checks read a stable snapshot; edits to the live group reach
			// it only through optionService_ChangedInvoke.
			this.options = (IExecutionWarningsOptions)((ICloneable)optionService.GetOptionGroup("ExecutionWarningsOptions")).Clone();

			this.messageService = messageServiceInstance;
			this.categoryService = categoryService;

			// Subscription comes last because the handlers use optionService and categoryService,
			// which must already be set.
			SubscribeToServices(true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		~ExecutionWarningsManager()
		{
			// The finalizer passes false, so it only sets the flag and leaves event unsubscription
			// to an explicit Dispose.
			Dispose(false);
		}

		public IExecutionWarningsOptions Options
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return options;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				options = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Dispose(bool disposing)
		{
			if(disposed)
				return;

			if(disposing)
			{
				// Unsubscribing must come before the services are nulled, since
				// SubscribeToServices dereferences them.
				SubscribeToServices(false);

				Options = null;
				optionService = null;
				messageService = null;
				categoryService = null;
			}

			disposed = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SubscribeToServices(bool subscribe)
		{
			if(subscribe)
			{
				categoryService.CategoryAdded += CategoryService_Added;
				categoryService.CategoryRemoved += CategoryService_Removed;
				optionService.OptionsChanged += optionService_ChangedInvoke;
			}
			else
			{
				categoryService.CategoryAdded -= CategoryService_Added;
				categoryService.CategoryRemoved -= CategoryService_Removed;
				optionService.OptionsChanged -= optionService_ChangedInvoke;
			}
		}

		/// <summary>
		/// Shows exception in modal form.
		/// </summary>
		/// <param name="ex">Exception to show.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowException(ExecutionWarningException ex, BeforeScriptExecuteEventArgs args)
		{
			bool hideMessage = false;
			// The result is compared with 0, the index of DontExecute in the button array, so that
			// choice cancels and ExecuteAnyway lets the script run; hideMessage receives the state
			// of the don't-show-again box.
			args.CancelExecution = messageService.ShowMessage((IWin32Window)null, ex.Message, string.Empty, string.Empty, new string[] { ExecutionWarningsSR.DontExecute, ExecutionWarningsSR.ExecuteAnyway }, 0, 0, MessageIcon.Warning, ExecutionWarningsSR.DontShowWarning, ref hideMessage) == 0;
			if(hideMessage)
			{
				// The rule is removed from the live option group for the script's category, not
				// from the local clone.
				IExecutionWarningsOptions opts = (IExecutionWarningsOptions)optionService.StartEditGroup("ExecutionWarningsOptions");
				opts.RemoveCategoryRule(args.CategoryId, ex.RuleName);
				optionService.FinishEditGroup("ExecutionWarningsOptions", true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CategoryService_Removed(object sender, EventArgs<ICategory> e)
		{
			// Keeps the option group's category list in step with the category service.
			IExecutionWarningsOptions opts = (IExecutionWarningsOptions)optionService.StartEditGroup("ExecutionWarningsOptions");
			opts.RemoveCategory(e.Value);
			optionService.FinishEditGroup("ExecutionWarningsOptions", true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CategoryService_Added(object sender, EventArgs<ICategory> e)
		{
			IExecutionWarningsOptions opts = (IExecutionWarningsOptions)optionService.StartEditGroup("ExecutionWarningsOptions");
			opts.AddCategory(e.Value);
			optionService.FinishEditGroup("ExecutionWarningsOptions", true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void optionService_ChangedInvoke(object sender, OptionsChangedEventArgs e)
		{
			// Changes to any other option group are ignored.
			if(e.OptionGroupId == "ExecutionWarningsOptions")
			{
				options = (IExecutionWarningsOptions)((ICloneable)optionService.GetOptionGroup("ExecutionWarningsOptions")).Clone();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			Dispose(true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void BeforeExecution(BeforeScriptExecuteEventArgs args)
		{
			// A listener earlier in the chain already cancelled, so there is nothing to check.
			if(args.CancelExecution)
				return;

			// MaxScriptSize is in kilobytes of characters: with 100, scripts up to 102400
			// characters are checked and longer ones run without any check.
			if(args.Text.Length > Options.MaxScriptSize * 1024)
				return;

			// With no active rules for this provider and category, the method returns before a
			// parser is resolved.
			var definitions = Options.GetActiveDefinitions(args.ProviderId, args.CategoryId).ToArray();

			if(definitions.Length == 0)
				return;

			// The parser is resolved from the provider's own container, so each provider supplies
			// its own parser.
			var parser = ServiceManager.GetContainer(args.ProviderId).Resolve<IExecutionWarningsParser>();

			try
			{
				// A normal return means no rule matched; a match comes back as
				// ExecutionWarningException.
				parser.Parse(new ParsingContext(args.Text, args.ProviderId, args.CategoryId, Options));
			}
			catch(ExecutionWarningException e)
			{
				ShowException(e, args);
			}
			catch(Exception e)
			{
				// Under Autotest, other parser failures propagate; otherwise they are traced and
				// execution goes ahead unchecked.
				if(ServiceManager.Features.IsAvailable("Autotest"))
					throw;

				Tracer.WriteException(e);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AfterExecution(QueryExecutedEventArgs args)
		{
		}
	}
}
