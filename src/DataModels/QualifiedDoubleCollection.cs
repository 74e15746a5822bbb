/*
 * Keeps measured values in a list of the base class, with indexed access, adding and clearing.
 */
namespace Agilent.BELDEREX.DataModels
{
    using System.Collections.Generic;

    /// <summary>
    /// One vector of measured values.
    /// </summary>
    public class QualifiedDoubleCollection
    {
        private List<QualifiedDoubleBase> items;

        public QualifiedDoubleCollection()
        {
            items = new List<QualifiedDoubleBase>();
        }

        /// <summary>
        /// A new vector holding the elements of source.
        /// </summary>
        public QualifiedDoubleCollection(QualifiedDoubleCollection source)
        {
            // Copies the list of references, not the values: the two collections share elements,
            // but adding to or clearing one leaves the other as it was.
            items = new List<QualifiedDoubleBase>(source.items);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public QualifiedDoubleBase this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public void Add(IQualifiedDouble item)
        {
            // An IQualifiedDouble that is not a QualifiedDoubleBase fails this cast with
            // InvalidCastException.
            items.Add((QualifiedDoubleBase)item);
        }

        public void Clear()
        {
            items.Clear();
        }
    }
}
