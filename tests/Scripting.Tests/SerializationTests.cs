/*
 * Saves a user pool to XML and loads it back, checking that formulas give the same text before and
 * after and that validity and the vector type survive.
 */
using System.IO;
using System.Xml.Serialization;
using Agilent.BELDEREX.Scripting;
using Xunit;
using static Scripting.Tests.Formula;

namespace Scripting.Tests
{
    public class SerializationTests
    {
        [Fact]
        public void AUserPoolSavesToXmlAndLoadsBack()
        {
            IdentifiableScriptObjectPool pool = UserPool(
                Invalid("n", 2.5),
                new Variable("s", new StringType("text")),
                Vector("v", 1, 2, 3),
                new Constant("c", new NumericType(4)),
                new Constant("d", new DescriptorType("name", "about", "tag")),
                new FunctionMacro("m", "n*c+q"));
            string[] formulas = { "m", "s+\"!\"", "d=d", "string(d)" };
            string[] before = new string[formulas.Length];
            // Results are taken first against the live pool with its built-in parent, which the
            // macro's q needs.
            for (int i = 0; i < formulas.Length; i++)
            {
                before[i] = new ExpressionParser().Parse(formulas[i], pool).DoTypedEvaluation().ToString();
            }

            XmlSerializer serializer = new XmlSerializer(typeof(IdentifiableScriptObjectPool));
            StringWriter xml = new StringWriter();
            serializer.Serialize(xml, pool);
            IdentifiableScriptObjectPool loaded = (IdentifiableScriptObjectPool)serializer.Deserialize(new StringReader(xml.ToString()));
            // The parent is not restored on load, so a new built-in pool must be attached before
            // formulas that use q are parsed.
            Assert.Null(loaded.Parent);
            loaded.Parent = IdentifiableScriptObjectPool.CreateBuiltinScriptObjectPool();

            // All six user objects come back.
            Assert.Equal(6, loaded.Count);
            for (int i = 0; i < formulas.Length; i++)
            {
                Assert.Equal(before[i], new ExpressionParser().Parse(formulas[i], loaded).DoTypedEvaluation().ToString());
            }
            // n was built invalid and must stay invalid after loading.
            Assert.False(((NumericType)((Variable)loaded.QueryObject("n")).TypedValue).Valid);
            Assert.IsType<VectorDataType>(((Variable)loaded.QueryObject("v")).TypedValue);
            Assert.Equal("0", new ExpressionParser().Parse("dim2Size(v)", loaded).DoTypedEvaluation().ToString());
        }
    }
}
