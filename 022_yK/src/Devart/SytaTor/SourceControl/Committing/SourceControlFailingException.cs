/*
 * Exception whose message is always the fixed SourceControlSR.FailingExceptionMessage text.
 */
using System;
using Devart.SytaTor;

namespace Devart.SytaTor.SourceControl.Committing
{
	internal class SourceControlFailingException : Exception
	{
		public SourceControlFailingException() : base(SourceControlSR.FailingExceptionMessage) { }
	}
}
