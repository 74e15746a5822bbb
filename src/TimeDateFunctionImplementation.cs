/*
 * Implements a zero-argument function returning the current local time as a number of seconds.
 * TestEvaluation and GetTypedEvaluationType both go through AssertEmptyArgument, which requires a
 * non-null, empty type list. DoTypedEvaluation applies the same rule to its values before reading
 * the clock.
 */
using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;

namespace Agilent.BELDEREX.Scripting
{
    class TimeDateFunctionImplementation : IFunctionImplementation
    {
        // 1 tick = 10^-7 s
        private const double unit = 1.0 / TimeSpan.TicksPerSecond;

        // interface -------------
        public void TestEvaluation(Type[] types)
        {
            // 構文チェック。型チェック。不可能であれば例外を投げる
            this.AssertEmptyArgument(types);
            return;
        }
        public ScriptDataType DoTypedEvaluation(ScriptDataType[] args)
        {
            // 引数を受けて計算を実行する。
            // calculation sequence -----
            if (args == null || args.Length != 0)
            {
                throw new FunctionSignatureMismatchException();
            }

            return this.GetReturnValue();
        }
        public Type GetTypedEvaluationType(Type[] types)
        {
            this.AssertEmptyArgument( types );
            return typeof(NumericType);
        }
        public Type[] GetPossibleTypedEvaluationTypes()
        {
            return new Type[] { typeof(NumericType) };
        }

		// Method ----------------
		private void AssertEmptyArgument( Type[] types )
		{
			// A null list fails here just as a non-empty one does.
			if (types != null && types.Length == 0)
			{	
				return;
			}

			throw new FunctionSignatureMismatchException();
		}

		private ScriptDataType GetReturnValue()
		{
			return new NumericType( GetCurrentTimeInSecond() );
		}

        /// <summary>
        /// DateTime.Now.Ticks counts 100-nanosecond intervals from DateTime's zero point in local
        /// time, and multiplying by unit converts them to seconds. For example, 25,000,000 ticks
        /// give 2.5 seconds.
        /// </summary>
        private static double GetCurrentTimeInSecond()
        {
			return DateTime.Now.Ticks * unit;
        }
    }
}
