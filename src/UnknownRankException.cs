using System;

namespace Agilent.BELDEREX.Scripting {

	#region Exception
	/// <summary>
	/// Rank not determined during calculation
	/// </summary>
    [global::System.Serializable]
    public class UnknownRankException : ApplicationException {
		/// <summary>
		/// Raised when a rank cannot be determined during calculation.
		/// </summary>
		public UnknownRankException() { }
	}
	#endregion

}
