#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

#endregion

namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// Represents a strongly typed collections of objects that can be accessed by index
    /// </summary>
    public class DocModelCollection : DocModel, IDocModelCollection, IEnumerable<IDocModel>
    {
        #region Ctor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DocModelCollection()
            : base("List")
        {
        }

        #endregion Ctor

        #region IEnumerable<IDocModel> Members

        /// <summary>
        /// Gets a number of objects in the collection
        /// </summary>
        public int ObjectsCount
        {
            // Count() enumerates Objects on every call, so a repeatedly read count costs a full
            // pass each time.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Objects.Count(); }
        }

        /// <summary>
        /// Gets a objects as <see cref="IEnumerable{T}"/>
        /// </summary>
        public IEnumerable<IDocModel> Objects
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The collection is stored as a single member keyed by the collection's own Name,
                // so renaming the collection detaches it from its objects.
                var property = GetMember(Name);
                if (property == null)
                {
                    // With no member added yet, an empty sequence is returned instead of null, so
                    // enumeration, counting and lookup work on a fresh collection.
                    return Enumerable.Empty<IDocModel>();
                }
                return (IEnumerable<IDocModel>)property.Value;
            }
        }

        /// <summary>
        /// Tryes to get object by name
        /// </summary>
        /// <param name="name">Object name</param>
        /// <param name="model">Associated <c>IDocModel</c></param>
        /// <returns><c>true</c> if exists; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetObjects(string name, out DocModel model)
        {
            // Names are compared ordinally and case-sensitively, and the first match wins, so
            // duplicate names hide later objects.
            foreach (IDocModel docModel in Objects)
            {
                if (string.Equals(docModel.Name, name, StringComparison.Ordinal))
                {
                    // The cast assumes every stored object derives from DocModel; any other
                    // IDocModel implementation throws here.
                    model = (DocModel)docModel;
                    return true;
                }
            }

            model = null;
            return false;
        }

        /// <summary>
        /// Adds the objects.
        /// </summary>
        /// <param name="models">The models.</param>
        /// <param name="displayName">The display's name.</param>
        /// <param name="presentationType">Type of the presentation.</param>
        /// <param name="isIncludableObjects">if set to <c>true</c> [is includable objects].</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddObjects(IEnumerable<IDocModel> models, string displayName, PresentationType presentationType = PresentationType.ListOfIncluded, bool isIncludableObjects = false)
        {
            // Owner is set before the property is created, so each model points back to this
            // collection even if a later step fails.
            foreach (IDocModel docModel in models)
            {
                docModel.GetProperty("Owner").Value = this;
            }

            var property = (Property)null;

            if (isIncludableObjects)
            {
                property = new IncludableProperty(Name, models, presentationType, displayName);
            }
            else
            {
                property = new Property(Name, models, presentationType, displayName);
            }

            // Every call adds another member under the same Name; GetMember then decides which one
            // Objects and ReplaceObject see.
            AddMember(property);
        }

        /// <summary>
        /// Replaces the object.
        /// </summary>
        /// <param name="model">The old model.</param>
        /// <param name="newmodel">The new model.</param>
        /// <exception cref="InvalidOperationException">
        /// </exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReplaceObject(IDocModel model, IDocModel newmodel)
        {
            IProperty prop = GetMember(Name);
            if (prop == null)
            {
                throw new InvalidOperationException();
            }

            // A stored list is edited in place; any other sequence is copied into a new List,
            // edited, and written back to the property.
            IList<IDocModel> list = prop.Value as IList<IDocModel>;
            if (list == null)
            {
                IEnumerable<IDocModel> val = prop.Value as IEnumerable<IDocModel>;
                if (val == null)
                {
                    throw new InvalidOperationException();
                }
                list = new List<IDocModel>(val);
                // If the old model is absent, nothing changes and the new model's Owner is left
                // untouched.
                int index = list.IndexOf(model);
                if (index != -1)
                {
                    // The old model is detached before the new one takes its slot, so each model's
                    // Owner matches the collection actually holding it.
                    model.GetProperty("Owner").Value = null;
                    list.RemoveAt(index);
                    newmodel.GetProperty("Owner").Value = this;
                    list.Insert(index, newmodel);
                    prop.Value = list;
                }
            }
            else
            {
                int idx = list.IndexOf(model);
                if (idx != -1)
                {
                    model.GetProperty("Owner").Value = null;
                    list.RemoveAt(idx);
                    newmodel.GetProperty("Owner").Value = this;
                    list.Insert(idx, newmodel);
                }
            }
        }

        #endregion IEnumerable<IDocModel> Members

        #region IEnumerable Members

        /// <summary>
        /// Возвращает перечислитель, выполняющий проход по коллекции.
        /// </summary>
        /// <returns>
        /// Объект <see cref="T:System.Collections.IEnumerator"/>, который можно использовать для прохода по коллекции.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator<IDocModel> GetEnumerator()
        {
            return Objects.GetEnumerator();
        }

        /// <summary>
        /// Возвращает перечислитель, выполняющий проход по коллекции.
        /// </summary>
        /// <returns>
        /// Объект <see cref="T:System.Collections.IEnumerator"/>, который можно использовать для прохода по коллекции.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Objects.GetEnumerator();
        }

        #endregion IEnumerable Members

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // An unnamed collection falls back to reference-based hashing; a named one hashes like
            // any collection with the same Name.
            if (string.IsNullOrEmpty(Name))
            {
                return base.GetHashCode();
            }
            return Name.GetHashCode();
        }
    }
}
