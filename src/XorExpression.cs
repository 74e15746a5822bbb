/*
 * Evaluates a binary XOR node in an expression tree. It holds two child expressions, evaluates
 * both and passes them to the left operand's ILogicalXor.Xor. When one side is a NumericType and
 * the other a VectorDataType, the numeric side is first converted to vector data, so a mixed pair
 * yields a VectorDataType. CheckEvaluationValidity and GetTypedEvaluationType apply the same type
 * rules without evaluating, and throw OperandTypeMismatchException for any other pairing. Every
 * method needs exactly two children, given through the constructor or the Children setter, and
 * otherwise throws.
 */
namespace Agilent.BELDEREX.Scripting
{
    using System;
    using Agilent.BELDEREX.Scripting.ServiceInterface;

    /// <summary>
    /// XOR operator node 
    /// </summary>
    internal class XorExpression : OperatorExpression
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public XorExpression()
            : base()
        {
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="initChildren">children of this node</param>
        public XorExpression(Expression[] initChildren)
            : base(initChildren)
        {
            // The check runs after the base constructor, against the stored children field, so a
            // null array or one without exactly two entries is rejected before the node can be
            // used.
            if (this.children == null || this.children.Length != 2)
            {
                throw new System.ArgumentException("The number of operand is not matched for this operator");
            }
        }

        /// <summary>
        /// Gets or sets the children of the node
        /// </summary>
        public override Expression[] Children
        {
            get
            {
                return this.children;
            }

            set
            {
                // Null or any count other than two is refused here too, so this setter can never
                // give the node the wrong number of operands.
                if (value == null || value.Length != 2)
                {
                    throw new System.ArgumentException("The number of operand is not matched for this operator");
                }
                this.children = value;
            }
        }

        /// <summary>
        /// Do the evaluation of this operation
        /// </summary>
        /// <returns>the collection of results of children</returns>
        public override ScriptDataType DoTypedEvaluation()
        {
            ILogicalXor op1;
            ILogicalXor op2;
            // Both children are evaluated, left first, before any conversion. A child result that
            // does not implement ILogicalXor makes the cast throw.
            if (this.children != null && this.children.Length == 2)
            {
                op1 = (ILogicalXor)this.children[0].DoTypedEvaluation();
                op2 = (ILogicalXor)this.children[1].DoTypedEvaluation();
            }
            else
            {
                throw new InvalidOperationException("unable to use under current object condition");
            }

            // Promotes a scalar that meets a vector: a numeric operand paired with a vector
            // becomes vector data from that numeric, XORed with the vector. Two numerics or two
            // vectors pass through unchanged.
            if (op1 is NumericType && op2 is VectorDataType)
            {
                NumericType n1 = (NumericType)op1;

                op1 = n1.ToVectorData();
            }
            else if (op1 is VectorDataType && op2 is NumericType)
            {
                NumericType n2 = (NumericType)op2;

                op2 = n2.ToVectorData();
            }

            // The left operand's Xor implementation performs the operation, and its result is cast
            // back to ScriptDataType.
            ScriptDataType ret = (ScriptDataType)op1.Xor(op2);

            return ret;
        }

        /// <summary>
        /// get the type of result
        /// </summary>
        /// <returns>typed output</returns>
        public override Type GetTypedEvaluationType()
        {
            if (this.children != null && this.children.Length == 2)
            {
                Type type1 = this.children[0].GetTypedEvaluationType();
                Type type2 = this.children[1].GetTypedEvaluationType();

                // Equal types return that type without checking for ILogicalXor support;
                // CheckEvaluationValidity enforces that rule.
                if (type1 == type2)
                {
                    return type1;
                }
                else if ((type1 == typeof(NumericType) && type2 == typeof(VectorDataType)) ||
                         (type1 == typeof(VectorDataType) && type2 == typeof(NumericType)))
                {
                    return typeof(VectorDataType);
                }

                throw new OperandTypeMismatchException(ParserSemantics.XorOperator);
            }
            else
            {
                throw new InvalidOperationException("unable to use under current object condition");
            }
        }

        /// <summary>
        /// Do the evaluation of this operation
        /// </summary>
        /// <returns>the collection of results of children</returns>
        public override object DoEvaluation()
        {
            ScriptDataType ret = this.DoTypedEvaluation();
            // Unwraps the typed result to its underlying value through Obj.
            return ret.Obj;
        }

        /// <summary>
        /// Check if current comparable type(s) is legal for this operation node
        /// </summary>
        public override void CheckEvaluationValidity()
        {
            if (this.children != null && this.children.Length == 2)
            {
                // The children are validated first, so a mismatch deeper in the tree is reported
                // before this node compares its own operand types.
                this.children[0].CheckEvaluationValidity();
                this.children[1].CheckEvaluationValidity();

                Type type1 = this.children[0].GetTypedEvaluationType();
                Type type2 = this.children[1].GetTypedEvaluationType();

                // Both types must implement ILogicalXor, found by its simple name. Then they must
                // either be equal or be the numeric/vector pair in either order.
                if (type1.GetInterface("ILogicalXor") != null &&
                    type2.GetInterface("ILogicalXor") != null)
                {
                    if (type1 == type2)
                    {
                        return;
                    }
                    else if ((type1 == typeof(VectorDataType) && type2 == typeof(NumericType)) ||
                             (type1 == typeof(NumericType) && type2 == typeof(VectorDataType)))
                    {
                        return;
                    }
                }

                throw new OperandTypeMismatchException(ParserSemantics.XorOperator);
            }
            else
            {
                throw new InvalidOperationException("unable to use under current object condition");
            }
        }

        /// <summary>
        /// Overrides Object.ToString method
        /// </summary>
        /// <returns>String representation of this object</returns>
        public override string ToString()
        {
            if (this.children == null)
            {
                throw new System.InvalidOperationException("unable to access under current object condition");
            }

            // Builds the infix text "left op right" with single spaces, calling each child's
            // ToString recursively.
            if (this.children.Length == 2)
            {
                return children[0].ToString() + " " + ParserSemantics.XorOperator + " " + children[1].ToString();
            }
            else
            {
                throw new System.InvalidOperationException("unable to access under current object condition");
            }
        }
    }
}
