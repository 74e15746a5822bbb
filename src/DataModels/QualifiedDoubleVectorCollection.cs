namespace Agilent.BELDEREX.DataModels
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Table of vectors: this[x] is vector x, Dimension the number of elements of each vector and
    /// Count the number of vectors.
    /// </summary>
    public class QualifiedDoubleVectorCollection : ICloneable
    {
        private int dimension;
        private List<QualifiedDoubleCollection> vectors;

        /// <summary>
        /// An empty table whose vectors will hold dimension elements.
        /// </summary>
        public QualifiedDoubleVectorCollection(int dimension)
        {
            this.dimension = dimension;
            vectors = new List<QualifiedDoubleCollection>();
        }

        /// <summary>
        /// A table holding the elements of table, where table[x] is vector x.
        /// </summary>
        public QualifiedDoubleVectorCollection(IQualifiedDouble[][] table)
            : this(table.Length == 0 ? 0 : table[0].Length)
        {
            foreach (IQualifiedDouble[] vector in table)
            {
                QualifiedDoubleCollection row = new QualifiedDoubleCollection();
                foreach (IQualifiedDouble element in vector)
                {
                    row.Add(element);
                }
                vectors.Add(row);
            }
        }

        public int Dimension
        {
            get { return dimension; }
        }

        public int Count
        {
            get { return vectors.Count; }
        }

        /// <summary>
        /// The stored vector itself, so writes through it change the table.
        /// </summary>
        public QualifiedDoubleCollection this[int index]
        {
            get { return vectors[index]; }
        }

        /// <summary>
        /// Adds a copy of vector, so the caller may clear and reuse it.
        /// </summary>
        public void Add(QualifiedDoubleCollection vector)
        {
            vectors.Add(new QualifiedDoubleCollection(vector));
        }

        /// <summary>
        /// Deep copy: every element is cloned.
        /// </summary>
        public object Clone()
        {
            QualifiedDoubleVectorCollection copy = new QualifiedDoubleVectorCollection(dimension);
            foreach (QualifiedDoubleCollection vector in vectors)
            {
                QualifiedDoubleCollection row = new QualifiedDoubleCollection();
                for (int i = 0; i < vector.Count; i++)
                {
                    row.Add((IQualifiedDouble)vector[i].Clone());
                }
                copy.vectors.Add(row);
            }
            return copy;
        }
    }
}
