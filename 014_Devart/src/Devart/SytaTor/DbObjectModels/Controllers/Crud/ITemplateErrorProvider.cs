using System.Collections.Generic;
using Antlr4.StringTemplate;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// Collects the errors of a statement's templates: the template library's messages (as its listener) and the validator's own.
	/// </summary>
	public interface ITemplateErrorProvider : ITemplateErrorListener
	{
		IEnumerable<TemplateErrorInfo> Errors { get; }

		void TemplateError(TemplateErrorInfo error);
	}
}
