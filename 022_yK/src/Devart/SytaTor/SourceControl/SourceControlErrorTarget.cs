/*
 * Turns exceptions into categorized entries in an IErrorProvider. It also records in HasErrors
 * whether an error-level category was seen. ProcessException sends server read failures to a
 * virtual handler and recurses into AggregateException members. For script builder failures and
 * duplicate objects, it takes a moniker and span from the script location before adding the error.
 * Its boolean result is left to the caller to act on. It is true for builder and duplicate errors,
 * and whenever nothing can be reported because no provider is set or cancellation was requested.
 */
using System;
using System.Threading;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.SytaTor.ScriptSupport;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.SourceControl
{
	public class SourceControlErrorTarget : ICategorizedErrorHandler
	{
		private IErrorProvider _ErrorProvider;
		private bool _HasErrors;
		private CancellationToken _CancellationToken;
		private readonly IIocContainer _container;
		/// <summary>
		/// When false, a moniker is passed to the provider only if it is the "stored:fragment"
		/// marker.
		/// </summary>
		private bool _UseErrorMoniker = true;

		public SourceControlErrorTarget(IIocContainer container)
		{
			_container = container;
		}

		public IErrorProvider ErrorProvider
		{
			get { return _ErrorProvider; }
			set { _ErrorProvider = value; }
		}

		public bool UseErrorMoniker
		{
			get => _UseErrorMoniker;
			set => _UseErrorMoniker = value;
		}

		public bool HasErrors
		{
			get { return _HasErrors; }
			private set { _HasErrors = value; }
		}

		public CancellationToken CancellationToken
		{
			get { return _CancellationToken; }
			set { _CancellationToken = value; }
		}

		protected IIocContainer Container
		{
			get { return _container; }
		}

		/// <summary>
		/// Server read failures only add their message under the given category and never ask the
		/// caller to rethrow, and they do not set HasErrors. With no provider they are only counted
		/// and true is returned so the caller stops.
		/// </summary>
		public virtual bool ProcessServerReadException(ReadServerModelsException serverException, ErrorCategory category)
		{
			if (ErrorProvider == null)
			{
				if (category == ErrorCategory.Error || category == ErrorCategory.UnrecoverableError ||
					category == ErrorCategory.PredictableRuntimeError)
					HasErrors = true;
				return true;
			}

			ErrorProvider.AddError(category, serverException.Message);

			return false;
		}

		public bool ProcessException(Exception ex, ErrorCategory category)
		{
			// This check runs before the category test, so a ReadServerModelsException is only
			// counted in HasErrors when no provider is set.
			if (ex is ReadServerModelsException serverException)
			{
				return ProcessServerReadException(serverException, category);
			}

			// Only these three categories count as errors. Warnings and other categories leave
			// HasErrors unchanged.
			if (category == ErrorCategory.Error || category == ErrorCategory.UnrecoverableError ||
				category == ErrorCategory.PredictableRuntimeError)
				HasErrors = true;

			// HasErrors is already set by this point, so a cancelled or provider-less call still
			// records the failure.
			if ((ErrorProvider == null) || CancellationToken.IsCancellationRequested)
				return true;

			bool throwException = false;

			if (ex is AggregateException aggregateException)
			{
				// Each inner exception is reported with the outer category. The results are OR-ed,
				// so one true inner result makes the whole call return true. The aggregate's own
				// message is never added.
				foreach (Exception innerException in aggregateException.InnerExceptions)
					throwException |= ProcessException(innerException, category);
				return throwException;
			}

			string description = ex.Message;
			var span = TextSpan.Empty;
			string moniker = null;
			string fragment = null;

			if (ex is ScriptObjectBuilderException scriptObjectBuilderException)
			{
				// Tracing runs only after the provider and cancellation checks have passed.
				TraceIt(scriptObjectBuilderException);

				// A location whose parent is a Drop or an Action is ignored, leaving the moniker
				// null and the span empty.
				if (scriptObjectBuilderException.Location is IScriptLocation action &&
					action.Parent?.Type != LocationType.Drop &&
					action.Parent?.Type != LocationType.Action)
				{
					moniker = action.Moniker;
					span = action.Span;
				}

				IError error = scriptObjectBuilderException.Error;
				// The error's description replaces the exception message when an error is
				// attached.
				if (error != null)
					description = error.Description;

				fragment = scriptObjectBuilderException.Fragment;

				// For example, description "Invalid column" with moniker "m1" becomes "Invalid
				// column (m1)".
				if (!string.IsNullOrEmpty(moniker))
					description = description + " (" + moniker + ")";
				else if (!string.IsNullOrEmpty(fragment))
				{
					// This marker makes the provider receive a moniker even when UseErrorMoniker
					// is false, so the fragment can be reported.
					moniker = "stored:fragment";
				}

				throwException = true;
			}
			else if (ex is ObjectAlreadyExistsException existsException)
			{
				if (existsException.Duplicating?.Location is IScriptLocation scriptLocation)
				{
					moniker = scriptLocation.Moniker;
					span = scriptLocation.Span;
				}

				throwException = true;
			}

			// Without the moniker switch, only the marker moniker gets through. The fragment and
			// the shifted span are passed either way.
			ErrorProvider.AddError(category, description, UseErrorMoniker || moniker == "stored:fragment" ? moniker : null, (fragment, span.Shift(1, 1)));

			return throwException;
		}

		public void ResetErrors()
		{
			// Clears only the flag. Errors already added to the provider stay there.
			HasErrors = false;
		}

		private void TraceIt(ScriptObjectBuilderException exception)
		{
			// Writes the exception and then the model, error and fragment details to the tracer.
			// Each section is skipped when its value is null or empty.
			Tracer.WriteException(exception);

			if (exception.Model != null)
			{
				Tracer.WriteErrorLine("Model info: ");
				var model = exception.Model;
				Tracer.WriteErrorLine("FullName: " + model.FullName);
				Tracer.WriteErrorLine("Type: " + model.Type);
				Tracer.WriteErrorLine("Location.Moniker: " + (model.Location as IScriptLocation)?.Moniker);
			}

			if (exception.Error != null)
			{
				Tracer.WriteErrorLine("Error info: ");
				var error = exception.Error;
				Tracer.WriteErrorLine("Moniker: " + error.Moniker);
				Tracer.WriteErrorLine("Location: " + error.Location);
				Tracer.WriteErrorLine("Description: " + error.Description);
				Tracer.WriteErrorLine(string.Format("{0}: {1}", "Line", error.Line));
				Tracer.WriteErrorLine(string.Format("{0}: {1}", "Column", error.Column));
				Tracer.WriteErrorLine(string.Format("{0}: {1}", "Category", error.Category));
			}

			if (!string.IsNullOrEmpty(exception.Fragment))
			{
				Tracer.WriteErrorLine("Fragment");
				Tracer.WriteErrorLine(exception.Fragment);
			}
		}
	}
}
