using System.Threading;
using System.Threading.Tasks;

using Devart.SytaTor.Copilot;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Data.Chat;

namespace Devart.SytaTor.Copilot.Metadata
{
	/// <summary>
	/// Provides a metadata tool for retrieving database objects names.
	/// </summary>
	public class ObjectsNamesMetadataTool : CopilotChatTool, IMetadataTool
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectsNamesMetadataTool"/> class.
		/// </summary>
		/// <param name="context">The (<see cref="CopilotContext"/>) data context.</param>
		/// <param name="allTypes">The object type parameter of the tool.</param>
		/// <param name="databaseAlias">The "database" alias.</param>
		public ObjectsNamesMetadataTool(CopilotContext context,ChatToolParameter allTypes, string databaseAlias = "database")
			: base("ObjectNames", $"Gets {databaseAlias} objects names", allTypes)
		{
			// The alias also goes into the tool description; with the default it reads "Gets
			// database objects names".
			_context = context;
			_databaseAlias = databaseAlias;
		}
		/// <summary>
		/// Calls the tool with the given parameters.
		/// </summary>
		/// <param name="parameters">The (<see cref="ParametersMap"/>) parameters.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The (<see cref="Task{ToolCallResult}"/>) task result.</returns>
		public override Task<ToolCallResult> CallAsync(ParametersMap parameters, CancellationToken cancellationToken)
		{
			// With valid metadata the model is pointed to the attachment instead of getting names
			// here. Otherwise it is told to ask for an attachment, e.g. "Ask the user to attach
			// database. Explain alternative way to retrieve <type>".
			var text = _context.Metadata.IsValid ? "Use object names from " + AllObjectsNamesMetadataProvider.AttachmentName : $"Ask the user to attach {_databaseAlias}. Explain alternative way to retrieve {parameters.Get(ChatToolParameters.ObjectType.Name)}";

			// Completes synchronously and never reports an error.
			return Task.FromResult(new ToolCallResult(text, null));
		}

		private readonly CopilotContext _context;
		private readonly string _databaseAlias;
	}
}
