using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Devart.Shell.Core.CommandLine;
using Devart.Shell.Integration.Interfaces;

namespace Devart.Shell
{
	/// <summary>
	/// The command-line shell. Start turns on the edition's features, loads the modules that the program's export modules list
	/// (following each IExportModule list through), registers their services, option groups and command-line verbs, and runs
	/// the provider that the first switch names. No switch, or an unknown one, prints the verbs and ends with exit code 10.
	/// </summary>
	public abstract class CommandLineShell : IShell, IDisposable
	{
		public const int UsageErrorExitCode = 10;

		private readonly FeaturesContainer features = new FeaturesContainer();
		private readonly IocContainer container = new IocContainer();
		private readonly List<Type> exportedTypes = new List<Type>();
		private readonly List<object> modules = new List<object>();
		private readonly List<Core.Interfaces.Services.Window.IToolWindowsProvider> toolWindowsProviders = new List<Core.Interfaces.Services.Window.IToolWindowsProvider>();
		private readonly SortedDictionary<string, Type> commandLineProviders = new SortedDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		private ShellIntegration integration;
		private ToolWindowService toolWindows;

		protected CommandLineShell (ShellInitParameters parameters)
		{
			InitParameters = parameters;
		}

		public ShellInitParameters InitParameters { get; }

		public IProductInfo ProductInfo
		{
			get { return InitParameters.ProductInfo; }
		}

		public IdeType IdeType
		{
			get { return IdeType.Standalone; }
		}

		public CultureInfo Culture
		{
			get { return CultureInfo.CurrentUICulture; }
		}

		public IFeaturesContainer Features
		{
			get { return features; }
		}

		public IShellIntegration Integration
		{
			get { return integration; }
		}

		/// <summary>
		/// The types the loaded export modules list, in the order they were found.
		/// </summary>
		public IReadOnlyList<Type> ExportedTypes
		{
			get { return exportedTypes; }
		}

		public IEnumerable<string> CommandLineVerbs
		{
			get { return commandLineProviders.Keys; }
		}

		public int ExitCode { get; private set; }

		public string GetConfigurationSetting (string name)
		{
			return ConfigurationManager.AppSettings[name];
		}

		public string GetDirectory (ShellDirectoryType directoryType)
		{
			string product = ProductInfo.GetString("ConfigFolderName");
			if (string.IsNullOrEmpty(product))
				product = ProductInfo.GetString("ProductShortName");
			string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Devart", product);
			// The user's folders exist once asked for, as the program's stores (settings, chat history) write into them.
			switch (directoryType)
			{
				case ShellDirectoryType.Settings:
					return Directory.CreateDirectory(Path.Combine(root, "Settings")).FullName;
				case ShellDirectoryType.ShellData:
					return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShellData");
				default:
					return Directory.CreateDirectory(root).FullName;
			}
		}

		protected virtual void InitializeFeatures (IFeaturesContainer featuresContainer)
		{
		}

		/// <summary>
		/// Registers the services of the host, before the modules load; the command line has none of its own.
		/// </summary>
		protected virtual void RegisterCoreServices ()
		{
		}

		public void Start ()
		{
			Initialize();
			ExitCode = Run(InitParameters.Arguments);
			Environment.ExitCode = ExitCode;
		}

		/// <summary>
		/// Sets up the services, reads the licence's edition, turns on its features and loads the modules.
		/// </summary>
		protected virtual void Initialize ()
		{
			ServiceManager.Shell = this;
			ServiceManager.Container = container;
			ServiceManager.Features = features;
			container.RegisterInstance<IShell>(this);
			container.RegisterInstance<IFeaturesContainer>(features);
			container.RegisterSingletone<EventsService, IEventsService>();
			container.RegisterInstance<IEventAggregator>(container.Resolve<IEventsService>());
			container.RegisterSingletone<OptionService, IOptionService>();
			container.RegisterSingletone<MefService, IMefService>();
			integration = new ShellIntegration(container);
			RegisterCoreServices();

			(ProductInfo as ILicenseInfo)?.ValidateLicense(false);
			InitializeFeatures(features);
			LoadModules();
			RegisterToolWindows();
			RegisterDocuments();
		}

