/*
 * Declares four typed event-aggregator events, each in its own namespace, carrying an
 * ObjectViewModel, a sequence of tree node view models, a text message, or a single tree node view
 * model.
 */
using System.Collections.Generic;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;

namespace Documenter.Events.ObjectViewModels
{
    internal class ObjectViewModelEvent : CompositePresentationEvent<ObjectViewModel> { }
}

namespace Documenter.Events.TreeNodes
{
    internal class TreeNodesEvent : CompositePresentationEvent<IEnumerable<TreeNodeViewModel>> { }
}

namespace Documenter.Events.Messages
{
    internal class MessageEvent : CompositePresentationEvent<string> { }
}

namespace Documenter.Events.TreeNodeSelection
{
    internal class TreeNodeEvent : CompositePresentationEvent<TreeNodeViewModel> { }
}
