namespace Agilent.BELDEREX.DataModels
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// An ordered list of descriptors.
    /// </summary>
    public class DescriptorSet : Collection<Descriptor>, ICloneable
    {
        /// <summary>
        /// Deep copy: every descriptor is cloned.
        /// </summary>
        public object Clone()
        {
            DescriptorSet copy = new DescriptorSet();
            foreach (Descriptor descriptor in this)
            {
                copy.Add((Descriptor)descriptor.Clone());
            }
            return copy;
        }
    }
}