		private void LoadModules ()
		{
			Dictionary<Type, Type[]> exports = typeof(CommandLineShell).Assembly.GetTypes()
				.Where(t => typeof(IExportModule).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
				.ToDictionary(t => t, t => ((IExportModule)Activator.CreateInstance(t, true)).GetExports()?.ToArray() ?? Type.EmptyTypes);
			HashSet<Type> listed = new HashSet<Type>(exports.Values.SelectMany(types => types));
			toolWindowsProviders.AddRange(exports.Keys.Where(t => typeof(Core.Interfaces.Services.Window.IToolWindowsProvider).IsAssignableFrom(t))
				.Select(t => (Core.Interfaces.Services.Window.IToolWindowsProvider)Activator.CreateInstance(t, true)));
			HashSet<Type> seen = new HashSet<Type>();
			foreach (Type root in exports.Keys.Where(t => !listed.Contains(t)))
				Collect(root, exports, seen);

			foreach (Type type in exportedTypes)
			{
				IocRegistrationAttribute registration = type.GetCustomAttribute<IocRegistrationAttribute>();
				if (registration != null && features.IsAvailable(registration.Feature) && typeof(IIocModuleRegistration).IsAssignableFrom(type))
					((IIocModuleRegistration)Activator.CreateInstance(type, true)).Register(container);
			}
			IOptionService options = container.Resolve<IOptionService>();
			foreach (Type type in exportedTypes)
			{
				OptionGroupAttribute optionGroup = type.GetCustomAttribute<OptionGroupAttribute>();
				if (optionGroup != null && features.IsAvailable(optionGroup.Feature) && typeof(IOptionGroup).IsAssignableFrom(type) && !type.IsAbstract)
					options.RegisterOptionGroup((IOptionGroup)container.Resolve(type));
			}
			(options as OptionService)?.OptionPages.AddRange(exportedTypes.Where(type => typeof(UI.Forms.Options.OptionPage).IsAssignableFrom(type) && !type.IsAbstract
				&& type.GetCustomAttribute<OptionPageAttribute>() != null && features.IsAvailable(type.GetCustomAttribute<OptionPageAttribute>().Feature)));
			// A shell that is a module itself (the studio shell) joins first.
			if (this is IModuleBase)
				modules.Add(this);
			foreach (Type type in exportedTypes)
			{
				ModuleAttribute module = type.GetCustomAttribute<ModuleAttribute>();
				if (module != null && features.IsAvailable(module.Feature) && !typeof(CommandLineShell).IsAssignableFrom(type) && !type.IsAbstract)
					modules.Add(container.Resolve(type));
				CommandLineProviderAttribute provider = type.GetCustomAttribute<CommandLineProviderAttribute>();
				if (provider != null && features.IsAvailable(provider.Feature))
					commandLineProviders[provider.Name] = type;
			}
			container.RegisterInstance<IModuleService>(new ModuleService(modules));
			foreach (IModuleServices module in modules.OfType<IModuleServices>())
				module.RegisterServices(integration);
			foreach (IModuleBase module in modules.OfType<IModuleBase>())
				module.Attach(integration);
			foreach (IModule module in modules.OfType<IModule>())
				module.Attach();
			foreach (IModuleCommands module in modules.OfType<IModuleCommands>())
				module.RegisterCommands(integration);
			container.RegisterInstance<Core.Interfaces.Services.Command.ICommandService>(new Core.Interfaces.Services.Command.CommandService(integration, modules.OfType<Core.Interfaces.Services.Command.ICommandTarget>()));
		}

		/// <summary>
		/// Adds the types an export module lists, following each export module it lists through; exports holds each export
		/// module's list, read once.
		/// </summary>
		private void Collect (Type exportModule, Dictionary<Type, Type[]> exports, HashSet<Type> seen)
		{
			foreach (Type type in exports[exportModule])
			{
				if (type == null || !seen.Add(type))
					continue;
				if (exports.ContainsKey(type))
				{
					Collect(type, exports, seen);
					continue;
				}
				exportedTypes.Add(type);
			}
		}

		/// <summary>
		/// Runs the provider the first switch names and returns its exit code.
		/// </summary>
		protected virtual int Run (string[] args)
		{
			ICommandLine commandLine;
			try
			{
				commandLine = Core.CommandLine.CommandLine.Parse(args);
			}
			catch (CommandLineException exception)
			{
				Console.Error.WriteLine(exception.Message);
				PrintUsage();
				return exception.ExitCode;
			}
			if (commandLine.Argument == null || !commandLineProviders.TryGetValue(commandLine.Argument, out Type providerType))
			{
				if (commandLine.Argument != null)
					Console.Error.WriteLine("Unknown command: /{0}", commandLine.Argument);
				PrintUsage();
				return UsageErrorExitCode;
			}
			ICommandLineProvider provider = (ICommandLineProvider)container.Resolve(providerType);
			return provider.DoWork(commandLine);
		}

		protected virtual void PrintUsage ()
		{
			Console.WriteLine("Usage: {0} /<command> [/<option>[:<value>] ...]", Path.GetFileName(Assembly.GetEntryAssembly()?.Location ?? "BackEnd.exe"));
			Console.WriteLine("Commands:");
			foreach (KeyValuePair<string, Type> provider in commandLineProviders)
				Console.WriteLine("  /{0}", provider.Key);
		}

		/// <summary>
		/// Gives the shell a window service over the exported [ToolWindow] controls and the export modules' tool-window infos
		/// whose feature is on, unless one is registered; their images are blank placeholders unless an image repository is
		/// registered.
		/// </summary>
		private void RegisterToolWindows ()
		{
			if (container.IsRegistered<IWindowService>())
				return;
			if (!container.IsRegistered<IImageRepository>())
				container.RegisterInstance<IImageRepository>(new BlankImageRepository());
			ToolWindowInfos infos = new ToolWindowInfos();
			foreach (Core.Interfaces.Services.Window.IToolWindowsProvider provider in toolWindowsProviders)
				provider.ProvideToolWindows(infos);
			container.RegisterInstance<IWindowService>(toolWindows = new ToolWindowService(exportedTypes.Where(type => typeof(System.Windows.Forms.Control).IsAssignableFrom(type) && !type.IsAbstract
				&& type.GetCustomAttribute<ToolWindowAttribute>() != null && features.IsAvailable(type.GetCustomAttribute<ToolWindowAttribute>().Feature)),
				infos.Where(info => features.IsAvailable(info.Feature))));
		}

		private sealed class ToolWindowInfos : List<Core.Interfaces.Services.Window.IToolWindowInfo>, Core.Interfaces.Services.Window.IToolWindowsContributor
		{
			public void Append (params Core.Interfaces.Services.Window.IToolWindowInfo[] toolWindows)
			{
				AddRange(toolWindows);
			}
		}

		/// <summary>
		/// Gives the shell a text editor service and a document service over the exported document factories whose feature is on
		/// and the exported file verifiers, unless they are registered.
		/// </summary>
		private void RegisterDocuments ()
		{
			if (!container.IsRegistered<ITextEditorService>())
				container.RegisterInstance<ITextEditorService>(new TextEditors.PlainTextEditorService());
			if (container.IsRegistered<IDocumentService>())
				return;
			container.RegisterInstance<IDocumentService>(new DocumentService(exportedTypes.Where(type => typeof(IDocumentFactory).IsAssignableFrom(type) && !type.IsAbstract
				&& features.IsAvailable(type.GetCustomAttribute<DocumentFactoryAttribute>()?.Feature)),
				exportedTypes.Where(type => typeof(IDocumentFileVerifier).IsAssignableFrom(type) && !type.IsAbstract && type.GetCustomAttribute<DocumentFileVerifierAttribute>() != null)));
		}

		public void Dispose ()
		{
			ModulesUnloading?.Invoke();
			ServiceManager.IsUnloading = true;
			foreach (IModuleBase module in modules.OfType<IModuleBase>())
				module.Detach();
			foreach (IModule module in modules.OfType<IModule>())
				module.Detach();
			modules.Clear();
			toolWindows?.Dispose();
			if (ServiceManager.Shell == this)
				ServiceManager.Shell = null;
			ServiceManager.IsUnloading = false;
		}

		/// <summary>
		/// Raised when the shell closes, before its modules are detached.
		/// </summary>
		public event Action ModulesUnloading;
	}
}
