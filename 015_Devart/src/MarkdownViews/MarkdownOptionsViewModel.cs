/*
 * Reuses the HTML folder options for Markdown output. ApplyOptions runs the base first, which sets
 * HTML, and then overrides the format with Markdown.
 */
using DataGenerator;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using OutputViews;

namespace MarkdownViews
{
    class MarkdownOptionsViewModel : OutputOptionsViewModel
    {
        public MarkdownOptionsViewModel(DataGeneratorDocument documenter, GenerationOptions options) : base(documenter, options)
        {
        }


        #region ApllyOptions
        public override void ApplyOptions()
        {
            base.ApplyOptions();
            options.FileFormat = FileFormat.Markdown;
        }
        #endregion
    }
}
