/*
 * Builds a modal feedback form and binds it to a FeedbackDialogViewModel. The form has radio
 * groups for satisfaction, expected future usage, preferred feature and primary database, free
 * checkboxes for problems, a role box, a ten-item rating, a comment memo, a status label and a
 * submit button. The constructor creates the controls and lays them out in one two-column table.
 * It then sizes the form to fit, and binds every control through an MVVMContext that builds the
 * view model from the owner email and provider. Each Create*Buttons helper returns one flow panel
 * and binds its check editors right away, so the context must exist before those helpers run.
 * Submitting goes through the view model's Submit command, and the IsSubmitting flag shows and
 * hides a loading overlay.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows.Forms;
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.ViewModel;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Properties;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraWaitForm;
using DevExpress.Utils;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Copilot.View
{
    public class FeedbackDialog : XtraForm
    {
        /// <summary>
        /// Owns the MVVMContext created in the constructor, so disposing the form releases the
        /// context and its bindings.
        /// </summary>
        private readonly System.ComponentModel.Container components;

        public FeedbackDialog(string ownerEmail, string provider)
        {
            // Created before anything else because the MVVMContext below registers itself with
            // this container.
            this.components = new System.ComponentModel.Container();

            // Both values are checked before any control is built; they are later handed unchanged
            // to the view model constructor.
            Argument.VerifyNotNull(ownerEmail, nameof(ownerEmail));
            Argument.VerifyNotNull(provider, nameof(provider));

            // The dialog has no minimize or maximize box and no icon, and it opens centred over
            // its owner.
            MaximizeBox = MinimizeBox = false;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FeedbackDialog";
            // Removes the mnemonic ampersand from the shared command caption, so a caption like
            // "&Send" becomes "Send" in the title bar.
            Text = CopilotSR.SendFeedbackCommandText.Replace("&", string.Empty);
            // Only the width is fixed here; the zero height grows to fit the content once AutoSize
            // takes over below.
            ClientSize = new Size(560, 0);
            // A provisional floor taken from the current outer size; it is replaced at the end of
            // the constructor once the real fitted size is known.
            MinimumSize = Size;
            Padding = Paddings.DefaultPadding;
            // AutoSize with GrowAndShrink lets the form follow its content during the first layout
            // pass only; it is switched off again after measuring.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Anchor None centres the button inside its table cell instead of stretching it.
            var btSubmit = new DSimpleButton
            {
                Name = "btSubmit",
                Text = Devart.Windows.Forms.Properties.Resources.Submit,
                Anchor = AnchorStyles.None
            };

            // Shows whatever the view model reports in SubmissionStatus; the binding is set near
            // the end of the constructor.
            var lbStatus = new DStatusLabelControl
            {
                Name = "lbStatus"
            };

            // The role box keeps its fixed 200 width because it sits in column 0 without a column
            // span, and MaxLength caps the entry at 128 characters.
            var edRole = new DTextEdit
            {
                Name = "edRole",
                Width = 200,
                Properties = { MaxLength = 128 }
            };

            var edRating = new DRatingControl
            {
                Name = "edRating",
            };
            // Ten rating items spaced 16 apart; the value reaches the view model as a decimal
            // Score.
            edRating.Properties.ItemCount = 10;
            edRating.Properties.ItemIndent = 16;

            // A small nested table that places the two scale captions under the two ends of the
            // rating control.
            var tlpRating = new DTableLayoutPanel
            {
                Name = "tlpRating",
                Anchor = AnchorStyles.Left
            };
            // Row 0 holds the rating across all three columns. In row 1 the left caption is in
            // column 0 and the right caption in column 2, while column 1 takes the fill share and
            // pushes them apart.
            tlpRating
                .BeginLayout()
                    .Add(edRating, 0, 0)
                        .ColSpan(3)
                    .Add(new DLabelControl
                    {
                        Name = "lbNotLikely",
                        Text = CopilotSR.FeedbackForm_Nps_NotLikely
                    }, 0, 1)
                        .FillHorizontally(1, 100)
                    .Add(new DLabelControl
                        {
                            Name = "lbExtremelyLikely",
                            Text = CopilotSR.FeedbackForm_Nps_ExtremelyLikely
                        }, 2, 1)
                .EndLayout();

            // The height of 80 is only a starting value; the main table gives this row the
            // vertical fill, so extra form height goes to the memo.
            var edComment = new DMemoEdit
            {
                Name = "edComment",
                Height = 80,
            };

            // Caps the comment at 32767 characters.
            edComment.Properties.MaxLength = 32767;

            // The context is attached to this form and registered in components. It creates
            // FeedbackDialogViewModel with ownerEmail and provider as constructor arguments, and
            // OfType gives the typed fluent API used for every binding below.
            MVVMContextFluentAPI<FeedbackDialogViewModel> context = new MVVMContext(components)
            {
                ContainerControl = this,
                ViewModelType = typeof(FeedbackDialogViewModel),
                ViewModelConstructorParameters = new object[] { ownerEmail, provider }
            }.OfType<FeedbackDialogViewModel>();

            // The 550 width cap makes the flow panels wrap inside the 560 client width while the
            // preferred size is measured. The large height leaves the height effectively
            // unbounded, and the cap is lifted again after sizing.
            var tlpMain = new DTableLayoutPanel
            {
                Name = "tlpMain",
                MaximumSize = new Size(550, 100000)
            };
            // Column 1 takes the fill share. Each section is a separator heading in an even row
            // followed by its editor in the next odd row, both spanning two columns. IndentTop
            // adds space above every heading except the first, and the status label and submit
            // button close the table at rows 16 and 17.
            tlpMain
                .BeginLayout()
                    .FillHorizontally(1, 100)

                    .Add(new DSeparator(CopilotSR.FeedbackForm_SatisfactionLevel, HorzAlignment.Default)
                        {
                            Name = "lbSatisfaction"
                        }, 0, 0)
                        .ColSpan(2)
                    .Add(CreateSatisfactionButtons(context), 0, 1)
                        .ColSpan(2)

                    .Add(new DSeparator(CopilotSR.FeedbackForm_FutureUsage, HorzAlignment.Default)
                        {
                            Name = "lbFutureUsage"
                        }, 0, 2)
                        .ColSpan(2).IndentTop()
                    .Add(CreateFutureUsageButtons(context), 0, 3)
                        .ColSpan(2)

                    .Add(new DSeparator(CopilotSR.FeedbackForm_Problems, HorzAlignment.Default)
                        {
                            Name = "lbProblems"
                        }, 0, 4)
                        .ColSpan(2).IndentTop()
                    .Add(CreateProblemButtons(context), 0, 5)
                        .ColSpan(2)

                    .Add(new DSeparator(CopilotSR.FeedbackForm_Feature, HorzAlignment.Default)
                        {
                            Name = "lbFeatures"
                        }, 0, 6)
                        .ColSpan(2).IndentTop()
                    .Add(CreateFeaturesButtons(context), 0, 7)
                        .ColSpan(2)

                    .Add(new DSeparator(CopilotSR.FeedbackForm_PrimaryDatabase, HorzAlignment.Default)
                        {
                            Name = "lbDatabase"
                        }, 0, 8)
                        .ColSpan(2).IndentTop()
                    .Add(CreateDatabasesButtons(context), 0, 9)
                        .ColSpan(2)

                    .Add(new DSeparator(CopilotSR.FeedbackForm_Role, HorzAlignment.Default)
                        {
                            Name = "lbRole"
                        }, 0, 10)
                        .ColSpan(2).IndentTop()
                    .Add(edRole, 0, 11)

                    .Add(new DSeparator(CopilotSR.FeedbackForm_Nps, HorzAlignment.Default)
                        {
                            Name = "lbRating"
                        }, 0, 12)
                        .ColSpan(2)
                        .IndentTop()
                    .Add(tlpRating, 0, 13)
                        .ColSpan(2)

                    .Add(new DSeparator(CopilotSR.FeedbackForm_Comment, HorzAlignment.Default)
                        {
                            Name = "lbComment"
                        }, 0, 14)
                        .ColSpan(2)
                        .IndentTop()
                    .Add(edComment, 0, 15)
                        .FillVertically(100)
                        .ColSpan(2)
                    .Add(lbStatus, 0, 16)
                        .ColSpan(2)
                    .Add(btSubmit, 0, 17)
                        .ColSpan(2).IndentTop()
                    .EndLayout();
            // Adding the table before scaling and measuring matters, because PreferredSize below
            // is computed from the form's child controls.
            Controls.Add(tlpMain);
            // Enter pressed on the form triggers the submit button through the standard
            // AcceptButton mechanism.
            AcceptButton = btSubmit;

            // Scaling is applied before the form is measured, so the fitted size below is in
            // scaled units for the current font.
            Scaling.AutoScale(this, AutoScaleMode.Font);

            // Fixes the client area to the measured content size while the table is still capped
            // at 550 wide.
            ClientSize = PreferredSize;

            // After measuring, AutoSize is turned off so the user can resize the dialog freely,
            // and the fitted outer size becomes the minimum, so the form can grow but never shrink
            // below its content.
            AutoSize = false;
            MinimumSize = Size;

            // Size.Empty removes the width cap, letting the table widen with the form once the
            // user enlarges it.
            tlpMain.MaximumSize = Size.Empty;

            // The null in the expression only marks the Submit parameter for the binding; the
            // third argument supplies the actual parameter, which is this form.
            context.BindCommand(btSubmit, (FeedbackDialogViewModel vm) => vm.Submit(null), _ => this);
            // EditValue is typed object, so the generic arguments state the conversion to each
            // view model property: string for Role and Comment, decimal for Score.
            context.SetBinding<DTextEdit, object, string>(edRole, ed => ed.EditValue,
                vm => vm.Role);
            context.SetBinding<DRatingControl, object, decimal>(edRating, ed => ed.EditValue,
                vm => vm.Score);
            context.SetBinding<DMemoEdit, object, string>(edComment, ed => ed.EditValue,
                vm => vm.Comment);
            // The button's Enabled state follows CanSubmit.
            context.SetBinding(btSubmit, bt => bt.Enabled,
                (FeedbackDialogViewModel vm) => vm.CanSubmit);
            context.SetBinding(lbStatus, lb => lb.Status,
                (FeedbackDialogViewModel vm) => vm.SubmissionStatus);
            // Captured by the trigger lambda so that the later false notification disposes the
            // same overlay that the true notification created.
            IDisposable loadingOverlay = null;
            // Runs each time IsSubmitting changes on the view model.
            context.SetTrigger(
                (FeedbackDialogViewModel vm) => vm.IsSubmitting,
                val =>
                {
                    if (val)
                    {
                        // Covers the form with a loading overlay while the submission is in
                        // progress.
                        loadingOverlay = LoadingOverlay.ShowLoadingOverlay(this);
                    }
                    else
                    {
                        // The null-conditional covers a false notification that arrives before any
                        // overlay was ever shown.
                        loadingOverlay?.Dispose();
                    }
                }
            );
        }

        /// <summary>
        /// The base form is disposed first, and then the container with the MVVMContext, but only
        /// on an explicit dispose and not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                this.components?.Dispose();
            }
        }

        /// <summary>
        /// Escape with neither Ctrl nor Alt closes the dialog as cancelled. Shift is not masked, so
        /// Shift+Esc also cancels, while Ctrl+Esc or Alt+Esc go to the base handling. Setting
        /// DialogResult on a modal form closes it.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & (Keys.Control | Keys.Alt)) == 0 && (keyData & Keys.KeyCode) == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Builds five mutually exclusive radio options that share RadioGroupIndex 0, and binds
        /// each one's Checked to its own SatisfactionLevelN flag on the view model.
        /// </summary>
        private DFlowLayoutPanel CreateSatisfactionButtons(MVVMContextFluentAPI<FeedbackDialogViewModel> context)
        {
            var chkLvl1 = new DCheckEdit
            {
                Name = "chkSatisfaction1",
                Text = CopilotSR.FeedbackForm_SatisfactionLevel_1
            };
            chkLvl1.Properties.RadioGroupIndex = 0;
            chkLvl1.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkLvl2 = new DCheckEdit
            {
                Name = "chkSatisfaction2",
                Text = CopilotSR.FeedbackForm_SatisfactionLevel_2
            };
            chkLvl2.Properties.RadioGroupIndex = 0;
            chkLvl2.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkLvl3 = new DCheckEdit
            {
                Name = "chkSatisfaction3",
                Text = CopilotSR.FeedbackForm_SatisfactionLevel_3
            };
            chkLvl3.Properties.RadioGroupIndex = 0;
            chkLvl3.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkLvl4 = new DCheckEdit
            {
                Name = "chkSatisfaction4",
                Text = CopilotSR.FeedbackForm_SatisfactionLevel_4
            };
            chkLvl4.Properties.RadioGroupIndex = 0;
            chkLvl4.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkLvl5 = new DCheckEdit
            {
                Name = "chkSatisfaction5",
                Text = CopilotSR.FeedbackForm_SatisfactionLevel_5
            };
            chkLvl5.Properties.RadioGroupIndex = 0;
            chkLvl5.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var panel = new DFlowLayoutPanel
            {
                Name = "pnSatisfaction"
            };

            // Layout is suspended while the options are added; IndentRight gives every option
            // except the last a right margin, so spacing appears only between items.
            panel.SuspendLayout();
            panel.Controls.Add(chkLvl1.IndentRight());
            panel.Controls.Add(chkLvl2.IndentRight());
            panel.Controls.Add(chkLvl3.IndentRight());
            panel.Controls.Add(chkLvl4.IndentRight());
            panel.Controls.Add(chkLvl5);
            panel.ResumeLayout();

            // One binding per option, so the view model sees the selected level as whichever of
            // the five flags is true.
            context.SetBinding(
                chkLvl1,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.SatisfactionLevel1 );
            context.SetBinding(
                chkLvl2,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.SatisfactionLevel2 );
            context.SetBinding(
                chkLvl3,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.SatisfactionLevel3 );
            context.SetBinding(
                chkLvl4,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.SatisfactionLevel4 );
            context.SetBinding(
                chkLvl5,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.SatisfactionLevel5);

            return panel;
        }

        /// <summary>
        /// Builds three radio options in group 1 for expected future usage, each bound to its own
        /// FutureUsageN flag.
        /// </summary>
        private DFlowLayoutPanel CreateFutureUsageButtons(MVVMContextFluentAPI<FeedbackDialogViewModel> context)
        {
            var chkUsage1 = new DCheckEdit
            {
                Name = "chkFutureUsage1",
                Text = CopilotSR.FeedbackForm_FutureUsage_1
            };

            chkUsage1.Properties.RadioGroupIndex = 1;
            chkUsage1.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkUsage2 = new DCheckEdit
            {
                Name = "chkFutureUsage2",
                Text = CopilotSR.FeedbackForm_FutureUsage_2
            };
            chkUsage2.Properties.RadioGroupIndex = 1;
            chkUsage2.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkUsage3 = new DCheckEdit
            {
                Name = "chkFutureUsage3",
                Text = CopilotSR.FeedbackForm_FutureUsage_3
            };
            chkUsage3.Properties.RadioGroupIndex = 1;
            chkUsage3.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var panel = new DFlowLayoutPanel
            {
                Name = "pnFutureUsage"
            };

            // The same suspended add as the other panels; only the last option has no right
            // indent.
            panel.SuspendLayout();
            panel.Controls.Add(chkUsage1.IndentRight());
            panel.Controls.Add(chkUsage2.IndentRight());
            panel.Controls.Add(chkUsage3);
            panel.ResumeLayout();

            context.SetBinding(
                chkUsage1,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.FutureUsage1 );
            context.SetBinding(
                chkUsage2,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.FutureUsage2 );
            context.SetBinding(
                chkUsage3,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.FutureUsage3);

            return panel;
        }

        /// <summary>
        /// Builds six options with no radio group or radio style, so they stay independent
        /// checkboxes and any combination can be ticked; each maps to its ProblemN flag.
        /// </summary>
        private DFlowLayoutPanel CreateProblemButtons(MVVMContextFluentAPI<FeedbackDialogViewModel> context)
        {
            var chkProblem1 = new DCheckEdit
            {
                Name = "chkProblem1",
                Text = CopilotSR.FeedbackForm_Problems_1
            };
            var chkProblem2 = new DCheckEdit
            {
                Name = "chkProblem2",
                Text = CopilotSR.FeedbackForm_Problems_2
            };
            var chkProblem3 = new DCheckEdit
            {
                Name = "chkProblem3",
                Text = CopilotSR.FeedbackForm_Problems_3
            };
            var chkProblem4 = new DCheckEdit
            {
                Name = "chkProblem4",
                Text = CopilotSR.FeedbackForm_Problems_4
            };
            var chkProblem5 = new DCheckEdit
            {
                Name = "chkProblem5",
                Text = CopilotSR.FeedbackForm_Problems_5
            };
            var chkProblem6 = new DCheckEdit
            {
                Name = "chkProblem6",
                Text = CopilotSR.FeedbackForm_Problems_6
            };

            var panel = new DFlowLayoutPanel
            {
                Name = "pnProblems"
            };

            // Items flow left to right and wrap at the panel's available width.
            panel.SuspendLayout();
            panel.Controls.Add(chkProblem1.IndentRight());
            panel.Controls.Add(chkProblem2.IndentRight());
            panel.Controls.Add(chkProblem3.IndentRight());
            panel.Controls.Add(chkProblem4.IndentRight());
            panel.Controls.Add(chkProblem5.IndentRight());
            panel.Controls.Add(chkProblem6);
            panel.ResumeLayout();

            context.SetBinding(
                chkProblem1,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Problem1 );
            context.SetBinding(
                chkProblem2,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Problem2 );
            context.SetBinding(
                chkProblem3,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Problem3 );
            context.SetBinding(
                chkProblem4,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Problem4 );
            context.SetBinding(
                chkProblem5,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Problem5 );
            context.SetBinding(
                chkProblem6,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Problem6);

            return panel;
        }

        /// <summary>
        /// Builds seven radio options in group 2, so only one feature can be chosen at a time; each
        /// is bound to its FeatureN flag.
        /// </summary>
        private DFlowLayoutPanel CreateFeaturesButtons(MVVMContextFluentAPI<FeedbackDialogViewModel> context)
        {
            var chkFeature1 = new DCheckEdit
            {
                Name = "chkFeature1",
                Text = CopilotSR.FeedbackForm_Feature_1
            };
            chkFeature1.Properties.RadioGroupIndex = 2;
            chkFeature1.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkFeature2 = new DCheckEdit
            {
                Name = "chkFeature2",
                Text = CopilotSR.FeedbackForm_Feature_2
            };
            chkFeature2.Properties.RadioGroupIndex = 2;
            chkFeature2.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkFeature3 = new DCheckEdit
            {
                Name = "chkFeature3",
                Text = CopilotSR.FeedbackForm_Feature_3
            };
            chkFeature3.Properties.RadioGroupIndex = 2;
            chkFeature3.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkFeature4 = new DCheckEdit
            {
                Name = "chkFeature4",
                Text = CopilotSR.FeedbackForm_Feature_4
            };
            chkFeature4.Properties.RadioGroupIndex = 2;
            chkFeature4.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkFeature5 = new DCheckEdit
            {
                Name = "chkFeature5",
                Text = CopilotSR.FeedbackForm_Feature_5
            };
            chkFeature5.Properties.RadioGroupIndex = 2;
            chkFeature5.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkFeature6 = new DCheckEdit
            {
                Name = "chkFeature6",
                Text = CopilotSR.FeedbackForm_Feature_6
            };
            chkFeature6.Properties.RadioGroupIndex = 2;
            chkFeature6.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkFeature7 = new DCheckEdit
            {
                Name = "chkFeature7",
                Text = CopilotSR.FeedbackForm_Feature_7
            };
            chkFeature7.Properties.RadioGroupIndex = 2;
            chkFeature7.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var panel = new DFlowLayoutPanel
            {
                Name = "pnFeature"
            };

            // The first six options get a right indent, and the seventh ends the row without one.
            panel.SuspendLayout();
            panel.Controls.Add(chkFeature1.IndentRight());
            panel.Controls.Add(chkFeature2.IndentRight());
            panel.Controls.Add(chkFeature3.IndentRight());
            panel.Controls.Add(chkFeature4.IndentRight());
            panel.Controls.Add(chkFeature5.IndentRight());
            panel.Controls.Add(chkFeature6.IndentRight());
            panel.Controls.Add(chkFeature7);
            panel.ResumeLayout();

            context.SetBinding(
                chkFeature1,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Feature1 );
            context.SetBinding(
                chkFeature2,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Feature2 );
            context.SetBinding(
                chkFeature3,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Feature3 );
            context.SetBinding(
                chkFeature4,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Feature4 );
            context.SetBinding(
                chkFeature5,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Feature5 );
            context.SetBinding(
                chkFeature6,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Feature6 );
            context.SetBinding(
                chkFeature7,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Feature7);

            return panel;
        }

        /// <summary>
        /// Builds four radio options in group 3 for the primary database; the captions are fixed
        /// literal names rather than resources.
        /// </summary>
        private DFlowLayoutPanel CreateDatabasesButtons(MVVMContextFluentAPI<FeedbackDialogViewModel> context)
        {
            var chkSqlServer = new DCheckEdit
            {
                Name = "chkSqlServer",
                Text = "SQL Server"
            };
            chkSqlServer.Properties.RadioGroupIndex = 3;
            chkSqlServer.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkMySql = new DCheckEdit
            {
                Name = "chkMySql",
                Text = "MySQL"
            };
            chkMySql.Properties.RadioGroupIndex = 3;
            chkMySql.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkOracle = new DCheckEdit
            {
                Name = "chkOracle",
                Text = "Oracle"
            };
            chkOracle.Properties.RadioGroupIndex = 3;
            chkOracle.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var chkPostgreSql = new DCheckEdit
            {
                Name = "chkPostgreSql",
                Text = "PostgreSQL"
            };
            chkPostgreSql.Properties.RadioGroupIndex = 3;
            chkPostgreSql.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;

            var panel = new DFlowLayoutPanel
            {
                Name = "pnDatabases"
            };

            // The added options are laid out together when ResumeLayout runs.
            panel.SuspendLayout();
            panel.Controls.Add(chkSqlServer.IndentRight());
            panel.Controls.Add(chkMySql.IndentRight());
            panel.Controls.Add(chkOracle.IndentRight());
            panel.Controls.Add(chkPostgreSql);
            panel.ResumeLayout();

            // Each database option is bound to the view model property of the same database name,
            // so exactly one flag reflects the chosen option.
            context.SetBinding(
                chkSqlServer,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.SQLServer);
            context.SetBinding(
                chkMySql,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.MySQL);
            context.SetBinding(
                chkOracle,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.Oracle);
            context.SetBinding(
                chkPostgreSql,
                chk => chk.Checked,
                (FeedbackDialogViewModel vm) => vm.PostgreSQL);

            return panel;
        }
    }
}
