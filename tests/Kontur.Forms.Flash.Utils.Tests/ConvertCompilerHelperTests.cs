/*
 * Compiles a one-argument dynamic method whose body is only the conversion IL emitted by
 * ConvertCompilerHelper, then calls it. The calls check string parsing into nullable decimal and
 * date, nullable decimal narrowed to int, and decimal to string.
 */
using System;
using System.Reflection.Emit;
using GrEmit;
using Kontur.Forms.Flash.Utils.Emit;
using Xunit;

namespace Kontur.Forms.Flash.Utils.Tests
{
    public class ConvertCompilerHelperTests
    {
        private static Func<TIn, TOut> Compile<TIn, TOut>()
        {
            var method = new DynamicMethod("convert", typeof(TOut), new[] { typeof(TIn) }, typeof(ConvertCompilerHelperTests).Module);
            using (var il = new GroboIL(method))
            {
                il.Ldarg(0);
                ConvertCompilerHelper.ConvertType(il, typeof(TIn), typeof(TOut));
                il.Ret();
            }
            return (Func<TIn, TOut>)method.CreateDelegate(typeof(Func<TIn, TOut>));
        }

        [Fact]
        public void ConvertType_ParsesStringsAndNarrowsDecimals()
        {
            var toNullableDecimal = Compile<string, decimal?>();
            Assert.Equal(12.5m, toNullableDecimal("12.5"));
            // Unparsable text gives null instead of throwing.
            Assert.Null(toNullableDecimal("abc"));

            Assert.Equal(new DateTime(2020, 3, 31), Compile<string, DateTime?>()("31.03.2020"));

            var toInt = Compile<decimal?, int>();
            // -2.9 becomes -2, a truncation toward zero; null and a value beyond the int range
            // (10000000000) both give 0.
            Assert.Equal(-2, toInt(-2.9m));
            Assert.Equal(0, toInt(null));
            Assert.Equal(0, toInt(10000000000m));

            Assert.Equal("1234.5", Compile<decimal, string>()(1234.5m));
        }
    }
}
