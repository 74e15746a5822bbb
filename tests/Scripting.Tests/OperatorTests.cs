/*
 * Checks operators: precedence and brackets, unit-prefixed literals, validity carried through
 * arithmetic and comparisons, logic on nonzero values, string joining and searching with doubled
 * quotes, reading numbers with value(), and vectors mixed with numbers element by element.
 */
using System;
using Agilent.BELDEREX.Scripting;
using Xunit;
using static Scripting.Tests.Formula;

namespace Scripting.Tests
{
    public class OperatorTests
    {
        [Fact]
        public void ArithmeticFollowsPrecedenceBracketsAndPrefixedLiterals()
        {
            // 4^2=16, times 3 is 48, plus 2 is 50; -2^2 is -4 because the power binds before the
            // sign; 1.5m*2k is 0.0015*2000=3.
            Assert.Equal(50, Value("2+3*4^2"));
            Assert.Equal(20, Value("(2+3)*4"));
            Assert.Equal(-4, Value("-2^2"));
            Assert.Equal(3, Value("1.5m*2k"));
            Assert.Equal(2, Value("2E-3*1000"));
            Assert.Equal(-2, Value("1-3"));
            Assert.Equal(2.5, Value("10/4"));
        }

        [Fact]
        public void ArithmeticKeepsValidityOfBothOperandsAndIeeeResults()
        {
            Variable x = Invalid("x", 5);
            Assert.False(Number("x+1", x).Validity.Valid);
            // The sum keeps its value 6 but is invalid because one operand is.
            Assert.Equal(6, Value("x+1", x));
            Assert.True(Number("2*3").Validity.Valid);
            Assert.Equal(double.PositiveInfinity, Value("1/0"));
            // The test expects a negative base with exponent 0.5 to give sqrt(8), and a whole
            // exponent to keep the sign.
            Assert.Equal(Math.Sqrt(8), Value("(0-8)^0.5"), 12);
            Assert.Equal(-8, Value("(0-2)^3"));
        }

        [Fact]
        public void ComparisonsGiveOneOrZero()
        {
            Assert.Equal(1, Value("3>2"));
            Assert.Equal(0, Value("3<=2"));
            Assert.Equal(1, Value("2>=2"));
            Assert.Equal(1, Value("1<2"));
            Assert.Equal(1, Value("2=2"));
            Assert.Equal(0, Value("2<>2"));
            Assert.Equal(1, Value("\"a\"=\"a\""));
            Assert.Equal("0 1 0", Row("v=2", Vector("v", 1, 2, 3)));
        }

        [Fact]
        public void ComparisonWithAnInvalidNumberIsInvalid()
        {
            Assert.False(Number("x=5", Invalid("x", 5)).Validity.Valid);
            // Elements compare pair by pair; where both sides are NaN the result is invalid NaN
            // rather than 1 or 0.
            Assert.Equal("1 NaN? 0", Row("v=w", Vector("v", 1, double.NaN, 3), Vector("w", 1, double.NaN, 4)));
        }

        [Fact]
        public void LogicalOperatorsTreatNonZeroAsTrue()
        {
            Assert.Equal(0, Value("1 AND 0"));
            Assert.Equal(1, Value("-3 AND 0.5"));
            Assert.Equal(1, Value("1 OR 0"));
            Assert.Equal(0, Value("1 XOR 1"));
            Assert.Equal(1, Value("NOT 0"));
            // AND binds tighter than OR: 1 OR (0 AND 0) is 1, whereas (1 OR 0) AND 0 would be 0.
            Assert.Equal(1, Value("1 OR 0 AND 0"));
            Assert.Equal("0 1 1", Row("v AND 1", Vector("v", 0, 2, 3)));
            Assert.Equal("1 0 0", Row("NOT v", Vector("v", 0, 2, 3)));
        }

        [Fact]
        public void StringsConcatenateSearchCutAndConvert()
        {
            Assert.Equal("abcd", Eval("\"ab\"+\"cd\"").ToString());
            // Indexes count from 0, so "l" is found at 2 and missing text gives -1; substring
            // takes a start and a length and gives empty text when start plus length runs past the
            // end.
            Assert.Equal(2, Value("index(\"hello\", \"l\")"));
            Assert.Equal(-1, Value("index(\"hello\", \"z\")"));
            Assert.Equal("ell", Eval("substring(\"hello\", 1, 3)").ToString());
            Assert.Equal("", Eval("substring(\"hello\", 4, 3)").ToString());
            Assert.Equal("1.5", Eval("string(1.5)").ToString());
            Assert.Equal(2000, Value("value(\"2k\")"));
        }

        [Fact]
        public void DoubledQuotesStandForOneQuote()
        {
            Assert.Equal("a\"bc", Eval("\"a\"\"b\"+\"c\"").ToString());
            // The literal holds a, a quote and b, so b sits at index 2 and the sum is 3.
            Assert.Equal(3, Value("index(\"a\"\"b\", \"b\")+1"));
            Assert.Equal("\"!", Eval("substring(\"x\"\"y\", 1, 1)+\"!\"").ToString());
        }

        [Fact]
        public void ValueReadsOnlyNumbersWithOnePrefix()
        {
            Assert.Equal(0.0015, Value("value(\"1.5m\")"));
            Assert.Equal(0.002, Value("value(\"2E-3\")"));
            Assert.Equal(3e-15, Value("value(\"3f\")"));
            // Text that is not one number with at most one prefix reads as 0: an expression, a
            // bare prefix, two prefixes or NaN.
            Assert.Equal(0, Value("value(\"1-3\")"));
            Assert.Equal(0, Value("value(\"k\")"));
            Assert.Equal(0, Value("value(\"2mk\")"));
            Assert.Equal(0, Value("value(\"NaN\")"));
        }

        [Fact]
        public void VectorsMixWithNumbersElementByElement()
        {
            Variable v = Vector("v", 1, 2, 3);
            Assert.Equal("2 3 4", Row("v+1", v));
            Assert.Equal("2 4 6", Row("v*w", v, Vector("w", 2, 2, 2)));
            Assert.Equal("0 1 2", Row("v-1", v));
            Assert.Equal("1 4 9", Row("v^2", v));
            // With lengths 3 and 2 the third element has no partner and becomes invalid NaN.
            Assert.Equal("2 3 NaN?", Row("v+w", v, Vector("w", 1, 1)));
        }

        [Fact]
        public void AnInvalidNumberWidenedOverAVectorStaysInvalid()
        {
            Variable x = Invalid("x", 5);
            Variable v = Vector("v", 1, 2, 3);
            Assert.Equal("6? 7? 8?", Row("x+v", x, v));
            Assert.Equal("5? 5? 5?", Row("cond(v, 9, x, 0)", x, v));
            // The invalid number is widened to the vector's length and copied into each element
            // with its invalid mark; storeAt widens it to three elements before storing 9.
            Assert.Equal("5? 5? 9", Row("storeAt(x, 3, 1, 9)", x));
        }
    }
}
