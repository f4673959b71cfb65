/*
 * Represents one documented object as a node in a tree. Its Id, Name, Owner and ObjectType live as
 * named entries in the property list, and the typed accessors look them up by name on every call.
 * A member whose value is a DocModelCollection is given this model as its owner when added. CopyTo
 * moves all entries into another model, so both models then share the same entry objects.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Devart.SytaTor.Documenter
{
    [DebuggerDisplay("{ObjectType}: {Name}")]
    public class DocModel : IDocModel, IIncludable
    {
        private bool _Included;
        private int _ImageId;
        private string _DisplayName;

        /// <summary>
        /// Child entries are kept in insertion order. Lookups return the first entry with a
        /// matching name, so a later entry with the same name is never found.
        /// </summary>
        private List<IProperty> _Members = new List<IProperty>(10);
        /// <summary>
        /// The constructor adds the four identity entries first, and the typed accessors depend on
        /// those entries being present.
        /// </summary>
        private IncludableList<IProperty> _Properties = new IncludableList<IProperty>(5);

        public DocModel(string objectType)
        {
            // All four entries are created not visible. Only Name gets a display name.
            AddProperty(new Property("Id", null, PresentationType.Property, false, null));
            AddProperty(new Property("Name", string.Empty, PresentationType.Property, false, DocumenterSR.NameProperty));
            AddProperty(new Property("Owner", null, PresentationType.Property, false, null));
            AddProperty(new Property("ObjectType", objectType, PresentationType.Property, false, null));
            ImageId = 1000;
        }

        public bool Included
        {
            get { return _Included; }
            set { _Included = value; }
        }

        public string Id
        {
            // A null value reads back as null. A value that is not a string makes this cast throw.
            get { return (string)GetProperty("Id").Value; }
            set { GetProperty("Id").Value = value; }
        }

        public string Name
        {
            get { var val = GetProperty("Name").Value; return val != null ? val.ToString(): null; }
            set
            {
                GetProperty("Name").Value = value;
                // Setting Name also overwrites DisplayName, so set DisplayName after Name to keep
                // a custom one.
                DisplayName = value;
            }
        }

        public IDocModel Owner
        {
            // The stored value is read as DocModel, so an owner of any other IDocModel type reads
            // back as null.
            get { return GetProperty("Owner").Value as DocModel; }
            set { GetProperty("Owner").Value = value; }
        }

        public string ObjectType
        {
            // This calls ToString on the stored value, so it throws if the constructor was given a
            // null objectType.
            get { return GetProperty("ObjectType").Value.ToString(); }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        public int ImageId
        {
            get { return _ImageId; }
            set { _ImageId = value; }
        }

        public IEnumerable<IProperty> Properties
        {
            get { return _Properties; }
        }

        public IEnumerable<IProperty> Members
        {
            get { return _Members; }
        }
        public void AddProperty(IProperty property)
        {
            _Properties.Add(property);
        }

        public void InsertProperty(int index, IProperty property)
        {
            _Properties.Insert(index, property);
        }

        public void AddMember(IProperty property)
        {
            // Only a concrete DocModelCollection is reparented. Any other value is stored as
            // given.
            var collection = property.Value as DocModelCollection;
            if (collection != null)
            {
                collection.Owner = this;
            }
            _Members.Add(property);
        }

        public void InsertMember(int index, IProperty property)
        {
            var collection = property.Value as DocModelCollection;
            if (collection != null)
            {
                collection.Owner = this;
            }
            _Members.Insert(index, property);
        }

        public IProperty GetProperty(string name)
        {
            return _Properties.FirstOrDefault(p => p.Name == name);
        }

        public IProperty GetMember(string name)
        {
            return _Members.FirstOrDefault(p => p.Name == name);
        }

        public override int GetHashCode()
        {
            // Models with a non-empty Id hash by it, so two instances with the same Id share a
            // hash code. Without an Id the hash is reference based.
            if (string.IsNullOrEmpty(Id))
                return base.GetHashCode();

            return Id.GetHashCode();
        }
        internal void CopyTo(DocModel other)
        {
            // Both lists on the target are emptied first, so its old entries are dropped rather
            // than merged.
            other._Properties.Clear();
            other._Members.Clear();
            foreach (var prop in _Properties)
            {
                other._Properties.Add(prop);
            }
            foreach (var member in _Members)
            {
                var collection = member.Value as IDocModelCollection;
                if (collection != null)
                {
                    // Collections are reparented through their "Owner" entry, so afterwards they
                    // report the target as their owner.
                    collection.GetProperty("Owner").Value = other;
                }
                other._Members.Add(member);
            }
            other.DisplayName = DisplayName;
            other.Included = Included;
            other.ImageId = ImageId;
        }
    }
}
