using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// An error of the error list: what reported it, how bad it is, its text and the document and place it points to.
	/// </summary>
	public class Error : IError
	{
		private readonly List<ITextMarker> markers = new List<ITextMarker>();

		public Error (IErrorProvider errorProvider, ErrorCategory category, string description)
			: this(errorProvider, category, description, null, TextSpan.Empty)
		{
		}

		public Error (IErrorProvider errorProvider, ErrorCategory category, string description, string moniker, TextSpan span)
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

		public TextSpan Span { get; }

		public virtual int Line
		{
			get { return 0; }
		}

		public virtual int Column
		{
			get { return 0; }
		}

		public string Moniker { get; set; }

		public string Location { get; set; }

		public Guid EditorFactoryId { get; set; }

		public IErrorProvider ErrorProvider { get; set; }

		public List<ITextMarker> Markers
		{
			get { return markers; }
		}

		public override string ToString ()
		{
			return Description;
		}
	}
}
