/*
 * Drives the schema comparison wizard's table mapping page by specializing the generic mapping
 * page controller. Mapping and remapping are delegated to the comparison, and the compare
 * operations are read from and written to the wizard's controller. The wizard's selected object is
 * carried into the page after mapping or after a saved mapping is loaded. The file also defines
 * grid editors for the page. One is an include check box bound to IncludeInComparison, made
 * read-only and drawn as a warning image for objects that cannot be included. The other is a combo
 * box repository item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.DbObjects;
namespace Devart.SytaTor.Compare.Wizards
{
    public class SchemaComparisonTableMappingPageController : DatabaseComparisonMappingPageController<SchemaComparison, SchemaComparisonObject>
    {
        public SchemaComparisonTableMappingPageController(Devart.Shell.IIocContainer container)
            : base(container)
        {

        }

        protected override bool NeedGenerateObjectsFullName
        {
            get { return true; }
        }

        protected override CompareOperationType CompareOperations
        {
            // Compare operations live on the wizard's controller, so this page shares that state
            // with the wizard; ComparisonWizard must be a SchemaComparisonWizard.
            get { return ((SchemaComparisonWizard)this.ComparisonWizard).Controller.CompareOperations; }
            set { ((SchemaComparisonWizard)this.ComparisonWizard).Controller.CompareOperations = value; }
        }

        protected override void Remap(ResetMapType remapType)
        {
            Comparison.Remap(remapType);
        }

        protected override void Map(ResetMapType remapType)
        {
            Comparison.Map(remapType);
        }
        protected override CompareOperationType UpdateCompareOperations(IStorageComparison dataComparison, IOptionGroup etalonOptions, IOptionGroup wizardOptions)
        {
            // Ignores all three arguments and returns the wizard controller's current value.
            return ((SchemaComparisonWizard)this.ComparisonWizard).Controller.CompareOperations;
        }

        protected override IComparisonObject FindMappedObject(IDbTable findObject, bool isSource)
        {
            // Custom queries never match, whether as the object searched for or as the side of a
            // candidate.
            if (findObject.ObjectType == "CustomQuery")
                return null;

            foreach (IComparisonObject comparisonObject in this.Comparison.Mapper.ComparisonObjects)
            {
                // Unmapped objects are skipped. IDbTable is an interface, so == here compares
                // references, and the first match is returned.
                if (!comparisonObject.Unmapped)
                {
                    IDbTable obj = (IDbTable)(isSource ? comparisonObject.Source : comparisonObject.Target);
                    
                    if (obj.ObjectType != "CustomQuery" && obj == findObject)
                    {
                        return comparisonObject;
                    }
                }
            }

            return null;
        }

        protected override void OnCompleteMapping(bool describerFailed)
        {
            base.OnCompleteMapping(describerFailed);
            // After mapping completes, the wizard's selected object becomes the page's selection.
            Page.SelectedComparisonObject = ((SchemaComparisonWizard)this.ComparisonWizard).SelectedObject;
        }
        /// <summary>
        /// The page is made when it is first shown, so its first load comes with reload set: the mapping the wizard was
        /// handed with its comparison (Edit Comparison), its column and object pairs, is shown as it was made while both
        /// sides are those it was handed with.
        /// </summary>
        public override void Load(bool reload)
        {
            SchemaComparisonWizardMemento handed = ((SchemaComparisonWizard)this.ComparisonWizard).SavedMemento;
            // SavedMemento must be set. Base.Load gets true only when reload is asked and either
            // provider differs from the memento. For example, with source and target both
            // unchanged, a reload call passes false.
            base.Load(reload && (handed.SourceProvider != Comparison.SourceProvider || handed.TargetProvider != Comparison.TargetProvider));
        }

        protected override void LoadSavedMapping()
        {
            base.LoadSavedMapping();
            // The selection is handed to the page once and then cleared on the wizard, so later
            // loads do not reapply it.
            Page.SelectedComparisonObject = ((SchemaComparisonWizard)this.ComparisonWizard).SelectedObject;
            ((SchemaComparisonWizard)this.ComparisonWizard).SelectedObject = null;
        }

        protected override DatabaseComparisonCustomColumnMappingForm CreateCustomColumnMappingForm(SchemaComparison comparison, IComparisonObject compareObject, IIocContainer container)
        {
            // A new form is built per call, and the caller owns it.
            SchemaComparisonCustomColumnMappingForm form = new SchemaComparisonCustomColumnMappingForm(container);
            form.Initialize(comparison, compareObject);
            return form;
        }

        protected override void ShowObjectMappingForm(ShowObjectMappingFormMode mode)
        {
            Tracer.WriteInfoLine("MappingPage: Edit Custom queries & objects mapping.");

            CustomQueriesMappingForm objectMappingForm = CreateObjectMappingForm();
            // The mode only decides whether the page's selection is passed; the form itself is
            // always initialized with EditCustomQueries.
            objectMappingForm.Initialize(Comparison, CustomMappingHandler, Page.SourceToTarget,
                (mode == ShowObjectMappingFormMode.EditCustomQueries) ? null : Page.SelectedComparisonObject,
                ShowObjectMappingFormMode.EditCustomQueries, null);

            // The form is shown modally, disposed once closed, and the toolbar is then refreshed
            // so it reflects any mapping edits.
            objectMappingForm.ShowDialog(Page);
            objectMappingForm.Dispose();
            UpdateToolbar();
        }

        protected virtual CustomQueriesMappingForm CreateObjectMappingForm()
        {
            return this.CreateForm<CustomQueriesMappingForm>();
        }
    }

    public class SchemaComparisonRepositoryItemIncludeEdit : RepositoryItemCheckEdit
    {
        /// <summary>
        /// Ties SCCheckEdit, this repository item, CheckEditViewInfo and SCCheckEditPainter
        /// together.
        /// </summary>
        public static readonly EditorClassInfo Info =
            new EditorClassInfo("SchemaComparisonRepositoryItemIncludeEdit", typeof(SCCheckEdit),
            typeof(SchemaComparisonRepositoryItemIncludeEdit), typeof(CheckEditViewInfo),
            new SCCheckEditPainter(), false);

        /// <summary>
        /// A value that is not a SchemaComparisonObject counts as disabled; otherwise
        /// CanIncludeInScript decides.
        /// </summary>
        public static bool EnabledFor(object val)
        {
            SchemaComparisonObject comparisonObject = val as SchemaComparisonObject;
            if (comparisonObject == null)
                return false;
            return comparisonObject.CanIncludeInScript;
        }

        protected override EditorClassInfo EditorClassInfo
        {
            get { return Info; }
        }

        /// <summary>
        /// Any other value falls back to the base. An object that cannot be included shows
        /// Indeterminate, and any other shows Checked or Unchecked from GetInclude.
        /// </summary>
        protected override CheckState GetStateByValue(object val, bool allowGrayed)
        {
            SchemaComparisonObject comparisonObject = val as SchemaComparisonObject;
            if (comparisonObject == null)
                return base.GetStateByValue(val, allowGrayed);

            if (!EnabledFor(val))
                return CheckState.Indeterminate;

            return GetInclude(comparisonObject) ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// This is a virtual hook pair: SCCheckEdit writes through SetInclude, so a subclass can
        /// bind the box to a different flag.
        /// </summary>
        protected internal virtual bool GetInclude(SchemaComparisonObject comparisonObject)
        {
            return comparisonObject.IncludeInComparison;
        }

        protected internal virtual void SetInclude(SchemaComparisonObject comparisonObject, bool value)
        {
            comparisonObject.IncludeInComparison = value;
        }

        /// <summary>
        /// Loaded once when the type initializes and shared by both the check painter and the
        /// columns error icon painter.
        /// </summary>
        static internal readonly System.Drawing.Image WarningImage = ServiceManager.Images.GetImage(21);
    }

    internal class SCCheckEditPainter : CheckEditPainter
    {
        protected override void DrawCheck(ControlGraphicsInfoArgs info)
        {
            object editValue = ((CheckEditViewInfo)info.ViewInfo).EditValue;
            // Disabled objects show the warning image in place of the check box.
            if (SchemaComparisonRepositoryItemIncludeEdit.EnabledFor(editValue))
                base.DrawCheck(info);
            else
                DrawImageCentered(SchemaComparisonRepositoryItemIncludeEdit.WarningImage, info);
        }

        protected void DrawImageCentered(Image image, ControlGraphicsInfoArgs info)
        {
            // The offset uses WarningImage's width, not the passed image's. For a 20-pixel-wide
            // cell and a 16-pixel image, x is 2 + 1 = 3, and the image is drawn 2 pixels below the
            // top.
            int x = (info.Bounds.Width - SchemaComparisonRepositoryItemIncludeEdit.WarningImage.Width) / 2 + 1;
            info.Cache.Graphics.DrawImageUnscaled(image, info.Bounds.X + x, info.Bounds.Y + 2);
        }
    }

    internal class SCCheckEdit : CheckEdit
    {
        protected override EditorClassInfo EditorClassInfo
        {
            get { return SchemaComparisonRepositoryItemIncludeEdit.Info; }
        }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            set
            {
                base.EditValue = value;
                // ReadOnly is recomputed on every new value, so rows that cannot be included
                // cannot be toggled.
                Properties.ReadOnly = !SchemaComparisonRepositoryItemIncludeEdit.EnabledFor(value);
            }
        }

        public override CheckState CheckState
        {
            set
            {
                // Only the setter is overridden. For a comparison object, Checked stores true and
                // Unchecked or Indeterminate stores false, without going through the base setter.
                SchemaComparisonObject comparisonObject = EditValue as SchemaComparisonObject;
                if (comparisonObject == null)
                {
                    base.CheckState = value;
                    return;
                }

                ((SchemaComparisonRepositoryItemIncludeEdit)Properties).SetInclude(comparisonObject, value == CheckState.Checked);
                // The view info re-reads the value before EditValueChanged is raised, so listeners
                // see the updated display.
                ViewInfo.RefreshDisplayText = true;
                ViewInfo.UpdateEditValue();
                OnEditValueChanged();
            }
        }
    }

    internal class SchemaComparisonRepositoryItemKeys : RepositoryItemComboBox
    {
        /// <summary>
        /// Exposes the protected RaiseEditValueChanging to code in this assembly.
        /// </summary>
        internal new void RaiseEditValueChanging(ChangingEventArgs e)
        {
            base.RaiseEditValueChanging(e);
        }

        protected override EditorClassInfo EditorClassInfo
        {
            get { return editorClassInfo; }
        }

        /// <summary>
        /// Registers the combo box with ComboBoxEdit and ComboBoxViewInfo, drawn by the empty
        /// button painter.
        /// </summary>
        public static EditorClassInfo editorClassInfo = new EditorClassInfo(
            "SchemaComparisonRepositoryItemKeys",
            typeof(DevExpress.XtraEditors.ComboBoxEdit),
            typeof(SchemaComparisonRepositoryItemKeys),
            typeof(DevExpress.XtraEditors.ViewInfo.ComboBoxViewInfo),
            new RepositoryItemButtonEmptyPainter(),
            true, EditImageIndexes.ComboBoxEdit, typeof(DevExpress.Accessibility.PopupEditAccessible));

        /// <summary>
        /// Returns true for any value.
        /// </summary>
        public static bool EnabledFor(object val) { return true; }
    }

    /// <summary>
    /// Adds nothing to ButtonEditPainter; it serves as the combo's painter and as the base of
    /// ColumnsEditErrorIconPainter.
    /// </summary>
    internal class RepositoryItemButtonEmptyPainter : ButtonEditPainter { }
}
