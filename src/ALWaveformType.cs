#region Using directives

using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using System.Xml.Serialization;

#endregion

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Describes ALWaveformType data
    /// </summary>
    public class ALWaveformType : ScriptDataType
        , IALWaveformType
        , IScriptDataType
    {
        /// <summary>
        /// Payload must be ICloneable so the copy constructor can duplicate it.
        /// </summary>
        private ICloneable obj;
        public ALWaveformType()
        { }

        public ALWaveformType(ICloneable source)
        {
            this.obj = source;
        }
        public ALWaveformType(ALWaveformType source)
        {
            // A null payload is copied as null.
            this.obj = (source.obj == null) ? null : (ICloneable)source.obj.Clone();
        }

        /// <summary>
        /// done a deep copy
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new ALWaveformType(this);
        }

        /// <summary>
        /// gets and sets the source or object of the vector
        /// </summary>
        [XmlIgnore]
        public override object Obj
        {
            get { return obj; }
            // Throws InvalidCastException if the value does not implement ICloneable.
            set { obj = (ICloneable)value; }
        }
    }
}
