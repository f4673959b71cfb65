using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The data generation document's populate step: names the checked tables to populate and where; Populate fills them
	/// on the document's connection as /generatedata does and lists what each table got, or the fault.
	/// </summary>
	public class DataPopulationWizard : Form
	{
		private readonly Label tablesLabel;
		private readonly TextBox output;
		private readonly Button populateButton;
		private DataGenerationDocument document;

		public DataPopulationWizard()
		{
			Text = DataGeneratorSR.DataPopulationWizardCaption;
			Size = new Size(520, 320);
			StartPosition = FormStartPosition.CenterParent;
			tablesLabel = new Label { Name = "lbTables", Dock = DockStyle.Top, Height = 40 };
			output = new TextBox { Name = "tbOutput", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
			populateButton = new Button { Name = "btPopulate", Text = DataGeneratorSR.PopulateButton };
			populateButton.Click += (sender, e) => Populate();
			Button closeButton = new Button { Name = "btClose", Text = DataGeneratorSR.CloseButton, DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(closeButton);
			buttons.Controls.Add(populateButton);
			Controls.Add(output);
			Controls.Add(buttons);
			Controls.Add(tablesLabel);
			CancelButton = closeButton;
		}

		public TextBox Output
		{
			get { return output; }
		}

		/// <summary>
		/// Shows the step for the document's project until it is closed.
		/// </summary>
		public void Run(DataGenerationDocument document, IWin32Window owner)
		{
			this.document = document;
			int count = document.Project.Tables.Count(t => t.Checked);
			tablesLabel.Text = string.Format(count == 1 ? DataGeneratorSR.TableToPopulate : DataGeneratorSR.TablesToPopulate, count)
				+ Environment.NewLine + document.Project.Database;
			populateButton.Enabled = count > 0;
			ShowDialog(owner);
		}

		private void Populate()
		{
			populateButton.Enabled = false;
			IDataConnectionSupport connection = null;
			bool opened = false;
			try
			{
				// The program's connection of that string, which the document's Design view reads on too: closed again only
				// when this step opened it.
				connection = ServiceManager.Container.Resolve<IDataConnectionService>().CreateConnection(document.ProviderId, document.Project.Connection).ConnectionSupport;
				opened = !connection.IsOpen;
				connection.Open();
				new DgPopulation(document.Project, connection).Run(line => output.AppendText(line + Environment.NewLine));
			}
			catch (Exception exception)
			{
				output.AppendText((exception.InnerException ?? exception).Message + Environment.NewLine);
			}
			finally
			{
				if (opened)
					connection.Close();
			}
		}
	}
}
