/*
 * Keeps a lock-guarded list of items and raises change events for the views that show it. Each
 * item that implements INotifyPropertyChanged is watched while it is in the list. Events are
 * raised outside the lock. Between the outermost BeginUpdate and the matching EndUpdate, changes
 * only set flags, and EndUpdate then raises StructureChanged and StateChanged at most once each.
 * BeginLoad and EndLoad keep a separate counter behind IsLoading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// A list of model objects for views to show. StructureChanged follows each change of the list, StateChanged each change of an
    /// item's property (OnPropertyChanged), BeginLoad and EndLoad; a batch between BeginUpdate and EndUpdate raises each once.
    /// </summary>
    public class DataModel<T> : IDataSource, IEnumerable<T>, INotifyPropertyChanged, IDisposable where T : class
    {
        private readonly List<T> items = new List<T>();
        /// <summary>
        /// The lock guards only the list itself, and enumerations work on copies taken under it.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// The depth of nested BeginUpdate calls; zero means events are raised at once.
        /// </summary>
        private int updateCount;
        /// <summary>
        /// These flags record which events are waiting for the outermost EndUpdate.
        /// </summary>
        private bool changedInUpdate;
        private bool stateChangedInUpdate;
        /// <summary>
        /// The depth of nested BeginLoad calls; IsLoading is true while it is above zero.
        /// </summary>
        private int loadCount;

        public event EventHandler StateChanged;

        public event EventHandler StructureChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count
        {
            get { lock (sync) return items.Count; }
        }

        public T this[int index]
        {
            get { lock (sync) return items[index]; }
        }

        /// <summary>
        /// The items, as a collection of T.
        /// </summary>
        public object DataSource
        {
            // Each read returns a new view that reads and writes this model directly, not a copy.
            get { return new ItemsView(this); }
        }

        public bool IsLoading
        {
            get { return loadCount > 0; }
        }

        public virtual void Add(T toAdd)
        {
            lock (sync)
                items.Add(toAdd);
            // A null item is added without a subscription, because the type test fails for null.
            if (toAdd is INotifyPropertyChanged notifying)
                notifying.PropertyChanged += OnPropertyChanged;
            OnStructureChanged();
        }

        public virtual void Remove(T toRemove)
        {
            bool removed;
            lock (sync)
                removed = items.Remove(toRemove);
            // An item that is not in the list raises no event and keeps any subscription it has.
            if (!removed)
                return;
            if (toRemove is INotifyPropertyChanged notifying)
                notifying.PropertyChanged -= OnPropertyChanged;
            OnStructureChanged();
        }

        public virtual void Clear()
        {
            T[] removed;
            lock (sync)
            {
                // Copied under the lock so the handlers can be unsubscribed outside it.
                removed = items.ToArray();
                items.Clear();
            }
            foreach (INotifyPropertyChanged notifying in removed.OfType<INotifyPropertyChanged>())
                notifying.PropertyChanged -= OnPropertyChanged;
            OnStructureChanged();
        }

        public bool Contains(T item)
        {
            lock (sync)
                return items.Contains(item);
        }

        public void BeginUpdate()
        {
            // Only the outermost call runs OnBeginUpdate: after Begin, Begin the depth is 2 and
            // the hook has run once.
            if (updateCount++ == 0)
                OnBeginUpdate();
        }

        public void EndUpdate()
        {
            // An EndUpdate with no open batch is ignored, and inner calls only count down; the
            // outermost call runs OnEndUpdate and then the pending events, StructureChanged before
            // StateChanged.
            if (updateCount == 0 || --updateCount > 0)
                return;
            OnEndUpdate();
            if (changedInUpdate)
            {
                // The flag is cleared before the event is raised, so a change made by a handler
                // raises its own event at once.
                changedInUpdate = false;
                StructureChanged?.Invoke(this, EventArgs.Empty);
            }
            if (stateChangedInUpdate)
            {
                stateChangedInUpdate = false;
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginLoad()
        {
            // Every nested call raises both events, but IsLoading stays true until the count is
            // back at zero: after Begin, Begin, End the count is 1.
            loadCount++;
            StateChanged?.Invoke(this, EventArgs.Empty);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLoading)));
        }

        public void EndLoad()
        {
            // The count never goes below zero, but the events are raised even when it was already
            // zero.
            if (loadCount > 0)
                loadCount--;
            StateChanged?.Invoke(this, EventArgs.Empty);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLoading)));
        }

        public void ForEach(Action<T> action)
        {
            // The loop runs over a copy, so the action may add or remove items.
            foreach (T item in this)
                action(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // A copy of the list is taken under the lock, and the enumerator does not hold the
            // lock while it runs.
            lock (sync)
                return items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected virtual void OnBeginUpdate()
        {
        }

        protected virtual void OnEndUpdate()
        {
        }

        /// <summary>
        /// An item's property changed: StateChanged follows (at EndUpdate inside a batch).
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Inside a batch, the change is only noted for EndUpdate to raise.
            if (updateCount > 0)
                stateChangedInUpdate = true;
            else
                StateChanged?.Invoke(this, EventArgs.Empty);
        }

        private sealed class ItemsView : ICollection<T>
        {
            private readonly DataModel<T> model;

            public ItemsView(DataModel<T> model)
            {
                this.model = model;
            }

            public int Count => model.Count;

            public bool IsReadOnly => false;

            public void Add(T item) => model.Add(item);

            public bool Remove(T item)
            {
                // The result comes from a separate check made before removing, because the model's
                // Remove reports nothing.
                bool contained = model.Contains(item);
                model.Remove(item);
                return contained;
            }

            public void Clear() => model.Clear();

            public bool Contains(T item) => model.Contains(item);

            /// <summary>
            /// Copies from a snapshot taken through the model's enumerator.
            /// </summary>
            public void CopyTo(T[] array, int arrayIndex) => model.ToList().CopyTo(array, arrayIndex);

            public IEnumerator<T> GetEnumerator() => model.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => model.GetEnumerator();
        }

        private void OnStructureChanged()
        {
            // Outside a batch StructureChanged is raised at once; inside one it waits for the
            // outermost EndUpdate.
            if (updateCount > 0)
                changedInUpdate = true;
            else
                StructureChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the items as one change of the list.
        /// </summary>
        public virtual void Add(IEnumerable<T> toAdd)
        {
            // The batch makes three added items raise a single StructureChanged instead of three.
            BeginUpdate();
            try
            {
                // The input is copied first, so a sequence read from this model can be passed in.
                foreach (T item in toAdd.ToList())
                    Add(item);
            }
            finally
            {
                // The finally block closes the batch even when an Add throws, so the depth does
                // not stay raised and the waiting events are still raised.
                EndUpdate();
            }
        }

        /// <summary>
        /// Removes the items as one change of the list.
        /// </summary>
        public virtual void Remove(IEnumerable<T> toRemove)
        {
            // As with adding, the batch raises one StructureChanged however many items were
            // removed, and items not in the list are skipped without an event.
            BeginUpdate();
            try
            {
                foreach (T item in toRemove.ToList())
                    Remove(item);
            }
            finally
            {
                EndUpdate();
            }
        }
    }
}
