/*
 * Defines the expression tree that the scripting engine evaluates. Expression is the abstract
 * node, with a parent link and a Rank computed by GetRank. OperatorExpression adds an array of
 * child expressions, answers Contains by asking each child, and takes its rank as the largest
 * child rank. AndExpression is a two-child operator: it evaluates both children, widens a numeric
 * operand to a vector when the other operand is a vector, and calls And on the first result.
 * CheckEvaluationValidity and GetTypedEvaluationType let a caller verify operand types before
 * DoTypedEvaluation runs.
 */
#region Using directives

using System;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using System.Xml.Serialization;

#endregion

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Expresssion class
    /// </summary>
    public abstract class Expression : MarshalByRefObject, IExpression
    {
        #region Private attribute(s)

        /// <summary>
        /// Link to the enclosing expression; the constructor leaves it null, and it is set through
        /// Parent.
        /// </summary>
        private Expression parent;

        #endregion

        #region Public Constructor

        /// <summary>
        /// default constructor
        /// </summary>
        public Expression()
        {
            parent = null;
        }

        #endregion

        #region Public Property

        /// <summary>
        /// The XML element name depends on the parent's runtime type, which is one of the three
        /// listed expression classes.
        /// </summary>
        [XmlElement("Parent.VariableExpression", typeof(VariableExpression))]
        [XmlElement("Parent.ConstantExpression", typeof(ConstantExpression))]
        [XmlElement("Parent.LiteralExpression", typeof(LiteralExpression))]
        public Expression Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        /// <summary>
        /// Computed on each read by the subclass's GetRank rather than stored.
        /// </summary>
        public int Rank
        {
            get
            {
                return this.GetRank();
            }
        }

        #endregion

        #region Public Function(s)
        /// <summary>
        /// Get whether this expression includes a definition of the given 
        /// identifiable object.
        /// </summary>
        /// <param name="obj"></param>
        public abstract bool Contains(IdentifiableScriptObject obj);

        /// <summary>
        /// Evaluate this expression and return the result.
        /// </summary>
        /// <returns>the evaluation result</returns>
        public abstract ScriptDataType DoTypedEvaluation();

        /// <summary>
        /// Get the type of the return of the Evaluate function.
        /// </summary>
        /// <returns></returns>
        public abstract Type GetTypedEvaluationType();

        /// <summary>
        /// Untyped counterpart of DoTypedEvaluation; AndExpression returns the Obj of its typed
        /// result.
        /// </summary>
        public abstract object DoEvaluation();

        /// <summary>
        /// Check whether this expression can be evaluated.
        /// </summary>
        /// <returns></returns>
        public abstract void CheckEvaluationValidity();

        /// <summary>
        /// Get the string expression.
        /// </summary>
        /// <returns></returns>
        public abstract override string ToString();

        #endregion

        #region Protected function(s)

        /// <summary>
        /// Subclasses supply the rank that the Rank property returns.
        /// </summary>
        protected abstract int GetRank();

        #endregion
    }

    /// <summary>
    /// Expression for binary operators.
    /// </summary>
    abstract class OperatorExpression : Expression
    {
        #region Protected attribute(s)

        /// <summary>
        /// preserve the operand(s) considering the number of operands.
        /// </summary>
        protected Expression[] children;

        #endregion

        #region Public Constructors

        public OperatorExpression()
        {
            // Left null here; subclasses such as AndExpression check for null before use.
            children = null;
        }

        /// <summary>
        /// Generate an object with the given expressions.
        /// </summary>
        /// <param name="initChildren">operands of this operator</param>
        public OperatorExpression(Expression[] initChildren) :
            this()
        {
            // Stores the caller's array itself; subclass constructors validate its length
            // afterwards.
            this.children = initChildren;
        }

        #endregion

        #region Public Property(s)

        /// <summary>
        /// Serialized as one element per child, named by that child's runtime type.
        /// </summary>
        [XmlElement("Children.LiteralExpression", typeof(LiteralExpression))]
        [XmlElement("Children.ConstantExpression", typeof(ConstantExpression))]
        [XmlElement("Children.VariableExpression", typeof(VariableExpression))]
        public abstract Expression[] Children
        {
            get;
            set;
        }

        #endregion

        #region Public function(s)
        /// <summary>
        /// Get whether this expression includes a definition of the given 
        /// identifiable object.
        /// </summary>
        /// <param name="obj"></param>
        public override bool Contains(IdentifiableScriptObject obj)
        {
            // Returns true as soon as one child contains the object; an empty array gives false,
            // while a null array throws NullReferenceException.
            for (int i = 0; i < this.children.Length; i++)
            {
                if (this.children[i].Contains(obj))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Protected Function(s)
        /// <summary>
        /// Example: children with ranks 0, 2 and 1 give 2; with no children the result stays 0.
        /// </summary>
        protected override int GetRank()
        {
            int rank = 0;
            for (int i = 0; i < this.children.Length; i++)
                rank = Math.Max(rank, this.children[i].Rank);
            return rank;
        }
        #endregion
    }

    /// <summary>
    /// Expression class to manage logical AND.
    /// </summary>
    class AndExpression : OperatorExpression
    {
        #region Public Constructors

        /// <summary>
        /// First implementation
        /// </summary>
        public AndExpression()
            : base()
        {
        }

        /// <summary>
        /// Generate an object with the given two expressions.
        /// </summary>
        /// <param name="initChildren">left and right operands</param>
        public AndExpression(Expression[] initChildren) :
            base(initChildren)
        {
            // Runs after the base constructor has stored the array, so a null array, or one
            // without exactly two operands, is rejected here.
            if (children == null || children.Length != 2)
                throw new ArgumentException("The number of operand is not matched for this operator");
        }

        #endregion

        #region Public Property(s)

        public override Expression[] Children
        {
            get
            {
                return this.children;
            }
            set
            {
                // Applies the same two-operand rule as the constructor, so an instance built with
                // the parameterless constructor becomes usable once Children is set.
                if (value == null || value.Length != 2)
                    throw new ArgumentException("The number of operand is not matched for this operator");
                this.children = value;
            }
        }

        #endregion

        #region Public Function(s)

        /// <summary>
        /// Implement logical AND operation.
        /// </summary>
        /// <returns>true if the result is true, false otherwise</returns>
        public override ScriptDataType DoTypedEvaluation()
        {
            if (children != null && children.Length == 2)
            {
                // Each child's result must implement ILogicalAnd; otherwise the cast throws
                // InvalidCastException.
                ILogicalAnd first = (ILogicalAnd)children[0].DoTypedEvaluation();
                ILogicalAnd second = (ILogicalAnd)children[1].DoTypedEvaluation();

                // Mixed numeric and vector operands are widened so And sees two vectors; other
                // pairs reach And unchanged.
                if (first is NumericType && second is VectorDataType)
                {
                    first = ((NumericType)first).ToVectorData();
                }
                else if (first is VectorDataType && second is NumericType)
                {
                    second = ((NumericType)second).ToVectorData();
                }

                // Dispatch follows the first operand, whose And implementation decides what it
                // accepts as the second operand.
                return (ScriptDataType)first.And(second);
            }
            else
                throw new InvalidOperationException("unable to use under current object condition");
        }

        public override Type GetTypedEvaluationType()
        {
            if (children != null && children.Length == 2)
            {
                Type fst = this.children[0].GetTypedEvaluationType();
                Type scd = this.children[1].GetTypedEvaluationType();
                // Example: NumericType with VectorDataType gives VectorDataType, and two equal
                // types give that type; any other pair throws OperandTypeMismatchException naming
                // the AND operator.
                if (fst == scd)
                    return fst;
                else if (fst == typeof(NumericType) && scd == typeof(VectorDataType)
                    || fst == typeof(VectorDataType) && scd == typeof(NumericType))
                    return typeof(VectorDataType);
                else
                    throw new OperandTypeMismatchException(ParserSemantics.AndOperator);
            }
            else
                throw new InvalidOperationException("unable to use under current object condition");
        }

        public override object DoEvaluation()
        {
            ScriptDataType tmp = this.DoTypedEvaluation();
            return tmp.Obj;
        }

        public override void CheckEvaluationValidity()
        {
            if (children != null && children.Length == 2)
            {
                // Children are validated first, so an error inside an operand surfaces before this
                // node's own type check.
                children[0].CheckEvaluationValidity();
                children[1].CheckEvaluationValidity();
                Type fst = this.children[0].GetTypedEvaluationType();
                Type scd = this.children[1].GetTypedEvaluationType();
                // The interface is found by its simple name on each child's result type, and both
                // types must implement it before the pair is considered.
                if ((fst.GetInterface("ILogicalAnd") != null && scd.GetInterface("ILogicalAnd") != null))
                {
                    if (fst == scd)
                        return;
                    else if (fst == typeof(VectorDataType) && scd == typeof(NumericType)
                        || fst == typeof(NumericType) && scd == typeof(VectorDataType))
                    {
                        return;
                    }
                }
                // Reached for types without ILogicalAnd and for unequal pairs other than numeric
                // with vector.
                throw new OperandTypeMismatchException(ParserSemantics.AndOperator);
            }
            else
                throw new InvalidOperationException("unable to use under current object condition");
        }

        public override string ToString()
        {
            if (children == null)
                throw new InvalidOperationException("unable to access under current object condition");
            // Example: children that print as x and y give x, then the AndOperator text, then y,
            // separated by single spaces.
            if (children.Length == 2)
                return (children[0].ToString() + " " + ParserSemantics.AndOperator + " " + children[1].ToString());
            else
                throw new InvalidOperationException("unable to access under current object condition");
        }

        #endregion
    }
}
