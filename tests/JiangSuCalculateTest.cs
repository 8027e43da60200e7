/*
 * Expects JiangSuCalculate, called through ICalculate, to report success for unit project GC001
 * with SumData2Tree left at true and set to false.
 */
using Alvorio.WPF.ZaoJia.Calculate;
using Xunit;

namespace Alvorio.Tests
{
    public class JiangSuCalculateTest
    {
        [Fact]
        public void SummarisesAUnitProjectThroughICalculate()
        {
            ICalculate calculate = new Alvorio.WPF.ZaoJia.JiangSuCalculate.JiangSuCalculate();
            Assert.True(calculate.CalDwhz("GC001"));
            Assert.True(calculate.CalDwhz("GC001", false));
        }
    }
}
