using System.Collections.Generic;
using Antlr4.StringTemplate;
using Antlr4.StringTemplate.Misc;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// Keeps the template errors in a list; a library message is filed under the template it came from.
	/// </summary>
	public class TemplateErrorProvider : ITemplateErrorProvider
	{
		private readonly List<TemplateErrorInfo> errors = new List<TemplateErrorInfo>();

		public IEnumerable<TemplateErrorInfo> Errors
		{
			get { return errors; }
		}

		public void TemplateError(TemplateErrorInfo error)
		{
			errors.Add(error);
		}

		public void CompiletimeError(TemplateMessage msg)
		{
			Add(msg);
		}

		public void RuntimeError(TemplateMessage msg)
		{
			Add(msg);
		}

		public void IOError(TemplateMessage msg)
		{
			Add(msg);
		}

		public void InternalError(TemplateMessage msg)
		{
			Add(msg);
		}

		private void Add(TemplateMessage msg)
		{
			string name = (msg as TemplateCompiletimeMessage)?.SourceName ?? msg.Self?.Name;
			errors.Add(new TemplateErrorInfo(name?.TrimStart('/'), msg.ToString()));
		}
	}
}
