using System.Threading;
using System.Threading.Tasks;

using Devart.SytaTor.Copilot;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Data.Chat;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.Copilot.Metadata;

/// <summary>
/// A chat tool bound to one object type and one context. Each call is dispatched to the provider
/// registered for that type.
/// </summary>
public class MetadataTool: CopilotChatTool, IMetadataTool
{
	#region Constructor(s)

	/// <summary>
	/// Initializes a new instance of the <see cref="MetadataTool"/> class.
	/// </summary>
	/// <param name="container">The (<see cref="IIocContainer"/>)IOC container.</param>
	/// <param name="context">The (<see cref="CopilotContext"/>) data context.</param>
	/// <param name="name">The metadata object name.</param>
	/// <param name="description">The metadata object description.</param>
	/// <param name="objectType">The metadata object type.</param>
	/// <param name="parameters">The collection of (<see cref="ChatToolParameter"/>) tool parameters.</param>
	public MetadataTool(IIocContainer container, CopilotContext context, string name, string description, BitSet objectType, params ChatToolParameter[] parameters)
		: base(name, description, parameters)
	{
		_container = container;
		_context = context;
		_objectType = objectType;
	}

	#endregion

	#region Methods


	/// <summary>
	/// Calls the tool with the given parameters.
	/// </summary>
	/// <param name="parameters">The (<see cref="ParametersMap"/>) parameters.</param>
	/// <param name="cancellationToken">The cancellation token.</param>
	/// <returns>The (<see cref="Task{ToolCallResult}"/>) task result.</returns>
	public override async Task<ToolCallResult> CallAsync(ParametersMap parameters, CancellationToken cancellationToken)
	{
		var metadataProvider = _container.Resolve<ICopilotMetadataProvider>();

		// MetadataProvider reports failures in Error rather than throwing, so both text and error
		// are passed on unchanged.
		var result = await metadataProvider.GetMetadataAsync(_objectType, _context, parameters, cancellationToken);

		// Text is null when the context metadata is not valid.
		return new(result.Text, result.Error);
	}

	#endregion

	#region Fields

	private readonly IIocContainer _container;
	private readonly CopilotContext _context;
	private readonly BitSet _objectType;

	#endregion
}
