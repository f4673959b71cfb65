/*
 * Runs the command-line shell, adding edition-based features after the base set and supplying a
 * placeholder explorer service. Initialize runs the base setup before it checks the container.
 */
using Devart.Shell;
using Features;

namespace Shell2
{
	[Devart.Shell.Module("011FC400-086D-48E2-A9C1-C015EA7FD660", true)]
	internal class MainShell : CommandLineShell
	{
		public MainShell (ShellInitParameters parameters)
			: base(parameters)
		{
		}

		protected override void InitializeFeatures (IFeaturesContainer featuresContainer)
		{
			base.InitializeFeatures(featuresContainer);
			FeatureRegistrar.RegisterFeatures(ProductInfo, featuresContainer);
		}

		/// <summary>
		/// The modules' services with the host's Database Explorer, which this program doesn't show.
		/// </summary>
		protected override void Initialize ()
		{
			base.Initialize();
			// Registering only when none is present keeps any explorer service registered earlier
			// instead of replacing it.
			if (!ServiceManager.Container.IsRegistered<Devart.SytaTor.IExplorerService>())
				ServiceManager.Container.RegisterInstance<Devart.SytaTor.IExplorerService>(new NoExplorerService());
		}
	}
}
