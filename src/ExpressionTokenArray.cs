/*
 * Holds a mutable list of parser tokens and answers the structural questions ParseTokens asks:
 * whether one bracket pair wraps everything, which top-level operator to split at, and where a
 * token sits. Splitting produces two new arrays, while bracket and operator removal edit this one
 * in place. Methods that read tokens[0] assume the array is not empty.
 */
using System;
using System.Collections;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Holds the tokens of an expression during parsing.
	/// </summary>
	internal class ExpressionTokenArray
	{
		private ArrayList tokens;

		public ExpressionTokenArray(ExpressionToken[] initTokens)
		{
			tokens = new ArrayList(initTokens);
		}

		public int Count {
			get { return tokens.Count; }
		}

		public ExpressionToken this[int index] {
			get { return (ExpressionToken) tokens[index]; }
		}

		public void RemoveMonomialOperator()
		{
			tokens.Remove(tokens[0]);
		}

		public bool IsBrackettedExpression()
		{
			BracketToken first = tokens[0] as BracketToken;
			if (first == null || !first.IsOpen()) {
				return false;
			}

			// Example "(a)(b)": the ")" at index 2 brings depth to 0 before the end, so the first
			// pair does not enclose the whole range. A lone "(" fails because the last token is
			// not a close bracket.
			int depth = 1;
			for (int i=1; i<tokens.Count-1; i++) {
				BracketToken bracket = tokens[i] as BracketToken;
				if (bracket != null) {
					if (bracket.IsOpen()) {
						depth++;
					} else if (bracket.IsClose()) {
						depth--;
					}
					if (depth == 0) {
						// the first bracket closes before the end
						return false;
					}
				}
			}

			BracketToken last = tokens[tokens.Count-1] as BracketToken;
			return last != null && last.IsClose() && depth == 1;
		}

		public void RemoveBrackets()
		{
			if (!IsBrackettedExpression()) {
				throw new InvalidOperationException("Not bracketted expression");
			}
			tokens.Remove(tokens[0]);
			tokens.Remove(tokens[tokens.Count-1]);
		}

		public ExpressionTokenArray[] SplitTokenArray(ExpressionToken token)
		{
			// The operator token itself goes into neither half; the left half holds the tokens
			// before it and the right half those after it.
			int index = tokens.IndexOf(token);
			ExpressionTokenArray[] result = new ExpressionTokenArray[2];
			result[0] = new ExpressionTokenArray(
				(ExpressionToken[]) tokens.GetRange(0, index).ToArray(typeof(ExpressionToken)));
			result[1] = new ExpressionTokenArray(
				(ExpressionToken[]) tokens.GetRange(index + 1, tokens.Count - index - 1).ToArray(typeof(ExpressionToken)));
			return result;
		}

		public OperatorToken FindLowestPriorityOperator()
		{
			// Starts one above the highest priority, so the first operator found always qualifies
			// and the smallest Priority value ends up chosen.
			int lowestPriority = ParserSemantics.GetHighestOperatorPriority() + 1;
			int lowestIndex = -1;
			int depth = 0;
			bool inBrackets = false;

			for (int i=0; i<tokens.Count; i++) {
				ExpressionToken token = (ExpressionToken) tokens[i];

				BracketToken bracket = token as BracketToken;
				if (bracket != null) {
					if (bracket.IsOpen()) {
						inBrackets = true;
						depth++;
						continue;
					}
					// A close bracket with no open one drives depth below zero and raises a
					// mismatch; an open bracket left unclosed is caught after the loop.
					if (bracket.IsClose()) {
						depth--;
						if (depth > 0) {
							continue;
						}
						if (depth == 0) {
							inBrackets = false;
							continue;
						}
						throw new BracketMismatchException();
					}
				}

				OperatorToken op = token as OperatorToken;
				if (!inBrackets && op != null) {
					// the rightmost operator of the lowest priority wins
					if (op.Priority <= lowestPriority) {
						lowestPriority = op.Priority;
						lowestIndex = i;
					}
				}
			}

			if (inBrackets) {
				throw new BracketMismatchException();
			}
			if (lowestIndex < 0) {
				return null;
			}
			return (OperatorToken) tokens[lowestIndex];
		}

		public bool IsFirstToken(ExpressionToken token)
		{
			return tokens.IndexOf(token) == 0;
		}

		public bool IsLastToken(ExpressionToken token)
		{
			return tokens.IndexOf(token) == tokens.Count - 1;
		}
	}
}
