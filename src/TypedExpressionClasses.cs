/*
 * Holds three pieces of the script engine. The first is expression-tree nodes for the not-equal,
 * logical-not and logical-or operators. The second is NumericType, the scalar value those nodes
 * compute with. The third is the token classes a parser turns into expression nodes. Each operator
 * node validates its operand count and checks operand types through GetTypedEvaluationType and
 * CheckEvaluationValidity. It then computes by evaluating its children to ScriptDataType values
 * and calling the matching interface method (Not, Or) on them. NumericType wraps a
 * QualifiedDoubleBase, pairing a double with a validity flag, and most of its operations carry
 * that flag forward as the AND of the inputs' flags. OperandToken resolves a token string to a
 * literal constant or to an object looked up in a symbol pool, and OperatorToken forwards all
 * operator questions to ParserSemantics.
 */
using System;

using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Binary "not equal" node that does no comparison of its own: every operation builds an
    /// EqualExpression over the same two children and negates or forwards its answer.
    /// </summary>
    internal class NotEqualExpression : OperatorExpression
    {
        public NotEqualExpression()
            :base()
        {
            return;
        }

        /// <summary>
        /// Exactly two children are required; null or any other count throws ArgumentException
        /// before the node can be used.
        /// </summary>
        public NotEqualExpression(Expression[] initChildren)
            : base(initChildren)
        {
            if ((children == null)||
                (children.Length != 2))
            {
                throw new System.ArgumentException("The number of operand is not matched for this operator");
            }
        }

        /// <summary>
        /// The setter enforces the same two-operand rule as the constructor, so a node built with
        /// the parameterless constructor only becomes usable once two children are assigned here.
        /// </summary>
        public override Expression[] Children
        {
            get
            {
                return children;
            }
            set
            {
                if ((value == null)||
                    (value.Length != 2))
                {
                    throw new System.ArgumentException("The number of operand is not matched for this operator");
                }
                children = value;
            }
        }

        /// <summary>
        /// Evaluates the children as an equality, then inverts that result through ILogicalNot.Not;
        /// a NumericType equality result of 1 becomes 0 and 0 becomes 1.
        /// </summary>
        public override ScriptDataType DoTypedEvaluation()
        {
            try
            {
                // A new EqualExpression is built per call and is given the same Children array
                // reference, not a copy.
                EqualExpression expr = new EqualExpression(Children);
                ILogicalNot operand;

                // The cast assumes the equality result implements ILogicalNot; a result type that
                // does not will throw InvalidCastException, which the catch below does not handle.
                operand = (ILogicalNot)(expr.DoTypedEvaluation());
                return (ScriptDataType)(operand.Not());
            }

            catch (Agilent.BELDEREX.Scripting.ServiceInterface.OperandTypeMismatchException)
            {
                // Rethrown with the not-equal operator symbol so the reported mismatch names the
                // operator the script actually used rather than the equality operator used
                // internally.
                throw new Agilent.BELDEREX.Scripting.ServiceInterface.OperandTypeMismatchException(ParserSemantics.NotEqualOperator);
            }
        }

        /// <summary>
        /// The result type is whatever the equivalent equality expression reports, since Not on the
        /// result is expected to return the same kind of value.
        /// </summary>
        public override System.Type GetTypedEvaluationType()
        {
            try
            {
                EqualExpression expr = new EqualExpression(Children);

                return expr.GetTypedEvaluationType();
            }

            catch (Agilent.BELDEREX.Scripting.ServiceInterface.OperandTypeMismatchException)
            {
                throw new Agilent.BELDEREX.Scripting.ServiceInterface.OperandTypeMismatchException(ParserSemantics.NotEqualOperator);
            }
        }

        /// <summary>
        /// Returns the raw payload (ScriptDataType.Obj) of the typed result, e.g. the wrapped
        /// QualifiedDoubleBase when the result is a NumericType.
        /// </summary>
        public override object  DoEvaluation()
        {
            ScriptDataType obj = DoTypedEvaluation();

            return obj.Obj;
        }

        /// <summary>
        /// Type checking is delegated entirely to the equality check; only the exception's operator
        /// symbol is changed.
        /// </summary>
        public override void  CheckEvaluationValidity()
        {
            try
            {
                EqualExpression expr = new EqualExpression(Children);

                expr.CheckEvaluationValidity();
            }

            catch (Agilent.BELDEREX.Scripting.ServiceInterface.OperandTypeMismatchException)
            {
                throw new Agilent.BELDEREX.Scripting.ServiceInterface.OperandTypeMismatchException(ParserSemantics.NotEqualOperator);
            }
        }

        /// <summary>
        /// Renders "left" + operator + "right" with no spaces around the symbol, unlike the or and
        /// not nodes below.
        /// </summary>
        public override string ToString()
        {
            if (children == null)
            {
                throw new System.InvalidOperationException("unable to access under current object condition");
            }
            else if (children.Length == 2)
            {
                // Each child renders itself recursively, so nested expressions produce their full
                // text here.
                return children[0].ToString() + ParserSemantics.NotEqualOperator + children[1].ToString();
            }

            throw new System.InvalidOperationException("unable to access under current object condition");
        }
    }

    /// <summary>
    /// Unary logical-not node: the single child's value must implement ILogicalNot, and the result
    /// has the same type as the child.
    /// </summary>
    internal class NotExpression : OperatorExpression
    {
        public NotExpression()
            :base()
        {
            return;
        }

        /// <summary>
        /// Exactly one child is required; null or any other count throws ArgumentException.
        /// </summary>
        public NotExpression(Expression[] initChildren)
            : base(initChildren)
        {
            if ((children == null)||
                (children.Length != 1))
            {
                throw new System.ArgumentException("The number of operand is not matched for this operator");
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
                if ((value == null)||
                    (value.Length != 1))
                {
                    throw new System.ArgumentException("The number of operand is not matched for this operator");
                }
                children = value;
            }
        }

        /// <summary>
        /// Evaluates the one child and calls Not on it; for a NumericType 0 becomes 1, any other
        /// non-NaN number becomes 0, and NaN stays NaN and becomes invalid.
        /// </summary>
        public override ScriptDataType DoTypedEvaluation()
        {
            ILogicalNot operand;

            if ((children != null)&&
                (children.Length == 1))
            {
                operand = (ILogicalNot)(children[0].DoTypedEvaluation());
                return (ScriptDataType)(operand.Not());
            }

            throw new System.InvalidOperationException("unable to use under current object condition");
        }

        /// <summary>
        /// Not keeps the operand's type, so the child's evaluation type is returned unchanged.
        /// </summary>
        public override System.Type GetTypedEvaluationType()
        {
            if ((children != null)&&
                (children.Length == 1))
            {
                return children[0].GetTypedEvaluationType();
            }

            throw new System.InvalidOperationException("unable to use under current object condition");
        }

        public override object  DoEvaluation()
        {
            ScriptDataType obj = DoTypedEvaluation();

            return obj.Obj;
        }

        /// <summary>
        /// Validates the child's own subtree first, so errors deeper in the tree are reported
        /// before this node's type mismatch.
        /// </summary>
        public override void  CheckEvaluationValidity()
        {
            if ((children != null)&&
                (children.Length == 1))
            {
                children[0].CheckEvaluationValidity();

                System.Type realType = children[0].GetTypedEvaluationType();
                // Type.GetInterface looks the interface up by its simple name, so any type
                // implementing an interface named ILogicalNot passes this check.
                System.Type ifType = realType.GetInterface("ILogicalNot");

                if (ifType != null)
                {
                    return;
                }

                throw new Agilent.BELDEREX.Scripting.ServiceInterface.OperandTypeMismatchException(ParserSemantics.NotOperator);
            }

            throw new System.InvalidOperationException("unable to use under current object condition");
        }

        /// <summary>
        /// Renders the operator symbol, one space, then the operand text.
        /// </summary>
        public override string ToString()
        {
            if (children == null)
            {
                throw new System.InvalidOperationException("unable to access under current object condition");
            }
            else if (children.Length == 1)
            {
                return ParserSemantics.NotOperator + " " + children[0].ToString();
            }

            throw new System.InvalidOperationException("unable to access under current object condition");
        }
    }

    /// <summary>
    /// Script scalar number: a QualifiedDoubleBase value plus validity, with arithmetic, logical,
    /// comparison and math-function support. Arithmetic and logical operators accept only another
    /// NumericType, and each operation returns a new NumericType rather than changing this one.
    /// </summary>
    public class NumericType : ScriptDataType,
                               Agilent.BELDEREX.Scripting.ServiceInterface.INumericType,
                               Agilent.BELDEREX.Scripting.ServiceInterface.IScriptDataType,
                               IAdditionable,
                               ISubstractionable,
                               IMultiplicationable,
                               IDivisionable,
                               IPowerable,
                               ILogicalNot,
                               ILogicalAnd,
                               ILogicalOr,
                               ILogicalXor,
                               System.IComparable
    {
        /// <summary>
        /// The wrapped value; Valid, Obj, the operators and CompareTo/Equals/GetHashCode all read
        /// or replace this one field.
        /// </summary>
        private Agilent.BELDEREX.DataModels.QualifiedDoubleBase qualifiedDoubleData;

        /// <summary>
        /// Default value is a plain QualifiedDouble as constructed by its own parameterless
        /// constructor.
        /// </summary>
        public NumericType()
        {
            qualifiedDoubleData = new Agilent.BELDEREX.DataModels.QualifiedDouble();
        }

	    /// <summary>
	    /// Literal numbers enter through here, always marked valid with a ValidityQualifier of
	    /// true.
	    /// </summary>
	    public NumericType(double initVal)
        {
            qualifiedDoubleData = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(initVal, new Agilent.BELDEREX.DataModels.ValidityQualifier(true));
        }

        /// <summary>
        /// Stores the given instance itself, so later changes to initData are visible through this
        /// NumericType and the reverse.
        /// </summary>
        public NumericType(Agilent.BELDEREX.DataModels.QualifiedDoubleBase initData)
        {
            qualifiedDoubleData = initData;
        }

        /// <summary>
        /// Copy constructor: clones the wrapped value so the copy and the source do not share it;
        /// Clone() below relies on this.
        /// </summary>
        public NumericType(NumericType source)
        {
            qualifiedDoubleData = (Agilent.BELDEREX.DataModels.QualifiedDoubleBase)(source.qualifiedDoubleData.Clone());
        }

        /// <summary>
        /// These XmlElement attributes give each concrete QualifiedDoubleBase subclass its own
        /// element name, letting XmlSerializer write and read back whichever subclass Obj currently
        /// holds.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Obj.IntegralQualifiedDouble", 
                                                      typeof(Agilent.BELDEREX.DataModels.IntegralQualifiedDouble))]
        [System.Xml.Serialization.XmlElementAttribute("Obj.QualifiedDouble", 
                                                      typeof(Agilent.BELDEREX.DataModels.QualifiedDouble))]
        [System.Xml.Serialization.XmlElementAttribute("Obj.FullScaleQualifiedDouble", 
                                                      typeof(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble))]
        [System.Xml.Serialization.XmlElementAttribute("Obj.IntegralQualifiedDoubleWithAlias", 
                                                      typeof(Agilent.BELDEREX.DataModels.IntegralQualifiedDoubleWithAlias))]
        public override object Obj
        {
            get
            {
                return qualifiedDoubleData;
            }
            set
            {
                qualifiedDoubleData = (Agilent.BELDEREX.DataModels.QualifiedDoubleBase)value;
            }
        }

        /// <summary>
        /// Deep copy through the copy constructor, so the wrapped value is cloned as well.
        /// </summary>
        public override object Clone()
        {
            return new NumericType(this);
        }

        /// <summary>
        /// Reads the validity flag of the wrapped value; operations below combine these flags with
        /// AND when they take two operands.
        /// </summary>
        public bool Valid
        {
            get
            {
                return qualifiedDoubleData.Validity.Valid;
            }
        }

        /// <summary>
        /// Converts the scalar into a one-vector, one-element VectorDataType, used by OrExpression
        /// when one operand is a vector.
        /// </summary>
        public VectorDataType ToVectorData()
        {
            VectorDataType obj = ToVectorData(1, 1);

            // Rewraps the 1x1 collection built above using the three-argument VectorDataType
            // constructor with both flags set to true.
            return new VectorDataType((Agilent.BELDEREX.DataModels.QualifiedDoubleVectorCollection)(obj.Obj),
                                      true,
                                      true);
        }

        /// <summary>
        /// Builds count vectors, each holding dimension copies of this value with its validity;
        /// e.g. value 5, dimension 3, count 2 gives two vectors of [5, 5, 5].
        /// </summary>
        public VectorDataType ToVectorData(int dimension, int count)
        {
            // dimension must be at least 1; count may be 0, which yields an empty collection of
            // the given dimension.
            if ((dimension <= 0)||
                (count < 0))
            {
                throw new System.ArgumentException("invalid dimension or count.");
            }

            Agilent.BELDEREX.DataModels.QualifiedDoubleVectorCollection vecCol = new Agilent.BELDEREX.DataModels.QualifiedDoubleVectorCollection(dimension);
            
            Agilent.BELDEREX.DataModels.QualifiedDoubleCollection col = new Agilent.BELDEREX.DataModels.QualifiedDoubleCollection();


            int i;
            int j;

            // Outer loop makes one vector per count; the inner loop fills it with dimension fresh
            // FullScaleQualifiedDouble elements.
            for(i = 0; i < count; i++)
            {
                for(j = 0; j < dimension; j++)
                {
                    col.Add(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(qualifiedDoubleData.Value,
                                                                                     qualifiedDoubleData.Validity.Valid));
                }

                vecCol.Add(col);
                // The same col instance is reused for every vector, so it is emptied after each
                // Add to start the next vector from zero elements.
                col.Clear();
            }

            return new VectorDataType(vecCol);
        }
        /// <summary>
        /// Only NumericType operands are accepted (a null operand fails the is test too); the
        /// wrapped values' own Add produces the result, which is wrapped in a new NumericType.
        /// </summary>
        public IAdditionable Add(IAdditionable operand)
        {
            if ((operand is NumericType) == false)
            {
                throw new System.ArgumentException("not same object.");
            }
            else
            {
	            Agilent.BELDEREX.DataModels.QualifiedDoubleBase myObj = qualifiedDoubleData;
	            Agilent.BELDEREX.DataModels.QualifiedDoubleBase operandObj = ((NumericType)operand).qualifiedDoubleData;

	            return new NumericType(myObj.Add(operandObj));
            }
        }

        /// <summary>
        /// Same pattern as Add: the QualifiedDoubleBase subtraction does the work, including
        /// whatever validity it computes.
        /// </summary>
        public ISubstractionable Sub(ISubstractionable operand)
        {
            if ((operand is NumericType) == false)
            {
                throw new System.ArgumentException("not same object.");
            }
            else
            {
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase myObj = qualifiedDoubleData;
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase operandObj = ((NumericType)operand).qualifiedDoubleData;

                return new NumericType(myObj.Sub(operandObj));
            }
        }

        public IMultiplicationable Mul(IMultiplicationable operand)
        {
            if ((operand is NumericType) == false)
            {
                throw new System.ArgumentException("not same object.");
            }
            else
            {
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase myObj = qualifiedDoubleData;
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase operandObj = ((NumericType)operand).qualifiedDoubleData;

                return new NumericType(myObj.Mul(operandObj));
            }
        }

        public IDivisionable Div(IDivisionable operand)
        {
            if ((operand is NumericType) == false)
            {
                throw new System.ArgumentException("not same object.");
            }
            else
            {
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase myObj = qualifiedDoubleData;
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase operandObj = ((NumericType)operand).qualifiedDoubleData;

                return new NumericType(myObj.Div(operandObj));
            }
        }

        /// <summary>
        /// Power differs from the other arithmetic: it calls Math.Pow directly and always returns a
        /// FullScaleQualifiedDouble whose validity is the AND of both operands.
        /// </summary>
        public IPowerable Pow(IPowerable operand)
        {
            if ((operand is NumericType) == false)
            {
                throw new System.ArgumentException("not same object.");
            }
            else
            {
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase myObj = qualifiedDoubleData;
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase operandObj = ((NumericType)operand).qualifiedDoubleData;

                // Ceiling differs from Floor only for a non-integral exponent (or NaN), the case
                // where Math.Pow of a negative base returns NaN.
                if ((myObj.Value < 0)&&
                    (System.Math.Ceiling(operandObj.Value) != System.Math.Floor(operandObj.Value)))
                {
                    // The base is cloned before being made positive so this object's stored value
                    // is not changed; e.g. (-4)^0.5 is computed as 4^0.5 = 2, while (-2)^3 keeps
                    // its sign and gives -8.
                    myObj = (Agilent.BELDEREX.DataModels.QualifiedDoubleBase)myObj.Clone();
                    myObj.Value = System.Math.Abs(myObj.Value);
                }

                Agilent.BELDEREX.DataModels.QualifiedDoubleBase obj;
                
                // NaN or infinite results are passed through as Math.Pow returns them; only the
                // two validity flags decide the result's validity.
                obj = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(System.Math.Pow(myObj.Value, operandObj.Value),
                                                                            new Agilent.BELDEREX.DataModels.ValidityQualifier(myObj.Validity.Valid && operandObj.Validity.Valid));
                
                return new NumericType(obj);
            }
        }

        /// <summary>
        /// Truth value of the number: any value comparing unequal to zero is true, zero is false,
        /// and NaN throws InvalidOperationException.
        /// </summary>
        public bool LogicalValue
        {
            get
            {
		        // NaN has no truth value, so the logical operators below test for NaN before
		        // reading this property.
		        if (double.IsNaN(qualifiedDoubleData.Value))
                {
                    throw new System.InvalidOperationException();
                }
                else
                {
                    Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble zero = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(0);

                    // Compared through QualifiedDoubleBase.CompareTo against a fresh zero, e.g.
                    // 0.5 gives true and 0 gives false.
                    return !(qualifiedDoubleData.CompareTo(zero) == 0);
                }
            }
        }

        /// <summary>
        /// Logical negation as a number: 1 when the value is zero, 0 otherwise, keeping this
        /// value's validity; NaN yields NaN marked invalid.
        /// </summary>
        public ILogicalNot Not()
        {
            Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble obj;

            if (double.IsNaN(qualifiedDoubleData.Value) == false)
            {
                // LogicalValue cannot throw here because the NaN case was excluded above.
                obj = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble((LogicalValue ? 0 : 1),
                                                                            new Agilent.BELDEREX.DataModels.ValidityQualifier(Valid));
            }
            else
            {
                obj = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(double.NaN,
                                                                            new Agilent.BELDEREX.DataModels.ValidityQualifier(false));
            }

            return new NumericType(obj);
        }

        /// <summary>
        /// Numeric AND: 1 when both operands are nonzero, else 0, valid only when both are valid;
        /// e.g. 3 AND 0 gives 0.
        /// </summary>
        public ILogicalAnd And(ILogicalAnd operand)
        {
            if ((operand is NumericType) == false)
            {
                throw new System.ArgumentException("not same object.");
            }
            else
            {
                NumericType crtOperand = (NumericType)operand;

                Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble obj;

                // If either side is NaN the result is NaN and invalid, which also keeps
                // LogicalValue from throwing on the NaN side.
                if ((double.IsNaN(qualifiedDoubleData.Value) == false)&&
                    (double.IsNaN(crtOperand.qualifiedDoubleData.Value) == false))
                {
                    // C# && short-circuits, so the operand's LogicalValue is only read when this
                    // value is true; both are non-NaN at this point anyway.
                    obj = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(((this.LogicalValue)&&(crtOperand.LogicalValue) ? 1 : 0),
                                                                                new Agilent.BELDEREX.DataModels.ValidityQualifier(this.Valid && crtOperand.Valid));
                }
                else
                {
                    obj = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(double.NaN,
                                                                                new Agilent.BELDEREX.DataModels.ValidityQualifier(false));
                }

                return new NumericType(obj);
            }
        }


        /// <summary>
        /// Numeric OR following the same NaN and validity rules as And; e.g. 0 OR 2 gives 1.
        /// </summary>
        public ILogicalOr Or(ILogicalOr operand)
        {
            if ((operand is NumericType) == false)
            {
                throw new System.ArgumentException("not same object.");
            }
            else
            {
                NumericType crtOperand = (NumericType)operand;

                Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble obj;

                if ((double.IsNaN(qualifiedDoubleData.Value) == false)&&
                    (double.IsNaN(crtOperand.qualifiedDoubleData.Value) == false))
                {
                    obj = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(((this.LogicalValue)||(crtOperand.LogicalValue) ? 1 : 0),
                                                                                new Agilent.BELDEREX.DataModels.ValidityQualifier(this.Valid && crtOperand.Valid));
                }
                else
                {
                    obj = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(double.NaN,
                                                                                new Agilent.BELDEREX.DataModels.ValidityQualifier(false));
                }

                return new NumericType(obj);
            }
        }

        /// <summary>
        /// Numeric XOR with the same NaN and validity rules; e.g. 1 XOR 5 gives 0 because both are
        /// true.
        /// </summary>
        public ILogicalXor Xor(ILogicalXor operand)
        {
            if ((operand is NumericType) == false)
            {
                throw new System.ArgumentException("not same object.");
            }
            else
            {
                NumericType crtOperand = (NumericType)operand;

                Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble obj;

                if ((double.IsNaN(qualifiedDoubleData.Value) == false)&&
                    (double.IsNaN(crtOperand.qualifiedDoubleData.Value) == false))
                {
                    obj = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(((this.LogicalValue)^(crtOperand.LogicalValue) ? 1 : 0),
                                                                                new Agilent.BELDEREX.DataModels.ValidityQualifier(this.Valid && crtOperand.Valid));
                }
                else
                {
                    obj = new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(double.NaN,
                                                                                new Agilent.BELDEREX.DataModels.ValidityQualifier(false));
                }

                return new NumericType(obj);
            }
        }
        /// <summary>
        /// The math functions below build results through FullScaleQualifiedDouble.Create with this
        /// value's validity, except where an out-of-domain branch forces NaN and invalid.
        /// </summary>
        public NumericType Abs()
        {
            return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Abs(qualifiedDoubleData.Value),
                                                                                            qualifiedDoubleData.Validity.Valid));
        }

        /// <summary>
        /// Arc sine is defined only on [-1, 1]; outside that range, e.g. 1.5, the result is NaN and
        /// invalid.
        /// </summary>
        public NumericType Asin()
        {
            // A NaN input fails both comparisons, so it also takes the NaN-and-invalid branch.
            if ((qualifiedDoubleData.Value <= 1)&&
                (qualifiedDoubleData.Value >= -1))
            {
                return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Asin(qualifiedDoubleData.Value),
                                                                                                qualifiedDoubleData.Validity.Valid));
            }
            else
            {
                return new NumericType(new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(double.NaN, 
                                                                                             new Agilent.BELDEREX.DataModels.ValidityQualifier(false)));
            }
        }

        public NumericType Acos()
        {
            if ((qualifiedDoubleData.Value <= 1)&&
                (qualifiedDoubleData.Value >= -1))
            {
                return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Acos(qualifiedDoubleData.Value),
                                                                                                qualifiedDoubleData.Validity.Valid));
            }
            else
            {
                return new NumericType(new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(double.NaN, 
                                                                                             new Agilent.BELDEREX.DataModels.ValidityQualifier(false)));
            }
        }

        /// <summary>
        /// NaN is tested explicitly because Math.Atan accepts every other double, including
        /// infinities.
        /// </summary>
        public NumericType Atan()
        {
            if (double.IsNaN(qualifiedDoubleData.Value) == false)
            {
                return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Atan(qualifiedDoubleData.Value),
                                                                                                qualifiedDoubleData.Validity.Valid));
            }
            else
            {
                return new NumericType(new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(double.NaN, 
                                                                                             new Agilent.BELDEREX.DataModels.ValidityQualifier(false)));
            }
        }

        /// <summary>
        /// Two-argument arc tangent; validity is the AND of both inputs, and a NaN result is
        /// reported as NaN and invalid.
        /// </summary>
        public NumericType Atan2(NumericType y)
        {
            double tmpVal;
            
            // This value is passed as Math.Atan2's first argument and the parameter y as its
            // second.
            tmpVal = System.Math.Atan2(this.qualifiedDoubleData.Value, y.qualifiedDoubleData.Value);

            if (double.IsNaN(tmpVal) == false)
            {
                return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(tmpVal,
                                                                                                qualifiedDoubleData.Validity.Valid && y.qualifiedDoubleData.Validity.Valid));
            }
            else
            {
                return new NumericType(new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(double.NaN, 
                                                                                             new Agilent.BELDEREX.DataModels.ValidityQualifier(false)));
            }
        }

        public NumericType Ceil()
        { 
            return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Ceiling(qualifiedDoubleData.Value),
                                                                                            qualifiedDoubleData.Validity.Valid));
        }

        /// <summary>
        /// Conditional select: when both x (this) and y are valid, returns a copy of a if x &lt; y
        /// and a copy of b otherwise, e.g. 1.Cond(2, a, b) returns a copy of a.
        /// </summary>
        public NumericType Cond(NumericType y, NumericType a, NumericType b)
        {
            NumericType x = this;

            // Invalidity of either compared value yields NaN and invalid, whatever a and b hold.
            if ((IsValidImplementation.IsValid(x) == false)||
                (IsValidImplementation.IsValid(y) == false))
            {
                return new NumericType(new Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble(double.NaN, 
                                                                                             new Agilent.BELDEREX.DataModels.ValidityQualifier(false)));
            }
            else if (x.CompareTo(y) < 0)
            {
                // Clones are returned so the caller never receives the argument objects
                // themselves.
                return (NumericType)(a.Clone());
            }
            else
            {
                return (NumericType)(b.Clone());
            }
        }

        public NumericType Cos()
        {
            return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Cos(qualifiedDoubleData.Value),
                                                                                            qualifiedDoubleData.Validity.Valid));
        }

        public NumericType Exp()
        {
            return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Exp(qualifiedDoubleData.Value),
                                                                                            qualifiedDoubleData.Validity.Valid));
        }

        public NumericType Floor()
        {
            return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Floor(qualifiedDoubleData.Value),
                                                                                            qualifiedDoubleData.Validity.Valid));
        }

        /// <summary>
        /// Base-10 logarithm of the absolute value: -100 and 100 both give 2; 0 takes the first
        /// branch, where Math.Log10 returns negative infinity.
        /// </summary>
        public NumericType Lgt()
        {
            if (qualifiedDoubleData.Value >= 0)
            {
                return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Log10(qualifiedDoubleData.Value),
                                                                                                qualifiedDoubleData.Validity.Valid));
            }
            else
            {
                return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Log10(-qualifiedDoubleData.Value),
                                                                                                qualifiedDoubleData.Validity.Valid));
            }
        }

        /// <summary>
        /// Natural logarithm of the absolute value, so -e and e both give 1; zero gives negative
        /// infinity from Math.Log.
        /// </summary>
        public NumericType Log()
        {
            if (qualifiedDoubleData.Value >= 0)
            {
                return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Log(qualifiedDoubleData.Value),
                                                                                                qualifiedDoubleData.Validity.Valid));
            }
            else
            {
                return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Log(-qualifiedDoubleData.Value),
                                                                                                qualifiedDoubleData.Validity.Valid));
            }
        }

        public NumericType Sin()
        {
            return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Sin(qualifiedDoubleData.Value),
                                                                                            qualifiedDoubleData.Validity.Valid));
        }

        /// <summary>
        /// Square root of the absolute value, so -9 gives 3 rather than NaN; validity is carried
        /// unchanged.
        /// </summary>
        public NumericType Sqrt()
        {
            if (qualifiedDoubleData.Value >= 0)
            {
                return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Sqrt(qualifiedDoubleData.Value),
                                                                                                qualifiedDoubleData.Validity.Valid));
            }
            else
            {
                return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Sqrt(-qualifiedDoubleData.Value),
                                                                                                qualifiedDoubleData.Validity.Valid));
            }
        }

        public NumericType Tan()
        {
            return new NumericType(Agilent.BELDEREX.DataModels.FullScaleQualifiedDouble.Create(System.Math.Tan(qualifiedDoubleData.Value),
                                                                                            qualifiedDoubleData.Validity.Valid));
        }

        /// <summary>
        /// IComparable implementation used by Cond; anything other than a NumericType, including
        /// null, throws ArgumentException instead of following the usual null-sorts-first
        /// convention.
        /// </summary>
        public int CompareTo(object obj)
        {
            if ((obj is NumericType) == false)
            {
                throw new System.ArgumentException("not same object.");
            }
            else
            {
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase myObj = this.qualifiedDoubleData;
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase operandObj = ((NumericType)obj).qualifiedDoubleData;

                return myObj.CompareTo(operandObj);
            }
        }

        /// <summary>
        /// Equality delegates to the wrapped values; a non-NumericType or null gives false rather
        /// than throwing.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is NumericType)
            {
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase myObj = this.qualifiedDoubleData;
                Agilent.BELDEREX.DataModels.QualifiedDoubleBase operandObj = ((NumericType)obj).qualifiedDoubleData;

                return myObj.Equals(operandObj);
            }

            return false;
        }

        /// <summary>
        /// Hashes the same wrapped value that Equals compares, so equal NumericTypes hash
        /// consistently as long as QualifiedDoubleBase keeps that contract.
        /// </summary>
        public override int GetHashCode()
        {
            return this.qualifiedDoubleData.GetHashCode();
        }

        public override string ToString()
        {
            return this.qualifiedDoubleData.ToString();
        }
    }

    /// <summary>
    /// Parser token for an operand, resolved once in the constructor to the script object it names,
    /// which later decides which expression node class represents it.
    /// </summary>
    internal class OperandToken : ExpressionToken
    {
        /// <summary>
        /// The resolved object: a new unnamed Constant for literals, otherwise the object the pool
        /// returned; never null after construction.
        /// </summary>
        private IdentifiableScriptObject obj;
        /// <summary>
        /// Set for literal tokens; GetExpressionType tests it before the object's type because
        /// literals are also held as Constant objects.
        /// </summary>
        private bool isLiteral;

        /// <summary>
        /// Throws ArgumentException for a literal that is neither string nor numeric and
        /// UndefinedSymbolException for a name the pool does not know.
        /// </summary>
        public OperandToken(string initTokenString, 
                            int initIndex,
                            IdentifiableScriptObjectPool pool)
            : base(initTokenString, initIndex) 
        {
            isLiteral = false;

            // Literals are classified by ParserSemantics and wrapped in a Constant with an empty
            // name holding a StringType or NumericType.
            if (ParserSemantics.IsLiteralString(TokenString))
            {
                isLiteral = true;

                if (ParserSemantics.IsStringLiteralString(TokenString))
                {
                    // The literal's text is converted by ParserSemantics.GetStringLiteral before
                    // being stored as a StringType.
                    obj = new Constant("", new StringType(ParserSemantics.GetStringLiteral(TokenString)));
                }
                else if (ParserSemantics.IsNumericLiteralString(TokenString))
                {
                    obj = new Constant("", new NumericType(ParserSemantics.GetNumericLiteral(TokenString)));
                }
                else
                {
                    throw new System.ArgumentException("Never Used Here");
                }
            }
            else
            {
                int tmpIndex;
                
                // A token containing "(" is treated as a call form; only the part before the first
                // parenthesis is looked up, e.g. "f(x)" looks up "f".
                tmpIndex = TokenString.IndexOf("(");

                if (tmpIndex < 0)
                {
                    obj = pool.QueryObject(TokenString);

                    if (obj == null)
                    {
                        throw new Agilent.BELDEREX.Scripting.ServiceInterface.UndefinedSymbolException(TokenString);
                    }
                }
                else
                {
                    // The argument text after the parenthesis is not read here; only the name is
                    // resolved and checked.
                    obj = pool.QueryObject(TokenString.Substring(0, tmpIndex));

                    if (obj == null)
                    {
                        throw new Agilent.BELDEREX.Scripting.ServiceInterface.UndefinedSymbolException(TokenString.Substring(0, tmpIndex));
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Maps the resolved object to the expression node class that should represent it; object
        /// kinds other than the four listed throw InvalidOperationException.
        /// </summary>
        public override System.Type GetExpressionType()
        {
            // Checked first because literal objects are Constants, which would otherwise map to
            // ConstantExpression.
            if (isLiteral)
            {
                return typeof(LiteralExpression);
            }
            else if (obj is Constant)
            {
                return typeof(ConstantExpression);
            }
            else if (obj is Variable)
            {
                return typeof(VariableExpression);
            }
            else if (obj is Function)
            {
                return typeof(FunctionExpression);
            }
            else if(obj is FunctionMacro)
            {
                return typeof(FunctionMacroExpression);
            }
            else
            {
                throw new System.InvalidOperationException("Not implemented yet");
            }
        }

        public IdentifiableScriptObject GetScriptObject()
        {
            return obj;
        }
    }

    /// <summary>
    /// Parser token for an operator; the constructor rejects strings ParserSemantics does not
    /// recognize, so every instance holds a known operator.
    /// </summary>
    internal class OperatorToken : ExpressionToken
    {
        public OperatorToken(string initTokenString, 
                             int initIndex)
            : base(initTokenString, initIndex) 
        {
            if (!ParserSemantics.IsOperatorString(TokenString))
            {
                throw new System.ArgumentException("Invalid operator string is specified");
            }

            return;
        }

        /// <summary>
        /// Recomputed on each read from the token text; used to order operators while building the
        /// tree.
        /// </summary>
        public int Priority
        {
            get
            {
                return ParserSemantics.GetOperatorPriority(TokenString);
            }
        }

        public bool IsMonomial()
        {
            return ParserSemantics.IsMonomialOperator(TokenString);
        }

        public bool IsBinomial()
        {
            return ParserSemantics.IsBinomialOperator(TokenString);
        }

        public bool IsPlusOperator()
        {
            return ParserSemantics.IsPlusOperator(TokenString);
        }

        public bool IsMinusOperator()
        {
            return ParserSemantics.IsMinusOperator(TokenString);
        }

        public override System.Type GetExpressionType()
        {
            return ParserSemantics.GetOperatorExpressionType(TokenString);
        }
    }

    /// <summary>
    /// Binary logical-or node that accepts two operands of the same type, or a NumericType mixed
    /// with a VectorDataType, in which case the scalar is promoted to a vector.
    /// </summary>
    internal class OrExpression : OperatorExpression
    {
        public OrExpression()
            :base()
        {
            return;
        }

        public OrExpression(Expression[] initChildren)
            : base(initChildren)
        {
            if ((children == null)||
                (children.Length != 2))
            {
                throw new System.ArgumentException("The number of operand is not matched for this operator");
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
                if ((value == null)||
                    (value.Length != 2))
                {
                    throw new System.ArgumentException("The number of operand is not matched for this operator");
                }
                children = value;
            }
        }

        /// <summary>
        /// Evaluates the left child then the right, promotes a lone scalar so both sides are
        /// vectors when they are mixed, and calls Or on the left operand.
        /// </summary>
        public override ScriptDataType DoTypedEvaluation()
        {
            ILogicalOr operandLeft;
            ILogicalOr operandRight;

            if ((children != null)&&
                (children.Length == 2))
            {
                // Both casts require each child's value to implement ILogicalOr; a value that does
                // not throws InvalidCastException here.
                operandLeft = (ILogicalOr)(children[0].DoTypedEvaluation());
                operandRight = (ILogicalOr)(children[1].DoTypedEvaluation());
            }
            else
            {
                throw new System.InvalidOperationException("unable to use under current object condition");
            }

            // Only the scalar-with-vector mix is converted; two scalars or two vectors go to Or
            // unchanged.
            if ((operandLeft is NumericType)&&
                (operandRight is VectorDataType))
            {
                NumericType tmpLeft;
                tmpLeft = (NumericType)operandLeft;

                // The scalar becomes a 1x1 vector via ToVectorData(); combining it with a larger
                // vector is left to VectorDataType.Or.
                operandLeft = tmpLeft.ToVectorData();
            }
            else if ((operandLeft is VectorDataType)&&
                     (operandRight is NumericType))
            {
                NumericType tmpRight;
                tmpRight = (NumericType)operandRight;

                operandRight = tmpRight.ToVectorData();
            }

            return (ScriptDataType)(operandLeft.Or(operandRight));
        }

        /// <summary>
        /// Predicts the result type without evaluating: the common type, or VectorDataType when a
        /// NumericType is mixed with a vector, e.g. NumericType or VectorDataType gives
        /// VectorDataType.
        /// </summary>
        public override System.Type GetTypedEvaluationType()
        {
            if ((children != null)&&
                (children.Length == 2))
            {
                System.Type typeLeft;
                System.Type typeRight;

                typeLeft = children[0].GetTypedEvaluationType();
                typeRight = children[1].GetTypedEvaluationType();

                // Any other pairing of different types throws OperandTypeMismatchException; this
                // method does not check the ILogicalOr interface, which CheckEvaluationValidity
                // does.
                if (typeLeft == typeRight)
                {
                    return typeLeft;
                }
                else if ((typeLeft == typeof(NumericType))&&
                         (typeRight == typeof(VectorDataType)))
                {
                    return typeRight;
                }
                else if ((typeLeft == typeof(VectorDataType))&&
                         (typeRight == typeof(NumericType)))
                {
                    return typeLeft;
                }
                else 
                {
                    throw new Agilent.BELDEREX.Scripting.ServiceInterface.OperandTypeMismatchException(ParserSemantics.OrOperator);
                }
            }

            throw new System.InvalidOperationException("unable to use under current object condition");
        }

        public override object  DoEvaluation()
        {
            ScriptDataType obj = DoTypedEvaluation();

            return obj.Obj;
        }

        /// <summary>
        /// Checks both subtrees first, then requires both types to implement an interface named
        /// ILogicalOr and to be either identical or the NumericType and VectorDataType pair in
        /// either order.
        /// </summary>
        public override void  CheckEvaluationValidity()
        {
            if ((children != null)&&
                (children.Length == 2))
            {
                children[0].CheckEvaluationValidity();
                children[1].CheckEvaluationValidity();

                System.Type typeLeft;
                System.Type typeRight;

                typeLeft = children[0].GetTypedEvaluationType();
                typeRight = children[1].GetTypedEvaluationType();

                // Failing either condition, including two different types that both implement
                // ILogicalOr, falls through to the OperandTypeMismatchException below.
                if ((typeLeft.GetInterface("ILogicalOr") != null)&&
                    (typeRight.GetInterface("ILogicalOr") != null))
                {
                    if (typeLeft == typeRight)
                    {
                        return;
                    }
                    else if (((typeLeft == typeof(VectorDataType))&&
                              (typeRight == typeof(NumericType)))||
                             ((typeLeft == typeof (NumericType))&&
                              (typeRight == typeof(VectorDataType))))
                    {
                        return;
                    }
                }

                throw new Agilent.BELDEREX.Scripting.ServiceInterface.OperandTypeMismatchException(ParserSemantics.OrOperator);
            }

            throw new System.InvalidOperationException("unable to use under current object condition");
        }

        /// <summary>
        /// Renders "left", a space, the operator symbol, a space, then "right", each child
        /// rendering itself recursively.
        /// </summary>
        public override string ToString()
        {
            if (children == null)
            {
                throw new System.InvalidOperationException("unable to access under current object condition");
            }
            else if (children.Length == 2)
            {
                return children[0].ToString() + " " + ParserSemantics.OrOperator + " " + children[1].ToString();
            }

            throw new System.InvalidOperationException("unable to access under current object condition");
        }
    }
}
