/*
 * Checks the built-in functions: math on numbers and element by element on vectors, vector
 * functions such as at, diff, integ, mavg and storeAt with indexes from 1, cond, the
 * value-and-position pairs of min2, max2 and lastValid2, and the built-in constants and clock.
 */
using System;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Scripting;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Xunit;
using static Scripting.Tests.Formula;

namespace Scripting.Tests
{
    public class FunctionTests
    {
        [Fact]
        public void MathFunctionsWorkOnNumbersAndVectors()
        {
            Assert.Equal(2, Value("abs(0-2)"));
            // The test expects sqrt and lgt of a negative number to act on its magnitude: sqrt(-9)
            // is 3 and lgt(-100) is 2.
            Assert.Equal(3, Value("sqrt(0-9)"));
            Assert.Equal(1, Value("exp(0)"));
            Assert.Equal(2, Value("log(exp(2))"), 12);
            Assert.Equal(2, Value("lgt(0-100)"));
            Assert.Equal(0, Value("sin(0)"));
            Assert.Equal(1, Value("cos(0)"));
            Assert.Equal(0, Value("tan(0)"));
            Assert.Equal(Math.PI / 2, Value("asin(1)"));
            Assert.Equal(0, Value("acos(1)"));
            Assert.Equal(Math.PI / 4, Value("atan(1)"));
            // atan2 takes y then x: y=1 with x=-1 lies in the second quadrant, giving 3π/4.
            Assert.Equal(3 * Math.PI / 4, Value("atan2(1, 0-1)"));
            Assert.Equal(2, Value("ceil(1.2)"));
            Assert.Equal(1, Value("floor(1.8)"));
            Assert.Equal("1 2 3", Row("abs(v)", Vector("v", -1, 2, -3)));
        }

        [Fact]
        public void MathFunctionsOutsideTheirDomainGiveInvalidNaN()
        {
            Assert.False(Number("asin(2)").Validity.Valid);
            Assert.True(double.IsNaN(Value("acos(0-2)")));
            // Out-of-domain elements become NaN marked invalid, while the other elements of the
            // same vector stay valid.
            Assert.Equal("NaN? 0", Row("asin(v)", Vector("v", 2, 0)));
        }

        [Fact]
        public void VectorFunctionsComputeOverEachVector()
        {
            Variable v = Vector("v", 1, 4, 9, 16);
            Assert.Equal("4", Row("at(v, 2)", v));
            // A fractional index interpolates: 2.5 lies halfway between 4 and 9, giving 6.5.
            Assert.Equal("6.5", Row("at(v, 2.5)", v));
            Assert.Equal(9, Value("at(v, 3, 1)", v));
            Assert.Equal("7.5", Row("avg(v)", v));
            // delta takes central differences with one-sided ends: 4-1=3, (9-1)/2=4, (16-4)/2=6,
            // 16-9=7; diff of one vector gives 0 and then each backward difference.
            Assert.Equal("3 4 6 7", Row("delta(v)", v));
            Assert.Equal("0 3 5 7", Row("diff(v)", v));
            // With two vectors diff divides differences the same central way: 1/1=1,
            // (4-0)/(2-0)=2, (4-1)/(2-1)=3.
            Assert.Equal("1 2 3", Row("diff(a, b)", Vector("a", 0, 1, 4), Vector("b", 0, 1, 2)));
            Assert.Equal(4, Value("dim1Size(v)", v));
            Assert.Equal(1, Value("dim2Size(v)", v));
            Assert.Equal("1 4 9 16", Row("extract(v, 1)", v));
            // integ sums trapezoids starting from 0: (1+3)/2 times a step of 2 gives 4.
            Assert.Equal("0 4", Row("integ(a, b)", Vector("a", 1, 3), Vector("b", 0, 2)));
            Assert.Equal(1, Value("isValid(1)"));
            Assert.Equal(0, Value("isValid(x)", Invalid("x", 1)));
            // lastValid stops at the first NaN and yields the value before it, 2 and not 5; the
            // pair form adds its position, also 2.
            Assert.Equal("2", Row("lastValid(a)", Vector("a", 1, 2, double.NaN, 5)));
            Assert.Equal("2 2", Row("lastValid2(a)", Vector("a", 1, 2, double.NaN, 5)));
            // mavg with 1 averages each element with one neighbour on each side, fewer at the
            // ends: (1+4)/2=2.5, (1+4+9)/3, (4+9+16)/3, (9+16)/2=12.5.
            Assert.Equal("2.5 4.666666666666667 9.666666666666666 12.5", Row("mavg(v, 1)", v));
            Assert.Equal("16", Row("max(v)", v));
            // On a tie max2 and min2 report the first position, 2.
            Assert.Equal("7 2", Row("max2(a)", Vector("a", 3, 7, 7)));
            Assert.Equal("1", Row("min(v)", v));
            Assert.Equal("1 2", Row("min2(a)", Vector("a", 3, 1, 1)));
            // ratio of one vector divides each element by the one before it, the first by itself:
            // 2/2, 4/2, 12/4.
            Assert.Equal("1 2 3", Row("ratio(a)", Vector("a", 2, 4, 12)));
            Assert.Equal("2 2", Row("ratio(a, b)", Vector("a", 2, 4), Vector("b", 1, 2)));
            Assert.Equal("1 0 9 16", Row("storeAt(v, 2, 1, 0)", v));
            // Storing past the end grows the row and fills the gap with invalid NaN.
            Assert.Equal("1 2 NaN? 5", Row("storeAt(a, 4, 1, 5)", Vector("a", 1, 2)));
            Assert.Equal("1 2", Row("trimEndVector(a)", Vector("a", 1, 2, double.NaN)));
            Assert.Equal("1 4 9 16", Row("vectorAt(v, 1)", v));
        }

