/*
 * Offers only CalDwhz, whose SumData2Tree defaults to true.
 */
namespace Alvorio.WPF.ZaoJia.Calculate
{
    /// <summary>
    /// 造价计算接口
    /// </summary>
    public interface ICalculate
    {
        bool CalDwhz(string GcGuid, bool SumData2Tree = true);
    }
}
