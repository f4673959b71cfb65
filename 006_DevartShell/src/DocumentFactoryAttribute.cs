using System;

namespace Devart.Shell
{
	/// <summary>
	/// Marks a document factory and gives its id.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DocumentFactoryAttribute : Attribute
	{
		public DocumentFactoryAttribute (string id)
		{
			Id = new Guid(id);
		}

		public Guid Id { get; }

		/// <summary>
		/// The feature that must be on for the factory to open documents.
		/// </summary>
		public string Feature { get; set; }
	}
}