        [Fact]
        public void CondChoosesByElementAndEqualityGoesToTheSecondBranch()
        {
            // An element below 2 picks 10, one equal or above picks 20, and an invalid test value
            // gives NaN.
            Assert.Equal("10 20 20", Row("cond(v, 2, 10, 20)", Vector("v", 1, 2, 3)));
            Assert.Equal(20, Value("cond(2, 2, 10, 20)"));
            Assert.True(double.IsNaN(Value("cond(x, 2, 10, 20)", Invalid("x", 1))));
        }

        [Fact]
        public void MinAndMin2TakeANumberOrAVector()
        {
            Assert.Equal("5", Row("min(5)"));
            // A number acts as a one-element vector, so min2 and max2 of 5 give the value 5 at
            // position 1.
            Assert.Equal("5 1", Row("min2(5)"));
            Assert.Equal("5 1", Row("max2(5)"));
            Assert.IsType<VectorDataType>(Eval("min(5)"));
            Assert.Throws<FunctionExecutionException>(() => Parse("min(1, 2)"));
        }

        [Fact]
        public void PositionResultsAreWholeRows()
        {
            Variable a = Vector("a", 3, 7, 7);
            // The value and position form one row, so +1 raises both: 7 at 2 becomes 8 and 3.
            Assert.Equal("8 3", Row("max2(a)+1", a));
            Assert.Equal("4 2", Row("min2(a)+1", a));
            Assert.Equal("8 4", Row("lastValid2(a)+1", a));
            Assert.Equal("NaN?", Row("at(max2(a), 3)", a));
        }

        [Fact]
        public void AtPastTheLastElementIsOutOfRange()
        {
            Variable v = Vector("v", 1, 2, 3);
            // Indexes past the last element or below 1 give invalid NaN instead of interpolating,
            // while a number answers each index tried with itself.
            Assert.Equal("NaN?", Row("at(v, 3.5)", v));
            Assert.Equal("NaN?", Row("at(v, 4)", v));
            Assert.Equal("NaN?", Row("at(v, 0)", v));
            Assert.Equal("7", Row("at(7, 1.5)"));
            Assert.Equal("7", Row("at(7, 2)"));
        }

        [Fact]
        public void ExtractKeepsValidityAndRejectsABadIndex()
        {
            QualifiedDoubleVectorCollection table = new QualifiedDoubleVectorCollection(new IQualifiedDouble[][] {
                new IQualifiedDouble[] { new QualifiedDouble(1), FullScaleQualifiedDouble.Create(2, false) },
                new IQualifiedDouble[] { new QualifiedDouble(3), new QualifiedDouble(4) } });
            Variable t = new Variable("t", new VectorDataType(table));
            Assert.Equal("1 2?", Row("extract(t, 1)", t));
            Assert.Equal("3 4", Row("extract(t, 2)", t));
            // Rows add element by element, 1+3=4 and 2+4=6; the ? marks are stripped before
            // comparing.
            Assert.Equal("4 6", Row("extract(t, 1) + extract(t, 2)", t).Replace("?", ""));
            Assert.Equal("3 4", Row(Eval("vectorAt(t, 2)", t)));
            Assert.Equal(2, Value("dim2Size(t)", t));
            Assert.Throws<ArgumentOutOfRangeException>(() => Eval("extract(t, 3)", t));
        }

        [Fact]
        public void TimeDateAndConstants()
        {
            double now = DateTime.Now.Ticks / 1e7;
            // The clock counts seconds as DateTime ticks over 1e7 and must fall within five
            // seconds of the test's own reading.
            Assert.InRange(Value("@TIMEDATE()"), now - 5, now + 5);
            Assert.Equal(1.602177e-19, Value("q"));
            Assert.Equal(1.380658e-23, Value("k"));
            Assert.Equal(8.854188e-12, Value("e"));
            Assert.Equal(2 * 1.380658e-23, Value("2*k"));
        }
    }
}
