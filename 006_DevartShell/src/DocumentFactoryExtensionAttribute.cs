using System;

namespace Devart.Shell
{
	/// <summary>
	/// A file extension (without the dot; "*" for any) a document factory opens; of the factories for one extension, the
	/// lowest Order is asked first.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class DocumentFactoryExtensionAttribute : Attribute
	{
		public string Extension { get; set; }

		public int Order { get; set; }
	}
}
