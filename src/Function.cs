/*
 * Wraps an IFunctionImplementation under a label so it can sit in a script object pool, forwarding
 * signature checks and evaluation to it and translating its failures. NlsException from the
 * implementation becomes FunctionExecutionException carrying the label, while
 * FunctionAbendException is unwrapped to its inner exception when it has one.
 */
using System;
using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the IFunction interface, which is a ServiceInterface defined in this library.
	/// </summary>
	public class Function : IdentifiableScriptObject, IFunction
	{
		IFunctionImplementation implementation;

		public Function(string initLabel, IFunctionImplementation initImplementation) : base(initLabel)
		{
			implementation = initImplementation;
		}

		#region IFunction implementation
		public void TestEvaluation(Type[] types)
		{
			try {
				implementation.TestEvaluation(types);
			} catch (NlsException ex) {
				throw new FunctionExecutionException(Label, ex);
			}
		}

		public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
		{
			try {
				return implementation.DoTypedEvaluation(args);
			} catch (FunctionAbendException ex) {
				throw (ex.InnerException == null) ? ex : ex.InnerException;
			} catch (NlsException ex) {
				throw new FunctionExecutionException(Label, ex);
			}
		}

		public Type GetTypedEvaluationType(Type[] types)
		{
			// The signature is checked, with errors translated, before the implementation is asked
			// for the result type.
			TestEvaluation(types);
			return implementation.GetTypedEvaluationType(types);
		}

		public object DoEvaluation(ScriptDataType[] args)
		{
			try {
				// Same path as DoTypedEvaluation, but returns the plain Obj of the typed result.
				return implementation.DoTypedEvaluation(args).Obj;
			} catch (FunctionAbendException ex) {
				throw (ex.InnerException == null) ? ex : ex.InnerException;
			} catch (NlsException ex) {
				throw new FunctionExecutionException(Label, ex);
			}
		}
		#endregion IFunction implementation

		#region IIdentifiableScriptObject implementation
		public override bool IsTypedEvaluationType(Type evalType)
		{
			// Test every element of PossibleTypedEvaluationTypes
			foreach (Type myPossibleType in implementation.GetPossibleTypedEvaluationTypes()) {
				if (IdentifiableScriptObject.IsInheritedFrom(myPossibleType, evalType)) {
					return true;
				}
			}
			return false;
		}
		#endregion IIdentifiableScriptObject implementation

		#region IFunction implementation
		public int Rank
		{
			get {
				IRankable rankable = implementation as IRankable;
				if (rankable != null) {
					return rankable.Rank;
				} else {
					// An implementation without IRankable has no rank, and asking for one throws.
					throw new UnknownRankException();
				}
			}
		}
		#endregion IFunction implementation
	}
}
