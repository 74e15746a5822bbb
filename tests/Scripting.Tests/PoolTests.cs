/*
 * Checks pools: user objects over the built-in pool, user names hiding built-in ones, queries that
 * filter each level of the parent chain, refusal of duplicate and empty labels, and global
 * variables, which are shared static state and so run in a collection that is not parallelized.
 */
using Agilent.BELDEREX.Scripting;
using Xunit;
using static Scripting.Tests.Formula;

namespace Scripting.Tests
{
    public class PoolTests
    {
        [Fact]
        public void UserObjectsWorkAndShadowTheBuiltinOnes()
        {
            Variable x = new Variable("x", new NumericType(4));
            Constant c = new Constant("c", new NumericType(10));
            FunctionMacro m = new FunctionMacro("m", "x*c");
            Variable q = new Variable("q", new NumericType(2));
            // m expands to x*c=40, so m+1 is 41 and m+m*0+m is 80; the user q=2 hides the built-in
            // q.
            Assert.Equal(41, Value("m+1", x, c, m));
            Assert.Equal(4, Value("q*2", q));
            Assert.Equal(80, Value("m+m*0+m", x, c, m));
            Assert.Equal("hi", Eval("s", new Variable("s", new StringType("hi"))).ToString());
        }

        [Fact]
        public void QueriesListEachLevelOverTheParentChain()
        {
            IdentifiableScriptObjectPool pool = UserPool(new Variable("x", new NumericType(1)),
                new Variable("s", new StringType("a")), new Constant("c", new NumericType(2)), new FunctionMacro("m", "1"));
            Assert.Same(pool.QueryObject("x"), pool.QueryObject("x"));
            Assert.IsType<Function>(pool.QueryObject("abs"));
            Assert.Null(pool.QueryObject("nothing"));

            // A filtered query returns a pool with a filtered parent: the two user variables here,
            // and none on the built-in level.
            IdentifiableScriptObjectPool variables = pool.QueryObjectsByIDType(typeof(Variable));
            Assert.Equal(2, variables.Count);
            Assert.Equal(0, variables.Parent.Count);

            // Filtering by evaluation type keeps x and c on the user level but not the macro m,
            // and keeps q and abs on the built-in level.
            IdentifiableScriptObjectPool numbers = pool.QueryObjectsByTypedEvaluationType(typeof(NumericType));
            Assert.Equal(2, numbers.Count);
            Assert.NotNull(numbers.Parent.QueryObject("q"));
            Assert.NotNull(numbers.Parent.QueryObject("abs"));
            Assert.Null(numbers.QueryObject("m"));

            IdentifiableScriptObjectPool constants = pool.QueryObjectsByIDAndTypedEvaluationType(typeof(Constant), typeof(NumericType));
            Assert.Equal("c", ((Constant)constants[0]).Label);
            // The test expects three numeric constants on the built-in level.
            Assert.Equal(3, constants.Parent.Count);
        }

        [Fact]
        public void APoolRefusesDuplicateAndEmptyLabels()
        {
            IdentifiableScriptObjectPool pool = UserPool(new Variable("x", new NumericType(1)));
            // Labels are unique across kinds: a Constant named like an existing Variable is
            // refused, and so is an object without a label.
            Assert.Throws<System.ArgumentException>(() => pool.Add(new Constant("x", new NumericType(2))));
            Assert.Throws<System.ArgumentException>(() => pool.Add(new Variable()));
            Assert.Throws<System.ArgumentException>(() => IdentifiableScriptObjectPool.CreateBuiltinScriptObjectPool().Parent = pool);
        }
    }

    /// <summary>
    /// Global variables are static state read by every new built-in pool, so these tests must not
    /// run alongside others.
    /// </summary>
    [CollectionDefinition("Global variables", DisableParallelization = true)]
    public class GlobalVariablesCollection
    {
    }

    [Collection("Global variables")]
    public class GlobalVariableTests
    {
        [Fact]
        public void GlobalVariablesAreSeenByANewBuiltinPool()
        {
            // Clearing at the start and in finally leaves the shared state empty for other tests
            // even when an assertion fails.
            GlobalVariableProvider.Clear();
            try
            {
                GlobalVariableProvider.AddNumericVariable("gn", "2.5");
                GlobalVariableProvider.AddStringVariable("gs", "t");
                GlobalVariableProvider.AddVectorVariable("gv", new double[] { 1, 2 });
                // Text that does not read as a number gives 0, as gz shows below.
                GlobalVariableProvider.AddNumericVariable("gz", "not a number");
                Assert.Throws<System.ArgumentException>(() => GlobalVariableProvider.AddStringVariable("gn"));
                Assert.Equal(2.5, Value("gn"));
                Assert.Equal(0, Value("gz"));
                Assert.Equal("t!", Eval("gs+\"!\"").ToString());
                // The vector is widened by the number: 1+2.5 and 2+2.5 give 3.5 and 4.5.
                Assert.Equal("3.5 4.5", Row("gv+gn"));

                Assert.True(GlobalVariableProvider.RemoveVariable("gn"));
                Assert.False(GlobalVariableProvider.RemoveVariable("gn"));
                // Parse builds a new built-in pool each time, so a removed or cleared variable is
                // no longer defined.
                Assert.Throws<Agilent.BELDEREX.Scripting.ServiceInterface.UndefinedSymbolException>(() => Parse("gn"));

                GlobalVariableProvider.Clear();
                Assert.Throws<Agilent.BELDEREX.Scripting.ServiceInterface.UndefinedSymbolException>(() => Parse("gs"));
            }
            finally
            {
                GlobalVariableProvider.Clear();
            }
        }

        [Fact]
        public void AGlobalVariableNamedLikeABuiltinBreaksTheBuiltinPool()
        {
            GlobalVariableProvider.Clear();
            try
            {
                GlobalVariableProvider.AddNumericVariable("abs");
                // A global named like a built-in function clashes when the built-in pool is built.
                Assert.Throws<System.ArgumentException>(() => IdentifiableScriptObjectPool.CreateBuiltinScriptObjectPool());
            }
            finally
            {
                GlobalVariableProvider.Clear();
            }
        }
    }
}
