using System;
using System.Collections;
using Agilent.BELDEREX.DataModels;
using Agilent.BELDEREX.Scripting.ServiceInterface;
namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// ParserSemantics 
	/// </summary>
	internal class ParserSemantics
	{
		#region Operator Temporary Implementation
		private const string openBracket   = "(";
		private const string closeBracket  = ")";
		private const string orOperator    = "OR";
		private const string xorOperator   = "XOR";
		private const string andOperator   = "AND";
		private const string equalOperator = "=";
		private const string notEqualOperator = "<>";
		private const string largerOperator   = ">";
		private const string smallerOperator  = "<";
		private const string largerEqualOperator  = ">=";
		private const string smallerEqualOperator = "<=";
		private const string plusOperator  = "+";
		private const string minusOperator = "-";
		private const string mulOperator   = "*";
		private const string divOperator   = "/";
		private const string powOperator   = "^";
		private const string notOperator   = "NOT";

		private static ArrayList operatorTable;

		/// <summary>
		/// Maximum operator priority in the operator table. 
		/// This value is determined at compile-time, so to determine the value beforehand allows 
		/// reduction of unnecessary instruction execution at the time of higher level parser execution.
		/// </summary>
		private const int highestOperatorPriority = 9;

		/// <summary>
		/// Attribute for an operator(bit pattern)
		/// This value means unary operator.
		/// </summary>
		private const uint monomialOperator = 1u;
		/// <summary>
		/// Attribute for an operator(bit pattern)
		/// This value means binary operator.
		/// </summary>
		private const uint binomialOperator = 2u;

		/// <summary>
		/// Indicator for string literal
		/// </summary>
		private const char stringLiteralIndicator = '\"';
		/// <summary>
		/// Indicator for bitpattern literal
		/// </summary>
		private const char bitpatternLiteralIndicator = 'b';
		/// <summary>
		/// '1' in bit pattern character
		/// </summary>
		private const char bitpatternOne  = '1';
		/// <summary>
		/// '0' in bitpattern character
		/// </summary>
		private const char bitpatternZero = '0';

		/// <summary>
		/// Delimiter char between function arguments
		/// </summary>
		private const char argumentDelimiter = ',';
		/// <summary>
		/// Open bracket char for function
		/// </summary>
		private const char functionBracketOpen  = '(';
		/// <summary>
		/// Close bracket char for function
		/// </summary>
		private const char functionBracketClose = ')';
		#endregion

		#region Operator table item class
		/// <summary>
		/// Operator information element
		/// </summary>
		private class OperatorTableItem : IComparable
	    {
			private string operatorString;
			private int operatorPriority;
			private uint operatorAttribute;
			private Type operatorExpressionType;

			/// <summary>
			/// Constructor of OperatorTableItem
			/// </summary>
			/// <param name="initOperatorString">operator string</param>
			public OperatorTableItem(string initOperatorString)
			{
				operatorString = initOperatorString;
			}

			/// <summary>
			/// Constructor of OperatorTableItem
			/// </summary>
			/// <param name="initOperatorString">operator string</param>
			/// <param name="initOperatorExpressionType">Expression Type</param>
			/// <param name="initOperatorPriority">Operator priority</param>
			/// <param name="initOperatorAttribute">Operator attribute binary 1:monomial 2:binomial aggregate operator</param>
			public OperatorTableItem(	string initOperatorString, 
										Type initOperatorExpressionType, 
										int initOperatorPriority, 
										uint initOperatorAttribute)
			{
				operatorString = initOperatorString;
				operatorExpressionType = initOperatorExpressionType;
				operatorPriority = initOperatorPriority;
				operatorAttribute = initOperatorAttribute;
			}
				

		    #region public properties

		    /// <summary>
		    /// operator priority(read only)
		    /// 1 >--weak-->------strong---> 9
		    /// </summary>
		    public int Priority
		    {
			    get{
				    return operatorPriority;
			    }
		    }

		    /// <summary>
		    /// operator attribute (monomial, binomial)
		    /// </summary>
		    public uint Attribute
		    {
			    get{
				    return operatorAttribute;
			    }
		    }

		    /// <summary>
		    /// Expression Type of the operator  
		    /// </summary>
		    public Type ExpressionType
		    {
			    get{
				    return operatorExpressionType;
			    }
		    }

		    #endregion

		    #region IComparable implementation

		    /// <summary>
		    /// comparison operator(based on operator string)
		    /// </summary>
		    /// <param name="obj">compared object</param>
		    /// <returns> 1:this>obj , 0:this==obj, -1:this<obj </returns>
		    public int CompareTo(object obj)
		    {
				// Ordering and equality use only the operator text. Priority and kind have no part
				// in them.
				OperatorTableItem comparred = (OperatorTableItem)obj;

				return operatorString.CompareTo(comparred.operatorString);
		    }

			/// <summary>
			/// Equalss method determines equality with an internal (held) value.
			/// The Equals(object) method returns true if the specified object is of the same type as the current instance,
			/// and has the same inner value.
			/// </summary>
			/// <param name="obj">compared object</param>
			/// <returns>if this==obj, return true, elsewise return false</returns>
			public override bool Equals(object obj)
			{
				// The cast throws if obj is not an OperatorTableItem.
				OperatorTableItem comparred = (OperatorTableItem)obj;
				return operatorString.Equals(comparred.operatorString);
			}
			/// <summary>
			/// Calculate hash code
			/// </summary>
			/// <returns>hash code integer</returns>
			public override int GetHashCode()
			{
				return operatorString.GetHashCode();
			}

		    #endregion
		}

		#endregion

		#region public functions concerning operator table

		/// <summary>
		/// Query highest operator priority in the operator table
		/// </summary>
		/// <returns>highest operator priority in the operator table</returns>
		public static int GetHighestOperatorPriority()
		{
			return highestOperatorPriority;
		}

		/// <summary>
		/// Determine the specified string is operator or not.
		/// </summary>
		/// <param name="opString">Query string</param>
		/// <returns>Whether the specified string is operator or not</returns>
		public static bool IsOperatorString(string opString)
		{
			// Lookup goes through Equals, which compares only the operator string, so a key item
			// made from the string alone finds the full entry. The comparison is case sensitive,
			// so "or" is not matched.
			int index = operatorTable.IndexOf(new OperatorTableItem(opString));
			return (index != -1);
		}

		/// <summary>
		/// Query operator priority about specified operator string
		/// </summary>
		/// <param name="opString">Query string</param>
		/// <returns>Operator priority of specified string</returns>
		public static int GetOperatorPriority(string opString)
		{
			if(IsOperatorString(opString) == false)
			{
				throw new ArgumentException("Unknown operator string");
			}

			int index = operatorTable.IndexOf(new OperatorTableItem(opString));

		   OperatorTableItem item = (OperatorTableItem)operatorTable[index];
		   return item.Priority;
		}

		/// <summary>
		/// Query specified string is Monomial Operator or not
		/// </summary>
		/// <param name="opString">Query string</param>
		/// <returns>Specified operator is monomial operator or not</returns>
		public static bool IsMonomialOperator(string opString)
		{
			if(IsOperatorString(opString) == false)
			{
				throw new ArgumentException("Unknown operator string");
			}

			int index = operatorTable.IndexOf(new OperatorTableItem(opString));

			OperatorTableItem item = (OperatorTableItem)operatorTable[index];

			// Attribute is a bit set. '+' and '-' carry both bits, so both IsMonomialOperator and
			// IsBinomialOperator return true for them.
			return ((item.Attribute & monomialOperator) != 0);
		}

		/// <summary>
		/// Query specified string is Binomial Operator or not
		/// </summary>
		/// <param name="opString">Query string</param>
		/// <returns>Specified operator is Binomial operator or not</returns>
		public static bool IsBinomialOperator(string opString)
		{
			if(IsOperatorString(opString) == false)
			{
				throw new ArgumentException("Unknown operator string");
			}

			int index = operatorTable.IndexOf(new OperatorTableItem(opString));

			OperatorTableItem item = (OperatorTableItem)operatorTable[index];

			return ((item.Attribute & binomialOperator) != 0);
		}

		/// <summary>
		/// Query expression type of specified opetrator
		/// </summary>
		/// <param name="opString">Query string</param>
		/// <returns>Expression Type of specified operator</returns>
		public static Type GetOperatorExpressionType(string opString)
		{
			if(IsOperatorString(opString) == false)
			{
				throw new ArgumentException("Unknown operator string");
			}

			int index = operatorTable.IndexOf(new OperatorTableItem(opString));

			OperatorTableItem item = (OperatorTableItem)operatorTable[index];
			return item.ExpressionType;
		}
		#endregion

		#region public functions concerning expression
		/// <summary>
		/// Query specified string is Open Bracket of Parenthesis or not
		/// </summary>
		/// <param name="opString">Query string</param>
		/// <returns>Specified operator is Open Bracket or not</returns>
		public static bool IsOpenBracket(string opString)
		{
			return (opString == openBracket);
		}

		/// <summary>
		/// Query specified string is Close Bracket of Parenthesis or not
		/// </summary>
		/// <param name="opString">Query string</param>
		/// <returns>Specified operator is Close Bracket or not</returns>
		public static bool IsCloseBracket(string opString)
		{
			return (opString == closeBracket);
		}

		/// <summary>
		/// Query specified string is Plus operator or not
		/// </summary>
		/// <param name="opString">Query string</param>
		/// <returns>Specified operator is Plus operator or not</returns>
		public static bool IsPlusOperator(string opString)
		{
			return opString == plusOperator;
		}

		/// <summary>
		/// Query specified string is Minus operator or not
		/// </summary>
		/// <param name="opString">Query string</param>
		/// <returns>Specified operator is Minus operator or not</returns>
		public static bool IsMinusOperator(string opString)
		{
			return opString == minusOperator;
		}
		#endregion

		#region public properties concerning operator
		/// <summary>
		/// or operator
		/// </summary>
		static public string OrOperator
		{
			get{
				return orOperator;
			}
		}

		/// <summary>
		/// xor operator
		/// </summary>
		static public string XorOperator
		{
			get{
				return xorOperator;
			}
		}

		/// <summary>
		/// and operator
		/// </summary>
		static public string AndOperator
		{
			get{
				return andOperator;
			}
		}

		/// <summary>
		/// equal operator
		/// </summary>
		static public string EqualOperator
		{
			get{
				return equalOperator;
			}
		}

		/// <summary>
		/// not equal operator
		/// </summary>
		static public string NotEqualOperator
		{
			get{
				return notEqualOperator;
			}
		}

		/// <summary>
		/// larger operator
		/// </summary>
		static public string LargerOperator
		{
			get{
				return largerOperator;
			}
		}

		/// <summary>
		/// smaller operator
		/// </summary>
		static public string SmallerOperator
		{
			get{
				return smallerOperator;
			}
		}

		/// <summary>
		/// larger equal operator
		/// </summary>
		static public string LargerEqualOperator
		{
			get{
				return largerEqualOperator;
			}
		}

		/// <summary>
		/// smaller equal operator
		/// </summary>
		static public string SmallerEqualOperator
		{
			get{
				return smallerEqualOperator;
			}
		}

		/// <summary>
		/// plus operator
		/// </summary>
		static public string PlusOperator
		{
			get{
				return plusOperator;
			}
		}

		/// <summary>
		/// minus operator
		/// </summary>
		static public string MinusOperator
		{
			get{
				return minusOperator;
			}
		}

		/// <summary>
		/// multiple operator
		/// </summary>
		static public string MulOperator
		{
			get{
				return mulOperator;
			}
		}

		/// <summary>
		/// divide operator
		/// </summary>
		static public string DivOperator
		{
			get{
				return divOperator;
			}
		}

		/// <summary>
		/// power operator
		/// </summary>
		static public string PowOperator
		{
			get{
				return powOperator;
			}
		}

		/// <summary>
		/// not operator
		/// </summary>
		static public string NotOperator
		{
			get{
				return notOperator;
			}
		}
		#endregion

		#region public functions concerning primary expression
		/// <summary>
		/// Check the specified string is string literal or not
		/// </summary>
		/// <param name="expString">checked string</param>
		/// <returns>whether the checked string is string literal or not</returns>
		public static bool IsStringLiteralString(string expString)
		{
			// The string must have at least one character, because an empty string makes the index
			// access throw. A literal needs its two quotes, so a single quote character is not one.
			if((expString.Length >= 2) &&
				(expString[0] == stringLiteralIndicator) &&
				(expString[expString.Length-1] == stringLiteralIndicator))
			{
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// Return the delimited expression of the string
		/// </summary>
		/// <param name="expString"></param>
		/// <returns></returns>
		public static string GetStringLiteral(string expString)
		{
			if(IsStringLiteralString(expString))
			{
				// Only the outer quotes are removed. Doubled quotes inside are left as they are.
				string stringLiteral = expString.Substring(1, expString.Length - 2);
				return stringLiteral;
			}else{
				throw new ArgumentException("specified string is not string literal");
			}
		}

		/// <summary>
		/// Check the specified string is numeric literal or not
		/// </summary>
		/// <param name="expString"></param>
		/// <returns></returns>
		public static bool IsNumericLiteralString(string expString)
		{
			// A string is numeric if UnitPrefixConverter can parse it. Any exception it throws is
			// taken to mean "not numeric".
			try
			{
				UnitPrefixConverter.ConvertToDouble(expString);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Return the value of the numeric literal string.
		/// </summary>
		/// <param name="expString"></param>
		/// <returns>double type value</returns>
		public static double GetNumericLiteral(string expString)
		{
			if(IsNumericLiteralString(expString))
			{
				return UnitPrefixConverter.ConvertToDouble(expString);
			}else{
				throw new ArgumentException("specified string is not numeric literal");
			}
		}

		/// <summary>
		/// Check the specified string is string literal or numeric literal or not
		/// bitpattern literal is not included 
		/// </summary>
		/// <param name="expString"></param>
		/// <returns></returns>
		public static bool IsLiteralString(string expString)
		{
			return (IsStringLiteralString(expString) || IsNumericLiteralString(expString));
		}

		/// <summary>
		/// Disassemble function string
		/// </summary>
		/// <param name="expString">source string</param>
		/// <returns></returns>
		public static string[] GetFunctionArgumentStrings(string expString)
		{
			ArrayList columnList = new ArrayList();

			int    congregateCount = 0;
			bool   inString = false;

			// find and get '(' + 1
			int beginIndex = expString.IndexOf(openBracket) + 1;
			// Text with neither an opening bracket nor a final ')' is not a call, so it has no
			// arguments and an empty array is returned. A bracket at only one of the two ends is
			// treated as an error.
			if((beginIndex <= 0) && (expString[expString.Length-1] != functionBracketClose))
			{
				return new string[0];
			}else if((beginIndex <= 0) || (expString[expString.Length-1] != functionBracketClose)){
				throw new ArgumentException("Wrong bracket pair");
			}
			else{
				// get function string 
				string funcString = expString.Substring(0, beginIndex-1);
				// get argument list string  
				string argsString = expString.Substring(beginIndex, expString.Length-beginIndex-1);				

				// split arguments with delimiter ","
				beginIndex = 0;
				int index;
				for(index = 0; index < argsString.Length; index++)
				{
					if(inString == false)
					{
						switch(argsString[index])
						{
							case stringLiteralIndicator:		// " 
							{
								inString = true;
								break;
							}							
							case functionBracketOpen:		// ( 
							{
								congregateCount++;				
								break;
							}
							case functionBracketClose:				// )
							{
								congregateCount--;
								break;
							}
							case argumentDelimiter:				// ,
							{
								// Commas inside nested brackets belong to an inner call, so only
								// commas at depth zero split arguments. In the example above this
								// gives "1" and "G(2,3)".
								if(congregateCount == 0)
								{
									string argument = argsString.Substring(beginIndex, index-beginIndex); 
									columnList.Add(argument);
									beginIndex = index + 1;
								}
								break;
							}
						}
						// monitor on minus bracket count
						if(congregateCount < 0)
						{
							throw new BracketMismatchException();
						}
					}else{	// if(inString == false)
						if(argsString[index] == stringLiteralIndicator)
						{
							inString = false;
						}
					}
				}

				if(inString == false && congregateCount == 0)
				{
				
					string argument = argsString.Substring(beginIndex, index-beginIndex); 
					// An empty argument list such as "F()" gives an empty array. A trailing empty
					// argument, as in "F(1,)", is still added once some argument has been found
					// before it.
					if(columnList.Count > 0 || argument != string.Empty)
					{
						columnList.Add(argument);
						return (string[])columnList.ToArray(typeof(string));
					}else{
						return new string[0];
					}
				}else if (congregateCount != 0)
				{
					throw new BracketMismatchException();
				}else{
					// Reaching this point means a string literal was never closed.
					throw new FunctionArgumentsParseFailureException(funcString, 
						argsString.Substring(beginIndex, index-beginIndex));
				}
			}// if((beginIndex <= 0) &&
		}


		private enum SpliterState
		{
			Idle = 0,
			Larger,
			Smaller,
			String,
			Escaped,
			Unknown,
			FuncArg
		}

		private enum InputBuffering
		{
			Ignore = 0,
			Keep
		}

		private enum SpliterOutput
		{
			None = 0,
			All,
			Prev,
			Both
		}

		private class SpliterTableItem : IComparable
		{
			private SpliterState state;
			private char input;
			private SpliterState nextState;

			private InputBuffering buffering;
			private SpliterOutput output;

			public SpliterTableItem(SpliterState initState, char initInput)
			{
				state = initState;
				input = initInput;

				nextState = SpliterState.Idle;
				buffering = InputBuffering.Ignore;
				output = SpliterOutput.None;
			}

			public SpliterTableItem(SpliterState initState, char initInput, SpliterState initNextState, InputBuffering initBuffering, SpliterOutput initOutput)
			{
				state = initState;
				input = initInput;

				nextState = initNextState;
				buffering = initBuffering;
				output = initOutput;
			}


			public SpliterState NextState
			{
				get
				{
					return nextState;
				}
			}

			public InputBuffering Buffering
			{
				get
				{
					return buffering;
				}
			}

			public SpliterOutput Output
			{
				get
				{
					return output;
				}
			}

			public int CompareTo(object obj)
			{
				SpliterTableItem comparee = (SpliterTableItem)obj;
				// Items are ordered by state first and then by input character.
				if(state.CompareTo(comparee.state) == 0)
				{
					return input.CompareTo(comparee.input);
				}else{
					return state.CompareTo(comparee.state);
				}
			}
		}

		private class SpliterTable
		{
			private static Hashtable spliters;
			private FuncArgSpliter funcArgSpliter;

			private class FuncArgSpliter
			{
				private int bracketCount;
				private bool inString;
				private bool stringEscaped;

				public FuncArgSpliter()
				{
					// The count starts at 1 because the opening '(' has already been buffered
					// before this object is created. The matching ')' brings the count to 0 and
					// ends the argument.
					bracketCount = 1;
					inString = false;
					stringEscaped = false;
				}

				public void Input(char input)
				{
					// Two quotes in a row inside a string stand for one quote in the text, so the
					// second quote of a pair is taken here. After a quote, any other character means
					// the string has ended, so that character is then handled as ordinary input.
					if(stringEscaped)
					{
						stringEscaped = false;
						if(input == stringLiteralIndicator)
						{
							return;
						}
						inString = false;
					}

					if(inString)
					{
						if(input == stringLiteralIndicator)
						{
							System.Diagnostics.Debug.Assert(stringEscaped == false, "must be false");
							stringEscaped = true;
						}else{
						}
						return;
					}else{
						if(input == stringLiteralIndicator)
						{
							inString = true;
						}else if(input == functionBracketOpen){
							bracketCount++;
						}else if(input == functionBracketClose){
							bracketCount--;
						}else{
						}
					}

				}

				public bool EndOfArg
				{
					get
					{
						return (bracketCount == 0);
					}
				}
			}

			static SpliterTable()
			{
				spliters = new Hashtable();

				Hashtable idle = new Hashtable();
				idle.Add('+', new SpliterTableItem(SpliterState.Idle, '+', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				idle.Add('-', new SpliterTableItem(SpliterState.Idle, '-', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				idle.Add('*', new SpliterTableItem(SpliterState.Idle, '*', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				idle.Add('/', new SpliterTableItem(SpliterState.Idle, '/', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				idle.Add('^', new SpliterTableItem(SpliterState.Idle, '^', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				idle.Add('=', new SpliterTableItem(SpliterState.Idle, '=', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				// '>' and '<' are held back instead of being emitted at once, so that a following
				// '=' or '>' can join them into ">=", "<=" or "<>".
				idle.Add('>', new SpliterTableItem(SpliterState.Idle, '>', SpliterState.Larger, InputBuffering.Keep, SpliterOutput.None));
				idle.Add('<', new SpliterTableItem(SpliterState.Idle, '<', SpliterState.Smaller, InputBuffering.Keep, SpliterOutput.None));
				idle.Add(' ', new SpliterTableItem(SpliterState.Idle, ' ', SpliterState.Idle, InputBuffering.Ignore, SpliterOutput.None));
				idle.Add(stringLiteralIndicator, new SpliterTableItem(SpliterState.Idle, stringLiteralIndicator, SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				idle.Add(functionBracketOpen, new SpliterTableItem(SpliterState.Idle, functionBracketOpen, SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				idle.Add(functionBracketClose, new SpliterTableItem(SpliterState.Idle, functionBracketClose, SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				// The '\0' entry in each state is the fallback for any character not listed, such
				// as letters and digits. Search returns it when the input has no entry of its own,
				// so '\0' must stay in every table.
				idle.Add('\0', new SpliterTableItem(SpliterState.Idle, '\0', SpliterState.Unknown, InputBuffering.Keep, SpliterOutput.None));
				spliters.Add(SpliterState.Idle, idle);

				Hashtable larger = new Hashtable();
				larger.Add('+', new SpliterTableItem(SpliterState.Larger, '+', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				larger.Add('-', new SpliterTableItem(SpliterState.Larger, '-', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				larger.Add('*', new SpliterTableItem(SpliterState.Larger, '*', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				larger.Add('/', new SpliterTableItem(SpliterState.Larger, '/', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				larger.Add('^', new SpliterTableItem(SpliterState.Larger, '^', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				larger.Add('=', new SpliterTableItem(SpliterState.Larger, '=', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				// A second '>' emits the first one on its own and starts a new pending '>'. No
				// two-character operator begins with ">>".
				larger.Add('>', new SpliterTableItem(SpliterState.Larger, '>', SpliterState.Larger, InputBuffering.Keep, SpliterOutput.Prev));
				larger.Add('<', new SpliterTableItem(SpliterState.Larger, '<', SpliterState.Smaller, InputBuffering.Keep, SpliterOutput.Prev));
				larger.Add(' ', new SpliterTableItem(SpliterState.Larger, ' ', SpliterState.Idle, InputBuffering.Ignore, SpliterOutput.Prev));
				larger.Add(stringLiteralIndicator, new SpliterTableItem(SpliterState.Larger, stringLiteralIndicator, SpliterState.String, InputBuffering.Keep, SpliterOutput.Prev));
				larger.Add(functionBracketOpen, new SpliterTableItem(SpliterState.Larger, functionBracketOpen, SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				larger.Add(functionBracketClose, new SpliterTableItem(SpliterState.Larger, functionBracketClose, SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				larger.Add('\0', new SpliterTableItem(SpliterState.Larger, '\0', SpliterState.Unknown, InputBuffering.Keep, SpliterOutput.Prev));
				spliters.Add(SpliterState.Larger, larger);

				Hashtable smaller = new Hashtable();
				smaller.Add('+', new SpliterTableItem(SpliterState.Smaller, '+', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				smaller.Add('-', new SpliterTableItem(SpliterState.Smaller, '-', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				smaller.Add('*', new SpliterTableItem(SpliterState.Smaller, '*', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				smaller.Add('/', new SpliterTableItem(SpliterState.Smaller, '/', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				smaller.Add('^', new SpliterTableItem(SpliterState.Smaller, '^', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				smaller.Add('=', new SpliterTableItem(SpliterState.Smaller, '=', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				// In the Smaller state, '>' completes "<>".
				smaller.Add('>', new SpliterTableItem(SpliterState.Smaller, '>', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.All));
				smaller.Add('<', new SpliterTableItem(SpliterState.Smaller, '<', SpliterState.Smaller, InputBuffering.Keep, SpliterOutput.Prev));
				smaller.Add(' ', new SpliterTableItem(SpliterState.Smaller, ' ', SpliterState.Idle, InputBuffering.Ignore, SpliterOutput.Prev));
				smaller.Add(stringLiteralIndicator, new SpliterTableItem(SpliterState.Smaller, stringLiteralIndicator, SpliterState.String, InputBuffering.Keep, SpliterOutput.Prev));
				smaller.Add(functionBracketOpen, new SpliterTableItem(SpliterState.Smaller, functionBracketOpen, SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				smaller.Add(functionBracketClose, new SpliterTableItem(SpliterState.Smaller, functionBracketClose, SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				smaller.Add('\0', new SpliterTableItem(SpliterState.Smaller, '\0', SpliterState.Unknown, InputBuffering.Keep, SpliterOutput.Prev));
				spliters.Add(SpliterState.Smaller, smaller);

				Hashtable str = new Hashtable();
				str.Add('+', new SpliterTableItem(SpliterState.String, '+', SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add('-', new SpliterTableItem(SpliterState.String, '-', SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add('*', new SpliterTableItem(SpliterState.String, '*', SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add('/', new SpliterTableItem(SpliterState.String, '/', SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add('^', new SpliterTableItem(SpliterState.String, '^', SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add('=', new SpliterTableItem(SpliterState.String, '=', SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add('>', new SpliterTableItem(SpliterState.String, '>', SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add('<', new SpliterTableItem(SpliterState.String, '<', SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add(' ', new SpliterTableItem(SpliterState.String, ' ', SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add(stringLiteralIndicator, new SpliterTableItem(SpliterState.String, stringLiteralIndicator, SpliterState.Escaped, InputBuffering.Keep, SpliterOutput.None));
				str.Add(functionBracketOpen, new SpliterTableItem(SpliterState.String, functionBracketOpen, SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add(functionBracketClose, new SpliterTableItem(SpliterState.String, functionBracketClose, SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				str.Add('\0', new SpliterTableItem(SpliterState.String, '\0', SpliterState.String, InputBuffering.Keep, SpliterOutput.None));
				spliters.Add(SpliterState.String, str);

				Hashtable escaped = new Hashtable();
				escaped.Add('+', new SpliterTableItem(SpliterState.Escaped, '+', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				escaped.Add('-', new SpliterTableItem(SpliterState.Escaped, '-', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				escaped.Add('*', new SpliterTableItem(SpliterState.Escaped, '*', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				escaped.Add('/', new SpliterTableItem(SpliterState.Escaped, '/', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				escaped.Add('^', new SpliterTableItem(SpliterState.Escaped, '^', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				escaped.Add('=', new SpliterTableItem(SpliterState.Escaped, '=', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				escaped.Add('>', new SpliterTableItem(SpliterState.Escaped, '>', SpliterState.Larger, InputBuffering.Keep, SpliterOutput.Prev));
				escaped.Add('<', new SpliterTableItem(SpliterState.Escaped, '<', SpliterState.Smaller, InputBuffering.Keep, SpliterOutput.Prev));
				escaped.Add(' ', new SpliterTableItem(SpliterState.Escaped, ' ', SpliterState.Idle, InputBuffering.Ignore, SpliterOutput.Prev));
				// A quote right after a closing quote is an escaped quote. The second quote is
				// dropped from the buffer and the state goes back to String, so the text "a""b"
				// stays one literal.
				escaped.Add(stringLiteralIndicator, new SpliterTableItem(SpliterState.Escaped, stringLiteralIndicator, SpliterState.String, InputBuffering.Ignore, SpliterOutput.None));
				escaped.Add(functionBracketOpen, new SpliterTableItem(SpliterState.Escaped, functionBracketOpen, SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				escaped.Add(functionBracketClose, new SpliterTableItem(SpliterState.Escaped, functionBracketClose, SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				escaped.Add('\0', new SpliterTableItem(SpliterState.Escaped, '\0', SpliterState.Unknown, InputBuffering.Keep, SpliterOutput.Prev));
				spliters.Add(SpliterState.Escaped, escaped);

				Hashtable unknown = new Hashtable();
				unknown.Add('+', new SpliterTableItem(SpliterState.Unknown, '+', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				unknown.Add('-', new SpliterTableItem(SpliterState.Unknown, '-', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				unknown.Add('*', new SpliterTableItem(SpliterState.Unknown, '*', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				unknown.Add('/', new SpliterTableItem(SpliterState.Unknown, '/', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				unknown.Add('^', new SpliterTableItem(SpliterState.Unknown, '^', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				unknown.Add('=', new SpliterTableItem(SpliterState.Unknown, '=', SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				unknown.Add('>', new SpliterTableItem(SpliterState.Unknown, '>', SpliterState.Larger, InputBuffering.Keep, SpliterOutput.Prev));
				unknown.Add('<', new SpliterTableItem(SpliterState.Unknown, '<', SpliterState.Smaller, InputBuffering.Keep, SpliterOutput.Prev));
				unknown.Add(' ', new SpliterTableItem(SpliterState.Unknown, ' ', SpliterState.Idle, InputBuffering.Ignore, SpliterOutput.Prev));
				unknown.Add(stringLiteralIndicator, new SpliterTableItem(SpliterState.Unknown, stringLiteralIndicator, SpliterState.String, InputBuffering.Keep, SpliterOutput.Prev));
				// An identifier followed by '(' is a function call. Its whole argument list,
				// brackets included, is kept with the name as one token through the FuncArg state
				// instead of being split here.
				unknown.Add(functionBracketOpen, new SpliterTableItem(SpliterState.Unknown, functionBracketOpen, SpliterState.FuncArg, InputBuffering.Keep, SpliterOutput.None));
				unknown.Add(functionBracketClose, new SpliterTableItem(SpliterState.Unknown, functionBracketClose, SpliterState.Idle, InputBuffering.Keep, SpliterOutput.Both));
				// Unknown collects identifier and number characters until an operator, space,
				// quote or bracket ends the token.
				unknown.Add('\0', new SpliterTableItem(SpliterState.Unknown, '\0', SpliterState.Unknown, InputBuffering.Keep, SpliterOutput.None));
				spliters.Add(SpliterState.Unknown, unknown);
			}

			private SpliterState state;
			private string buffer;

			public SpliterTable()
			{
				state = SpliterState.Idle;
			}

			public string[] Input(char input)
			{
				string[] ret = null;

				// In the FuncArg state the state table is not consulted. Every character is
				// buffered until the bracket count of the FuncArgSpliter reaches zero, and then
				// the name and its arguments are emitted together.
				if(state == SpliterState.FuncArg)
				{
					// funcArgSpliter is only created when a table entry moves to FuncArg, so it is
					// always set whenever this branch runs.
					funcArgSpliter.Input(input);
					buffer += input;

					if(funcArgSpliter.EndOfArg)
					{
						state = SpliterState.Idle;
						ret = new string[1];
						ret[0] = buffer;
						buffer = null;
					}
					return ret;
				}

				SpliterTableItem ste = Search(state, input);
				if(ste != null)
				{
					if(ste.NextState == SpliterState.FuncArg)
					{
						funcArgSpliter = new FuncArgSpliter();
					}
					state = ste.NextState;
					if(ste.Output == SpliterOutput.None)
					{
						if(ste.Buffering == InputBuffering.Keep)
						{
							buffer += input;
						}
					}else if(ste.Output == SpliterOutput.All){
						if(ste.Buffering == InputBuffering.Keep)
						{
							buffer += input;
						}
						ret = new string[1];
						ret[0] = buffer;
						buffer = null;
					}else if(ste.Output == SpliterOutput.Prev){
						ret = new string[1];
						ret[0] = buffer;
						buffer = null;
						if(ste.Buffering == InputBuffering.Keep)
						{
							buffer += input;
						}
					}else if(ste.Output == SpliterOutput.Both){
						// Both emits the buffered token and the current character as two separate
						// tokens. In Idle after a space, buffer may be null, so ret[0] can be
						// null.
						ret = new string[2];
						ret[0] = buffer;
						ret[1] = input.ToString();
						buffer = null;
					}
				}
				return ret;
			}

			public string Flush()
			{
				string tempBuffer = buffer;
				buffer = null;
				state = SpliterState.Idle;

				return tempBuffer;
			}

			private SpliterTableItem Search(SpliterState state, char input)
			{
				if(spliters.ContainsKey(state))
				{
					Hashtable h = spliters[state] as Hashtable;
					if(h.ContainsKey(input))
					{
						return h[input] as SpliterTableItem;
					}else{
						// Characters with no entry of their own use the '\0' row of the current
						// state. Because of this, every state's table needs a '\0' entry, or the
						// lookup returns null.
						return h['\0'] as SpliterTableItem;
					}
				}else{
					return null;
				}
			}
		}

		/// <summary>
		/// split string into Token string
		/// </summary>
		/// <param name="expString"></param>
		/// <returns></returns>
		public static string[] SplitToTokenStrings(string expString)
		{
			SpliterTable st = new SpliterTable();
			// splitting by spliter table
			ArrayList argumentResult = new ArrayList();
			string[] result;

			for(int i = 0; i < expString.Length; i++)
			{
				result = st.Input(expString[i]);
				if(result != null)
				{
					argumentResult.AddRange(result);
				}
			}

			string endBuffer = st.Flush();
			if(endBuffer != null)
			{
				argumentResult.Add(endBuffer);
			}

			// join sign of the figure with the figures
			result = (string[])argumentResult.ToArray(typeof(string));

			argumentResult.Clear();
			for (int i = 0; i < result.Length;i++ ) 
			{
			    {
					if (ParserSemantics.IsPlusOperator(result[i]) || ParserSemantics.IsMinusOperator(result[i]))
					{
						// A sign at the first or last position has no neighbour on one side, so it
						// is always kept as an operator token.
						if(i != 0 && i != result.Length - 1)
						{
							// A sign is merged only when the text around it already forms a number
							// with it, as in "1" "-" "3" becoming "1-3" only if that parses, or
							// "2E" "-" "3" becoming "2E-3". The previous token is dropped from the
							// output and the following one is skipped, so three tokens become one.
							string appended = result[i-1] + result[i] + result[i+1];
							if(ParserSemantics.IsNumericLiteralString(appended))
							{
								// The token before the sign was added in the previous pass of this
								// loop, so it is the last entry of the output list and is replaced
								// by the merged text.
								argumentResult.RemoveAt(argumentResult.Count - 1);
								argumentResult.Add(appended);
								i++;
								continue;
							}
						}
					}

					argumentResult.Add(result[i]);
				}
			}
			return (string[])argumentResult.ToArray(typeof(string));
		}

		#endregion

		#region initialize table
		/// <summary>
		/// The priorities run from 1 for the weakest operator to 9 for the strongest. Operators
		/// that share a number bind equally, such as '=' with "&lt;&gt;" and '*' with '/'.
		/// highestOperatorPriority must match the largest priority in this table, which is NOT at
		/// 9.
		/// </summary>
		static ParserSemantics()
		{
			operatorTable = new ArrayList();
			operatorTable.Add(new OperatorTableItem(orOperator,	typeof(OrExpression),1, binomialOperator));
			operatorTable.Add(new OperatorTableItem(xorOperator,	typeof(XorExpression),2,binomialOperator));
			operatorTable.Add(new OperatorTableItem(andOperator,	typeof(AndExpression),3,binomialOperator));
			operatorTable.Add(new OperatorTableItem(equalOperator, typeof(EqualExpression),4,binomialOperator));
			operatorTable.Add(new OperatorTableItem(notEqualOperator,typeof(NotEqualExpression),4,binomialOperator));
			operatorTable.Add(new OperatorTableItem(largerOperator, typeof(LargerExpression),5,binomialOperator));
			operatorTable.Add(new OperatorTableItem(smallerOperator, typeof(SmallerExpression),5,binomialOperator));
			operatorTable.Add(new OperatorTableItem(largerEqualOperator, typeof(LargerEqualExpression),5,binomialOperator));
			operatorTable.Add(new OperatorTableItem(smallerEqualOperator, typeof(SmallerEqualExpression),5,binomialOperator));
			// Plus and minus are registered as both binary and unary, so a leading sign can be
			// parsed as an operator.
			operatorTable.Add(new OperatorTableItem(plusOperator, typeof(PlusExpression),6, binomialOperator | monomialOperator));
			operatorTable.Add(new OperatorTableItem(minusOperator, typeof(MinusExpression),6,binomialOperator | monomialOperator));
			operatorTable.Add(new OperatorTableItem(mulOperator, typeof(MulExpression),7, binomialOperator));
			operatorTable.Add(new OperatorTableItem(divOperator, typeof(DivExpression),7, binomialOperator));
			operatorTable.Add(new OperatorTableItem(powOperator, typeof(PowExpression),8, binomialOperator));
			operatorTable.Add(new OperatorTableItem(notOperator, typeof(NotExpression),9, monomialOperator));
		}
		#endregion
	}

}
