/*
 * Represents a two-operand equality node that yields 1 for equal and 0 for unequal operands, or a
 * vector result when a VectorDataType is involved. DoTypedEvaluation evaluates both children and
 * then tries three comparisons in order: IComparable for equal runtime types,
 * IAlternativeComparable for equal non-vector types, and element-by-element comparison for a
 * vector paired with a vector or a number. CheckEvaluationValidity and GetTypedEvaluationType
 * apply matching type rules before evaluation. The constructor and Children setter keep exactly
 * two operands.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Scripting
{
    internal class EqualExpression : OperatorExpression
    {
        public EqualExpression()
        {
        }

        public EqualExpression(Expression[] initChildren)
            : base(initChildren)
        {
            // Any count other than two is rejected, so every other method can index children[0]
            // and children[1].
            if (children == null || children.Length != 2)
            {
                throw new ArgumentException("The number of operand is not matched for this operator");
            }
        }

        public override Expression[] Children
        {
            get
            {
                return children;
            }
            set
            {
                if (value == null || value.Length != 2)
                {
                    throw new ArgumentException("The number of operand is not matched for this operator");
                }
                children = value;
            }
        }

        /// <summary>
        /// do evaluation
        /// </summary>
        /// <returns>result of evaluation</returns>
        /// <exception cref="System.InvalidOperationException">thrown when the object state is wrong</exception>
        public override ScriptDataType DoTypedEvaluation()
        {
            ScriptDataType act0;
            ScriptDataType act1;
            if (children != null && children.Length == 2)
            {
                act0 = children[0].DoTypedEvaluation();
                act1 = children[1].DoTypedEvaluation();
            }
            else
            {
                throw new InvalidOperationException("unable to use under current object condition");
            }
            // need cast IComparable interface
            if (act0.GetType() == act1.GetType() && act0 is System.IComparable)
            {
                // Invalid numeric operands are not compared: if either fails
                // IsValidImplementation.IsValid, the result is NaN with an
                // InvalidValidityQualifier rather than 0 or 1.
                if (act0 is NumericType)
                {
                    if (!IsValidImplementation.IsValid(act0 as NumericType) || !IsValidImplementation.IsValid(act1 as NumericType))
                    {
                        NumericType ret = new NumericType(new FullScaleQualifiedDouble(Double.NaN, new InvalidValidityQualifier()));
                        return ret;
                    }
                }
                System.IComparable c0 = (System.IComparable)act0;
                System.IComparable c1 = (System.IComparable)act1;
                int r;
                // The flag inverts CompareTo: a result of 0 means equal and gives 1, while any
                // nonzero value, for example -1 or 1, gives 0.
                if (c0.CompareTo(c1) != 0)
                {
                    r = 0;
                }
                else
                {
                    r = 1;
                }
                return new NumericType(r);
            }
            // other cases implemented IAlternativeComparable interface
            if (act0.GetType() == act1.GetType() && act0 is IAlternativeComparable && act0 is VectorDataType == false)
            {
                // DescriptorType and DescriptorSetType implement IAlternativeComparable, whose
                // CompareTo returns only 0 or 1, so the same inversion to a 1-for-equal flag
                // applies; VectorDataType is excluded from this branch.
                IAlternativeComparable c0 = (IAlternativeComparable)act0;
                IAlternativeComparable c1 = (IAlternativeComparable)act1;
                int r;
                if (c0.CompareTo(c1) != 0)
                {
                    r = 0;
                }
                else
                {
                    r = 1;
                }
                return new NumericType(r);
            }
            // A vector operand paired with a vector or a number is compared element by element
            // after the numeric side becomes a vector; for example, Vector == Numeric becomes
            // Vector against Vector.
            if (((act0 is VectorDataType && (act1 is VectorDataType || act1 is NumericType))) || ((act1 is VectorDataType && (act0 is VectorDataType || act0 is NumericType))))
            {
                VectorDataType v0 = (act0 is VectorDataType ? (VectorDataType)act0 : ((NumericType)act0).ToVectorData());
                VectorDataType v1 = (act1 is VectorDataType ? (VectorDataType)act1 : ((NumericType)act1).ToVectorData());
                VectorDataType ret = v0.CompareByElement(v1);
                // CompareByElement's per-element result is returned only after Not is applied to
                // it.
                return (ScriptDataType)ret.Not();
            }
            // Other combinations, such as two different non-vector types, end here with
            // InvalidOperationException rather than OperandTypeMismatchException.
            throw new InvalidOperationException("unable to use under current object condition");
        }

        /// <summary>
        /// get generated type of evaluation
        /// </summary>
        /// <returns>evaluated type</returns>
        public override Type GetTypedEvaluationType()
        {
            if (children != null && children.Length == 2)
            {
               Type type0 = children[0].GetTypedEvaluationType();
                Type type1 = children[1].GetTypedEvaluationType();
                // Equal non-vector types give a NumericType 0/1 flag, for example DescriptorType
                // == DescriptorType gives NumericType; two vectors, or a vector with a number,
                // give VectorDataType.
                if (type0 == type1)
                {
                    if (type0 != typeof(VectorDataType))
                    {
                        return typeof(NumericType);
                    }
                    return typeof(VectorDataType);
                }
                if ((type0 == typeof(NumericType) && type1 == typeof(VectorDataType))
                    || (type0 == typeof(VectorDataType) && type1 == typeof(NumericType)))
                {
                    return typeof(VectorDataType);
                }
                throw new OperandTypeMismatchException(ParserSemantics.EqualOperator);
            }
            throw new InvalidOperationException("unable to use under current object condition");
        }

        /// <summary>
        /// get deep copied value
        /// </summary>
        /// <returns>deep copied value</returns>
        public override object DoEvaluation()
        {
            // Returns the Obj of the typed result, that is, the underlying data of the NumericType
            // flag or vector.
            ScriptDataType ret = DoTypedEvaluation();
            return ret.Obj;
        }

        /// <summary>
        /// check evaluation validity
        /// </summary>
        public override void CheckEvaluationValidity()
        {
            if (children != null && children.Length == 2)
            {
                // Operands are validated first, so a problem inside a child is raised before this
                // node's type check.
                children[0].CheckEvaluationValidity();
                children[1].CheckEvaluationValidity();
                Type type0 = children[0].GetTypedEvaluationType();
                Type type1 = children[1].GetTypedEvaluationType();

                // Equal types pass only if they implement an interface named IComparable or
                // IAlternativeComparable, the two that DoTypedEvaluation compares with; mixed
                // Numeric and Vector pass without that check.
                if (type0 == type1)
                {
                    // cast IComparable interface
                    if (type0.GetInterface("IComparable") != null || type0.GetInterface("IAlternativeComparable") != null)
                    {
                        return;
                    }
                }
                else if ((type0 == typeof(VectorDataType) && type1 == typeof(NumericType))
                    || (type0 == typeof(NumericType) && type1 == typeof(VectorDataType)))
                {
                    return;
                }
                throw new OperandTypeMismatchException(ParserSemantics.EqualOperator);
            }
            else
            {
                throw new InvalidOperationException("unable to use under current object condition");
            }
        }

        /// <summary>
        /// string expression
        /// </summary>
        /// <returns>
        /// string of this form as default.
        /// operand[0] + operator + operand[1]
        /// </returns>
        public override string ToString()
        {
            if (children == null)
            {
                throw new InvalidOperationException("unable to access under current object condition");
            }
            if (children.Length == 2)
            {
                // The operands are joined with the operator text, with no parentheses or spaces
                // added.
                return children[0].ToString() + ParserSemantics.EqualOperator + children[1].ToString();
            }
            throw new InvalidOperationException("unable to access under current object condition");
        }
    }
}
