/*
 * Pairs a label with an Expression and keeps such pairs in a list that can be searched by label.
 */
using System.Collections;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// IntermediateExpression クラスの概略の説明です。
	/// </summary>
	internal class IntermediateExpression
	{
		private string label;
		private Expression expression;

		public IntermediateExpression(string label, Expression expression) {
			this.label = label;
			this.expression = expression;
		}

		public string Label {
			get {
				return this.label;
			}
		}

		public Expression Expression {
			get {
				return this.expression;
			}
		}
	}

	internal class IntermediateExpressionCollection : IIntermediateExpressionCollection
	{
		private ArrayList collection;

		public IntermediateExpressionCollection() {
			collection = new ArrayList();
		}

		public void Add(IntermediateExpression interExp) {
			collection.Add(interExp);
		}

		/// <summary>
		/// Searches linearly in insertion order. Add does not reject duplicate labels, so the first
		/// pair added with a given label wins, and null is returned when no label matches.
		/// </summary>
		public IntermediateExpression Find(string label) {
			for(int cnt = 0; cnt < collection.Count; cnt++) {
				if((collection[cnt] as IntermediateExpression).Label == label) {
					return (IntermediateExpression)collection[cnt];
				}
			}
			return null;
		}
	}
}
