using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// A problem shown in the error list, in the document given by Moniker.
	/// </summary>
	public interface IError
	{
		ErrorCategory Category { get; }

		string Description { get; }

		int Line { get; }

		int Column { get; }

		TextSpan Span { get; }

		string Moniker { get; set; }

		string Location { get; set; }

		Guid EditorFactoryId { get; set; }

		IErrorProvider ErrorProvider { get; set; }

		List<ITextMarker> Markers { get; }
	}
}
