/*
 * Represents one grid row that pairs an InvalidObjectModel with a single error. Display(Order)
 * sets the column order, and ResourceDisplayName supplies the localized headers. Checked is the
 * only mutable state and raises PropertyChanged when it changes. Database and Name are derived
 * from the model's FullNameParts, keyed by "database" and "object".
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Attributes;

namespace Devart.SytaTor.FindInvalidObjects.ViewModel
{
    public class ResultViewModelItem : INotifyPropertyChanged
    {
        private bool checkValue;
        private readonly InvalidObjectError invalidObjectError;

        public ResultViewModelItem(InvalidObjectModel invalidObjectModel, InvalidObjectError error)
        {
            invalidObjectError = error;
            Model = invalidObjectModel;
        }

        [Display(Order = 0)]
        public bool Checked
        {
            get => checkValue;
            set
            {
                if (checkValue != value)
                {
                    checkValue = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Checked)));
                }
            }
        }
        
        [Display(Order = 1)]
        [ResourceDisplayName(typeof(FindInvalidObjectsSR), "InvalidObjectsColumnType")]
        public string Type => Model.Type;
        
        /// <summary>
        /// A name with fewer than two parts gives no Database value, because that single part is
        /// shown as the Name instead.
        /// </summary>
        [Display(Order = 2)]
        [ResourceDisplayName(typeof(FindInvalidObjectsSR), "InvalidObjectsColumnDatabase")] 
        public string Database =>
            Model.FullNameParts.Count < 2 ? null : GetNamePart("database");

        /// <summary>
        /// With one part, Name reads the "database" key; otherwise it reads "object". For example,
        /// a two-part name gives Database = parts["database"] and Name = parts["object"].
        /// </summary>
        [ResourceDisplayName(typeof(FindInvalidObjectsSR), "InvalidObjectsColumnName")]
        [Display(Order = 4)]
        public string Name => 
            Model.FullNameParts.Count == 1 ? GetNamePart("database") : GetNamePart("object");

        [ResourceDisplayName(typeof(FindInvalidObjectsSR), "InvalidObjectsColumnInvalidReason")]
        [Display(Order = 5)]
        public string InvalidReason => invalidObjectError.Message;

        /// <summary>
        /// This is internal and has no Display attribute; it carries the text span of the error for
        /// use outside the grid columns.
        /// </summary>
        internal TextSpan ErrorPosition => invalidObjectError.Position;

        internal InvalidObjectModel Model { get; }

        protected string GetNamePart(string namePart) => Model.FullNameParts[namePart];

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
