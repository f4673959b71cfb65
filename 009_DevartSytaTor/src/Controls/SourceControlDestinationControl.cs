/*
 * A WinForms destination panel that lets the user pick a version-control repository, a revision, a
 * server version and a default collation, and feeds those choices into a lazily resolved
 * source-control metadata provider. The repository combo box is the selector resolved from the
 * container, and its property-change events copy repository info into the provider, enable the
 * revision controls and, when the repository itself changes and passes validation, load metadata.
 * The revision box lists a private collection that starts with the head item; its active item
 * opens a revision-history dialog, and the revision picked there is placed right after head. A
 * selection change only sets the provider's revision id, while validation of the box reloads
 * metadata when the revision differs from the last one loaded. The DestinationControl overrides
 * expose these values by property id for reading, writing, copying, comparison and deciding
 * whether a provider must be replaced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// Subclasses must implement UpdateProviderServerVersion, which runs on every server version
	/// selection change.
	/// </summary>
	public abstract class SourceControlDestinationControl : DestinationControl
	{
		/// <summary>
		/// The same resolved object serves as the source of repository info and, cast in the
		/// constructor, as the visible repository combo box.
		/// </summary>
		private readonly IVersionControlSelector selector;
		/// <summary>
		/// Items of cbRevision, returned by GetRevisions; index 0 is the head item added in the
		/// constructor.
		/// </summary>
		private readonly List<string> revisions = new List<string>();
		private SourceControlMetadataProvider metadataProvider;
		private bool alwaysPrepare;
		/// <summary>
		/// Revision id (null for head) of the last load started by cbRevision_Validated, so leaving
		/// the box unchanged does not reload.
		/// </summary>
		private string loadedRevisionId;

		protected readonly DComboBoxEdit cbServerVersion = new DComboBoxEdit
		{
			Dock = DockStyle.Fill,
			Name = "cbServerVersion"
		};

		protected readonly DComboBoxEdit cbDefaultCollation = new DComboBoxEdit
		{
			Dock = DockStyle.Fill,
			Name = "cbDefaultCollation"
		};

		private readonly DLabelControl lbRevision = new DLabelControl
		{
			Name = "lbRevision",
			Text = CompareRes.SourceControlDestinationControl_lbRevision_Text
		};

		/// <summary>
		/// Built in the constructor rather than here because its ObjectsGetter points at the
		/// instance method GetRevisions, which a field initializer cannot reference.
		/// </summary>
		private readonly ImageComboBoxWithActiveItem cbRevision;

		/// <summary>
		/// While visible and checked, it disables the server version and collation boxes (see
		/// enableProps).
		/// </summary>
		private readonly DCheckEdit chkUseAnotherProps = new DCheckEdit
		{
			Name = "chkUseTargetDatabaseProps",
			Dock = DockStyle.Top
		};

		private readonly IIocContainer container;

		public SourceControlDestinationControl(IIocContainer container)
		{
			Argument.VerifyNotNull(container, "container");

			this.container = container;

			Margin = Padding.Empty;
			Dock = DockStyle.Fill;

			Name = "SourceControlDestinationControl";

			DLabelControl lbRepository = new DLabelControl
			{
				Name = "lbRepository",
				Text = CompareRes.SourceControlDestinationControl_lbRepository_Text
			};

			selector = container.Resolve<IVersionControlSelector>();
			selector.BindablePropertyChanged += selector_BindablePropertyChanged;

			// The cast throws InvalidCastException if the resolved selector is not an
			// ImageComboBoxWithActiveItem.
			ImageComboBoxWithActiveItem cbRepository = (ImageComboBoxWithActiveItem) selector;
			cbRepository.Dock = DockStyle.Fill;
			cbRepository.Name = "cbRepository";
			cbRepository.UseBinding = true;
			cbRepository.Properties.Buttons.AddRange(new[]
			{
				new EditorButton(ButtonPredefines.Plus, null, 0, true, true, false, (EditorButtonImageOptions) null,
					new KeyShortcut(Keys.N),
					CompareSR.DestinationControlComboBox_btNew_Text + " (" + KeyShortcut.GetKeyDisplayText(Keys.N) + ")"),
				new EditorButton(ButtonPredefines.Ellipsis, null, 0, true, true, false, (EditorButtonImageOptions) null,
					new KeyShortcut(Keys.B),
					CompareSR.DestinationControlComboBox_btBrowse_Text + " (" + KeyShortcut.GetKeyDisplayText(Keys.B) + ")")
			});
			cbRepository.Properties.ShowToolTipForTrimmedText = DefaultBoolean.True;

			revisions.Add(VersionControlSR.HeadRevisionComboboxItem);
			// Stays disabled until the selector reports a repository that can compare to a working
			// folder.
			cbRevision = new ImageComboBoxWithActiveItem
			{
				Dock = DockStyle.Fill,
				Enabled = false,
				Name = "cbRevision",
				ObjectsGetter = GetRevisions
			};
			// This entry, when chosen, raises ActiveItemPressed and opens the revision-history
			// dialog.
			cbRevision.Properties.ActiveItem = VersionControlSR.SelectRevisionComboboxItem;

			cbRevision.ActiveItemPressed += revisionSelector_ActiveItemPressed;
			cbRevision.SelectedIndexChanged += cbRevision_SelectedIndexChanged;
			cbRevision.Validated += cbRevision_Validated;
			cbRevision.SetValue(revisions.First());

			DLabelControl lbServerVersion = new DLabelControl
			{
				Name = "lbServerVersion",
				Text = CompareRes.SourceControlDestinationControl_lbServerVersion_Text
			};

			// Typing is disabled, so values come only from the list or from SetProperty.
			cbServerVersion.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			cbServerVersion.SelectedIndexChanged += cbServerVersion_SelectedIndexChanged;

			DLabelControl lbDefaultCollation = new DLabelControl
			{
				Name = "lbDefaultCollation",
				Text = CompareRes.SourceControlDestinationControl_lbDefaultCollation_Text
			};

			cbDefaultCollation.Properties.PopupSizeable = true;
			cbDefaultCollation.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			cbDefaultCollation.SelectedIndexChanged += cbDefaultCollation_SelectedIndexChanged;

			chkUseAnotherProps.Properties.Caption = CompareRes.SourceControlDestinationControl_chkUseAnotherProps_Properties_Caption;
			chkUseAnotherProps.CheckedChanged += chkUseAnotherProps_CheckedChanged;

			var tlpMain = new DTableLayoutPanel
			{
				Name = "tlpSourceControlMain"
			};

			tlpMain.SuspendLayout();

			tlpMain.InitColumnStyles(1);
			// Nine rows; row 8, holding the checkbox, takes 100 percent, so spare height ends up
			// at the bottom.
			tlpMain.InitRowStyles(9, new[]
			{
				new ValueTuple<int, RowStyle>(8, new RowStyle(SizeType.Percent, 100f))
			});

			tlpMain.Controls.Add(lbRepository, 0, 0);
			tlpMain.Controls.Add(cbRepository, 0, 1);

			tlpMain.Controls.Add(lbRevision, 0, 2);
			tlpMain.Controls.Add(cbRevision, 0, 3);
			tlpMain.Controls.Add(lbServerVersion, 0, 4);
			tlpMain.Controls.Add(cbServerVersion, 0, 5);

			tlpMain.Controls.Add(lbDefaultCollation, 0, 6);
			tlpMain.Controls.Add(cbDefaultCollation, 0, 7);

			tlpMain.Controls.Add(chkUseAnotherProps, 0, 8);

			tlpMain.ResumeLayout();
			Controls.Add(tlpMain);
		}

		protected IIocContainer ComparisonContainer
		{
			get
			{
				return container;
			}
		}

		/// <summary>
		/// Resolved once on first use; the cast requires the concrete
		/// SourceControlMetadataProvider.
		/// </summary>
		protected SourceControlMetadataProvider MetadataProvider
		{
			get
			{
				if (metadataProvider == null)
				{
					metadataProvider = (SourceControlMetadataProvider) container.Resolve<ISourceControlMetadataProvider>();
				}

				return metadataProvider;
			}
		}

		/// <summary>
		/// Read from the selector on every access, never cached.
		/// </summary>
		IRepositoryInfo RepositoryInfo
		{
			get
			{
				return (IRepositoryInfo) selector.GetProperty(DestinationProperty.ProviderRepositoryInfo);
			}
		}

		/// <summary>
		/// Unboxing cast: a null from the selector throws NullReferenceException.
		/// </summary>
		bool CanCompareToWorkingFolder
		{
			get
			{
				return (bool) selector.GetProperty(DestinationProperty.ProviderCanCompareToWorkingFolder);
			}
		}

		/// <summary>
		/// Head maps to null and any other text is returned unchanged; with nothing selected
		/// Convert.ToString yields an empty string, not null.
		/// </summary>
		string RevisionId
		{
			get
			{
				string selectedRevision = Convert.ToString(cbRevision.SelectedItem);

				if (string.Equals(selectedRevision, VersionControlSR.HeadRevisionComboboxItem, StringComparison.OrdinalIgnoreCase))
				{
					return null;
				}
				else
				{
					return selectedRevision;
				}
			}
		}

		/// <summary>
		/// Initialize runs in Shown so it happens once the dialog is on screen; a result other than
		/// OK leaves the list untouched, and the outer finally disposes the form on every path.
		/// </summary>
		void revisionSelector_ActiveItemPressed(object sender, ActiveItemPressedEventArgs e)
		{
			IRevisionHistoryForm form = container.Resolve<IRevisionHistoryForm>();
			try
			{
				((Form) form).Shown += delegate(object shownSender, EventArgs shownArgs)
				{
					form.Initialize(RepositoryInfo);
				};
				if (((Form)form).ShowDialog() != DialogResult.OK)
				{
					return;
				}

				try
				{
					IRevision revision = form.SelectedRevision;
					// Throws if the dialog returned OK without a revision; the inner finally still
					// raises ProviderDisplayValue.
					Argument.VerifyNotNull(revision, "revision");

					// Removes any earlier copy case-insensitively so the revision appears once.
					revisions.RemoveAll(
						delegate(string availableRevision)
						{
							return string.Equals(availableRevision, revision.RevisionId, StringComparison.OrdinalIgnoreCase);
						}
					);
					// Example: [head, r5, r3] and r3 is picked: removal gives [head, r5],
					// insertion at index 1 gives [head, r3, r5].
					revisions.Insert(revisions.IndexOf(VersionControlSR.HeadRevisionComboboxItem) + 1, revision.RevisionId);
					cbRevision.SetValue(revision.RevisionId);
				}
				finally
				{
					RaiseBindablePropertyChanged(DestinationProperty.ProviderDisplayValue);
				}
			}
			finally
			{
				if (form != null)
				{
					form.Dispose();
				}
			}
		}

		private void selector_BindablePropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e)
		{
			// Runs first on every property change, so the enabling check below reads the current
			// repository.
			MetadataProvider.RepositoryInfo = RepositoryInfo;

			lbRevision.Enabled = cbRevision.Enabled = CanCompareToWorkingFolder && MetadataProvider.RepositoryInfo != null;

			// Only a repository change loads metadata; since ValidateRepositoryInfo returns true
			// for null, Load also runs when the repository is cleared.
			if (e.PropertyId == DestinationProperty.ProviderRepositoryInfo)
			{
				if (ValidateRepositoryInfo())
				{
					MetadataProvider.Load();
				}
			}

			RaiseBindablePropertyChanged(DestinationProperty.ProviderDisplayValue);
		}

		/// <summary>
		/// Warns and returns false for WorkingFolder and NotVersionControl; null and every other
		/// type return true.
		/// </summary>
		private bool ValidateRepositoryInfo()
		{
			if (RepositoryInfo == null)
			{
				return true;
			}

			switch (RepositoryInfo.VersionControl)
			{
				case VersionControlType.WorkingFolder:
					ServiceManager.Messages.ShowWarning(this, CompareSR.CompareWorkingFolderNotAllowed);
					return false;

				case VersionControlType.NotVersionControl:
					ServiceManager.Messages.ShowWarning(this, VersionControlSR.SpecifiedVersionControlSystemIsNotSupported);
					return false;
			}

			return true;
		}

		/// <summary>
		/// Boxes stay enabled when the checkbox is hidden or unchecked; only visible and checked
		/// disables them.
		/// </summary>
		void enableProps()
		{
			chkUseAnotherProps.Visible = alwaysPrepare;
			cbDefaultCollation.Enabled = cbServerVersion.Enabled = !chkUseAnotherProps.Checked || !chkUseAnotherProps.Visible;
		}

		protected abstract void UpdateProviderServerVersion();

		void cbRevision_Validated(object sender, EventArgs e)
		{
			string revisionId = Convert.ToString(cbRevision.SelectedItem);
			revisionId = string.Equals(revisionId, VersionControlSR.HeadRevisionComboboxItem, StringComparison.OrdinalIgnoreCase) ? null : revisionId;

			// Case-insensitive, and null equals null, so switching head to head does nothing.
			if (string.Equals(loadedRevisionId, revisionId, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			loadedRevisionId = revisionId;
			MetadataProvider.RevisionId = revisionId;
			// Raises ProviderDisplayValue only after the load has run.
			MetadataProvider.Load();
			RaiseBindablePropertyChanged(DestinationProperty.ProviderDisplayValue);
		}

		void cbDefaultCollation_SelectedIndexChanged(object sender, EventArgs e)
		{
			MetadataProvider.Collation = (string) cbDefaultCollation.EditValue;
		}

		void cbServerVersion_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateProviderServerVersion();
		}

		/// <summary>
		/// Sets the revision without loading; loadedRevisionId is untouched here, so the later
		/// Validated handler still sees a difference and loads.
		/// </summary>
		void cbRevision_SelectedIndexChanged(object sender, EventArgs e)
		{
			string revisionId = Convert.ToString(cbRevision.SelectedItem);
			revisionId = string.Equals(revisionId, VersionControlSR.HeadRevisionComboboxItem, StringComparison.OrdinalIgnoreCase) ? null : revisionId;

			if (string.Equals(MetadataProvider.RevisionId, revisionId, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			MetadataProvider.RevisionId = revisionId;
		}

		#region DestinationControl implementation

		/// <summary>
		/// Same rule as ValidateRepositoryInfo, except a null repository is invalid here.
		/// </summary>
		public override bool IsValid
		{
			get
			{
				return RepositoryInfo != null
					&& RepositoryInfo.VersionControl != VersionControlType.WorkingFolder
					&& RepositoryInfo.VersionControl != VersionControlType.NotVersionControl;
			}
		}

		public override bool CanCopy
		{
			get
			{
				return true;
			}
		}

		public override bool IsBusy
		{
			get
			{
				return false;
			}
		}

		public override StorageTypes Type
		{
			get
			{
				return StorageTypes.SourceControl;
			}
		}

		/// <summary>
		/// AlwaysPrepareProps and PreparePropsLabel are absent from this list even though
		/// Get/SetProperty handle them.
		/// </summary>
		public override bool IsPropertySupported(DestinationProperty destinationProperty)
		{
			switch (destinationProperty)
			{
				case DestinationProperty.ProviderRepositoryInfo:
				case DestinationProperty.ProviderRevision:
				case DestinationProperty.DatabaseType:
				case DestinationProperty.DatabaseTypeVersion:
				case DestinationProperty.ToChangedManually:

					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// DatabaseType maps to the collation box and DatabaseTypeVersion to the server version
		/// box; ids with no case throw NotImplementedException.
		/// </summary>
		public override object GetProperty(DestinationProperty destinationProperty)
		{
			switch (destinationProperty)
			{
				case DestinationProperty.ProviderRepositoryInfo:
					return RepositoryInfo;

				case DestinationProperty.ProviderRevision:
					return RevisionId;

				case DestinationProperty.DatabaseType:
					return cbDefaultCollation.EditValue;

				case DestinationProperty.DatabaseTypeVersion:
					return cbServerVersion.EditValue;
				
				case DestinationProperty.AlwaysPrepareProps:
					return alwaysPrepare;
				case DestinationProperty.ToChangedManually:
					return chkUseAnotherProps.Checked;
				default:
					throw new NotImplementedException(destinationProperty.ToString());
			}
		}

		public override void SetProperty(DestinationProperty destinationProperty, object value)
		{
			switch (destinationProperty)
			{
				case DestinationProperty.ProviderRepositoryInfo:
					selector.SetProperty(DestinationProperty.ProviderRepositoryInfo, value);
					break;

				case DestinationProperty.ProviderRevision:
					// Null or empty selects head; an id not yet listed is appended at the end,
					// unlike dialog picks, which go right after head.
					string revisionId = (string) value;
					cbRevision.EditValue = string.IsNullOrEmpty(revisionId) ? VersionControlSR.HeadRevisionComboboxItem : revisionId;
					// Contains is case-sensitive, so an id differing only in case from a listed
					// one is added again.
					if (!revisions.Contains(revisionId) && !string.IsNullOrEmpty(revisionId))
					{
						revisions.Add(revisionId);
						cbRevision.SetValue(revisionId);
					}

					break;

				case DestinationProperty.DatabaseType:
						cbDefaultCollation.EditValue = (string)value;
					break;

				case DestinationProperty.DatabaseTypeVersion:
					// Null or empty values are ignored, keeping the current server version.
					if (!string.IsNullOrEmpty(Convert.ToString(value)))
					{
						cbServerVersion.EditValue = value;
					}

					break;
				case DestinationProperty.AlwaysPrepareProps:
					alwaysPrepare = (bool) value;
					enableProps();
					break;
				case DestinationProperty.ToChangedManually:
					chkUseAnotherProps.Checked = (bool) value;
					break;
				case DestinationProperty.PreparePropsLabel:
					chkUseAnotherProps.Text = (string)value;
					break;
				default:
					throw new NotImplementedException(destinationProperty.ToString());
			}
		}

		/// <summary>
		/// Pushes the control's current values into the provider; ids without a case are ignored,
		/// not rejected.
		/// </summary>
		public override void UpdateProperty(DestinationProperty destinationProperty)
		{
			switch (destinationProperty)
			{
				case DestinationProperty.ProviderRepositoryInfo:
					MetadataProvider.RepositoryInfo = (IRepositoryInfo) GetProperty(destinationProperty);
					break;

				case DestinationProperty.ProviderRevision:
					MetadataProvider.RevisionId = (string) GetProperty(destinationProperty);
					break;

				case DestinationProperty.DatabaseTypeVersion:
					MetadataProvider.ServerVersion = (string) GetProperty(destinationProperty);
					break;

				case DestinationProperty.DatabaseType:
					MetadataProvider.Collation = (string) GetProperty(destinationProperty);
					break;
			}
		}

		public override bool NeedChangeProvider(IMetadataProvider provider)
		{
			// A missing provider or one of another storage type always needs replacing.
			if (provider == null || provider.Type != StorageTypes.SourceControl)
			{
				return true;
			}

			SourceControlMetadataProvider sourceControlSource = (SourceControlMetadataProvider) provider;

			// Revision ids compare case-sensitively here, unlike elsewhere; repository info
			// compares by reference, and collation and server version compare against this
			// control's provider, not the UI.
			return !string.Equals(sourceControlSource.RevisionId, RevisionId, StringComparison.Ordinal) ||
				sourceControlSource.RepositoryInfo != RepositoryInfo ||
				sourceControlSource.Collation != MetadataProvider.Collation ||
				sourceControlSource.ServerVersion != MetadataProvider.ServerVersion;
		}

		/// <summary>
		/// Compares the displayed text of the three combo boxes case-insensitively, then treats
		/// repositories as equal when both are null, the same object, or have matching ToString
		/// text ignoring case.
		/// </summary>
		public override bool Equals(IDestination target)
		{
			SourceControlDestinationControl sourceControlTarget = target as SourceControlDestinationControl;
			if (sourceControlTarget == null)
			{
				return false;
			}
			if (!string.Equals(cbRevision.Text, sourceControlTarget.cbRevision.Text, StringComparison.OrdinalIgnoreCase)
				|| !string.Equals(cbServerVersion.Text, sourceControlTarget.cbServerVersion.Text, StringComparison.OrdinalIgnoreCase)
				|| !string.Equals(cbDefaultCollation.Text, sourceControlTarget.cbDefaultCollation.Text, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			IRepositoryInfo sourceInfo = RepositoryInfo;
			IRepositoryInfo targetInfo = sourceControlTarget.RepositoryInfo;

			return sourceInfo == targetInfo ||
				(sourceInfo != null && targetInfo != null && string.Equals(sourceInfo.ToString(), targetInfo.ToString(), StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The repository is copied first; the checkbox state and alwaysPrepare are not copied.
		/// </summary>
		public override void CopyFrom(IDestination source)
		{
			SetProperty(DestinationProperty.ProviderRepositoryInfo, source.GetProperty(DestinationProperty.ProviderRepositoryInfo));
			SetProperty(DestinationProperty.ProviderRevision, source.GetProperty(DestinationProperty.ProviderRevision));
			SetProperty(DestinationProperty.DatabaseType, source.GetProperty(DestinationProperty.DatabaseType));
			SetProperty(DestinationProperty.DatabaseTypeVersion, source.GetProperty(DestinationProperty.DatabaseTypeVersion));
		}

		#endregion

		/// <summary>
		/// The reload flag is ignored and the same list instance is returned, so changes to
		/// revisions show up on the next fetch.
		/// </summary>
		private ICollection GetRevisions(bool reload)
		{
			return revisions;
		}

		private void chkUseAnotherProps_CheckedChanged(object sender, EventArgs e)
		{
			enableProps();
		}
	}
}
