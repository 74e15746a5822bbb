using System;

namespace Agilent.BELDEREX.Scripting
{
	/// <summary>
	/// The root pool holding the built-in functions, constants and global variables.
	/// </summary>
	public class BuiltinScriptObjectPool : IdentifiableScriptObjectPool
	{
		public BuiltinScriptObjectPool()
		{
		}

		/// <summary>
		/// The built-in pool is always the root: only null may be assigned.
		/// </summary>
		public override IdentifiableScriptObjectPool Parent {
			get { return base.Parent; }
			set {
				if (value != null) {
					throw new ArgumentException("Unable to set parent");
				}
				base.Parent = value;
			}
		}
	}
}
