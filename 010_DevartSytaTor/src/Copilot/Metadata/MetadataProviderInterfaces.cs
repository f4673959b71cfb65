using Devart.SytaTor.Copilot.Data;
using Devart.Shell.Common;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.SytaTor.Copilot.Metadata
{
    /// <summary>
    /// Interface for Copilot metadata providers.
    /// </summary>
    public interface ICopilotMetadataProvider
    {
        /// <summary>
        /// Gets metadata provider for specified declaration type.
        /// </summary>
        /// <param name="type">Metadata type.</param>
        /// <returns>Metadata provider instance.</returns>
        IDbObjectMetadataProvider GetMetadataProvider(BitSet type);

        /// <summary>
        /// Gets metadata asynchronously.
        /// </summary>
        /// <param name="type">Declaration type.</param>
        /// <param name="context">Copilot context.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Metadata result.</returns>
        Task<ObjectMetadataResult> GetMetadataAsync(BitSet type, CopilotContext context, ParametersMap parameters, CancellationToken cancellationToken);

        /// <summary>
        /// Clears all metadata.
        /// </summary>
        void ClearMetadata();
    }

    /// <summary>
    /// Interface for object-specific metadata providers.
    /// </summary>
    public interface IDbObjectMetadataProvider
    {
        /// <summary>
        /// Gets metadata asynchronously for database objects.
        /// </summary>
        /// <param name="context">Copilot context.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Metadata result.</returns>
        Task<ObjectMetadataResult> GetMetadataAsync(CopilotContext context, ParametersMap parameters, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Interface for database object type conversions.
    /// </summary>
    public interface IDbObjectTypeConverter
    {
        /// <summary>
        /// Maps a type name string to a DbObjectType.
        /// </summary>
        DbObjectType FromString(string typeString);
    }

    /// <summary>
    /// Interface for declaration metadata formatting.
    /// </summary>
    public interface IDeclarationFormatter
    {
        /// <summary>
        /// Formats declarations for output.
        /// </summary>
        /// <param name="declarationType">Type of declarations.</param>
        /// <param name="declarations">Declarations to format.</param>
        /// <returns>Formatted string.</returns>
        string Format(BitSet declarationType, IEnumerable<Devart.SytaTor.DeclarationRepository.IDeclaration> declarations);
    }

    /// <summary>
    /// Interface for declaration metadata provider.
    /// </summary>
    public interface IDeclarationMetadataProvider
    {
        /// <summary>
        /// Gets declarations asynchronously.
        /// </summary>
        /// <param name="context">Copilot context.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Collection of declarations.</returns>
        Task<IEnumerable<DeclarationRepository.IDeclaration>> GetDeclarationsAsync(CopilotContext context, ParametersMap parameters, CancellationToken cancellationToken);
    }
    /// <summary>
    /// Interface for default name map factory.
    /// </summary>
    public interface IDefaultNameMapFactory
    {
        /// <summary>
        /// Creates name map.
        /// </summary>
        /// <param name="context">Copilot context.</param>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Name map instance.</returns>
        IDefaultNameMap Create(CopilotContext context, ParametersMap parameters);
    }
}
