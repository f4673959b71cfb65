namespace Devart.Shell
{
	/// <summary>
	/// An error of a document at a span (X the column, Y the line); Line and Column are the span's start. Its HTML
	/// description is the plain one unless set.
	/// </summary>
	public class HtmlError : Error, IHtmlError
	{
		private string htmlDescription;

		public HtmlError(IErrorProvider errorProvider, ErrorCategory category, string description, string moniker, TextSpan span)
			: base(errorProvider, category, description, moniker, span)
		{
		}

		public string HtmlDescription
		{
			get { return htmlDescription ?? Description; }
			set { htmlDescription = value; }
		}

		public override int Line
		{
			get { return Span.Top; }
		}

		public override int Column
		{
			get { return Span.Left; }
		}
	}
}
