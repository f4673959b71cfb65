using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Devart.SytaTor.Documenter;
using Devart.Shell;

namespace IncludedSections
{
    /// <summary>
    /// The collection of included sections, ensures thread-safety.
    /// </summary>
    internal class IncludedSectionMap : IIncludedSection, IEnumerable<KeyValuePair<string, bool>>
    {
        /// <summary>
        /// Combined handler list; it changes only by compare-and-swap in AddChangedHandler and
        /// RemoveChangedHandler.
        /// </summary>
        private EventHandler changed;

        /// <summary>
        /// Determines whether item with specified key is included.
        /// </summary>
        /// <param name="key">The key of item.</param>
        public bool? GetFlag(string key)
        {
            lock (sections)
            {
                bool included;

                if (sections.TryGetValue(key, out included))
                {
                    return included;
                }

                return null;
            }
        }

        /// <summary>
        /// Determines whether item with specified key exists.
        /// </summary>
        /// <param name="key">The identifier key.</param>
        public bool ContainsSection(string key)
        {
            lock (sections)
            {
                return sections.ContainsKey(key);
            }
        }

        /// <summary>
        /// Adds a sectionToExclude.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="included">true for include sectionToExclude.</param>
        public void Add(string key, bool included)
        {
            lock (sections)
            {
                sections[key] = included;
            }

            // Raised outside the lock so handlers that read this map do not run while it is held.
            OnChanged();
        }

        /// <summary>
        /// Removes a sectionToExclude by key.
        /// </summary>
        /// <param name="key">The key.</param>
        public void Remove(string key)
        {
            lock (sections)
            {
                sections.Remove(key);
            }

            // Raised even when the key was not present.
            OnChanged();
        }

        /// <summary>
        /// Clears this instance collection.
        /// </summary>
        public void Clear()
        {
            lock (sections)
            {
                sections.Clear();
            }

            OnChanged();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<KeyValuePair<string, bool>> GetEnumerator()
        {
            return new ThreadSafeEnumerator<KeyValuePair<string, bool>>(sections.GetEnumerator(), sections);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new ThreadSafeEnumerator<KeyValuePair<string, bool>>(sections.GetEnumerator(), sections);
        }

        /// <summary>
        /// Adds a handler that is called when included sections have been changed.
        /// </summary>
        public void AddChangedHandler(EventHandler handler)
        {
            EventHandler current = this.changed;
            EventHandler previous;
            do
            {
                previous = current;
                EventHandler combined = (EventHandler) Delegate.Combine(previous, handler);
                current = Interlocked.CompareExchange(ref this.changed, combined, previous);
            }
            while ((object)current != (object)previous);
        }

        /// <summary>
        /// Removes a handler that is called when included sections have been changed.
        /// </summary>
        public void RemoveChangedHandler(EventHandler handler)
        {
            EventHandler current = this.changed;
            EventHandler previous;
            do
            {
                previous = current;
                EventHandler reduced = (EventHandler) Delegate.Remove(previous, handler);
                current = Interlocked.CompareExchange(ref this.changed, reduced, previous);
            }
            while ((object)current != (object)previous);
        }

        /// <summary>
        /// When the caller is on a thread that needs marshalling, the handlers are called through
        /// SyncInvoke; otherwise they run right away on the current thread.
        /// </summary>
        private void OnChanged()
        {
            if (this.changed != null)
            {
                if (ServiceManager.SyncInvoke.InvokeRequired)
                {
                    ServiceManager.SyncInvoke.Invoke(this.changed, new object[] { this, EventArgs.Empty });
                }
                else
                {
                    this.changed(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Sorted by key, so enumeration and prefix filtering follow key order; it also serves as
        /// the lock object.
        /// </summary>
        private SortedList<string, bool> sections = new SortedList<string, bool>(10);

        public IncludedSectionMap()
        {
        }
    }
}
