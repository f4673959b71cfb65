/*
 * Shows a database object reported as invalid in the object explorer. The constructor resolves
 * three optional services from the container, and each one stays null if it is not registered.
 * Navigate first makes sure the connection is open. It then prefers the path builder plus
 * navigator route and falls back to converting the model into a database object and expanding the
 * explorer hierarchy. Error results that carry a message become warnings, and the wait indicator
 * spans the whole attempt.
 */
using System;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.Shell;

using System;
using System.Globalization;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.Shell;
using Devart.ComponentModel;
using Devart.SytaTor.DbObjectModels;

namespace Devart.SytaTor.FindInvalidObjects.Actions
{
    public class ObjectsExplorerNavigator : IObjectsExplorerNavigator
    {
        /// <summary>
        /// These three services are filled only when registered, so Navigate checks each one for
        /// null before picking a route.
        /// </summary>
        private IDbObjectPathBuilder dbObjectPathBuilder;

        private INavigable navigator;
        private IDbObjectTransformer dbObjectTransformer;
        private IIocContainer container;

        

        public ObjectsExplorerNavigator(IIocContainer container)
        {
            this.container = container;
            if (this.container.IsRegistered<IDbObjectPathBuilder>())
                dbObjectPathBuilder = this.container.Resolve<IDbObjectPathBuilder>();
            if (this.container.IsRegistered<INavigable>())
                navigator = this.container.Resolve<INavigable>();
            if (this.container.IsRegistered<IDbObjectTransformer>())
                dbObjectTransformer = this.container.Resolve<IDbObjectTransformer>();

        }

        /// <summary>
        /// Returns to the caller at its first await, so the caller cannot observe completion. The
        /// wait indicator stays up until the awaited navigation finishes.
        /// </summary>
        public async void Navigate(IDataConnectionSupport connectionSupport, InvalidObjectModel invalidObjectModel)
        {

            // Returns quietly with no warning when the connection is missing, cannot be opened or
            // its opening is cancelled.
            if (!ValidateConnection(connectionSupport))
            {
                return;
            }
            ServiceManager.Wait.Start();
            try
            {
                // This route wins whenever both services exist, even if a transformer is also
                // registered. A null path from BuildPath ends the call with no warning.
                if (dbObjectPathBuilder != null && navigator != null)
                {
                    NavigationPath navigationPath = dbObjectPathBuilder.BuildPath(connectionSupport, invalidObjectModel.DbObjectModel);
                    if (navigationPath != null)
                    {
                        NavigationResult navigationResult = await navigator.Navigate(navigationPath, null);
                        // An error status with an empty message is dropped silently. Only errors
                        // that carry text reach the user.
                        if (navigationResult.Status == NavigationStatus.Error && !string.IsNullOrEmpty(navigationResult.Message))
                        {
                            ServiceManager.Messages.ShowWarning(null, navigationResult.Message);
                        }
                    }
                }
                else if (dbObjectTransformer != null && invalidObjectModel.DbObjectModel != null)
                {
                    // This fallback needs the transformer and a non-null DbObjectModel. Without
                    // both, Navigate does nothing beyond the wait indicator.
                    NavigationResult navigationResult = NavigateToExist(invalidObjectModel, connectionSupport);
                    if (navigationResult.Status == NavigationStatus.Error && !string.IsNullOrEmpty(navigationResult.Message))
                    {
                        ServiceManager.Messages.ShowWarning(null, navigationResult.Message);
                    }
                }
            }
            finally
            {
                // Runs in finally so the wait indicator stops even when path building, navigation
                // or the fallback throws.
                ServiceManager.Wait.Stop();
            }
        }

        /// <summary>
        /// Opens a closed connection and reports whether it is open afterwards. Cancelling the open
        /// counts as failure, while any other exception from Open propagates to Navigate before the
        /// wait indicator starts.
        /// </summary>
        private bool ValidateConnection(IDataConnectionSupport connectionSupport)
        {
            if (connectionSupport == null || connectionSupport.DataConnection == null)
                return false;
            try
            {
                if (!connectionSupport.IsOpen)
                    connectionSupport.Open();
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            return connectionSupport.IsOpen;
        }

        /// <summary>
        /// Builds the object from the model against the connection's server information, expands
        /// its explorer path, selects the node and shows the Explorer window. Each failure step
        /// returns an Error result with a formatted message instead of throwing.
        /// </summary>
        private NavigationResult NavigateToExist(InvalidObjectModel invalidObjectModel, IDataConnectionSupport connectionSupport)
        {
            IDbObject dbObject = dbObjectTransformer.ToDbObjectFromModel(container, invalidObjectModel.DbObjectModel, connectionSupport.ServerInformation);
            if (dbObject == null)
                return new NavigationResult(NavigationStatus.Error, string.Format(CultureInfo.CurrentCulture, DbErrorsRes.ObjectNotExists, invalidObjectModel.FullName));
            IHierarchy hierarchy = ServiceManager.Container.Resolve<IExplorerService>().GetHierarchy(connectionSupport);
            if (hierarchy == null)
                return new NavigationResult(NavigationStatus.Error, string.Format(CultureInfo.CurrentCulture, DbErrorsRes.ObjectCouldNotBeShown, invalidObjectModel.FullName));
            // If the first expansion finds no node, the object is described and the path is
            // expanded exactly once more. A second null gives the ObjectNotExists error.
            INode objectNode = hierarchy.ExpandPath(dbObject.GetPath(), false, true, true);
            if (objectNode == null)
            {
                dbObject.Describe(true, null);
                objectNode = hierarchy.ExpandPath(dbObject.GetPath(), false, true, true);
            }
            if (objectNode != null)
            {
                // The node is selected in its own hierarchy window before the Explorer tool window
                // is brought up.
                objectNode.ParentHierarchy.HierarchyWindow.SelectNode(objectNode, true);
                ((IWindow)ServiceManager.Windows.FindToolWindow(ToolWindows.Explorer)).Show();
                return new NavigationResult(NavigationStatus.Success);
            }
            else
                return new NavigationResult(NavigationStatus.Error, string.Format(CultureInfo.CurrentCulture, DbErrorsRes.ObjectNotExists, invalidObjectModel.FullName));
        }
    }
}
