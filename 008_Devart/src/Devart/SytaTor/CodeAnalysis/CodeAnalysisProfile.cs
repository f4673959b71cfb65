using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Devart.Shell.Common.OptionGroup;
using Devart.SytaTor.Utils.Profiles;

namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	/// A profile of rules with their state (enabled, severity). The project ships no rules, so a new profile has none; a
	/// profile file keeps rule states as Rule elements (Id attribute, Status and Enabled elements), which a rule of that
	/// id takes the first time the profile hands it out.
	/// </summary>
	public class CodeAnalysisProfile : OptionProfile
	{
		private sealed class ElementStorage : IObjectStorage
		{
			private readonly XElement element;

			public ElementStorage(XElement element)
			{
				this.element = element;
			}

			public object this[string name]
			{
				get { return (string)element.Element(name); }
				set { element.SetElementValue(name, value); }
			}
		}

		private readonly List<CodeAnalysisRule> rules = new List<CodeAnalysisRule>();
		private readonly Dictionary<string, XElement> storedStates = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);

		public CodeAnalysisProfile(ProfileKind kind)
			: base(kind)
		{
		}

		public IList<CodeAnalysisRule> Rules
		{
			get { return rules; }
		}

		public override void Load(XElement profile)
		{
			foreach (XElement rule in profile.Elements("Rule"))
			{
				string id = (string)rule.Attribute("Id");
				if (!string.IsNullOrEmpty(id))
					storedStates[id] = rule;
			}
		}

		/// <summary>
		/// The rules of the group, or all of them for null.
		/// </summary>
		public IEnumerable<CodeAnalysisRule> GetRules(CodeAnalysisRuleGroup? group)
		{
			foreach (CodeAnalysisRule rule in rules)
			{
				if (storedStates.TryGetValue(rule.Id, out XElement state))
				{
					storedStates.Remove(rule.Id);
					rule.Load(new ElementStorage(state));
				}
			}
			return rules.Where(r => group == null || r.Group == group).ToArray();
		}
	}
}
