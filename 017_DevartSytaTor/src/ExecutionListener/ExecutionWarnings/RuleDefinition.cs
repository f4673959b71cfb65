/*
 * Reads one exported rule's metadata into a definition and resolves its localized display name and
 * description. It can then create rule instances of the exported type.
 */
using System;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
	internal class RuleDefinition
	{
		private readonly string _name;
		private readonly Guid _providerId;
		private readonly string _displayName;
		private readonly string _description;
		private readonly Type _type;

		public RuleDefinition(IExportDefinition definition)
		{
			Guard.ArgumentNotNull(definition, "definition");
			// The Guid constructor throws if the metadata string is not a valid GUID.
			_providerId = new Guid(definition.GetProperty<string>("ProviderId"));
			_name = definition.GetProperty<string>("Name");
			// Type.GetType returns null when the name cannot be resolved, and CreateRule would
			// then fail.
			_type = Type.GetType(definition.Type);
			var displayNameResource = definition.GetProperty<string>("DisplayNameResource");
			var displayNameProperty = definition.GetProperty<string>("DisplayNameProperty");
			// DisplayName stays null unless both the resource type name and the property name are
			// present.
			if (!string.IsNullOrEmpty(displayNameProperty) && !string.IsNullOrEmpty(displayNameResource))
				_displayName = Accessor.Get<string>(Type.GetType(displayNameResource), displayNameProperty);

			var descriptionResource = definition.GetProperty<string>("DescriptionResource");
			var descriptionProperty = definition.GetProperty<string>("DescriptionProperty");
			if (!string.IsNullOrEmpty(descriptionProperty) && !string.IsNullOrEmpty(descriptionResource))
				_description = Accessor.Get<string>(Type.GetType(descriptionResource), descriptionProperty);
		}

		public string Name { get { return _name; } }

		public Guid ProviderId { get { return _providerId; } }

		public string DisplayName { get { return _displayName; } }

		public string Description { get { return _description; } }

		private Type RuleType { get { return _type; } }

		/// <summary>
		/// Each call builds a new rule instance for the check, so the rule type needs a constructor
		/// taking the parsing context.
		/// </summary>
		public IRule CreateRule(IParsingContext context)
		{
			// Activator picks a constructor matching the context's runtime type and throws if none
			// exists.
			return (IRule)Activator.CreateInstance(RuleType, context);
		}
	}
}
