/*
 * Supplies toolbar and context-menu commands for the comparison document, and lets the Source
 * Object and Target Object submenus show the ordinary commands of the database object on that
 * side. When such a submenu is built, the popup provider registered for the object's type is found
 * and given the connection's own instance of the object. Both are remembered, and later commands
 * outside the comparison group are built, updated and invoked through them. The next menu build
 * for a comparison-group or null command clears that state.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.DbObjects;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.SytaTor.Compare
{
  internal abstract class ShowChangesPopupProvider : PopupProvider
  {
    /// <summary>
    /// Set together with _savedProvider when a Source or Target submenu is built, and cleared at
    /// the start of every other menu build; forwarding needs both.
    /// </summary>
    private IDbObject _savedObject;
    private IPopupProvider _savedProvider;

    public ShowChangesPopupProvider()
    {
      this.CommandGroup = "DocumentCompare";
    }

    protected override void Initialize(string toolBarName, string contentMenuName)
    {
      // The numbers give each command's position; the group-by entries further down are registered
      // as items of the ComparisonGroupBy menu.
      this.RegisterCommandInfo("ComparisonGroupBy", toolBarName, 520, CommandBarControlType.Menu);
      this.RegisterCommandInfo("ObjectsFilter", toolBarName, 530, CommandBarControlType.Button);
      this.RegisterCommandInfo("ComparisonSourceObject", toolBarName, 1530, CommandBarControlType.Menu);
      this.RegisterCommandInfo("ComparisonTargetObject", toolBarName, 1540, CommandBarControlType.Menu);
      // Project item commands appear only when the projects module is registered.
      if (ServiceManager.Modules.IsModuleRegistered(CommonModules.ProjectsGuid))
      {
        this.RegisterCommandInfo("ComparisonEditProjectSourceItem", toolBarName, 1550, CommandBarControlType.Button);
        this.RegisterCommandInfo("ComparisonEditProjectTargetItem", toolBarName, 1560, CommandBarControlType.Button);
      }
      this.RegisterCommandInfo("ExcludeSelected", toolBarName, 1010, CommandBarControlType.Button);
      this.RegisterCommandInfo("IncludeSelected", toolBarName, 1020, CommandBarControlType.Button);
      this.RegisterCommandInfo("GenerateComparisonReport", toolBarName, 1620, CommandBarControlType.Button);
      this.RegisterCommandInfo("ChangeComparison", toolBarName, 2010, CommandBarControlType.Button);
      this.RegisterCommandInfo("Refresh", toolBarName, 2020, CommandBarControlType.Button);
      this.RegisterCommandInfo("Synchronize", toolBarName, 2030, CommandBarControlType.Button);
      this.RegisterCommandInfo("ComparisonGroupByStatus", toolBarName, "ComparisonGroupBy", toolBarName, 510, CommandBarControlType.Button);
      this.RegisterCommandInfo("ComparisonGroupByType", toolBarName, "ComparisonGroupBy", toolBarName, 520, CommandBarControlType.Button);
      this.RegisterCommandInfo("ComparisonGroupByOperation", toolBarName, "ComparisonGroupBy", toolBarName, 530, CommandBarControlType.Button);
      this.RegisterCommandInfo("ComparisonGroupByNoGroup", toolBarName, "ComparisonGroupBy", toolBarName, 540, CommandBarControlType.Button);
      base.Initialize(toolBarName, contentMenuName);
    }

    public override IList<CommandInfo> GetPopupCommands(object context, ICommand command)
    {
      // A command from another group arriving while an object is saved belongs to a forwarded
      // submenu, so its popup also comes from the saved provider.
      if (command != null && command.Group != "DocumentCompare" && (this._savedObject != null && this._savedProvider != null))
        return this._savedProvider.GetPopupCommands(context, command);
      this._savedObject = null;
      this._savedProvider = null;
      List<CommandInfo> popupCommands1 = (List<CommandInfo>) base.GetPopupCommands(context, command);
      // A non-null base result wins; the forwarding path is tried only when the base returns
      // nothing.
      if (popupCommands1 != null)
        return popupCommands1;
      // Needs exactly one selected comparison object; any other context returns the base result
      // unchanged.
      if (!(context is IList<IComparisonObject> comparisonObjectList) || comparisonObjectList.Count != 1)
        return popupCommands1;
      List<CommandInfo> popupCommands2 = new List<CommandInfo>();
      IDbObject dbObject = null;
      if (command.Name == "ComparisonSourceObject")
        dbObject = comparisonObjectList[0].Source;
      else if (command.Name == "ComparisonTargetObject")
        dbObject = comparisonObjectList[0].Target;
      if (dbObject != null)
      {
        // The side is chosen by the submenu's name; with no object on that side, or no provider
        // for its type, the returned list stays empty.
        this._savedProvider = ((IPopupService) ServiceManager.CommandBars).GetPopupProvider(dbObject.GetType());
        if (this._savedProvider != null)
        {
          IDbObject dbObject1 = this.CreateClonedDbObject(dbObject);
          popupCommands2.AddRange(this._savedProvider.GetPopupCommands(dbObject1, null));
          this._savedObject = dbObject1;
        }
      }
      return popupCommands2;
    }

    public override CommandStatus UpdateCommand(ICommand command, object context)
    {
      // Source control commands are never forwarded, and forwarded calls get the saved object as
      // context in place of the menu context.
      return command.Group != "DocumentCompare" && this._savedObject != null && (this._savedProvider != null && command.Group != "SourceControl") ? this._savedProvider.UpdateCommand(command, this._savedObject) : base.UpdateCommand(command, context);
    }

    public override CommandStatus InvokeCommand(ICommand command, object context)
    {
      return command.Group != "DocumentCompare" && this._savedObject != null && (this._savedProvider != null && command.Group != "SourceControl") ? this._savedProvider.InvokeCommand(command, this._savedObject) : base.InvokeCommand(command, context);
    }

    private IDbObject CreateClonedDbObject(IDbObject dbObject)
    {
      // The object manager comes from the container of the object's connection provider, for that
      // object's connection.
      IDbObjectManager manager = ServiceManager.GetContainer(((IConnectionProvider) dbObject).ConnectionSupport.Provider).Resolve<IDbObjectCache>(Array.Empty<object>()).GetManager(((IConnectionProvider) dbObject).ConnectionSupport);
      string objectId = manager.GetObjectId(dbObject);
      IDbObject dbObject1 = manager.GetObject(objectId);
      // An object already held under this id is reused as is; otherwise a new one is created by
      // full name and type and filled from the comparison's object, and the result may still be
      // null.
      if (dbObject1 == null)
      {
        dbObject1 = manager.CreateObjectByType(dbObject.FullName, true, false, false, dbObject.ObjectType);
        if (dbObject1 != null)
          dbObject.CloneTo(dbObject1);
      }
      return dbObject1;
    }
  }
}
