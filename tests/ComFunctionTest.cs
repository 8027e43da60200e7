/*
 * Pins ComFunction's text helpers with worked examples: the error-code summary, rounding to a set
 * number of decimals, and trimming of text and quantities.
 */
using Alvorio.PingBiao.QingBiao;
using Xunit;

namespace Alvorio.Tests
{
    public class ComFunctionTest
    {
        [Fact]
        public void GetErrorTypeMapsAscendingCodesAndCountsThem()
        {
            // Results read as code~count. A trailing comma adds nothing to the count, and the code
            // part is empty for "2,1" and "99".
            Assert.Equal("14~2", ComFunction.GetErrorType("1,2"));
            Assert.Equal("14~2", ComFunction.GetErrorType("1,2,"));
            Assert.Equal("~2", ComFunction.GetErrorType("2,1"));
            Assert.Equal("~1", ComFunction.GetErrorType("99"));
            Assert.Equal("10~4", ComFunction.GetErrorType("1,2,3,4"));
        }

        [Fact]
        public void FormatXiaoShuCountRoundsAwayFromZeroAndPadsWholeNumbers()
        {
            // Halves round away from zero, so "2.5" gives "3" and not the even "2". Whole numbers
            // are padded to the decimals asked, and "" stays "".
            Assert.Equal("2.35", ComFunction.FormatXiaoShuCount("2.345", 2));
            Assert.Equal("-2.35", ComFunction.FormatXiaoShuCount("-2.345", 2));
            Assert.Equal("3", ComFunction.FormatXiaoShuCount("2.5", 0));
            Assert.Equal("5.00", ComFunction.FormatXiaoShuCount("5", 2));
            Assert.Equal("", ComFunction.FormatXiaoShuCount("", 2));
        }

        [Fact]
        public void FormatSpecialStrAndGetQuantityTrimTheText()
        {
            // Blanks, tabs and line breaks anywhere are removed, and quantities lose trailing
            // zeros and a bare decimal point.
            Assert.Equal("AB", ComFunction.FormatSpecialStr(" A\tB\r\n "));
            Assert.Equal("", ComFunction.FormatSpecialStr(null));
            Assert.Equal("12.5", ComFunction.GetQuantity("12.500"));
            Assert.Equal("3", ComFunction.GetQuantity("3.000"));
            Assert.Equal("100", ComFunction.GetQuantity("100"));
        }
    }
}
