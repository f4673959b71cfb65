using System;

namespace Devart.Shell
{
	/// <summary>
	/// Marks an IDocumentFileVerifier and the file extension (without the dot) it checks; higher Priority is asked first.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class DocumentFileVerifierAttribute : Attribute
	{
		public string Extension { get; set; }

		public int Priority { get; set; }
	}
}
