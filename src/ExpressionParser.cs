/*
 * Turns an expression string into an Expression tree, resolving names against a script object
 * pool. The string is split into token strings, and each becomes a bracket, operator or operand
 * token tagged with its source position. ParseTokens then recurses: an outer bracket pair becomes
 * a RoundBracketExpression, otherwise the operator of smallest Priority value outside brackets
 * splits the tokens into one or two child trees, and a lone token becomes a leaf. Function macro
 * leaves receive the same intermediate-expression cache as the outer parse, and the finished tree
 * is type-checked once before it is returned.
 */
using System;
using System.Collections;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Parses a string expression into a tree of expression objects.
	/// </summary>
	public class ExpressionParser : MarshalByRefObject, IExpressionParser
	{
		public ExpressionParser() {
		}

		#region IExpressionParser implementation
		IExpression IExpressionParser.Parse(string stringExpression, IIdentifiableScriptObjectPool pool)
		{
			return Parse(stringExpression, pool);
		}
		#endregion IExpressionParser implementation

		/// <summary>
		/// Each call gets its own fresh cache, so parsed macros are not shared between separate
		/// calls.
		/// </summary>
		public Expression Parse(string stringExpression, IIdentifiableScriptObjectPool pool)
		{
			return Parse(stringExpression, pool, CreateIntermediateExpressionCollection());
		}

		public Expression Parse(string stringExpression, IIdentifiableScriptObjectPool pool, IIntermediateExpressionCollection cache)
		{
			// The cast requires the concrete pool class; any other IIdentifiableScriptObjectPool
			// implementation fails here with InvalidCastException.
			IdentifiableScriptObjectPool objectPool = (IdentifiableScriptObjectPool) pool;
			ExpressionTokenArray tokens = new ExpressionTokenArray(ConvertToTokenArray(stringExpression, objectPool));
			if (tokens.Count == 0) {
				throw new MissingOperandException(0);
			}
			Expression expression = ParseTokens(tokens, objectPool, (IntermediateExpressionCollection) cache);
			// Validity is checked over the whole finished tree, so a type mismatch anywhere fails
			// the parse instead of surfacing later at evaluation.
			expression.CheckEvaluationValidity();
			return expression;
		}

		public static IIntermediateExpressionCollection CreateIntermediateExpressionCollection()
		{
			return new IntermediateExpressionCollection();
		}

		private ExpressionToken[] ConvertToTokenArray(string stringExpression, IdentifiableScriptObjectPool pool)
		{
			ArrayList tokens = new ArrayList();
			string[] tokenStrings = ParserSemantics.SplitToTokenStrings(stringExpression);
			int position = 0;
			int searchFrom = 0;
			foreach (string tokenString in tokenStrings) {
				// Each search starts after the previous token, so repeated token text maps to
				// successive occurrences. A token whose text is not in the source (a doubled quote
				// made one) keeps the position where it was.
				int found = stringExpression.IndexOf(tokenString, searchFrom);
				if (found >= 0) {
					position = found;
					searchFrom = found + tokenString.Length;
				}
				// Classification order matters: bracket text is tested before operator text, and
				// anything that is neither becomes an operand resolved against the pool.
				if (ParserSemantics.IsOpenBracket(tokenString) || ParserSemantics.IsCloseBracket(tokenString)) {
					tokens.Add(new BracketToken(tokenString, position));
				} else if (ParserSemantics.IsOperatorString(tokenString)) {
					tokens.Add(new OperatorToken(tokenString, position));
				} else {
					tokens.Add(new OperandToken(tokenString, position, pool));
				}
			}
			return (ExpressionToken[]) tokens.ToArray(typeof(ExpressionToken));
		}

		/// <summary>
		/// Callers keep the token array non-empty: Parse rejects an empty string, and every
		/// recursive call is preceded by a count check or an edge check.
		/// </summary>
		private Expression ParseTokens(ExpressionTokenArray tokens, IdentifiableScriptObjectPool pool, IntermediateExpressionCollection cache)
		{
			Expression expression;
			Expression[] children;

			// Only a bracket pair enclosing the whole range counts; "(a)(b)" is not bracketed and
			// falls through. For "()" the inner range is empty and the error points just past the
			// "(".
			if (tokens.IsBrackettedExpression()) {
				BracketToken openBracket = (BracketToken) tokens[0];
				tokens.RemoveBrackets();
				if (tokens.Count == 0) {
					throw new MissingOperandException(openBracket.Index + openBracket.TokenString.Length);
				}
				children = CreateMonomialChild(tokens, pool, cache);
				expression = new RoundBracketExpression(children);
				children[0].Parent = expression;
				return expression;
			}

			// Among operators of equal priority the rightmost wins, so for x op y op z the split
			// is at the second op, and the tree evaluates as (x op y) op z.
			OperatorToken op = tokens.FindLowestPriorityOperator();
			if (op != null) {
				// A monomial operator is taken as unary only at the very start; elsewhere the same
				// operator goes to the binomial branch if it has one, and otherwise is rejected as
				// misplaced.
				if (op.IsMonomial() && tokens.IsFirstToken(op)) {
					tokens.RemoveMonomialOperator();
					if (tokens.Count == 0) {
						throw new MissingOperandException(op.Index + op.TokenString.Length);
					}
					children = CreateMonomialChild(tokens, pool, cache);
					// The operator's expression type is built through a constructor taking an
					// Expression[]; the parent link is set afterwards because the child exists
					// before its parent.
					expression = (Expression) Activator.CreateInstance(op.GetExpressionType(), new object[] { children });
					children[0].Parent = expression;
				} else if (op.IsBinomial()) {
					// An operator as the first or last token has no operand on that side, so the
					// error points just past the operator.
					if (tokens.IsFirstToken(op) || tokens.IsLastToken(op)) {
						throw new MissingOperandException(op.Index + op.TokenString.Length);
					}
					children = CreateBinomialChildren(tokens.SplitTokenArray(op), pool, cache);
					expression = (Expression) Activator.CreateInstance(op.GetExpressionType(), new object[] { children });
					children[0].Parent = expression;
					children[1].Parent = expression;
				} else {
					throw new OperatorLocationErrorException(op.TokenString);
				}
			} else if (tokens.Count == 1) {
				Type expressionType = tokens[0].GetExpressionType();
				OperandToken operand = (OperandToken) tokens[0];
				if (expressionType == typeof(LiteralExpression)) {
					expression = new LiteralExpression((Constant) operand.GetScriptObject(), operand.ToString());
				} else if (expressionType == typeof(ConstantExpression)) {
					expression = new ConstantExpression((Constant) operand.GetScriptObject());
				} else if (expressionType == typeof(VariableExpression)) {
					expression = new VariableExpression((Variable) operand.GetScriptObject());
				} else if (expressionType == typeof(FunctionExpression)) {
					expression = new FunctionExpression((Function) operand.GetScriptObject(),
						ParserSemantics.GetFunctionArgumentStrings(operand.ToString()), pool);
				} else if (expressionType == typeof(FunctionMacroExpression)) {
					expression = new FunctionMacroExpression((FunctionMacro) operand.GetScriptObject(), pool, cache);
				} else {
					throw new InvalidOperationException("Here is never run");
				}
			} else {
				// Several tokens and no operator outside brackets, for example "a b", are reported
				// as a missing operator just after the first token.
				throw new MissingOperatorException(tokens[0].Index + tokens[0].TokenString.Length);
			}
			return expression;
		}

		private Expression[] CreateMonomialChild(ExpressionTokenArray tokens, IdentifiableScriptObjectPool pool, IntermediateExpressionCollection cache)
		{
			return new Expression[] { ParseTokens(tokens, pool, cache) };
		}

		private Expression[] CreateBinomialChildren(ExpressionTokenArray[] tokenArrays, IdentifiableScriptObjectPool pool, IntermediateExpressionCollection cache)
		{
			Expression[] children = new Expression[2];
			// The left subtree is parsed before the right, so an error on the left side is raised
			// first.
			children[0] = ParseTokens(tokenArrays[0], pool, cache);
			children[1] = ParseTokens(tokenArrays[1], pool, cache);
			return children;
		}
	}
}
