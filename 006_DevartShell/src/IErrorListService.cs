/*
 * Declares the shell's error list. Errors are added singly or in batches, removed by instance,
 * provider, string or predicate, sorted, selected and navigated to. Each change is announced
 * through the ErrorsAdded, ErrorsChanged or ErrorsRemoved event, carrying the affected errors.
 */
using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// The list of errors the shell shows; it works without a window too.
	/// </summary>
	public interface IErrorListService
	{
		IWindow Window { get; }

		IError SelectedError { get; }

		event EventHandler<ErrorListEventArgs> ErrorsAdded;

		event EventHandler<ErrorListEventArgs> ErrorsChanged;

		event EventHandler<ErrorListEventArgs> ErrorsRemoved;

		void Refresh();

		void Add(IError e);

		void Add(IList<IError> e);

		void Clear();

		void RemoveError(IError e);

		void RemoveErrors(IErrorProvider e);

		void RemoveErrors(string e);

		void RemoveErrors(Predicate<IError> e);

		void SortErrors(Comparison<IError> e);

		void NavigateToError(IError e);

		void SelectError(IError e);

		IError[] GetErrors(string e = null);

		IError[] GetErrors(Func<IError, bool> e);

		bool HasErrors(string e = null);

		bool HasErrors(Func<IError, bool> e);
	}
}
