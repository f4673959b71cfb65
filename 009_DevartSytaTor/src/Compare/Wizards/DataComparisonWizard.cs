/*
 * Runs the data comparison wizard. The constructor resolves a DataComparisonWizardController and
 * initializes it. Property setting, abort, validation, execution and saving the document, command
 * line or arguments file are passed on to that controller. Three pages are registered:
 * connections, options and mapping. With immediate execution no page is shown. When a
 * SelectedObject is set before any page appears, only the mapping page may open first. Saving as a
 * command line or an arguments file takes the providers from the connections page if it exists,
 * and otherwise from the comparison itself.
 */
using System.Drawing;
using Devart.Common;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Wizards;
using Devart.SytaTor.Utils;
using Devart.SytaTor.Wizards;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Integration;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Compare.ConsoleMode;
using Devart.SytaTor.Controls;

namespace Devart.SytaTor.Compare.Wizards
{
	public abstract class DataComparisonWizard : SytaTorWizard, IDataComparisonWizard
	{
		protected DataComparisonWizard(IIocContainer container) :
			base(container)
		{
			Tracer.WriteInfoLine("DataComparisonWizard: Create.");

			// The controller is resolved and initialized before anything else, because
			// SetProperty, Abort, validation and execution all go through it.
			Controller = container.Resolve<DataComparisonWizardController>();
			Controller.Initialize(this, ServiceManager.Messages);
			Caption = CompareSR.NewDataComparison;
			actionText = CompareSR.Comparison_StartText;
			Name = "DataComparisonWizard";

			HeaderImageId = 1831;
			MinimalSizeCorrection = new Point(190, 14);
		}
		
		#region Properties

		public DataComparisonWizardController Controller {get;private set;}
		public DataComparisonObject SelectedObject { get; set; }

		/// <summary>
		/// Returns null here. A derived wizard may override it to supply a command-line provider.
		/// </summary>
		public virtual CompareCommandLineProvider CommandLineProvider
		{
			get { return null; }
		}

		#endregion

		#region IWizard overrides

		public override bool IsNavigationSupported
		{
			get
			{
				return true;
			}
		}

		public override bool Sizable
		{
			get
			{
				return true;
			}
		}

		protected override bool AllowSaveDocument
		{
			get { return true; }
		}

		public override void SetProperty(string propertyName, object value)
		{
			Tracer.WriteInfoLine("DataComparisonWizard: Set property '{0}' = {1}.", propertyName, value);

			// Properties the controller recognizes are handled there. Only the remaining ones
			// reach the switch below.
			if (Controller.SetProperty(propertyName, value))
				return;
			
			switch (propertyName)
			{
				case "SelectedObject":
					SelectedObject = (DataComparisonObject)value;
					break;
				case "Caption":
					Caption = (string)value;
					break;
				default:
					base.SetProperty(propertyName, value);
					break;
			}
		}

		public override void Abort()
		{
			Tracer.WriteInfoLine("DataComparisonWizard: Abort.");

			// The base abort runs only when the controller reports that an abort is required.
			if (Controller.AbortIsRequired())
				base.Abort();
		}

		#endregion

		#region IWizard members

		public override void SaveAsCommandLine()
		{
			IMetadataProvider source;
			IMetadataProvider target;
			GetProviders(out source, out target);
			Controller.SaveAsCommandLine(source, target);
		}

		public void SaveArgumentsFile(string fileName)
		{
			IMetadataProvider source;
			IMetadataProvider target;
			GetProviders(out source, out target);
			Controller.SaveArgumentsFile(fileName, source, target);
		}

		#endregion

		#region SytaTorWizard overrides

		protected override void SaveDocument()
		{
			// The current page is saved and checked before the controller saves the document.
			SaveAndCheckPage();
			Controller.SaveDocument();
		}

		protected override bool CanShowPage(bool forward, string currentPageId, string candidateId)
		{
			// With immediate execution, no page is shown. With a SelectedObject and no page shown
			// yet, only the mapping page is allowed. For example, candidate
			// "PageDataComparisonOptions" returns false in that case.
			if (ImmediateExecution)
				return false;
			else if ((SelectedObject != null) && (CurrentPage == null))
				return (candidateId == "PageComparisonMapping");
		
			switch (candidateId)
			{
				case "PageDataComparisonConnections":
					return true;
				case "PageComparisonMapping":
					return true;
				case "PageDataComparisonOptions":
					return true;
				default:
					return false;
			}
		}

