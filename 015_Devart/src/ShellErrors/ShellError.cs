/*
 * Wraps an exception as an IError of a given category and builds its Description from the message
 * of that exception and of every inner exception, one per line. The position members report no
 * location: Line and Column are -1 and Span is empty.
 */
using Devart;
using Devart.Shell;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ShellErrors
{
    internal class ShellError : IError
    {
        private Exception exception;

        public ShellError(ErrorCategory category, Exception exception)
        {
            Guard.ArgumentNotNull(exception, "exception");
            Category = category;
            this.exception = exception;
            // Messages are added from the outermost exception inward, each on a new line. For
            // outer "A", inner "B" and innermost "C", Description becomes "A", newline, "B",
            // newline, "C". With no inner exception, the message is used on its own.
            if (GetException().InnerException != null)
            {
                StringBuilder stringBuilder = new StringBuilder(GetException().Message);
                Exception innerException = GetException().InnerException;
                do
                {
                    stringBuilder.AppendLine().Append(innerException.Message);
                    innerException = innerException.InnerException;
                }
                while (innerException != null);
                Description = stringBuilder.ToString();
                return;
            }
            Description = GetException().Message;
        }

        public Exception GetException()
        {
            return this.exception;
        }

        public ErrorCategory Category
        {
            get; private set;
        }

        public int Column { get => -1; }
        public string Description { get; private set; }
        public Guid EditorFactoryId { get; set; }
        public IErrorProvider ErrorProvider { get; set; }
        public int Line { get => -1; }
        public string Location { get; set; }
        public List<ITextMarker> Markers { get { throw new NotSupportedException(); } }
        public string Moniker { get; set; }
        public TextSpan Span { get => TextSpan.Empty; }
    }
}
