/*
 * Wraps a DescriptorSet as a script value that can be cloned, exposed through Obj for XML
 * serialization, and checked for equality. CompareTo reports only same or different. It returns 0
 * when both sets have the same count and each pair of elements at the same index compares as 0,
 * and returns 1 otherwise, never a negative number.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using System.Xml.Serialization;

namespace Agilent.BELDEREX.Scripting
{
    public class DescriptorSetType : ScriptDataType, IAlternativeComparable
    {
        private DescriptorSet descriptorSetData;

        public DescriptorSetType()
        {
            this.descriptorSetData = new DescriptorSet();
        }

        /// <summary>
        /// Stores the given set itself rather than a copy, so later changes to that set are seen
        /// through this value.
        /// </summary>
        public DescriptorSetType(DescriptorSet initDescriptorSet)
        {
            this.descriptorSetData = initDescriptorSet;
        }

        public DescriptorSetType(DescriptorSetType source)
        {
            // Copies through DescriptorSet.Clone so the new value does not share the set object
            // with source; Clone relies on this constructor.
            this.descriptorSetData = (DescriptorSet)source.descriptorSetData.Clone();
        }

        [XmlElement("Obj.DescriptorSet", typeof(DescriptorSet))]
        public override object Obj
        {
            get
            {
                return descriptorSetData;
            }
            set
            {
                descriptorSetData = (DescriptorSet)value;
            }
        }

        #region ICloneable members

        public override object Clone()
        {
            return new DescriptorSetType(this);
        }

        #endregion

        #region IAlternativeComparable

        public int CompareTo(object obj)
        {
            int i;
            bool isSame = true;
            if (!(obj is DescriptorSetType))
            {
                throw new System.ArgumentException("not same object.");
            }
            DescriptorSet thisObj = this.descriptorSetData;
            DescriptorSet cmpObj = ((DescriptorSetType)obj).descriptorSetData;
            if (thisObj.Count != cmpObj.Count)
            {
                isSame = false;
            }
            else
            {
                for (i = 0; i < descriptorSetData.Count; i++)
                {
                    // Each element must implement IComparable or the cast throws; comparison is by
                    // position, so the same descriptors in a different order count as different.
                    if (((IComparable)thisObj[i]).CompareTo(cmpObj[i]) != 0)
                    {
                        isSame = false;
                        break;
                    }
                }
            }
            if (!isSame)
            {
                return 1;
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// Debug String
        /// </summary>
        public override string ToString()
        {
            return "...";
        }
    }
}
