using System;
using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	///   Represents the <see cref="CodeAnalysisRuleInfoAttribute"/> attribute that includes metadata information for code analysis rule.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public class CodeAnalysisRuleInfoAttribute : Attribute
	{
		private string ruleId;

		private ErrorCategory defaultStatus;

		private CodeAnalysisRuleGroup group;

		private Type analyzerType;

		private bool defaultEnabled;

		/// <summary>
		///   Gets or sets the identifier for the code analysis rule.
		/// </summary>
		public string RuleId
		{
			get
			{
				return ruleId;
			}
			private set
			{
				ruleId = value;
			}
		}

		/// <summary>
		///   Gets or sets the default category for the code analysis rule.
		/// </summary>
		public ErrorCategory DefaultStatus
		{
			get
			{
				return defaultStatus;
			}
			private set
			{
				defaultStatus = value;
			}
		}

		/// <summary>
		///   Gets or sets the group to which the rule belongs.
		/// </summary>
		public CodeAnalysisRuleGroup Group
		{
			get
			{
				return group;
			}
			private set
			{
				group = value;
			}
		}

		/// <summary>
		///   Gets type of the code analysis rule implementation.
		/// </summary>
		public Type AnalyzerType
		{
			get
			{
				return analyzerType;
			}
			private set
			{
				analyzerType = value;
			}
		}

		/// <summary>
		/// Gets the default enabled state for the code analysis rule.
		/// </summary>
		public bool DefaultEnabled
		{
			get
			{
				return defaultEnabled;
			}
			private set
			{
				defaultEnabled = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CodeAnalysisRuleInfoAttribute"/>  class that specifies information about the code analysis rule.
		/// </summary>
		/// <param name="ruleId">The rule identifier.</param>
		/// <param name="group">The rule group.</param>
		/// <param name="category">The rule category.</param>
		/// <param name="analyzerType">Type that defines the analysis logic of rule. For more information, see <see cref="ICodeAnalyzer"/> Interface.</param>
		/// <param name="enabled">The rule enabling flag. If set to <see langword="true" />, the rule is enabled.</param>
		/// <exception cref="ArgumentException"><paramref name="analyzerType"/> does not implement the <see cref="ICodeAnalyzer"/> interface.</exception>
		public CodeAnalysisRuleInfoAttribute(string ruleId, CodeAnalysisRuleGroup group, ErrorCategory category, Type analyzerType, bool enabled = true)
		{
			// A null analyzer type is accepted; any other type must implement ICodeAnalyzer.
			if (analyzerType != null && !typeof(ICodeAnalyzer).IsAssignableFrom(analyzerType))
			{
				// Thrown with no message, so the rule id is not reported.
				throw new ArgumentException();
			}
			// The setters are private, so these values are fixed once the attribute is
			// constructed.
			RuleId = ruleId;
			Group = group;
			AnalyzerType = analyzerType;
			DefaultStatus = category;
			DefaultEnabled = enabled;
		}
	}
}
