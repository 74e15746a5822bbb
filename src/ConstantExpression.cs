using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// expression for constant
    /// </summary>
    internal class ConstantExpression : Expression
    {
        private Constant constant;

        /// <summary>
        /// default constructor
        /// </summary>
        public ConstantExpression()
        {
            this.constant = null;
        }

        /// <summary>
        /// constructor - initialize by constant value
        /// </summary>
        /// <param name="initConstant">constant value</param>
        public ConstantExpression(Constant initConstant)
            : this()
        {
            this.constant = initConstant;
        }

        /// <summary>
        /// got / set constant value
        /// </summary>
        public Constant ConstantObject
        {
            get
            {
                return this.constant;
            }
            set
            {
                this.constant = value;
            }
        }

        /// <summary>
        /// check reference of the parameter object
        /// </summary>
        /// <param name="obj">object to test whether it is referenced or not</param>
        /// <returns>true when constant is referenced</returns>
        public override bool Contains(IdentifiableScriptObject obj)
        {
            // Matches by identity, not by label. A different Constant that has the same label is
            // not counted as referenced.
            return object.ReferenceEquals(this.constant, obj);
        }

        /// <summary>
        /// get copied value
        /// </summary>
        /// <returns>copied value</returns>
        public override ScriptDataType DoTypedEvaluation()
        {
            if (this.constant == null)
            {
                throw new InvalidOperationException("This method is unable to access under current object condition");
            }
            // The evaluation hands back a clone, so callers may change the result without altering
            // the constant.
            return this.constant.DoTypedEvaluation();
        }

        /// <summary>
        /// DoTypedEvaluationType method
        /// </summary>
        /// <returns>type of the evaluated value</returns>
        public override Type GetTypedEvaluationType()
        {
            if (this.constant == null || this.constant.TypedValue == null)
            {
                throw new InvalidOperationException("This method is unable to access under current object condition");
            }
            return this.constant.TypedValue.GetType();
        }

        /// <summary>
        /// get deep copied value
        /// </summary>
        /// <returns>deep copied value</returns>
        public override object DoEvaluation()
        {
            if (this.constant == null)
            {
                throw new InvalidOperationException("This method is unable to access under current object condition");
            }
            return this.constant.DoEvaluation();
        }

        /// <summary>
        /// check evaluation validity
        /// </summary>
        public override void CheckEvaluationValidity()
        {
        }

        /// <summary>
        /// string expression
        /// </summary>
        /// <returns>
        /// label of constant
        /// </returns>
        public override string ToString()
        {
            // Throws NullReferenceException when no constant is set.
            return constant.Label;
        }

        /// <summary>
        /// get rank
        /// </summary>
        /// <returns>rank</returns>
        protected override int GetRank()
        {
            // A vector constant with more than one dimension has no known rank. Scalars and
            // one-dimensional vectors report rank 0.
            if (constant.TypedValue is VectorDataType && ((VectorDataType)constant.TypedValue).Dimension > 1)
            {
                throw new UnknownRankException();
            }
            return 0;
        }
    }
}
