/*
 * Checks how typed script values behave: bit patterns combine and compare in formulas, descriptors
 * compare part by part, qualified numbers keep validity through arithmetic and cloning, and tables
 * copy rows on add and clone deeply while a vector writes straight into its table.
 */
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Scripting;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Xunit;
using static Scripting.Tests.Formula;

namespace Scripting.Tests
{
    public class DataTypeTests
    {
        [Fact]
        public void BitPatternsInVariablesCombineAndCompare()
        {
            Variable p = new Variable("p", new BitPatternType((byte)0x0C));
            Variable r = new Variable("r", new BitPatternType((byte)0x0A));
            // 0x0C is 00001100 and 0x0A is 00001010, so AND gives 00001000, OR 00001110 and XOR
            // 00000110, and NOT flips all eight bits of p.
            Assert.Equal("00001000", Eval("p AND r", p, r).ToString());
            Assert.Equal("00001110", Eval("p OR r", p, r).ToString());
            Assert.Equal("00000110", Eval("p XOR r", p, r).ToString());
            Assert.Equal("11110011", Eval("NOT p", p).ToString());
            // The width follows the integer type given: a short prints 16 digits and an int prints
            // 32, so -1 prints 32 ones.
            Assert.Equal("0000000000000101", new BitPatternType((short)5).ToString());
            Assert.Equal(new string('1', 32), new BitPatternType(-1).ToString());
            Assert.Equal(0, Value("p=r", p, r));
            Assert.Equal(1, Value("p=NOT (NOT p)", p));
            Assert.Equal(1, Value("p<>r", p, r));
            // As numbers p is 12 and r is 10, which fits p>r giving 1 and p<r giving 0; adding two
            // patterns is refused already when parsing.
            Assert.Equal(0, Value("p<r", p, r));
            Assert.Equal(1, Value("p>r", p, r));
            Assert.Throws<OperandTypeMismatchException>(() => Parse("p+r", p, r));
        }

        [Fact]
        public void BitPatternsOfDifferentLengthDoNotCombine()
        {
            Variable p = new Variable("p", new BitPatternType((byte)1));
            Variable w = new Variable("w", new BitPatternType(4, true));
            Assert.Equal("1111", Eval("w", w).ToString());
            // Patterns of 8 and 4 bits compare as unequal, but combining them with AND fails only
            // at evaluation, with ArgumentException.
            Assert.Equal(0, Value("p=w", p, w));
            Assert.Throws<System.ArgumentException>(() => Eval("p AND w", p, w));
        }

        [Fact]
        public void DescriptorsInVariablesCompareByAllTheirParts()
        {
            Variable a = new Variable("a", new DescriptorType("n", "d", "t"));
            Variable b = new Variable("b", new DescriptorType("n", "d", "t"));
            Variable c = new Variable("c", new DescriptorType("n", "d", "other"));
            Assert.Equal(1, Value("a=b", a, b));
            // c differs from a only in its third part, which is enough to make them unequal;
            // string() yields the first part.
            Assert.Equal(0, Value("a=c", a, c));
            Assert.Equal("n", Eval("string(a)", a).ToString());

            DescriptorSet set = new DescriptorSet();
            set.Add(new Descriptor("n", "d", "t"));
            DescriptorSet copy = (DescriptorSet)set.Clone();
            Variable s1 = new Variable("s1", new DescriptorSetType(set));
            Variable s2 = new Variable("s2", new DescriptorSetType(copy));
            Assert.Equal(1, Value("s1=s2", s1, s2));
            // Changing the copy's tag leaves the original's tag as it was, so Clone copies each
            // descriptor; the sets then compare unequal, as they do once the copy holds an extra
            // element.
            copy[0].Tag = "changed";
            Assert.Equal("t", set[0].Tag);
            Assert.Equal(0, Value("s1=s2", s1, s2));
            copy.Add(new Descriptor());
            Assert.Equal(0, Value("s1=s2", s1, s2));
        }

        [Fact]
        public void AWaveformVariableWithoutPayloadIsCopied()
        {
            Assert.Null(Eval("w", new Variable("w", new ALWaveformType())).Obj);
        }

        [Fact]
        public void AQualifiedValueComparesByValueAndIsCopiedDeeply()
        {
            QualifiedDoubleBase valid = new QualifiedDouble(2);
            QualifiedDoubleBase invalid = new FullScaleQualifiedDouble(2, new InvalidValidityQualifier());
            QualifiedDoubleBase nan = new QualifiedDouble(double.NaN);
            Assert.Equal(0, valid.CompareTo(invalid));
            Assert.NotEqual(0, nan.CompareTo(valid));
            Assert.False(valid.Equals(invalid));
            // CompareTo looks only at the value, so 2 and an invalid 2 compare as 0, but Equals
            // also weighs validity; an invalid operand makes the sum invalid, while dividing by
            // zero stays valid.
            Assert.False(valid.Add(invalid).Validity.Valid);
            Assert.True(valid.Div(new QualifiedDouble(0)).Validity.Valid);

            // The clone keeps the runtime type and has its own validity, so setting it on the copy
            // leaves the original invalid.
            QualifiedDoubleBase copy = (QualifiedDoubleBase)invalid.Clone();
            Assert.IsType<FullScaleQualifiedDouble>(copy);
            copy.Validity.Valid = true;
            Assert.False(invalid.Validity.Valid);
        }

        [Fact]
        public void ATableAddsCopiesOfItsRowsAndClonesDeeply()
        {
            QualifiedDoubleVectorCollection table = new QualifiedDoubleVectorCollection(2);
            QualifiedDoubleCollection row = new QualifiedDoubleCollection();
            row.Add(new QualifiedDouble(1));
            row.Add(new QualifiedDouble(2));
            table.Add(row);
            // Clearing the row after adding it leaves two elements in the table row, so Add stores
            // a copy.
            row.Clear();
            Assert.Equal(2, table[0].Count);

            QualifiedDoubleVectorCollection copy = (QualifiedDoubleVectorCollection)table.Clone();
            copy[0][1].Value = 9;
            Assert.Equal(2, table[0][1].Value);

            IVectorDataType vector = new VectorDataType(table);
            // The vector writes into the table itself: index [1, 0] reaches row 0, element 1, so
            // the element index comes first and the row index second.
            vector[1, 0] = new QualifiedDouble(5);
            Assert.Equal(5, table[0][1].Value);
            Assert.Equal(0, new QualifiedDoubleVectorCollection(new IQualifiedDouble[][] { new IQualifiedDouble[0] }).Dimension);
        }
    }
}
