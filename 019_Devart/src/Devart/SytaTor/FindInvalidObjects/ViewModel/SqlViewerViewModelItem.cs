/*
 * Pairs an invalid object's source text with the error spans to highlight in it. The single-span
 * constructor wraps its span in a one-element array, so Positions is always an array. SourceText
 * is read from the model on each access.
 */
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects.ViewModel
{
    public class SqlViewerViewModelItem
    {
        private InvalidObjectModel sourceCodeModel;
        private TextSpan[] positions;

        public SqlViewerViewModelItem(InvalidObjectModel invalidObjectModel, TextSpan errorPosition)
        {
            sourceCodeModel = invalidObjectModel;
            
            Positions = new[]{ errorPosition };
        }
        
        public SqlViewerViewModelItem(InvalidObjectModel invalidObjectModel, TextSpan[] errorPositions)
        {
            sourceCodeModel = invalidObjectModel;
            
            // The caller's array is stored without copying, so later changes to it show through
            // Positions.
            Positions = errorPositions;
        }

        public TextSpan[] Positions
        {
            get => positions;
            private set => positions = value;
        }

        public string SourceText => sourceCodeModel.SourceText;
    }
}
