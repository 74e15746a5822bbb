/*
 * Holds one typed script value under a label and exposes it three ways: the raw value for XML
 * serialization, the wrapped object through Obj, and copies through the evaluation methods. Assign
 * and TryAssign require a new value to have exactly the runtime type of the current one, with one
 * exception: a NumericType may go into a VectorDataType variable, and Assign widens it into a
 * vector. Obj, GetTypedEvaluationType and DoEvaluation throw InvalidOperationException while no
 * value is held, and both assignment methods call GetTypedEvaluationType, so a variable needs an
 * initial value before it can be reassigned.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// A named script object holding a typed value.
	/// </summary>
	public class Variable : IdentifiableScriptObject, IVariable
	{
		private ScriptDataType	val;

		#region public members

		public Variable():base()
		{}

		public Variable(string initLabel, ScriptDataType initValue):base(initLabel)
		{
			val=initValue;
		}

		#region "ScriptDataType" type member properties
		#region "implements properties in the IVariable"
		/// <summary>
		/// The XML element name records which subtype is stored, so a NumericType value is written
		/// as Value.NumericType and read back as that type.
		/// </summary>
		[XmlElement("Value.DescriptorSetType", typeof(Agilent.BELDEREX.Scripting.DescriptorSetType))]
		[XmlElement("Value.DescriptorType", typeof(Agilent.BELDEREX.Scripting.DescriptorType))]
		[XmlElement("Value.StringType", typeof(Agilent.BELDEREX.Scripting.StringType))]
		[XmlElement("Value.VectorDataType", typeof(Agilent.BELDEREX.Scripting.VectorDataType))]
		[XmlElement("Value.ALWaveformType", typeof(Agilent.BELDEREX.Scripting.ALWaveformType))]
		[XmlElement("Value.NumericType", typeof(Agilent.BELDEREX.Scripting.NumericType))]
		public ScriptDataType TypedValue
		{
			get
			{
				return val;
			}
			set
			{
				val=value;
			}
		}

		/// <summary>
		/// Explicit interface view that gives IVariable callers read-only access; setting goes
		/// through the public TypedValue property.
		/// </summary>
		IScriptDataType IVariable.TypedValue
		{
			get
			{
				return TypedValue;
			}
		}
		#endregion
		#endregion
	
		#region Object type member properties
		/// <summary>
		/// gets/sets the contained value of this object
		/// </summary>
		[XmlIgnore()]
		public object Obj
		{
			get
			{
				if(val == null)
				{
					throw new System.InvalidOperationException("unable to access under current object condition");
				}
				return val.Obj;
			}
			set
			{
				if(val == null)
				{
					throw new System.InvalidOperationException("unable to access under current object condition");
				}
				val.Obj = value;
					
			}
		}

		#endregion



		#region "implements methods in the BaseEvaluation"
		public ScriptDataType DoTypedEvaluation()
		{
			//return typed value cloned
			return (ScriptDataType)val.Clone();
		}

		public Type GetTypedEvaluationType()
		{
			if(val==null)
			{
				throw new System.InvalidOperationException("This method is unable to use under current object condition");
			}
			return val.GetType();
		}

		/// <summary>
		/// Gets result of this evaulation.
		/// This function returns the clone object.
		/// </summary>
		/// <remarks>
		/// <para>When result of this evaluation is array, this function returns copy of that.</para>
		/// </remarks>
		public
		object DoEvaluation()
		{

			if(val==null)
			{
				throw new System.InvalidOperationException("This method is unable to use under current object condition");
			}
			
			// The cast requires the wrapped object to implement ICloneable, or it throws
			// InvalidCastException; arrays qualify, and their Clone returns a shallow copy, so
			// callers cannot change the stored array's slots.
			ICloneable objVal=(ICloneable)val.Obj;
			return objVal.Clone();
		}

		#endregion

	
		#region "overrides methods in the IdentifiableScriptObject"
		public override bool IsTypedEvaluationType(Type evalType)
		{
			Type type=GetTypedEvaluationType();
			// Uses the runtime type of the stored value, not a declared type, so the result
			// changes when Assign replaces the value.
			return IsInheritedFrom(type , evalType);
		}
		#endregion

		public void TryAssign(Type type)
		{
			// Performs the same type rule as Assign without changing anything, so a caller can
			// reject an assignment before evaluating its right-hand side.
			if (GetTypedEvaluationType()!=type)
			{
				// This checker is only used to check lazy version rule for vectors.
				if (GetTypedEvaluationType()==typeof(VectorDataType) &&
					type==typeof(NumericType))
					return;
				throw new OperandTypeMismatchException(ParserSemantics.EqualOperator);
			}
		}
		
		public void Assign(ScriptDataType typedValue)
		{
			if (GetTypedEvaluationType()!=typedValue.GetType())
			{
				//This conversion is for lazy version only
				if (GetTypedEvaluationType()==typeof(VectorDataType) && 
					typedValue is NumericType)
				{
					VectorDataType thisTypedValue=(VectorDataType)TypedValue;
					NumericType newTypedValue=(NumericType)typedValue;
					// Example: if the current vector has Dimension 2 and Count 3, the numeric is
					// converted with ToVectorData(2, 3), so the variable keeps its vector shape.
					typedValue=newTypedValue.ToVectorData(thisTypedValue.Dimension,thisTypedValue.Count);
				}
				else
				{
					throw new OperandTypeMismatchException(ParserSemantics.EqualOperator);
				}
			}
			// Stores the reference it was given; later changes to that object show through this
			// variable.
			TypedValue=typedValue;
			
		}

		#endregion
	}
}
