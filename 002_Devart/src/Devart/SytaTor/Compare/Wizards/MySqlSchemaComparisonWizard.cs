/*
 * MySQL schema comparison wizard that registers its three pages and refuses to leave the source
 * and target page when a server's version number is below 40100. It marks the options page as also
 * showing synchronization options. It extends the wizard memento with the schema mapping, so
 * saving and restoring wizard state carries the mapping too. Page validation runs the base check
 * first and adds the version check only on top of it.
 */
using Devart;
using Devart.Shell;
using Devart.SytaTor;
using System;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Common.MySql;
using static Devart.SytaTor.CompareSR;
using Devart.SytaTor.Utils;
using MySqlComparisonWizards;

namespace Devart.SytaTor.Compare.Wizards
{
#region MySqlSchemaComparisonWizard

	/// <summary>
	/// Represents the wizard that guides the user through the stages of performing the comparison.
	/// </summary>
	public class MySqlSchemaComparisonWizard : SchemaComparisonWizard
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MySqlSchemaComparisonWizard"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		public MySqlSchemaComparisonWizard(IIocContainer container) 
            : base(container)
		{
		}
		#endregion

		#region Overrides

		public override bool IsNavigationSupported => true;

		#endregion

		#region Overrides

		/// <summary>
		/// Registers the source/target page first, then the options page, then the table mapping page.
		/// </summary>
		protected override void RegisterPages()
		{
			RegisterPage(typeof(MySqlSchemaComparisonSourceTargetPage), "PageSchemaComparisonSourceTarget", ComparisonSourceTargetPageCaption, ComparisonSourceTargetPageDescription, DbHelpKeywords.SchemaComparisonSourceTargetPage);
			RegisterPage(typeof(MySqlSchemaComparisonOptionsPage), "PageSchemaComparisonOptions", SchemaComparisonOptionsPageCaption, SchemaComparisonOptionsPageDescription, DbHelpKeywords.SchemaComparisonOptionsPage);
			RegisterPage(typeof(SchemaComparisonTableMappingPage), "PageSchemaComparisonMapping", SchemaComparisonMappingPage_Caption, SchemaComparisonMappingPage_Description, DbHelpKeywords.SchemaComparisonMappingPage);
		}

		protected override bool IsPageValid(string pageId)
		{
			if (!base.IsPageValid(pageId))
				return false;
			// Lifted comparisons on int? are false when a server reports no information, so a side
			// without ServerInformation passes; ServerVersion is read only for a side whose number
			// compared below the limit, which requires its information to be non-null.
			if (pageId == "PageSchemaComparisonSourceTarget")
			{
				IServerInformation info = SchemaComparison.SourceProvider.ServerInformation;
				int? source = info != null ? info.ServerVersionNumber : (int?)null;
				info = SchemaComparison.TargetProvider.ServerInformation;
				int? target = info != null ? info.ServerVersionNumber : (int?)null;

				// The case where both are too low is tested first, so one message names both
				// versions; for example, source 40023 and target 50700 skip it and reach the
				// source-only branch.
				if (source < 40100 && target < 40100)
				{
					ServiceManager.Messages.ShowError(Window, SchemaComparison_ServerVersionNotSupported, SchemaComparison.SourceProvider.ServerInformation.ServerVersion, SchemaComparison.TargetProvider.ServerInformation.ServerVersion);
					return false;
				}
				else if (source < 40100)
				{
					ServiceManager.Messages.ShowError(Window, SchemaComparison_SourceServerVersionNotSupported, SchemaComparison.SourceProvider.ServerInformation.ServerVersion);
					return false;
				}
				else if (target < 40100)
				{
					ServiceManager.Messages.ShowError(Window, SchemaComparison_TargetServerVersionNotSupported, SchemaComparison.TargetProvider.ServerInformation.ServerVersion);
					return false;
				}
			}
			return true;
		}

		protected override UISequenceSteps GetUISequenceStep(string pageId)
		{
			// The options page shows both comparison options and synchronization options; every
			// other page keeps the base steps.
			if (pageId == "PageSchemaComparisonOptions")
				return UISequenceSteps.ShowOptions | UISequenceSteps.SynchronizationOptions;
			return base.GetUISequenceStep(pageId);
		}

		protected override SchemaComparisonWizardMemento CreateMemento()
		{
			var memento = base.CreateMemento();
			// Stores the result of Clone on the mapping data instead of the live object held by
			// the comparison.
			memento.SchemaMapping = (ISchemaMappingData)((ICloneable)((Compare.MySqlSchemaComparison)base.SchemaComparison).SchemaMapping.MappingData).Clone();
			return memento;
		}

		public override void SetMemento(SchemaComparisonWizardMemento memento)
		{
			base.SetMemento(memento);
			((Compare.MySqlSchemaComparison)base.SchemaComparison).SchemaMapping.MappingData = memento.SchemaMapping;
		}
		#endregion
	}
}
