/*
 * Base type for tokens produced by the expression parser; each token keeps its source text and an
 * index given at construction. BracketToken accepts only text that ParserSemantics recognizes as
 * an open or close bracket, and it records which kind it is. A bracket has no expression type.
 */
#region Using directives

using System;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Scripting.ServiceInterface;

#endregion

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Expression Token base class of open and close bracket, operator,
    /// and operand.
    /// </summary>
    abstract class ExpressionToken
    {
        #region Private attributes

        /// <summary>
        /// The token's text, which ToString also returns.
        /// </summary>
        private string tokenString;
        private int index;

        #endregion

        #region Public Constructor

        /// <summary>
        /// Generate an object for given string.
        /// </summary>
        /// <param name="initTokenString">token string</param>
        public ExpressionToken(string initTokenString, int initIndex)
        {
            this.tokenString = initTokenString;
            this.index = initIndex;
        }

        #endregion

        #region Pubic property(s)

        public string TokenString
        {
            get { return this.tokenString; }
        }

        public int Index
        {
            get { return this.index; }
        }

        #endregion

        #region Pubic function(s)

        public override string ToString()
        {
            return tokenString;
        }

        #endregion

        public abstract Type GetExpressionType();
    }

    /// <summary>
    /// Expression Token to manage open/clase bracket.
    /// </summary>
    class BracketToken : ExpressionToken
    {
        private Boolean open;

        public BracketToken(string initBracketString, int initIndex)
            : base(initBracketString, initIndex)
        {
            // Any string that is neither an open nor a close bracket is rejected with
            // ArgumentException.
            if (!ParserSemantics.IsOpenBracket(this.TokenString) && !ParserSemantics.IsCloseBracket(this.TokenString))
                throw new ArgumentException("Not bracket string");
            // Only the open case is stored; IsClose is its negation, so a token is always exactly
            // one of the two kinds.
            this.open = ParserSemantics.IsOpenBracket(initBracketString);
        }

        public Boolean IsOpen()
        {
            return open;
        }

        public Boolean IsClose()
        {
            return !open;
        }

        public override Type GetExpressionType()
        {
            // Brackets never map to an expression type, so this method throws on every call.
            throw new InvalidOperationException("This methos is always unable to use.");
        }
    }
}
