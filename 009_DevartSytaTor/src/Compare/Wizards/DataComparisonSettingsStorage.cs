/*
 * Holds the settings of a data comparison: source and target metadata providers, an option group
 * and an object mapper. StoreSettings fills these from a DataComparison. It resolves a new
 * DataComparisonObjectMapper from the container and copies the comparison's mapping and options
 * into the stored objects.
 */
using System;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Wizards
{
	public class DataComparisonSettingsStorage
	{
		#region Fields

		private IDatabaseMetadataProvider FSourceProvider;
		private IDatabaseMetadataProvider FTargetProvider;
		private IOptionGroup fOptions;
		private IComparisonObjectMapper fObjectMapper;

		#endregion

		#region Properties

		public IDatabaseMetadataProvider SourceProvider
		{
			get { return FSourceProvider; }
			set { FSourceProvider = value; }
		}

		public IDatabaseMetadataProvider TargetProvider
		{
			get { return FTargetProvider; }
			set { FTargetProvider = value; }
		}

		public IOptionGroup Options
		{
			get { return fOptions; }
			set { fOptions = value; }
		}

		public IComparisonObjectMapper ObjectMapper
		{
			get { return fObjectMapper; }
			set { fObjectMapper = value; }
		}

		#endregion

		#region Methods

		public void StoreSettings(IIocContainer container, DataComparison dataComparison)
		{
			// Because of the as casts, a provider stays null when the comparison's provider is not
			// an IDatabaseMetadataProvider.
			SourceProvider = dataComparison.SourceProvider as IDatabaseMetadataProvider;
			TargetProvider = dataComparison.TargetProvider as IDatabaseMetadataProvider;
			fObjectMapper = container.Resolve<DataComparisonObjectMapper>();
			dataComparison.Mapper.CopyTo(fObjectMapper);
			// Options is not created here, so the copy goes into whatever option group was
			// assigned before this call.
			dataComparison.Options.CopyTo(Options);
		}

		#endregion
	}
}
