#region Using directives

using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using System.Xml.Serialization;

#endregion

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Base class of the data types handled by scripting
    /// </summary>
    public abstract class ScriptDataType : MarshalByRefObject, IScriptDataType, ICloneable
    {
        #region Protected Constructor

        protected ScriptDataType()
        {
        }

        #endregion

        #region Public Property

        /// <summary>
        /// gets and sets the wrapped object
        /// </summary>
        [XmlIgnore]
        public abstract object Obj
        {
            // Excluded from XML; subclasses that need the payload serialized override it with
            // their own XmlElement attribute.
            get;
            set;
        }

        #endregion

        #region Public Function(s)

        /// <summary>
        /// done a deep copy
        /// </summary>
        /// <returns></returns>
        public abstract object Clone();

        #endregion
    }
}
