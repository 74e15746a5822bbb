/*
 * Represents a call to a pool function whose arguments are kept as raw strings from the call text.
 * The argument strings are parsed lazily on first use of ArgExpressions, each with a new parser
 * against the stored pool, and the parsed trees are cached for later calls. Type checks,
 * evaluation, Contains and rank all go through those argument trees, typing or evaluating each
 * argument again on every call.
 */
using System;
using System.Collections;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Implements the expression to call a function in the expression system.
	/// </summary>
	internal class FunctionExpression : Expression
	{
		Function function;
		string[] args;
		IIdentifiableScriptObjectPool pool;
		
		Expression[] argExpressionsCache;

		public FunctionExpression() {
			function = null;
			args = null;
			pool = null;
			argExpressionsCache = null;
		}

		public FunctionExpression(Function initFunction, string[] initArgs,
			IIdentifiableScriptObjectPool initPool) : this()
		{
			function = initFunction;
			args = initArgs;
			pool = initPool;
		}
		
		public Function FunctionObject
		{
			get { return function; }
			set { function = value; }
		}

		#region Expression implementation
		public override bool Contains(IdentifiableScriptObject obj)
		{
			// Matches the function by reference, then searches the argument trees, which parses
			// them if they are not parsed yet.
			if (object.ReferenceEquals(function, obj)) {
				return true;
			} else {
				for (int i=0; i<ArgExpressions.Length; i++) {
					if (ArgExpressions[i].Contains(obj)) {
						return true;
					}
				}
			}
			return false;
		}

		public override ScriptDataType DoTypedEvaluation()
		{
			if (function == null) {
				throw new InvalidOperationException("unable to access under current object condition");
			}
			return function.DoTypedEvaluation(ArgValues);
		}

		public override Type GetTypedEvaluationType()
		{
			if (function == null) {
				throw new InvalidOperationException("This method is unable to access under current object condition");
			}
			return function.GetTypedEvaluationType(ArgTypes);
		}

		public override object DoEvaluation()
		{
			if (function == null) {
				throw new InvalidOperationException("unable to access under current object condition");
			}
			return function.DoEvaluation(ArgValues);
		}
		
		public override void CheckEvaluationValidity()
		{
			// Reading ArgTypes forces argument parsing, so argument syntax errors also surface
			// during the outer parse's validity check.
			function.TestEvaluation(ArgTypes);
		}
		#endregion Expression implementation

		/// <summary>
		/// The call as written, so that it parses again; f with no args gives "f()".
		/// </summary>
		public override string ToString()
		{
			// Example: args {"x","y"} builds "f(x", then "f(x,", then "f(x,y)"; with no args the
			// loop adds nothing and the return appends the ")".
			string str = function.Label + "(";
			for (int i=0; i<args.Length; i++) {
				str += args[i];
				if (i != args.Length-1) {
					str += ",";
				} else {
					str += ")";
				}
			}
			return (args.Length == 0) ? str + ")" : str;
		}
		
		private ScriptDataType[] ArgValues {
			get {
				// Arguments are evaluated left to right, anew on each call.
				ScriptDataType[] values = new ScriptDataType[ArgExpressions.Length];
				for (int i=0; i<ArgExpressions.Length; i++) {
					values[i] = ArgExpressions[i].DoTypedEvaluation();
				}
				return values;
			}
		}
		
		private Type[] ArgTypes {
			get {
				Type[] types = new Type[ArgExpressions.Length];
				for (int i=0; i<ArgExpressions.Length; i++) {
					types[i] = ArgExpressions[i].GetTypedEvaluationType();
				}
				return types;
			}
		}

		private Expression[] ArgExpressions {
			get {
				if (argExpressionsCache == null) {
					ArrayList argsList = new ArrayList();
					for (int i=0; i<args.Length; i++) {
						try {
							ExpressionParser parser = new ExpressionParser();
							// Each argument is parsed with a fresh intermediate cache, not the
							// cache of the enclosing parse.
							Expression arg = parser.Parse(args[i], pool);
							argsList.Add(arg);
						} catch (ScriptingException ex) {
							// Parse errors are wrapped with the function label and the failing
							// argument text.
							throw new FunctionArgumentsParseFailureException(function.Label, args[i], ex);
						}
					}
					argExpressionsCache = (Expression[]) argsList.ToArray(typeof(Expression));
				}
				return argExpressionsCache;
			}
		}
		
		#region IRankable implementation
		protected override int GetRank()
		{
			int fixedArgsRank = 0;
			for (int i=0; i<ArgExpressions.Length; i++) {
				fixedArgsRank = Math.Max(fixedArgsRank, ArgExpressions[i].Rank);
			}
			// Example: a function of rank 1 over arguments of rank 0 and 2 gives 1 + 2 = 3.
			return function.Rank + fixedArgsRank;
		}
		#endregion IRankable implementation

	}

}
