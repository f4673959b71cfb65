using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.OptionGroup;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;

namespace Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization
{
  /// <summary>
  /// Provides the base class for SynchronizationOptionsPage classes.
  /// </summary>
  public abstract class DatabaseSynchronizationOptionsPage<TComparisonObject> : WizardPage
    where TComparisonObject : class, IComparisonObject
  {
    #region Fields

    private readonly OptionsEditControl _optionsEditControl;
    private readonly Dictionary<string, object> _storageInitialValues;

    #endregion Fields

    #region Properties

    /// <summary>
    /// A value unique of the page option property.
    /// </summary>
    /// <value>A string value unique of the page option property.</value>
    protected abstract string OptionsId { get; }

    /// <summary>
    /// Gets the synchronization wizard owner.
    /// </summary>
    /// <value>The synchronization wizard owner.</value>
    protected DatabaseSynchronizationWizard<TComparisonObject> SynchronizationWizard { get; private set; }

    #endregion Properties

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseSynchronizationOptionsPage&lt;TComparisonObject&gt;"/> class.
    /// </summary>
    /// <param name="wizard">The wizard that owns the page.</param>
    public DatabaseSynchronizationOptionsPage(IWizard wizard)
      : base(wizard)
    {
      // The cast through object compiles for the generic target, but it throws
      // InvalidCastException if the wizard is not a DatabaseSynchronizationWizard of the same
      // TComparisonObject.
      SynchronizationWizard = (DatabaseSynchronizationWizard<TComparisonObject>)wizard;

      Tracer.WriteInfoLine("SynchronizationOptionsPage: Create.");

      _optionsEditControl = new OptionsEditControl
      {
        Dock = DockStyle.Fill,
        EnableDefaultButtons = true,
        HideSingleCategory = false,
        Name = "optionsEditControl",
        ShowDefaultButtons = true,
        ShowDescription = true,
        VisibleButtons = OptionsEditControl.DefaultButtons.Restore | OptionsEditControl.DefaultButtons.CollapseAll | OptionsEditControl.DefaultButtons.ExpandAll
      };
      _optionsEditControl.FilterControl.Anchor = AnchorStyles.Left;
      _optionsEditControl.Padding = new Padding(8);
      _optionsEditControl.ValueChanged += OptionsEditControlValueChanged;

      // Layout is suspended while the grid is added, so the page is laid out once.
      SuspendLayout();
      Controls.Add(_optionsEditControl);
      Name = "DatabaseSynchronizationOptionsPage";
      ResumeLayout(false);

      // Five option keys are snapshotted here. Each value stays null until LoadStateInternal finds
      // an options container, and SaveState writes these values back verbatim.
      _storageInitialValues = new Dictionary<string, object> {
        { "SynchronizationEditorFileName", null },
        { "SynchronizeType", null },
        { "OpenScriptInEditor", null },
        { "RefreshAfterSynchronization", null },
        { "SynchronizationFileName", null },
        };
    }

    #endregion Constructor

    #region Protected methods

    /// <summary>
    /// Called when the option value changes.
    /// </summary>
    /// <param name="name">The option name.</param>
    protected virtual void OnOptionChanged(string name)
    {
      // Only the read-only file option affects which wizard buttons are enabled, so other option
      // changes skip the refresh.
      if (name == "AffectedFileReadOnly")
        UpdateButtons();
    }

    #endregion Protected methods

    #region Overrides

    /// <summary>
    /// Gets the values of the associated properties.
    /// </summary>
    public override void SaveState()
    {
      Tracer.WriteInfoLine("SynchronizationOptionsPage: Save state.");

      ((Wizard)SynchronizationWizard).ChangeSequence();
      base.SaveState();

      // This restores the values remembered at load time, so these five options keep the Output
      // page's values (the grid here does not offer them). If the page was never loaded with a
      // ComparisonOptionsContainer, every key is set to null.
      foreach (var key in _storageInitialValues)
        SynchronizationWizard.Options.SetValue(key.Key, key.Value);
    }

    /// <summary>
    /// Sets the values to the controls on the page.
    /// </summary>
    /// <param name="reload"><b>True</b> if the associated properties were changed and the controls values should be reloaded.</param>
    protected override void LoadStateInternal(bool reload)
    {
      Tracer.WriteInfoLine("SynchronizationOptionsPage: Load state, reload = {0}.", reload);

      base.LoadStateInternal(reload);

      ComparisonOptionsContainer optionsContainer = SynchronizationWizard.Options as ComparisonOptionsContainer;
      if (optionsContainer != null)
      {
        // An empty OptionsId means the grid has not been filled yet. The first load builds the
        // option group, and later loads only refresh the values already shown.
        if (String.IsNullOrEmpty(_optionsEditControl.OptionsId))
        {
          _optionsEditControl.LoadOptionsGroup(optionsContainer.SynchronizationOptions, SynchronizationWizard.OptionsContext, null);
          _optionsEditControl.OptionsId = this.OptionsId;
          // The five options kept for the Output page (see SaveState) are not offered here.
          foreach (DataGridViewRow row in _optionsEditControl.Grid.Rows.Cast<DataGridViewRow>().Where(r => _storageInitialValues.ContainsKey(((OptionInfo)r.Tag).Id)).ToList())
            _optionsEditControl.Grid.Rows.Remove(row);
        }
        else
        {
          _optionsEditControl.UpdateOptions();
        }


        // The keys are copied to an array before the loop. Assigning through the indexer while
        // enumerating Keys would invalidate the enumerator and throw InvalidOperationException.
        string[] keys = new string[_storageInitialValues.Keys.Count];
        _storageInitialValues.Keys.CopyTo(keys, 0);
        foreach (string key in keys)
          _storageInitialValues[key] = this.SynchronizationWizard.Options.GetValue(key);
      }
    }

    #endregion Overrides

    #region Private & Internal Event & Event Handlers

    private void OptionsEditControlValueChanged(object sender, OptionsEditGrid.SelectedItemChangedEventArgs e)
    {
      // Grid value changes also fire for items that are not options, such as categories. Those are
      // ignored.
      if (e.IsOption)
        OnOptionChanged(e.ID);
    }

    #endregion // Private & Internal Event & Event Handlers
  }
}
