/*
 * Declares three typed event-aggregator events: document progress carrying a
 * DataGeneratorDocument, plus object and status events that carry any object.
 */
using DataGenerator;
using Devart.Shell;

namespace Documenter.Events.Documents
{
    internal class DocumentProgressEvent : CompositePresentationEvent<DataGeneratorDocument> { }
}

namespace Documenter.Events.Objects
{
    internal class ObjectEvent : CompositePresentationEvent<object> { }
}

namespace Documenter.Events.General
{
    internal class StatusEvent : CompositePresentationEvent<object> { }
}
