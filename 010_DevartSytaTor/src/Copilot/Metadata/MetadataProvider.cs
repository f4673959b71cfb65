using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.DeclarationRepository;
using Devart.Shell;
using Devart.Shell.Common;


namespace Devart.SytaTor.Copilot.Metadata
{
	/// <summary>
	/// Represents a metadata provider that dispatches requests to providers registered per object type.
	/// </summary>
	public class MetadataProvider : ICopilotMetadataProvider
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MetadataProvider"/> class.
		/// </summary>
		/// <param name="container">The (<see cref="IIocContainer"/>)IOC container.</param>
		public MetadataProvider(IIocContainer container)
		{
			_container = container;
			// The key is the object type mask, matched by equality. A combined mask such as
			// Routine | Parameter needs its own entry.
			_providers = new Dictionary<BitSet, IDbObjectMetadataProvider>();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Retrieves the metadata provider for the specified object type.
		/// </summary>
		/// <param name="type">The <see cref="BitSet"/> representing the object type.</param>
		/// <returns>The (<see cref="IDbObjectMetadataProvider"/>)<see cref="IDbObjectMetadataProvider"/> for the specified object type.</returns>
		/// <exception cref="NotSupportedException">Thrown when the specified object type is not supported.</exception>
		public IDbObjectMetadataProvider GetMetadataProvider(BitSet type)
		{
			// Direct callers get this exception. Through GetMetadataAsync it becomes an error
			// result instead.
			if (!_providers.TryGetValue(type, out var provider))
				throw new NotSupportedException($"Object type: {type} is not supported.");

			return provider;
		}

		/// <summary>
		/// Asynchronously gets metadata for a specified database object using the provided context and parameters.
		/// </summary>
		/// <param name="type">The <see cref="BitSet"/> representing the object type.</param>
		/// <param name="context">The <see cref="CopilotContext"/> containing metadata connection information and other relevant data.</param>
		/// <param name="parameters">The <see cref="ParametersMap"/> containing parameters required to identify the object for which metadata is to be retrieved.</param>
		/// <param name="cancellationToken">A <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
		/// <returns>A <see cref="Task"/> that represents the asynchronous operation. The task result contains the <see cref="ObjectMetadataResult"/> with the retrieved metadata information, or the error if the retrieval failed.</returns>
		public async Task<ObjectMetadataResult> GetMetadataAsync(BitSet type, CopilotContext context,
			ParametersMap parameters, CancellationToken cancellationToken)
		{
			try
			{
				// Task.Run keeps the provider's synchronous work, everything before its first
				// await, off the caller's thread.
				return await Task.Run(() => GetMetadataProvider(type).GetMetadataAsync(context, parameters, cancellationToken));
			}
			catch(Exception ex)
			{
				// Any failure comes back as an error with empty text instead of being thrown. This
				// includes an unsupported type and cancellation.
				return new(string.Empty, error: ex);
			}
		}

		/// <summary>
		/// Registers a metadata provider for a specific object type.
		/// </summary>
		/// <param name="type">The <see cref="BitSet"/> representing the object type.</param>
		/// <param name="metadataProvider">The (<see cref="IDbObjectMetadataProvider"/>)<see cref="IDbObjectMetadataProvider"/> instance to register for the specified object type.</param>
		protected virtual void RegisterProvider(BitSet type, IDbObjectMetadataProvider metadataProvider)
		{
			// Dictionary.Add throws ArgumentException if the type is already registered, so each
			// type has exactly one provider.
			_providers.Add(type, metadataProvider);
		}

		/// <summary>
		/// Clears any cached metadata.
		/// </summary>
		public void ClearMetadata()
		{
			var repository = ServiceManager.GetService<IDeclarationRepository>();
			// Clears the repository obtained from ServiceManager, which drops the scopes added by
			// every provider.
			repository.Clear();
		}

		#endregion

		#region Fields

		private readonly IIocContainer _container;
		private readonly Dictionary<BitSet, IDbObjectMetadataProvider> _providers;

		#endregion
	}

	/// <summary>
	/// Exception thrown when there is a problem with retrieving metadata.
	/// </summary>
	public class MetadataProviderException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the MetadataProviderException class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public MetadataProviderException(string message) : base(message) { }
	}
}
