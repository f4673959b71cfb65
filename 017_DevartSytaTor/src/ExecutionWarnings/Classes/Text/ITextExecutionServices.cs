/*
 * Supplies the execution-warnings parser that matches a given Guid identifier.
 */
using Devart.SytaTor.ExecutionListener.Interfaces;
using System;

namespace Devart.SytaTor.ExecutionWarnings.Classes.Text
{
	internal interface ITextExecutionServices
	{
		IExecutionWarningsParser GetParser(Guid parserId);
	}
}
