using System;
using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor.ExecutionListener.ExecutionWarnings;

namespace Devart.SytaTor.ExecutionListener.Interfaces
{
	/// <summary>
	/// The rules turned on for each connection category, and the largest script (in kilobytes) that is checked.
	/// </summary>
	internal interface IExecutionWarningsOptions
	{
		int MaxScriptSize { get; set; }

		void AddCategoryRule(Guid categoryId, string ruleName);

		void RemoveCategoryRule(Guid categoryId, string ruleName);

		IEnumerable<RuleDefinition> GetAvailableDefinitions(Guid providerId);

		IEnumerable<RuleDefinition> GetActiveDefinitions(Guid providerId, Guid categoryId);

		void AddCategory(ICategory category);

		void RemoveCategory(ICategory category);
	}
}
