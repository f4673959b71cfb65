using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.Documenter.Model;

namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// What a documentation project holds besides its model: the connections it documents and the
    /// options of the output.
    /// </summary>
    public class DocumenterProperties
    {
        private readonly GenerationOptions generationOptions;

        /// <param name="connections">The connections, in the project's order.</param>
        /// <param name="generationOptions">The output options; null gives the defaults.</param>
        public DocumenterProperties(IEnumerable<IDataConnection> connections, GenerationOptions generationOptions)
        {
            Connections = connections.ToArray();
            this.generationOptions = generationOptions ?? new GenerationOptions();
        }

        public IDataConnection[] Connections { get; private set; }

        public GenerationOptions GetGenerationOptions()
        {
            return generationOptions;
        }
    }
}
