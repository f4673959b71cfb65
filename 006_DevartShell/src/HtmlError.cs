using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// An error of a document at a span (X the column, Y the line); Line and Column are the span's start. Its HTML
	/// description is the plain one unless set.
	/// </summary>
	public class HtmlError : IHtmlError
	{
		private readonly List<ITextMarker> markers = new List<ITextMarker>();
		private string htmlDescription;

		public HtmlError(IErrorProvider errorProvider, ErrorCategory category, string description, string moniker, TextSpan span)
		{
			ErrorProvider = errorProvider;
			Category = category;
			Description = description;
			Moniker = moniker;
			Location = moniker;
			Span = span;
		}

		public ErrorCategory Category { get; }

		public string Description { get; }

		public string HtmlDescription
		{
			get { return htmlDescription ?? Description; }
			set { htmlDescription = value; }
		}

		public TextSpan Span { get; }

		public int Line
		{
			get { return Span.Top; }
		}

		public int Column
		{
			get { return Span.Left; }
		}

		public string Moniker { get; set; }

		public string Location { get; set; }

		public Guid EditorFactoryId { get; set; }

		public IErrorProvider ErrorProvider { get; set; }

		public List<ITextMarker> Markers
		{
			get { return markers; }
		}

		public override string ToString()
		{
			return Description;
		}
	}
}
