/*
 * Hosts an HTML content control that fills this user control, and links it to a chat view model.
 * The constructor applies a shared style. Bind then sets the view model as data context and binds
 * the elements named btnExplain, btnOptimize and btnFix to the ExplainSql, OptimizeSql and FixSql
 * commands.
 */
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using Devart.SytaTor.Copilot.Resources;
using Devart.Windows.Forms.XtraEditors;
using Style = Devart.SytaTor.Copilot.Resources.Style;

namespace Devart.SytaTor.Copilot.UI
{
    class ChatRichTextControl : DXtraUserControl
    {

        private readonly HtmlContentControl htmlControl;
        /// <summary>
        /// Static, so one style instance is shared by every ChatRichTextControl.
        /// </summary>
        private static readonly Style emptyStyle = new ChatMessengerEmptyStyle();

        public ChatRichTextControl()
        {
            htmlControl = new HtmlContentControl { Name = "htmlControl", Dock = System.Windows.Forms.DockStyle.Fill };
            Controls.Add(htmlControl);

            emptyStyle.Apply(htmlControl);
        }

        public void Bind(MVVMContextFluentAPI<Devart.SytaTor.Copilot.ViewModel.Chat.ChatMessengerViewModel> fluent)
        {
            htmlControl.DataContext = fluent.ViewModel;
            fluent.BindCommandToElement(htmlControl, "btnExplain", vm => vm.ExplainSql);

            fluent.BindCommandToElement(htmlControl, "btnOptimize", vm => vm.OptimizeSql);
            fluent.BindCommandToElement(htmlControl, "btnFix", vm => vm.FixSql);
        }

        private sealed class ChatMessengerEmptyStyle : Style
        {
            /// <summary>
            /// Declares no rules of its own; its whole content comes from the included link style.
            /// </summary>
            protected override Style[] IncludedStyles => new Style[]
            {
                    Styles.Link
            };

        }
    }
}
