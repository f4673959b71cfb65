using System;
using System.ComponentModel;
using Devart.ComponentModel;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    ///   Represents a rule for code analysis.
    /// </summary>
    [Serializable]
    public class CodeAnalysisRule : ICodeAnalysisRule, IStorableObject, ICloneable
    {
        /// <summary>
        ///  Gets the rule's identifier.
        /// </summary>
        public string Id { get; }

        /// <summary>
        ///  Gets the rule's description.
        /// </summary>
        public string Description { get; }

        /// <summary>
        ///  Gets the rule's message.
        /// </summary>
        public string Message { get; }

        /// <summary>
        ///  Gets the rule's group.
        /// </summary>
        public CodeAnalysisRuleGroup Group { get; }

        /// <summary>
        ///  Gets the rule's analyzer type.
        /// </summary>
        public Type AnalyzerType { get; }

        /// <summary>
        /// Gets or sets the rule's status from profile.
        /// </summary>
        [DefaultValue(ErrorCategory.Warning)]
        [PersistentAttribute]
        public ErrorCategory Status
        {
            get; set;
        }

        /// <summary>
        ///  Gets or sets a value indicating whether the rule is enabled.
        /// </summary>
        [PersistentAttribute]
        public bool Enabled
        {
            get; set;
        }

        public void Load(IObjectStorage storage)
        {
            // Status is saved as an int and parsed back by name or number through Enum.Parse; a
            // missing key or a bad value throws.
            Status = (ErrorCategory)Enum.Parse(typeof(ErrorCategory), storage["Status"].ToString());
            Enabled = bool.Parse(storage["Enabled"].ToString());
            // Hidden is not a selectable status, so a stored Hidden is turned into Error.
            if (Status == ErrorCategory.Hidden)
            {
                Status = ErrorCategory.Error;
            }
        }

        public void Save(IObjectStorage storage, bool forceSave)
        {
            // Saved as an int, which the Load parse accepts.
            storage["Status"] = (int)Status;
            storage["Enabled"] = Enabled;
        }

        /// <summary>
        /// Gets the name of the rule.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the link to the help document that describes the rule.
        /// </summary>
        public string HelpLink { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeAnalysisRule"/> class with the specified rule ID, description, error message, rule group, and analysis logic type.
        /// </summary>
        /// <param name="uid">Unique identifier of the rule. </param>
        /// <param name="description">Description of the rule.</param>
        /// <param name="message">Error message that the rule displays when it is triggered by the analyzed code.</param>
        /// <param name="group">Group to which the rule belongs. </param>
        /// <param name="analyzerType">Type that defines the analysis logic of the rule.</param>
        public CodeAnalysisRule(string uid, string description, string message, CodeAnalysisRuleGroup group, Type analyzerType)
        {
            // uid must not be null, because the help link is built from Id.ToLower().
            Id = uid;
            Description = description;
            Message = message;
            Group = group;
            AnalyzerType = analyzerType;
            Name = Id + ": " + Message;
            // The link is the product's rule link base followed by the lower-cased id, for example
            // "SA0001" gives the base plus "sa0001.html".
            HelpLink = ServiceManager.Shell.ProductInfo.GetString("CodeAnalysisRuleLink") + Id.ToLower() + ".html";
        }

        #region Overrides of Object
        ///<summary>Creates a new object that is a copy of the current instance.</summary>
        public object Clone()
        {
            // Only Status and Enabled are copied, because all other values come from the
            // constructor arguments.
            return new CodeAnalysisRule(Id, Description, Message, Group, AnalyzerType)
                { Status = Status, Enabled = Enabled };
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to the current  <see cref="CodeAnalysisRule"/>.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with the current <see cref="object"/>.</param>
        /// <returns><see langword="true"/> if the specified <see cref="object"/> is equal to the current <see cref="object"/> otherwise, <see langword="false"/>.</returns>
        public override bool Equals(object obj)
        {
            // Equality covers the id and the profile state (Enabled, Status) but not the message
            // or group, so two profile copies of a rule differ only when their settings differ.
            return obj is CodeAnalysisRule rule && rule.Id == Id && rule.Enabled == Enabled &&
                   rule.Status == Status;
        }

        /// <summary>
        /// Serves as the hash function.
        /// </summary>
        /// <returns>A hash code for the current <see cref="object"/>.</returns>
        public override int GetHashCode()
        {
            // The hash uses the same fields as Equals, so equal rules give equal hashes.
            return HashCodeBuilder.BuildHashCode(Id, Enabled, Status);
        }

        #endregion Overrides of Object
    }
}
