/*
 * Keeps a list of labeled script objects and links pools into a chain through Parent, where
 * lookups fall back from a pool to its parent. The type filters rebuild that chain: each returns a
 * new pool holding the matching objects of this level, whose parent is the filtered result of the
 * parent, so a label lookup on the result still walks every level. The Pool property exposes the
 * list for XML serialization, and its setter refills it through Add. CreateBuiltinScriptObjectPool
 * builds the root pool of built-in functions, constants and global variables.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels.AppServices;
using Agilent.BELDEREX.DataModels.Calc;

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
	/// Implements the IIdentifiableScriptObjectPool interface, which is a ServiceInterface defined in this library.
	/// </summary>
    public class IdentifiableScriptObjectPool : MarshalByRefObject, IIdentifiableScriptObjectPool
	{
		/// <summary>
		/// Objects of this level only; parent entries are never copied in.
		/// </summary>
		ArrayList pool;
		IdentifiableScriptObjectPool parent;

		public IdentifiableScriptObjectPool()
		{
			pool = new ArrayList();
			parent = null;
		}

		public IdentifiableScriptObjectPool(IdentifiableScriptObjectPool initParent) : this()
		{
			parent = initParent;
		}

		/// <summary>
		/// Count and the indexer cover this level only, not parent entries.
		/// </summary>
		public int Count {
			get { return pool.Count; }
		}

		[XmlIgnore]
		public IIdentifiableScriptObject this[int index] {
			get { return (IIdentifiableScriptObject) pool[index]; }
		}
		
		/// <summary>
		/// Parent is excluded from XML, so a serialized pool carries only its own entries.
		/// </summary>
		[XmlIgnore]
		public virtual IdentifiableScriptObjectPool Parent {
			get { return parent; }
			set { parent = value; }
		}

        #region IIdentifiableScriptObjectPool implementation
        /// <summary>
        /// The interface view of Parent is read-only; setting it needs the concrete type.
        /// </summary>
        IIdentifiableScriptObjectPool IIdentifiableScriptObjectPool.Parent
        {
            get { return Parent; }
        }
        #endregion IIdentifiableScriptObjectPool implementation

        /// <summary>
        /// Only constants, variables and function macros have XML element names here.
        /// </summary>
        [XmlElement("Pool.Constant", typeof(Constant))]
        [XmlElement("Pool.Variable", typeof(Variable))]
        [XmlElement("Pool.FunctionMacro", typeof(FunctionMacro))]
        public IdentifiableScriptObject[] Pool
        {
            get { return (IdentifiableScriptObject[]) pool.ToArray(typeof(IdentifiableScriptObject)); }
            // Replacing goes through Add, so a deserialized list is checked the same way as direct
            // additions.
            set {
                pool = new ArrayList();
                foreach (IdentifiableScriptObject idObj in value) {
                    Add(idObj);
                }
            }
        }

        public void Add(IdentifiableScriptObject obj)
		{
			// Only this level is checked; an object whose label is also used in a parent is
			// allowed and then shadows it in QueryObject.
			if (pool.Contains(obj)) {
				throw new ArgumentException("same label is already in use in this pool.");
			}
			if (obj.Label.Length == 0) {
				throw new ArgumentException("empty string label is not allowed to add into the pool");
			}
			pool.Add(obj);
		}

		public void Delete(IdentifiableScriptObject obj)
		{
			// Removal affects only this pool; an object held only by a parent is reported as
			// absent.
			if (pool.Contains(obj)) {
				pool.Remove(obj);
			} else {
				throw new ArgumentException("object is not present in this pool.");
			}
		}

		public IdentifiableScriptObject QueryObject(string label)
		{
			// Labels are compared exactly with ==, and the first match in this pool wins before
			// any parent is asked.
			foreach (IdentifiableScriptObject idObj in pool) {
				if (idObj.Label == label) {
					return idObj;
				}
			}
			
			if (parent != null) {
				// query to parent
				return parent.QueryObject(label);
			} else {
				// reached the root pool --> not found
				return null;
			}
		}

		public IdentifiableScriptObjectPool QueryObjectsByIDType(Type idType)
		{
			// Recursing first builds the filtered parent chain, so the returned pool has the same
			// depth as this chain, with empty levels kept.
			IdentifiableScriptObjectPool t = (parent == null) ? null : parent.QueryObjectsByIDType(idType);

			IdentifiableScriptObjectPool result = new IdentifiableScriptObjectPool(t);
			
			// Whether or not the result is empty, return it.
			foreach (IdentifiableScriptObject idObj in pool) {
				// IsInstanceOfType keeps objects of idType or of any type derived from it.
				if (idType.IsInstanceOfType(idObj)) {
					result.Add(idObj);
				}
			}
			return result;
		}
		
		public IdentifiableScriptObjectPool QueryObjectsByTypedEvaluationType(Type evalType)
		{
			IdentifiableScriptObjectPool t = (parent == null) ? null : parent.QueryObjectsByTypedEvaluationType(evalType);
			
			IdentifiableScriptObjectPool result = new IdentifiableScriptObjectPool(t);
			
			// Whether or not the result is empty, return it.
			foreach (IdentifiableScriptObject idObj in pool) {
				// Each object decides for itself; for example a FunctionMacro answers false for
				// any type, and a Function answers by its implementation's possible types.
				if (idObj.IsTypedEvaluationType(evalType)) {
					result.Add(idObj);
				}
			}
			return result;
		}
		
		public IdentifiableScriptObjectPool QueryObjectsByIDAndTypedEvaluationType(Type idType, Type evalType)
		{
			// Filtering by id type first means the evaluation-type filter runs over a chain
			// already reduced to that id type.
			return QueryObjectsByIDType(idType).QueryObjectsByTypedEvaluationType(evalType);
		}
		
		
        #region IIdentifiableScriptObjectPool implementation
        IIdentifiableScriptObject IIdentifiableScriptObjectPool.QueryObject(string label)
        {
            return QueryObject(label);
        }

        IIdentifiableScriptObjectPool IIdentifiableScriptObjectPool.QueryObjectsByIDType(Type idType)
        {
            return QueryObjectsByIDType(idType);
        }

        IIdentifiableScriptObjectPool IIdentifiableScriptObjectPool.QueryObjectsByTypedEvaluationType(Type evalType)
        {
            return QueryObjectsByTypedEvaluationType(evalType);
        }

        IIdentifiableScriptObjectPool IIdentifiableScriptObjectPool.QueryObjectsByIDAndTypedEvaluationType(Type idType, Type evalType)
        {
            return QueryObjectsByIDAndTypedEvaluationType(idType, evalType);
        }
        #endregion IIdentifiableScriptObjectPool implementation

        /// <summary>
        /// The returned pool is a BuiltinScriptObjectPool, which refuses any non-null parent, so it
        /// can only be the root of a chain.
        /// </summary>
        public static BuiltinScriptObjectPool CreateBuiltinScriptObjectPool()
        {
            // "Constants" factory method.
            BuiltinScriptObjectPool pool = new BuiltinScriptObjectPool();
			
            // Functions
            pool.Add(new Function("abs", new AbsImplementation()));
            pool.Add(new Function("acos", new AcosImplementation()));
            pool.Add(new Function("asin", new AsinImplementation()));
            pool.Add(new Function("at", new AtImplementation()));
            pool.Add(new Function("atan", new AtanImplementation()));
            pool.Add(new Function("atan2", new Atan2Implementation()));
            pool.Add(new Function("avg", new AvgImplementation()));
            pool.Add(new Function("ceil", new CeilImplementation()));
            pool.Add(new Function("cond", new CondImplementation()));
            pool.Add(new Function("cos", new CosImplementation()));
            pool.Add(new Function("delta", new DeltaImplementation()));
            pool.Add(new Function("diff", new DiffImplementation()));
            pool.Add(new Function("exp", new ExpImplementation()));
            pool.Add(new Function("extract", new ExtractImplementation()));
            pool.Add(new Function("floor", new FloorImplementation()));
            pool.Add(new Function("index", new IndexImplementation()));
            pool.Add(new Function("integ", new IntegImplementation()));
            pool.Add(new Function("isValid", new IsValidImplementation()));
            pool.Add(new Function("lastValid", new LastValidImplementation()));
            pool.Add(new Function("lastValid2", new LastValid2Implementation()));
            pool.Add(new Function("lgt", new LgtImplementation()));
            pool.Add(new Function("log", new LogImplementation()));
            pool.Add(new Function("mavg", new MavgImplementation()));
            pool.Add(new Function("max", new MaxImplementation()));
            pool.Add(new Function("max2", new Max2Implementation()));
            pool.Add(new Function("min", new MinImplementation()));
            pool.Add(new Function("min2", new Min2Implementation()));
            pool.Add(new Function("ratio", new RatioImplementation()));
            pool.Add(new Function("sin", new SinImplementation()));
            pool.Add(new Function("sqrt", new SqrtImplementation()));
            pool.Add(new Function("storeAt", new StoreAtImplementation()));
            pool.Add(new Function("string", new StringImplementation()));
            pool.Add(new Function("substring", new SubstringImplementation()));
            pool.Add(new Function("tan", new TanImplementation()));
            pool.Add(new Function("value", new ValueImplementation()));
            pool.Add(new Function("dim1Size", new Dim1SizeImplementation()));
            pool.Add(new Function("dim2Size", new Dim2SizeImplementation()));
            pool.Add(new Function("vectorAt", new VectorAtImplementation()));
            pool.Add(new Function("trimEndVector", new TrimEndVectorImplementation()));
            
            // System Functions
            pool.Add(new Function("@TIMEDATE", new TimeDateFunctionImplementation()));
            
            // Derives from BELDEREX, constants 
            pool.Add(new Constant("q", new NumericType(1.602177e-19)));
            pool.Add(new Constant("k", new NumericType(1.380658e-23)));
            pool.Add(new Constant("e", new NumericType(8.854188e-12)));
            
            // Global Variable
            AddGlobalVariables(pool);
            
            return pool;
        }

        private static void AddGlobalVariables(BuiltinScriptObjectPool pool)
        {
            // Global variables go through the same Add as the functions and constants, so one
            // already present or with an empty label throws ArgumentException and no pool is
            // returned.
            var variables = GlobalVariableProvider.Instance.Variables;
            
            foreach (var variable in variables)
            {
                pool.Add(variable);
            }
        }

	}

}
