using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// The screen (and its view model) that edits a generator's options.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class DgOptionViewAttribute : Attribute
	{
		public DgOptionViewAttribute(Type viewType)
		{
			ViewType = viewType;
		}

		public Type ViewType { get; }

		public Type ViewModelType { get; set; }
	}
}
