/*
 * Wraps an IDescriptor as a script value for cloning, XML serialization through Obj, and equality
 * checks. Clone goes through the copy constructor, which clones the wrapped descriptor. CompareTo
 * delegates to the descriptor's own IComparable implementation but collapses the answer to 0 for
 * equal and 1 for anything else. ToString shows the descriptor's Name.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using System.Xml.Serialization;

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// descriptor type
    /// </summary>
    public class DescriptorType : ScriptDataType, IDescriptorType, IAlternativeComparable
    {
        private IDescriptor descriptorData;

        /// <summary>
        /// default constractor
        /// </summary>
        public DescriptorType()
        {
            // A new default value holds a Descriptor built with that class's own default
            // constructor.
            this.descriptorData = new Descriptor();
        }

        /// <summary>
        /// constructor (with initial parameter)
        /// </summary>
        /// <param name="name">name of the descriptor</param>
        /// <param name="description">description of it</param>
        /// <param name="tag">tag of it</param>
        public DescriptorType(string name, string description, string tag)
        {
            this.descriptorData = new Descriptor( name, description, tag );
        }

        /// <summary>
        /// constructor (initializer)
        /// </summary>
        /// <param name="initDescriptor">descriptor object</param>
        public DescriptorType(IDescriptor initDescriptor)
        {
            this.descriptorData = initDescriptor;
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="source">source of copying</param>
        public DescriptorType(DescriptorType source)
        {
            // The source descriptor must implement ICloneable; if it does not, the as-cast yields
            // null and the Clone call throws NullReferenceException.
            descriptorData = (IDescriptor)(source.descriptorData as ICloneable).Clone();
        }

        [XmlElement("Obj.Descriptor" , typeof(Descriptor))]
        public override object Obj
        {
            get
            {
                return descriptorData;
            }
            set
            {
                // Assigning a value that does not implement IDescriptor throws
                // InvalidCastException.
                descriptorData = (IDescriptor)value;
            }
        }

        #region ICloneable members

        public override object Clone()
        {
            return new DescriptorType(this);
        }

        #endregion

        #region IAlternativeComparable members

        public int CompareTo(object obj)
        {
            if (!(obj is DescriptorType))
            {
                throw new System.ArgumentException("not same object.");
            }
            IDescriptor thisObj = this.descriptorData;
            IDescriptor cmpObj = ((DescriptorType)obj).descriptorData;
            // The descriptor must implement IComparable. A negative result such as -1 still maps
            // to 1, so callers can only test for equality.
            if (((IComparable)thisObj).CompareTo(cmpObj) != 0)
            {
                return 1;
            }
            return 0;
        }

        #endregion

        public override string ToString()
        {
            return descriptorData.Name;
        }
    }
}
