using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// Represents any Function macro.
	/// </summary>
	public class FunctionMacro : IdentifiableScriptObject, IFunctionMacro
	{
		private string macroExpression;

		public FunctionMacro() {
		}

		public FunctionMacro(string initLabel, String initMacroExpression) : base(initLabel)
		{
			macroExpression = initMacroExpression;
		}

		public string MacroExpression
		{
			get { return macroExpression; }
			set { macroExpression = value; }
		}

		/// <summary>
		/// Always returns false, so typed-evaluation queries never list a macro.
		/// </summary>
		public override bool IsTypedEvaluationType(Type evalType)
		{
			// always returns false, because this is macro and not able to access from
			// ScriptDataType-aware context.
			
			return false;
		}
	}

}
