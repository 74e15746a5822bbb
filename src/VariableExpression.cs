using System;
using System.Xml.Serialization;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// VariableExpression is a class expressing a "Variable".
	/// </summary>
	/// <remarks>
	/// <para>VariableExpression class presents a "Variable".
	/// A variable is a expressions composed of a single symbol.</para>
	/// </remarks>
	internal class VariableExpression : Expression
	{
		private Variable variable;

		public VariableExpression()
			:base()
		{
			variable=null;
		}
		
		public VariableExpression(Variable initVariable):this()
		{
			variable=initVariable;
		}

		public Variable VariableObject
		{
			set
			{
				variable=value;
			}
			get
			{
				return variable;
			}
		}

		public override bool Contains(IdentifiableScriptObject obj)
		{
			// Uses reference identity, so a different Variable with the same label does not count
			// as contained.
			return object.ReferenceEquals(variable,obj);
		}

		#region MEMBERS overriding the class Evaluation.
	
		#region "overrides methods in the Expression"
		
		/// <summary>
		/// Returns a clone through Variable, so evaluation never exposes the stored value.
		/// </summary>
		public override ScriptDataType DoTypedEvaluation()
		{
			if (variable==null)
			{
				throw new System.InvalidOperationException("This method is unable to access under current object condition");
			}
			return variable.DoTypedEvaluation();
		}
		public override Type GetTypedEvaluationType()
		{
			// Unlike DoTypedEvaluation, this also rejects a variable that exists but has no value
			// yet.
			if (variable==null || variable.TypedValue==null)
			{
				throw new System.InvalidOperationException("This method is unable to access under current object condition");
			}
			return variable.TypedValue.GetType();
		}
		public override object DoEvaluation()
		{
			if (variable==null)
			{
				throw new System.InvalidOperationException("This method is unable to access under current object condition");
			}
			return variable.DoEvaluation();
		}

		public override void CheckEvaluationValidity()
		{
			//Variable typed expression is always valid.
		}
		#endregion

		#endregion

		#region MEMBERS OF Object class
		public override string ToString()
		{
			// Throws NullReferenceException if no variable has been set.
			return variable.Label;
		}
		#endregion

		// creating IRankable property
		protected override int GetRank()
		{
			// A vector variable has no fixed rank, so callers must handle UnknownRankException.
			// Every other value type, and a null value, gets rank 0.
			VectorDataType typedVal = variable.TypedValue as VectorDataType;
			if (typedVal!=null)
			{	// no reason to evaluate the evaluation rank if the TypedValue is VectorDataType
				throw new UnknownRankException();
			}
			return 0;
		}

	}
}
