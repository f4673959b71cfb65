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
	}
}
