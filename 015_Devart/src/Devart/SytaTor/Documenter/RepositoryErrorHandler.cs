/*
 * Decides whether the repository may continue after an exception. Database errors go to an error
 * processor, which writes either to a document or to an output depending on the public constructor
 * used. Other errors are tolerated only as message exceptions the connection does not treat as
 * fatal, and a null exception counts as handled.
 */
using Devart.SytaTor;
using Devart.SytaTor.Repository;
using Devart.Shell;
using System;
using System.Data.Common;
using DocumenterErrorProcessing;
using Devart.SytaTor.Documenter;

namespace Devart.SytaTor.Documenter
{
	public class RepositoryErrorHandler : IRepositoryErrorHandler, ICategorizedErrorHandler
	{
		public const string ServiceName = "Documenter.Repository.ErrorHandler";

		private readonly IDataConnectionSupport dataConnectionSupport;

		private readonly ErrorProcessor errorProcessor;

		public RepositoryErrorHandler(IIocContainer container, IDocument document)
			: this(container)
		{
			errorProcessor = new DocumentErrorProcessor(document);
		}

		public RepositoryErrorHandler(IIocContainer container, IOutput output)
			: this(container)
		{
			errorProcessor = new OutputErrorProcessor(output);
		}

		private RepositoryErrorHandler(IIocContainer container)
		{
			dataConnectionSupport = container.Resolve<IDataConnectionSupport>();
		}

		public ErrorHandlingMode ErrorHandlingMode
		{
			get
			{
				return errorProcessor.GetMode();
			}
			set
			{
				errorProcessor.SetMode(value);
			}
		}

		public void Reset()
		{
			errorProcessor.Reset();
		}

		public virtual bool ProcessException(Exception ex, ErrorCategory category)
		{
			if (ex != null)
			{
				if (!IsDbException(ex))
				{
					// Any exception that is not a MessageException, or that the connection reports
					// as fatal, returns false.
					return ex is MessageException && !dataConnectionSupport.IsFatalError(ex);
				}
				return ProcessDbException(ex, category);
			}
			return true;
		}

		private bool IsDbException(Exception ex)
		{
			// A ReadServerModelsException is a database error only when it carries a DbException;
			// any other exception qualifies if it or its direct inner exception is a DbException.
			ReadServerModelsException ex2 = ex as ReadServerModelsException;
			if (ex2 == null)
			{
				return ex is DbException || ex.InnerException is DbException;
			}
			return ex2.DbException != null;
		}

		protected virtual bool ProcessDbException(Exception ex, ErrorCategory category)
		{
			if (errorProcessor != null)
			{
				return errorProcessor.ProcessException(ex, category);
			}
			return false;
		}
	}
}
