/*
 * Modal list of the change items an operation would take along, with OK and Cancel to confirm.
 * Each row keeps its item in Tag, and both buttons close the form with their own dialog result.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor;

namespace SourceControlActions
{
	/// <summary>
	/// Asks before an operation of the source-control document takes along the objects its chosen objects depend on: the
	/// rows listed (type, owner where the server has schemas, name, change type) go with the operation on OK.
	/// </summary>
	internal class DependenciesConfirmationForm : Form
	{
		public DependenciesConfirmationForm(IEnumerable<SourceControlOperations.IChangeItem> items, bool supportsSchemaName)
		{
			Text = SourceControlSR.DependenciesConfirmationCaption;
			Size = new Size(560, 360);
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			Label text = new Label { Text = SourceControlSR.DependenciesConfirmationText, Dock = DockStyle.Top, Height = 32, Name = "lbText" };
			ListView list = new ListView { View = View.Details, Dock = DockStyle.Fill, FullRowSelect = true, Name = "lvObjects" };
			list.Columns.Add(GlossaryRes.Type, 100);
			// The owner column and the owner cell are guarded by the same flag, so cells stay
			// aligned with columns: four columns when schemas are supported, three otherwise.
			if (supportsSchemaName)
				list.Columns.Add(SourceControlRes.ActivityView_colCommitOwner_Caption, 100);
			list.Columns.Add(SourceControlRes.ActivityView_colCommitName_Caption, 200);
			list.Columns.Add(SourceControlRes.ActivityView_colConflictChangeType_Caption, 100);
			foreach (SourceControlOperations.IChangeItem item in items)
			{
				List<string> cells = new List<string> { item.Type };
				if (supportsSchemaName)
					cells.Add(item.Owner);
				cells.Add(item.ObjectName);
				cells.Add(item.ChangeType);
				list.Items.Add(new ListViewItem(cells.ToArray()) { Tag = item });
			}

			// Right-to-left flow puts Cancel, which is added first, at the far right, with OK to
			// its left.
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			Button cancel = new Button { Text = GlossaryRes.CancelButton, DialogResult = DialogResult.Cancel, Name = "btCancel" };
			Button ok = new Button { Text = GlossaryRes.OkButton, DialogResult = DialogResult.OK, Name = "btOk" };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;

			// The filling list is added first. Docking is laid out from the last-added control
			// back, so the buttons and label claim their edges before the list takes the rest.
			Controls.Add(list);
			Controls.Add(text);
			Controls.Add(buttons);
		}
	}
}
