using System.Collections.Generic;

namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// Defines a contract that includes a list with flags indicating the Included property.
    /// </summary>
    public interface IIncludedSection:IEnumerable<KeyValuePair<string, bool>>
    {
        /// <summary>
        /// Records the include state for an object id.
        /// </summary>
        void Add(string uid, bool includedState);
        void Remove(string uid);
    }

    /// <summary>
    /// Tells the renderer how to present a property's value.
    /// </summary>
    public enum PresentationType
    {
        /// <summary>
        /// Text that is displayed as-is
        /// </summary>
        Text,

        /// <summary>
        /// Property of the format value, that should be displayed under Properties in vertical column
        /// </summary>
        Property,

        /// <summary>
        /// Property, that have dictionary-style value
        /// </summary>
        PropertyTable,

        /// <summary>
        /// Table, that have simple grid structure
        /// </summary>
        Table,

        /// <summary>
        /// Table, that have 2-column structure
        /// </summary>
        TableNameDescription,

        /// <summary>
        /// List of flags indicating the Included state
        /// </summary>
        SectionsToInclude,

        /// <summary>
        /// Included property from the root selected-to-document obj
        /// </summary>
        ListOfIncluded,

        /// <summary>
        /// List of values
        /// </summary>
        List,

        /// <summary>
        /// Script
        /// </summary>
        Script,

        /// <summary>
        /// Code
        /// </summary>
        Code,

        // The members below are the names the MySQL documenter gives the presentations above; each
        // is drawn as the one it stands for.
        Appendable = Property,

        Collection = List,

        CollectionTable = Table,

        Content = Text,

        CustomContent = Property,

        Dependencies = TableNameDescription,

        DependencyList = TableNameDescription,

        Description = Text,

        DocModelList = Table,

        DocModels = Table,

        Header = PropertyTable,

        InlineText = Property,

        MemberList = Table,

        Object = List,

        Permissions = Table,

        RefPropertyGrid = List,

        Reference = Property,

        References = TableNameDescription,

        Role = TableNameDescription,

        ShortHands = PropertyTable,

        SqlScript = Script
    }

    /// <summary>
    /// A named value of a model, together with the way it is presented.
    /// </summary>
    public interface IProperty
    {
        /// <summary>
        /// When false, the property is left out of the output.
        /// </summary>
        bool Visible { get; }

        /// <summary>
        /// Gets name of the property
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the value of the property
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets presentation type of the property. 
        /// </summary>
        PresentationType PresentationType { get; }

        /// <summary>
        /// Gets user-friendly name of the property
        /// </summary>
        string DisplayName { get; }
    }

    /// <summary>
    /// Defines a contract that represents a state of the object in the document model.
    /// </summary>
    public interface IDocModel
    {
        /// <summary>
        /// Gets name of the object to be displayed
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets object type of the object
        /// </summary>
        string ObjectType { get; }

        /// <summary>
        /// Gets the id of the object (the UID of the database object it documents)
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets owner of the object or <b>null</b> if the object has no owner
        /// </summary>
        IDocModel Owner { get; }

        /// <summary>
        /// User friendly name of the object
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Id of the image that represents the object class. This number should be used to get needed image from ImageLibrary
        /// </summary>
        int ImageId { get; }

        /// <summary>
        /// Gets a list of properites the object have
        /// </summary>
        IEnumerable<IProperty> Properties { get; }

        /// <summary>
        /// Gets a list of the members of the particular object. Members may have children and can be represented
        /// like a tree. For example, Table have Parent - Database and Children - Indexes, Triggers and Columns
        /// </summary>
        IEnumerable<IProperty> Members { get; }

        /// <summary>
        /// Adds a property to the current model
        /// </summary>
        /// <param name="property">Property that identifies state of the document and is attached to it</param>
        void AddProperty(IProperty property);

        /// <summary>
        /// Adds a member to the document model tree
        /// </summary>
        /// <param name="property">Member that represent the state of the child object</param>
        void AddMember(IProperty property);

        /// <summary>
        /// Gets property from the list of properties by name
        /// </summary>
        /// <param name="name">Name of the property to get</param>
        /// <returns>Returns property if it exists; returns null otherwise</returns>
        IProperty GetProperty(string name);

        /// <summary>
        /// Gets member by name from the list of properties/members
        /// </summary>
        /// <param name="name">Name of the members to get</param>
        /// <returns>Returns property of the member if it exists; returns null otherwise</returns>
        IProperty GetMember(string name);
    }
}
