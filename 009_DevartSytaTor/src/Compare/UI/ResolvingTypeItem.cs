/*
 * Holds one item with its chosen ResolvingType, an editable Value and the allowed actions. It
 * reports to the DevExpress error provider an informational hint on Value when the chosen type
 * allows a custom value.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using System.Collections.Generic;

namespace Devart.SytaTor.Compare.UI
{
  public class ResolvingTypeItem : IDXDataErrorInfo
  {
    public ResolvingTypeItem(string name, ResolvingType resolvingType, string value, IEnumerable<ResolvingType> actions, string group, WarningInfo warningObj)
    {
      Name = name;
      Actions = actions;
      Value = value;
      ResolvingType = resolvingType;
      WarningObj = warningObj;
      Group = group;
    }
    
    public string Name { get; }

    public IEnumerable<ResolvingType> Actions { get; }

    public string Value { get; set; }

    /// <summary>
    /// Null while no ResolvingType is chosen.
    /// </summary>
    public string Warning => ResolvingType?.Warning;

    public ResolvingType ResolvingType { get; set; }

    public WarningInfo WarningObj { get; }

    public string Group { get; }

    /// <summary>
    /// No error is reported for the object as a whole.
    /// </summary>
    public void GetError(ErrorInfo info)
    {
    }

    public void GetPropertyError(string propertyName, ErrorInfo info)
    {
      // Only the "Value" property gets a hint; any other name, or a type without custom values,
      // leaves info untouched.
      if(!(propertyName == "Value") || !ResolvingType.AllowCustomValue)
        return;
      info.ErrorText = ResolvingType.ToolTip;
      info.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Information;
    }
  }
}
