using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using System.Xml.Serialization;

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Constant object to be used in evaluated
    /// </summary>
    public class Constant : IdentifiableScriptObject, IConstant
    {
        private ScriptDataType val;

        /// <summary>
        /// default constructor
        /// </summary>
        public Constant()
        {
        }

        /// <summary>
        /// constructor.  initialize label and value of the data.
        /// </summary>
        /// <param name="initLabel">label</param>
        /// <param name="initData">data value</param>
        public Constant(string initLabel, ScriptDataType initData)
            : base( initLabel )
        {
            this.val = initData;
        }

        /// <summary>
        /// got / set default typed value
        /// </summary>
        [XmlElement("Value.StringType", typeof(StringType))]
        [XmlElement("Value.DescriptorSetType", typeof(DescriptorSetType))]
        [XmlElement("Value.ALWaveformType", typeof(ALWaveformType))]
        [XmlElement("Value.NumericType", typeof(NumericType))]
        [XmlElement("Value.DescriptorType", typeof(DescriptorType))]
        public ScriptDataType TypedValue
        {
            get
            {
                return this.val;
            }
            set
            {
                this.val = value;
            }
        }

        #region IConstant メンバ

        /// <summary>
        /// got Obj value
        /// </summary>
        public object Obj
        {
            get
            {
                // A constant built with the default constructor has no value until TypedValue is
                // set, so every accessor that needs the value throws until then.
                if (val == null)
                {
                    throw new InvalidOperationException("property is unable to access under current object condition");
                }
                return val.Obj;
            }
        }

        /// <summary>
        /// get copied value
        /// </summary>
        /// <returns>copied value</returns>
        public ScriptDataType DoTypedEvaluation()
        {
            // Unlike the other accessors, this one does not check for null. An unset value raises
            // NullReferenceException here.
            return (ScriptDataType)this.val.Clone();
        }

        /// <summary>
        /// got Typed evaluation type
        /// </summary>
        /// <returns>value type</returns>
        public Type GetTypedEvaluationType()
        {
            if (val == null)
            {
                throw new InvalidOperationException("This method is unable to use under current object condition");
            }
            return val.GetType();
        }

        /// <summary>
        /// get deep copied value
        /// </summary>
        /// <returns>deep copied value</returns>
        public object DoEvaluation()
        {
            if (this.val == null)
            {
                throw new InvalidOperationException("This method is unable to use under current object condition");
            }
            // The wrapped object must implement ICloneable, or the cast throws
            // InvalidCastException.
            ICloneable cloneable = (ICloneable)this.val.Obj;
            return cloneable.Clone();
        }

        /// <summary>
        /// IsTypedEvaluationType method
        /// </summary>
        /// <param name="evalType">evaluation method type</param>
        /// <returns>true when evalType is type or base type of variable or constant</returns>
        public override bool IsTypedEvaluationType(Type evalType)
        {
            // Throws when the value is unset, because GetTypedEvaluationType does.
            Type myType = GetTypedEvaluationType();
            return IsInheritedFrom(myType, evalType);
        }

        #endregion
    }
}
