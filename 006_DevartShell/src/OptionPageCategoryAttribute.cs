using System;

namespace Devart.Shell
{
	/// <summary>
	/// A node of the Options dialog's tree that option pages stand under; Parent is the node it stands under itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public abstract class OptionPageCategoryAttribute : Attribute
	{
		protected OptionPageCategoryAttribute (string id)
		{
			Id = id;
		}

		public string Id { get; }

		public string Parent { get; set; }

		public int Order { get; set; }
	}
}
