/*
 * Supplies the options page of the data comparison wizard. It takes the options from the
 * controller's DataComparison and changes a few of them when either side is a CSV or XML storage.
 * Saving the arguments file is passed back to the owning wizard.
 */
using System;
using Devart.SytaTor.Compare;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Wizards
{
	public class DataComparisonOptionsPage : DatabaseComparisonOptionsPage
	{
		public DataComparisonOptionsPage(IWizard wizard) : 
			base(wizard)
		{
		}

		protected override string ArgsFileName
		{
			get
			{
				return ("DataCompareArgs.txt");
			}
		}

		protected override object Comparison
		{
			get
			{
				DataComparisonWizard wizard = (DataComparisonWizard)Wizard;
				return (wizard.Controller.DataComparison);
			}
		}

		protected override void InitializeComparisonOptions()
		{
			DataComparison comparison = ((DataComparisonWizard)Wizard).Controller.DataComparison;
			// When the options object is a ComparisonOptionsContainer, its inner ComparisonOptions
			// are the ones edited. Otherwise the Options object itself is used.
			ComparisonOptions = (comparison.Options as ComparisonOptionsContainer)?.ComparisonOptions ?? comparison.Options;
			// If either the source or the target is a CSV or XML storage, view comparison is
			// turned off. Where the option is supported, CLR types are compared as binary.
			if ((comparison.SourceProvider.Type == StorageTypes.Csv) || (comparison.TargetProvider.Type == StorageTypes.Csv) || (comparison.SourceProvider.Type == StorageTypes.Xml) || (comparison.TargetProvider.Type == StorageTypes.Xml))
			{
				ComparisonOptions.SetValue("CompareViews", false);
				if (ComparisonOptions.IsOptionSupported("CompareClrTypesAsBinary"))
				{
					ComparisonOptions.SetValue("CompareClrTypesAsBinary", true);
				}
			}
			OptionsEditControl.ShowDescription = true;
		}

		protected override void SaveArgumentsFile(string fileName)
		{
			((DataComparisonWizard)Wizard).SaveArgumentsFile(fileName);
		}
	}
}
