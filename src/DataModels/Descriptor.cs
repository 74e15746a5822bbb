/*
 * Holds a name, a description and a tag as settable strings, with a copy and an ordering over all
 * three. Clone copies the three references into a new descriptor. CompareTo checks the fields in
 * turn, so two descriptors compare as 0 only when all three strings match ordinally.
 */
namespace Agilent.BELDEREX.DataModels
{
    using System;

    /// <summary>
    /// A named item with a description and a tag; descriptors are equal when all three are.
    /// </summary>
    public class Descriptor : IDescriptor, ICloneable, IComparable
    {
        private string name;
        private string description;
        private string tag;

        public Descriptor()
            : this(string.Empty, string.Empty, string.Empty)
        {
        }

        public Descriptor(string name, string description, string tag)
        {
            this.name = name;
            this.description = description;
            this.tag = tag;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public object Clone()
        {
            return new Descriptor(name, description, tag);
        }

        /// <summary>
        /// Ordinal order by name, then description, then tag.
        /// </summary>
        public int CompareTo(object obj)
        {
            // Any object that is not a Descriptor, null included, fails the as cast and throws.
            Descriptor other = obj as Descriptor;
            if (other == null)
            {
                throw new ArgumentException("not same object.");
            }
            // CompareOrdinal accepts null and puts it before any string, so null fields still
            // compare; each later field only breaks a tie.
            int result = string.CompareOrdinal(name, other.name);
            if (result == 0)
            {
                result = string.CompareOrdinal(description, other.description);
            }
            if (result == 0)
            {
                result = string.CompareOrdinal(tag, other.tag);
            }
            return result;
        }
    }
}
