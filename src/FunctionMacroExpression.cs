/*
 * Stands for a reference to a function macro inside an expression: the macro's stored expression
 * text is parsed on demand, and every operation delegates to that parsed tree. Parsed trees are
 * kept in an intermediate-expression cache keyed by macro text. The parser passes its own cache
 * in, so macro references within one parse share it and identical macro text is parsed once.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.Nls;

namespace Agilent.BELDEREX.Scripting
{
	internal class FunctionMacroExpression : Expression
	{
		FunctionMacro functionMacro;
		IIdentifiableScriptObjectPool pool;
		IntermediateExpressionCollection cache;
		
		public FunctionMacroExpression() {
			functionMacro = null;
			cache = new IntermediateExpressionCollection();
		}
		
		public FunctionMacroExpression(FunctionMacro initFunctionMacro, IIdentifiableScriptObjectPool initPool, IntermediateExpressionCollection cache)
			: this()
		{
			functionMacro = initFunctionMacro;
			pool = initPool;
			this.cache = cache;
		}
		
		public FunctionMacro FunctionMacroObject {
			get { return functionMacro; }
			set { functionMacro = value; }
		}

		#region Expression implementation
		public override bool Contains(IdentifiableScriptObject obj)
		{
			if (object.ReferenceEquals(functionMacro, obj)) {
				return true;
			} else {
				if (Expression.Contains(obj)) {
					return true;
				}
			}
			return false;
		}

		public override ScriptDataType DoTypedEvaluation()
		{
			if (functionMacro == null) {
				throw new InvalidOperationException("unable to access under current object condition");
			}
			return Expression.DoTypedEvaluation();
		}

		public override Type GetTypedEvaluationType()
		{
			if (functionMacro == null) {
				throw new InvalidOperationException("unable to access under current object condition");
			}
			return Expression.GetTypedEvaluationType();
		}

		public override object DoEvaluation()
		{
			if (functionMacro == null) {
				throw new InvalidOperationException("unable to access under current object condition");
			}
			return Expression.DoEvaluation();
		}
		
		public override void CheckEvaluationValidity()
		{
			Expression.CheckEvaluationValidity();
		}
		#endregion Expression implementation

		public override string ToString()
		{
			// Only the label is produced, so printing and re-parsing yields the macro reference
			// again, not its expansion.
			return functionMacro.Label;
		}

		#region IRankable implementation
		protected override int GetRank()
		{
			return Expression.Rank;
		}
		#endregion IRankable implementation
		
		private Expression Expression {
			get {
				try {
					// Looks up by macro text; a miss parses with the same pool and cache, so
					// nested macros fill the same cache, and the result is stored for the next
					// access.
					IntermediateExpression exExpression = cache.Find(functionMacro.MacroExpression);
					if (exExpression == null) {
						ExpressionParser parser = new ExpressionParser();
						Expression expression =
							parser.Parse(functionMacro.MacroExpression, pool, cache);
						cache.Add(exExpression = new IntermediateExpression(functionMacro.MacroExpression, expression));
					}
					return exExpression.Expression;
				} catch (ScriptingException ex) {
					// Scripting errors from parsing are wrapped with the macro label and its text.
					throw new FunctionMacroParseFailureException(functionMacro.Label,functionMacro.MacroExpression, ex);
				}
			}
		}
	}
}
