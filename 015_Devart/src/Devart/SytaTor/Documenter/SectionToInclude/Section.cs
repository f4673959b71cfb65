/*
 * Pairs one model collection, fixed at construction, with two property lists, Groups and
 * Properties. Callers fill both lists directly through the public fields.
 */
using System.Collections.Generic;
using Devart.SytaTor.Documenter.Interfaces;

namespace Devart.SytaTor.Documenter.SectionToInclude
{
    public class Section
    {
        #region Public constructors

        public Section(IDocModelCollection collection)
        {
            this.Collection = collection;
        }

        #endregion

        #region Public properties

        public IDocModelCollection Collection
        {
            get
            {
                return this.collection;
            }

            private set
            {
                this.collection = value;
            }
        }

        #endregion

        #region Private fields

        private IDocModelCollection collection;

        #endregion

        #region Public fields

        /// <summary>
        /// Both lists start empty with room for ten entries and grow as needed.
        /// </summary>
        public List<IProperty> Groups = new List<IProperty>(10);

        public List<IProperty> Properties = new List<IProperty>(10);

        #endregion
    }
}
