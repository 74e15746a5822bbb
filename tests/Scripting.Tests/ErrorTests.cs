/*
 * Checks which exception each bad formula raises and what its message names: positions of missing
 * operands and operators, bracket errors, undefined symbols, misplaced operators, wrapped function
 * and macro failures, and the label rules for system and user objects.
 */
using System;
using Agilent.BELDEREX.Nls;
using Agilent.BELDEREX.Scripting;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Xunit;
using static Scripting.Tests.Formula;

namespace Scripting.Tests
{
    public class ErrorTests
    {
        /// <summary>
        /// Parses against a user pool over the built-in one and returns the message of the
        /// exception, which must be exactly of type T; a different type or no throw fails the test.
        /// </summary>
        private static string Error<T>(string text, params IdentifiableScriptObject[] objects) where T : Exception
        {
            return Assert.Throws<T>(() => Parse(text, objects)).Message;
        }

        [Fact]
        public void MissingOperandNamesItsPosition()
        {
            Assert.Contains("position 2", Error<MissingOperandException>("1+"));
            Assert.Contains("position 0", Error<MissingOperandException>("  "));
            // Each position is where the parser stood when it needed an operand: the end of "1+",
            // 0 for text of blanks only, and 3 right after the opening bracket of "1*()".
            Assert.Contains("position 3", Error<MissingOperandException>("1*()"));
        }

        [Fact]
        public void PositionsCountFromAfterThePreviousToken()
        {
            Assert.Contains("position 5", Error<MissingOperandException>("1 + +"));
            Assert.Contains("position 2", Error<MissingOperandException>("(())"));
            Assert.Contains("position 9", Error<MissingOperandException>("abs(1+2)+"));
            // The literal "a""b" spans indices 0 to 5 with its doubled quote, + sits at 6, "c"
            // spans 7 to 9 and the last + is at 10, so the missing operand is reported at 11.
            Assert.Contains("position 11", Error<MissingOperandException>("\"a\"\"b\"+\"c\"+"));
        }

        [Fact]
        public void ParseErrorsAreScriptErrors()
        {
            // The position is 1, just after the token 1, not 2 where the second number starts.
            Assert.Contains("position 1", Error<MissingOperatorException>("1 2"));
            Error<BracketMismatchException>("(1+2");
            Error<BracketMismatchException>("1+2)");
            Error<BracketMismatchException>("abs((1)");
            Assert.Contains("'foo'", Error<UndefinedSymbolException>("foo+1"));
            Assert.Contains("'+'", Error<OperandTypeMismatchException>("\"a\"+1"));
            Assert.Contains("'NOT'", Error<OperatorLocationErrorException>("1 NOT 2"));
            Assert.IsAssignableFrom<NlsException>(Assert.ThrowsAny<ScriptingException>(() => Parse("1 2")));
        }

        [Fact]
        public void ALoneQuoteIsNoStringLiteral()
        {
            // An unclosed quote is not read as a string, so the parser reports an undefined symbol
            // instead.
            Error<UndefinedSymbolException>("\"");
            Error<UndefinedSymbolException>("1+\"");
            Error<UndefinedSymbolException>("\"abc");
        }

        [Fact]
        public void FunctionErrorsNameTheFunction()
        {
            // Errors inside a call are wrapped: a wrong argument count becomes
            // FunctionExecutionException and a bad argument
            // FunctionArgumentsParseFailureException, each naming the function and carrying the
            // cause as its inner exception.
            FunctionExecutionException mismatch = Assert.Throws<FunctionExecutionException>(() => Parse("abs(1, 2)"));
            Assert.Contains("'abs'", mismatch.Message);
            Assert.IsType<FunctionSignatureMismatchException>(mismatch.InnerException);

            FunctionArgumentsParseFailureException inner = Assert.Throws<FunctionArgumentsParseFailureException>(() => Parse("abs(foo)"));
            Assert.Contains("'abs'", inner.Message);
            Assert.IsType<UndefinedSymbolException>(inner.InnerException);

            Assert.Contains("function 'abs'", Error<FunctionArgumentsParseFailureException>("abs(\"abc)"));
            Assert.Contains("'m'", Error<FunctionMacroParseFailureException>("m*2", new FunctionMacro("m", "1+")));
            // storeAt index errors show only when evaluating: index 0 is out of range and 1.5 is
            // rejected, so indexes are whole numbers from 1.
            Assert.Throws<ArgumentOutOfRangeException>(() => Eval("storeAt(v, 0, 1, 9)", Vector("v", 1)));
            Assert.Throws<ArgumentException>(() => Eval("storeAt(v, 1.5, 1, 9)", Vector("v", 1)));
        }

        [Fact]
        public void LabelsAreChecked()
        {
            InvalidLabelAsSystemDefinedObjectException system = Assert.Throws<InvalidLabelAsSystemDefinedObjectException>(() => new Variable("a-b", new NumericType(1)));
            Assert.Equal('-', system.InvalidChar);
            Assert.Contains("'a-b'", system.Message);
            Assert.Throws<InvalidLabelAsSystemDefinedObjectException>(() => new Constant("1x", new NumericType(1)));
            // A system label may start with @ and hold an underscore, yet the user-defined check
            // rejects @, an empty label and a blank.
            new Variable("@x_1", new NumericType(1));
            Assert.Contains("'@'", Assert.Throws<InvalidLabelAsUserDefinedObjectException>(() => IdentifiableScriptObject.AssertLabelAsUserDefinedObject("@x")).Message);
            Assert.Throws<InvalidLabelAsUserDefinedObjectException>(() => IdentifiableScriptObject.AssertLabelAsUserDefinedObject(""));
            Assert.Throws<InvalidLabelAsUserDefinedObjectException>(() => IdentifiableScriptObject.AssertLabelAsUserDefinedObject("x y"));
        }
    }
}
