using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.Utils.Profiles;

namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	/// A profile of rules with their state (enabled, severity); the project ships no rules, so a new profile has none.
	/// </summary>
	public class CodeAnalysisProfile : OptionProfile
	{
		private readonly List<CodeAnalysisRule> rules = new List<CodeAnalysisRule>();

		public CodeAnalysisProfile(ProfileKind kind)
			: base(kind)
		{
		}

		public IList<CodeAnalysisRule> Rules
		{
			get { return rules; }
		}

		/// <summary>
		/// The rules of the group, or all of them for null.
		/// </summary>
		public IEnumerable<CodeAnalysisRule> GetRules(CodeAnalysisRuleGroup? group)
		{
			return rules.Where(r => group == null || r.Group == group).ToArray();
		}
	}
}
