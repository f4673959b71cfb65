using System;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// One side of a comparison as the user chooses it: its storage type and the properties of that kind of storage.
	/// </summary>
	public interface IDestination : IBindablePropertyProvider
	{
		StorageTypes Type { get; }

		bool IsBusy { get; }

		bool IsValid { get; }

		/// <summary>
		/// Whether the other side may take this side's values (copy and swap).
		/// </summary>
		bool CanCopy { get; }

		/// <summary>
		/// A property this side shows depends on may have changed elsewhere: the side reads it again.
		/// </summary>
		void UpdateProperty(DestinationProperty property);

		/// <summary>
		/// Whether the comparison's provider for this side no longer matches the choice and must be made again.
		/// </summary>
		bool NeedChangeProvider(IMetadataProvider provider);

		void CopyFrom(IDestination source);

		bool Equals(IDestination target);
	}
}