		protected override string GetButtonHint(WizardButtons wizardButton)
		{
			if (wizardButton == WizardButtons.UserButton)
			{
				return CompareSR.SaveArgumentsHint;
			}
			return null;
		}

		protected override string GetButtonText(WizardButtons wizardButton)
		{
			if (wizardButton == WizardButtons.UserButton)
			{
				return CompareSR.SaveArguments;
			}
			return null;
		}

		protected override void RegisterPages()
		{
			RegisterPage(typeof(DataComparisonConnectionsPage), "PageDataComparisonConnections", CompareSR.ComparisonSourceTargetPageCaption,
				CompareSR.ComparisonSourceTargetPageDescription, DbHelpKeywords.DataComparisonConnectionsPage);
			RegisterPage(typeof(DataComparisonOptionsPage), "PageDataComparisonOptions", CompareSR.DataComparisonOptionsPage_Caption,
				CompareSR.DataComparisonOptionsPage_Description, DbHelpKeywords.DataComparisonOptionsPage);
			RegisterPage(typeof(DataComparisonMappingPage), "PageComparisonMapping", CompareSR.DataComparisonMappingPage_Caption,
				CompareSR.DataComparisonMappingPage_Description, DbHelpKeywords.DataComparisonMappingPage);
		}

		protected override UISequenceSteps GetUISequenceStep(string pageId)
		{
			if (ImmediateExecution)
				return UISequenceSteps.Executing;

			switch (pageId)
			{
				case "PageComparisonMapping":
					// The mapping page counts both as a post-configuration step and as an
					// executing step.
					return (UISequenceSteps.PostConfiguration | UISequenceSteps.Executing);
				default:
					return base.GetUISequenceStep(pageId);
			}
		}

		protected override bool IsWizardValid()
		{
			// The wizard is valid only when both the base checks and the controller's checks pass.
			return (base.IsWizardValid() && Controller.IsWizardValid());
		}

		protected override bool IsPageValid(string pageId)
		{
			if (!base.IsPageValid(pageId))
				return false;

			return Controller.IsPageValid(pageId);
		}

		protected override bool PreExecute()
		{
			return true;
		}

		protected override void DoExecuteInternal()
		{
			Tracer.WriteInfoLine("DataComparisonWizard: Execute.");

			Controller.Execute();
		}

		protected override void AfterWork(bool success)
		{
			base.AfterWork(success);
			// After a successful run, a controller document that has no window gets one. The null
			// checks skip this when the controller or its document is missing.
			if (success && Controller != null && Controller.Document != null && Controller.Document.Window == null)
			{
				ServiceManager.Windows.CreateDocumentWindow(Controller.Document);
			}
		}

		protected override void ButtonsChanged(WizardButtons buttons, bool enabled)
		{
			// Whenever the Finish button's state is part of a change, the ShiftTab button is set
			// to the same state.
			if ((buttons & WizardButtons.FinishButton) != 0)
			{
				SetButtonsState(WizardButtons.ShiftTabButton, enabled);
			}

			base.ButtonsChanged(buttons, enabled);
		}
		#endregion

		private void GetProviders(out IMetadataProvider source, out IMetadataProvider target)
		{
			// When the connections page exists, the providers are built from its source and target
			// destinations.
			DataComparisonConnectionsPage page = (DataComparisonConnectionsPage)GetPage("PageDataComparisonConnections");
			if (page != null)
			{
				IDestination sourceDestination = page.SourceTargetControl.SourceDestination;
				IDestination targetDestination = page.SourceTargetControl.TargetDestination;
				source = page.GetProvider(sourceDestination);
				target = page.GetProvider(targetDestination);
			}
			else
			{
				// Without the page, both providers stay null unless the controller holds a
				// DataComparison. In that case the comparison's own providers are used.
				source = null;
				target = null;

				DataComparison comparison = Controller.DataComparison;
				if (comparison != null)
				{
					source = comparison.SourceProvider;
					target = comparison.TargetProvider;
				}
			}
		}
	}
}
