/*
 * Declares the delegate signature for pane commands: action, pane name, arguments.
 */
namespace ErrorList {
    internal delegate void PaneCommandHandler(PaneCommand action, string paneName, object[] args);
}
