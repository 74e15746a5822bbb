/*
 * Provides three script functions that share one protocol: TestEvaluation accepts only an exact
 * argument-type list and otherwise throws FunctionSignatureMismatchException,
 * GetTypedEvaluationType runs that check and then returns the function's fixed result type, and
 * GetPossibleTypedEvaluationTypes lists that same single type. DoTypedEvaluation computes the
 * result, and any exception raised by a cast or by the operation itself is swallowed and rethrown
 * as FunctionSignatureMismatchException. The functions are: reading a numeric from a string,
 * picking an element of a vector by a numeric index, and trimming the end of a vector.
 */
using System;
using System.Xml.Serialization;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using System.Reflection;

namespace Agilent.BELDEREX.Scripting
{
	internal class ValueImplementation : IFunctionImplementation,IRankable
	{
		public ValueImplementation()
		{}

		/*
		*	IFunctionImplementation Implementation
		*/
		public void TestEvaluation(Type[] types)
		{
			if(types.Length == 1 && types[0]==typeof(StringType))
			{
				return;
			}
			else
			{
				throw new FunctionSignatureMismatchException();
			}
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try
			{
				if(args.Length == 1)
				{
					// Looks up a public method named Value on the argument's runtime type; Invoke
					// passes no arguments, so only a parameterless method succeeds, and an
					// overload clash, a wrong parameter count or a failed cast all end in the
					// mismatch exception below.
					MethodInfo method = args[0].GetType().GetMethod("Value");
					if(method!=null)
					{
						return (ScriptDataType)method.Invoke(args[0],null);
					}
				}
			}
			catch(Exception)
			{}

			throw new FunctionSignatureMismatchException();
		}

		public Type GetTypedEvaluationType(Type[] types)
		{
			TestEvaluation(types);
			return typeof(NumericType);
		}

		public Type[] GetPossibleTypedEvaluationTypes()
		{
			Type[] types= new Type[1]{typeof(NumericType)};

			return types;
		}

		/// <summary>
		/// Fixed at 0 for every call.
		/// </summary>
		public int Rank
		{
			get
			{
				return 0;
			}
		}
	}

	internal class VectorAtImplementation : IFunctionImplementation
	{
		public VectorAtImplementation()
		{}

		/*
		*	IFunctionImplementation Implementation
		*/
		public void TestEvaluation(Type[] types)
		{
			if(types.Length == 2 &&
			   types[0]==typeof(VectorDataType) &&
			   types[1]==typeof(NumericType))
			{
				return;
			}
			else
			{
				throw new FunctionSignatureMismatchException();
			}
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			if(args.Length != 2)
			{
				throw new FunctionSignatureMismatchException();
			}

			try
			{
				VectorDataType operand1=(VectorDataType)args[0];
				NumericType operand2=(NumericType)args[1];
				// Any failure inside VectorAt, such as a rejected index, is reported to the caller
				// as a signature mismatch rather than its own exception.
				return operand1.VectorAt(operand2);
			}
			catch(Exception)
			{}

			throw new FunctionSignatureMismatchException();

		}

		public Type GetTypedEvaluationType(Type[] types)
		{
			TestEvaluation(types);
			return typeof(VectorDataType);
		}

		public Type[] GetPossibleTypedEvaluationTypes()
		{
			Type[] types= new Type[1]{typeof(VectorDataType)};

			return types;
		}
	}

	internal class TrimEndVectorImplementation : IFunctionImplementation
	{
		public TrimEndVectorImplementation()
		{}

		/*
		*	IFunctionImplementation Implementation
		*/
		public void TestEvaluation(Type[] types)
		{
			if(types.Length == 1 &&
			   types[0]==typeof(VectorDataType))
			{
				return;
			}
			else
			{
				throw new FunctionSignatureMismatchException();
			}
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			if(args.Length != 1)
			{
				throw new FunctionSignatureMismatchException();
			}

			try
			{
				VectorDataType operand1=(VectorDataType)args[0];
			    // A wrong argument type surfaces here as an InvalidCastException and is likewise
			    // reported as a signature mismatch.
			    return operand1.TrimEndVector();
			}
			catch(Exception)
			{}

			throw new FunctionSignatureMismatchException();

		}

		public Type GetTypedEvaluationType(Type[] types)
		{
			TestEvaluation(types);
			return typeof(VectorDataType);
		}

		public Type[] GetPossibleTypedEvaluationTypes()
		{
			Type[] types= new Type[1]{typeof(VectorDataType)};

			return types;
		}
	}

}
