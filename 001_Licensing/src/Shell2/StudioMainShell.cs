using Devart.Shell;
using Devart.Shell.Studio;
using Devart.SytaTor.Shell;
using Features;
using Licensing;

namespace Shell2
{
	/// <summary>
	/// The studio: 021's shell on the studio host with the edition's features, as MainShell turns them on, and the gates of the
	/// studio's own modules, which no readable edition list holds, for the editions that get the studio features. Once started,
	/// it reports the licence session's state.
	/// </summary>
	internal class StudioMainShell : SytaTorShell
	{
		private static readonly string[] StudioModuleFeatures = { "SchemaComparer", "DataComparer", "SourceControl", "Search", "ExecutionListener", "ExecutionWarnings" };

		public StudioMainShell (StudioInitParameters parameters)
			: base(parameters)
		{
		}

		protected override void InitializeFeatures (IFeaturesContainer features)
		{
			base.InitializeFeatures(features);
			FeatureRegistrar.RegisterFeatures(ProductInfo, features);
			string edition = ProductInfo.GetString("ProductEditionSite");
			if (edition == "Ent" || edition == "Ru")
			{
				foreach (string feature in StudioModuleFeatures)
					features.AddFeature(feature);
			}
		}

		protected override void OnStarted ()
		{
			base.OnStarted();
			ServiceManager.Events.GetEvent<LicenseInfoEvent>().Publish(new LicenseInfoEventArgs(LicenseSession.Manager.GetCurrent().IsLicensed));
		}

		/// <summary>
		/// Help's Activate and Deactivate Product.
		/// </summary>
		protected override Devart.SytaTor.Core.Trial.IActivationCommands CreateActivationCommands ()
		{
			return new Activation.ActivationCommands();
		}
	}
}
