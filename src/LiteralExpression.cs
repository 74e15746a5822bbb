/*
 * Wraps a Constant as a leaf expression. Evaluation and typing are forwarded to the constant,
 * while the source text is kept separately and returned by ToString.
 */
using System;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// LiteralExpression クラスの概要の説明です。
	/// </summary>
	internal class LiteralExpression : Expression
	{
		private Constant literal;
		private String literalString;
	
		public LiteralExpression(){
			literal = null;
			literalString = "";
		}
	
		public LiteralExpression(Constant initLiteral, String initLiteralString)
			:this() {
			literal = initLiteral;
			literalString= initLiteralString;
		}

		public Constant LiteralObject {
			get {	
				return literal;			
			}
			set {
				literal = value;
			}
		}

        public String LiteralString {
			get{ 
				return literalString;
			}
			set{
				literalString = value;
			}
		}

		/// <summary>
		/// A literal holds no identifiable script objects, so containment is always false;
		/// likewise, CheckEvaluationValidity has nothing to check.
		/// </summary>
		public override bool Contains(IdentifiableScriptObject obj) {
			return false;
		}

		public override ScriptDataType DoTypedEvaluation() {
			if(literal == null) {
				throw new InvalidOperationException("unable to access under current object condition");
			}
			return literal.DoTypedEvaluation();
		}

		public override Type GetTypedEvaluationType() {
			if(literal == null || literal.TypedValue == null) {
				throw new InvalidOperationException("unable to access under current object condition");
			}
			// The reported type is the runtime type of the constant's typed value, and a missing
			// constant or value throws instead of yielding a type.
			return literal.TypedValue.GetType();
		}

		public override Object DoEvaluation() {
			if(literal ==null || literal.Obj ==null) {
				throw new InvalidOperationException("unable to access under current object condition");
			}
			return literal.DoEvaluation();
		}

		public override void CheckEvaluationValidity() {
		}

		public override String ToString() {
			return literalString;
		}

		protected override int GetRank() {
			return 0;
		}
	}
}
