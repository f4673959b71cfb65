/*
 * Renders one editable text field in one of two modes chosen by the editing flag. In edit mode it
 * writes an empty textarea followed by a panel with Save and Cancel buttons, and the panel starts
 * hidden. Otherwise it writes the current Text as encoded content of a span. Button labels,
 * placeholder, id and tab index are plain settable values read during Build.
 */
using Documenter.Buttons;
using Devart.SytaTor.Documenter;
using HtmlRendering;
using System.IO;
using System.Web.UI;

namespace InlineEditorHtml
{
    internal class InlineEditorBuilder : IElementBuilder
    {
        bool _isEdit;
        string _id;
        string _text;
        string _saveLinkText;
        string _cancelLinkText;
        string _placeHolder;
        int _tabIndex;


        /// <summary>
        /// Defaults are the labels "Save" and "Cancel" and a tabindex of -1, which under HTML rules
        /// removes the textarea from sequential Tab navigation until another index is set.
        /// </summary>
        public InlineEditorBuilder()
        {
            SetSaveLabel("Save");
            SetCancelLabel("Cancel");
            SetTabIndex(-1);
        }

        public bool GetIsEditing() => _isEdit;
        public void SetIsEditing(bool isEdit) => _isEdit = isEdit;
        public string Id { get => _id; set => _id = value; }
        public string Text { get => _text; set => _text = value; }
        public string GetSaveLabel() => _saveLinkText;
        public void SetSaveLabel(string label) => _saveLinkText = label;
        public string GetCancelLabel() => _cancelLinkText;
        public void SetCancelLabel(string label) => _cancelLinkText = label;
        public string GetPlaceholder() => _placeHolder;
        public void SetPlaceholder(string placeholder) => _placeHolder = placeholder;
        public int GetTabIndex() => _tabIndex;
        public void SetTabIndex(int tabIndex) => _tabIndex = tabIndex;


        public void Build(TextWriter writer)
        {
            using (var w = HtmlWriterHelper.CreateHtmlWriter(writer))
            {
                if (GetIsEditing())
                {
                    // Text is not written into the textarea; it is used only by the read-only span
                    // branch.
                    w.WriteBeginTag("textarea");
                    w.WriteAttribute("class", "form-control");
                    w.WriteAttribute("rows", "1");
                    w.WriteAttribute("id", Id);
                    w.WriteAttribute("tabindex", GetTabIndex().ToString());
                    w.WriteAttribute("placeholder", GetPlaceholder());
                    w.Write(HtmlTextWriter.TagRightChar);
                    w.WriteEndTag("textarea");
                    w.WriteLine();

                    w.WriteBeginTag("div");
                    w.WriteAttribute("class", "buttons-panel");
                    // The inline display:none keeps the buttons panel hidden when the markup is
                    // first rendered.
                    w.WriteAttribute("style", "display:none");
                    w.WriteLine(HtmlTextWriter.TagRightChar);
                    w.Indent++;

                    // Button ids are derived from Id. For Id "title" they are btnSave_title and
                    // btnCanceltitle.
                    var btnSave = new ButtonBuilder { Id = "btnSave_" + Id };
                    btnSave.SetCssClass("btn btn-primary btn-xs");
                    btnSave.SetLabel(GetSaveLabel());
                    btnSave.Build(w);
                    w.WriteLine();

                    var btnCancel = new ButtonBuilder { Id = "btnCancel" + Id };
                    btnCancel.SetCssClass("btn btn-default btn-xs");
                    btnCancel.SetLabel(GetCancelLabel());
                    btnCancel.Build(w);
                    w.WriteLine();

                    w.Indent--;
                    w.WriteEndTag("div");
                }
                else
                {
                    w.WriteBeginTag("span");
                    w.Write(HtmlTextWriter.TagRightChar);
                    // HTML-encodes Text, so any markup characters it contains appear as literal
                    // text inside the span.
                    w.WriteEncodedText(Text);
                    w.WriteEndTag("span");
                }
            }
        }
    }
}
