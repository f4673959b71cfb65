/*
 * Marks a class as an exported IRule and, as MEF metadata, supplies its provider id, name and
 * optional display-name and description resource lookups. The metadata property names match the
 * keys that RuleDefinition reads.
 */
using System;
using System.ComponentModel.Composition;
using Devart.SytaTor.ExecutionListener.Interfaces;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
	[AttributeUsage(AttributeTargets.Class)]
	[MetadataAttribute]
	public class RuleAttribute : ExportAttribute
	{
		private readonly string _providerId;
		private readonly string _name;
		private string _displayName;
		private Type _displayNameResource;
		private string _description;
		private Type _descriptionResource;

		/// <summary>
		/// The provider id is kept as a string here; RuleDefinition parses it into a Guid.
		/// </summary>
		public RuleAttribute(string providerId, string name)
			: base(typeof(IRule))
		{
			_providerId = providerId;
			_name = name;
		}

		public string ProviderId { get { return _providerId; } }

		public string Name { get { return _name; } }

		/// <summary>
		/// This names a property on DisplayNameResource. RuleDefinition resolves a display name
		/// only when both are set.
		/// </summary>
		public string DisplayNameProperty
		{
			get { return _displayName; }
			set { _displayName = value; }
		}

		public Type DisplayNameResource
		{
			get { return _displayNameResource; }
			set { _displayNameResource = value; }
		}

		public string DescriptionProperty
		{
			get { return _description; }
			set { _description = value; }
		}

		public Type DescriptionResource
		{
			get { return _descriptionResource; }
			set { _descriptionResource = value; }
		}
	}
}
