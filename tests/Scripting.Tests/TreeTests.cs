/*
 * Unit tests for parsed expression trees. Each test parses a formula together with the variables
 * and macros it may name, then checks the tree's printed text, its Rank or its Contains answer.
 * The printing tests also reparse the printed text and compare the evaluated results.
 */
using Agilent.BELDEREX.Scripting;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Xunit;
using static Scripting.Tests.Formula;

namespace Scripting.Tests
{
    public class TreeTests
    {
        [Fact]
        public void ToStringGivesTheFormulaBack()
        {
            Variable x = new Variable("x", new NumericType(2));
            FunctionMacro m = new FunctionMacro("m", "x+1");
            string[] formulas = { "1+2*3", "(1+2)*x", "-x^2", "x AND 1 OR NOT 0 XOR 1", "x<>1", "x>=1", "abs(x-3)", "m*2", "\"a\"+\"b\"", "1.5m" };
            foreach (string formula in formulas)
            {
                Expression expression = Parse(formula, x, m);
                // Spaces are stripped on both sides, so only the tokens and brackets must match.
                Assert.Equal(formula.Replace(" ", ""), expression.ToString().Replace(" ", ""));
                // Reparsing the printout must evaluate alike; with x at 2, printing "(1+2)*x"
                // without its brackets would give 5 instead of 6.
                Assert.Equal(expression.DoTypedEvaluation().ToString(), Parse(expression.ToString(), x, m).DoTypedEvaluation().ToString());
            }
        }

        [Fact]
        public void ToStringOverridesObjectToString()
        {
            Expression expression = Parse("1+2");
            object asObject = expression;
            IExpression asInterface = expression;
            Assert.Equal("1+2", asObject.ToString());
            Assert.Equal("1+2", asInterface.ToString());
            // String interpolation goes through the object override too.
            Assert.Equal("[1+2]", $"[{expression}]");
        }

        [Fact]
        public void ACallWithoutArgumentsPrintsItsBrackets()
        {
            Expression expression = Parse("@TIMEDATE()");
            Assert.Equal("@TIMEDATE()", expression.ToString());
            // The empty brackets must survive printing so the reparsed call still evaluates to a
            // number.
            Assert.IsType<NumericType>(Parse(expression.ToString()).DoTypedEvaluation());
        }

        [Fact]
        public void RankAddsTheRankOfTheFunctions()
        {
            Variable x = new Variable("x", new NumericType(2));
            // Here abs adds nothing, each min adds one, and nested min calls add up to 2.
            Assert.Equal(0, Parse("1+abs(x)", x).Rank);
            Assert.Equal(1, Parse("1+min(x)", x).Rank);
            Assert.Equal(2, Parse("min(min(x)*2)", x).Rank);
            // A macro's body counts, so m brings min's rank of 1.
            Assert.Equal(1, Parse("m", x, new FunctionMacro("m", "min(x)")).Rank);
            // Reading Rank throws for a vector variable and for avg.
            Assert.Throws<UnknownRankException>(() => Parse("v+1", Vector("v", 1, 2)).Rank);
            Assert.Throws<UnknownRankException>(() => Parse("avg(x)", x).Rank);
        }

        [Fact]
        public void ContainsFindsObjectsInArgumentsAndMacros()
        {
            Variable x = new Variable("x", new NumericType(2));
            Variable y = new Variable("y", new NumericType(3));
            FunctionMacro m = new FunctionMacro("m", "abs(x)");
            // Contains searches inside m's body, finding x although only m is written.
            Assert.True(Parse("1+m", x, y, m).Contains(x));
            Assert.True(Parse("1+m", x, y, m).Contains(m));
            Assert.False(Parse("1+m", x, y, m).Contains(y));
            // Brackets do not hide y from Contains.
            Assert.True(Parse("(y)", x, y, m).Contains(y));
        }
    }
}
