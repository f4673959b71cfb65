using Devart.Shell;
using Devart.SytaTor.ExecutionListener.Interfaces;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
	/// <summary>
	/// A rule made for one check of a script.
	/// </summary>
	internal abstract class BaseRule : IRule
	{
		protected BaseRule(IParsingContext context)
		{
			Context = Guard.ArgumentNotNull(context, "context");
		}

		public IParsingContext Context { get; }

		IParsingContext IRule.Context
		{
			get { return Context; }
		}
	}
}
