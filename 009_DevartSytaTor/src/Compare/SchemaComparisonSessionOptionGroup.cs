/*
 * Stores the source and target server information for a schema comparison session as two named
 * options layered over the base OptionGroup. GetValue, SetValue and IsOptionSupported match the
 * same two names and pass every other name to the base implementation. CopyTo transfers just these
 * two values.
 */
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;

namespace Devart.SytaTor.Compare;
internal class SchemaComparisonSessionOptionGroup : OptionGroup
{
    /// <summary>
    /// Assigned only through SetValue. Because the assignment uses the as operator, a value that is
    /// not an IServerInformation leaves this field null rather than throwing.
    /// </summary>
    private IServerInformation sourceServerInformation;

    private IServerInformation targetServerInformation;

    public SchemaComparisonSessionOptionGroup()
    {
    }

    /// <summary>
    /// Writes the two server values through the target's SetValue and does not call base.CopyTo, so
    /// options held by the base class are not copied here.
    /// </summary>
    public override void CopyTo(IOptionGroup optionGroup)
    {
        optionGroup.SetValue("SourceServerInformation", sourceServerInformation);
        optionGroup.SetValue("TargetServerInformation", targetServerInformation);
    }

    public override object GetValue(string optionName)
    {
        object value;
        string str = optionName;
        // A null name skips both string comparisons and goes straight to the base lookup.
        if (str != null)
        {
            if (str == "SourceServerInformation")
            {
                value = sourceServerInformation;
            }
            else
            {
                if (str == "TargetServerInformation")
                {
                    value = targetServerInformation;
                }
                else
                {
                    value = base.GetValue(optionName);
                }
            }
        }
        else
        {
            value = base.GetValue(optionName);
        }
        return value;
    }

    public override bool IsOptionSupported(string optionName)
    {
        string str = optionName;
        // Both names are reported as supported even while the matching field is still null.
        return str == "SourceServerInformation" || str == "TargetServerInformation" || base.IsOptionSupported(optionName);
    }

    public override void SetValue(string optionName, object value)
    {
        switch (optionName)
        {
            case "SourceServerInformation":
                sourceServerInformation = value as IServerInformation;
                break;
            case "TargetServerInformation":
                targetServerInformation = value as IServerInformation;
                break;
            // A null option name also lands here, because a switch on a null string matches no
            // case label.
            default:
                base.SetValue(optionName, value);
                break;
        }
    }
}
