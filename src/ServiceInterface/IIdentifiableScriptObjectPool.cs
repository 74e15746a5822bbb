namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    using System;

    /// <summary>
    /// Interface of a pool of named script objects, searched before its parent.
    /// </summary>
    public interface IIdentifiableScriptObjectPool
    {
        /// <summary>
        /// Pool searched when a label is not found in this one.
        /// </summary>
        IIdentifiableScriptObjectPool Parent { get; }

        /// <summary>
        /// Find an object by its label.
        /// </summary>
        /// <param name="label">label of the object</param>
        /// <returns>the object, or null when no pool holds it</returns>
        IIdentifiableScriptObject QueryObject(string label);

        /// <summary>
        /// Get the objects of the given kind.
        /// </summary>
        /// <param name="idType">kind of object</param>
        /// <returns>pool of the matching objects</returns>
        IIdentifiableScriptObjectPool QueryObjectsByIDType(Type idType);

        /// <summary>
        /// Get the objects that evaluate to the given type.
        /// </summary>
        /// <param name="evalType">evaluation type</param>
        /// <returns>pool of the matching objects</returns>
        IIdentifiableScriptObjectPool QueryObjectsByTypedEvaluationType(Type evalType);

        /// <summary>
        /// Get the objects of the given kind that evaluate to the given type.
        /// </summary>
        /// <param name="idType">kind of object</param>
        /// <param name="evalType">evaluation type</param>
        /// <returns>pool of the matching objects</returns>
        IIdentifiableScriptObjectPool QueryObjectsByIDAndTypedEvaluationType(Type idType, Type evalType);
    }
}
