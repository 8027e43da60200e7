/*
 * Only CalDwhz is public, with the same signature as in ICalculate and SumData2Tree defaulting to
 * true. The other two abstract steps are for subclasses.
 */
using System.Collections.Generic;
using Alvorio.WPF.ZaoJia.Model;

namespace Alvorio.WPF.ZaoJia.Calculate
{
    /// <summary>
    /// 造价计算基类：各地区的计算器重写清单汇总、单位汇总与费用分析
    /// </summary>
    public abstract class CalculateBase
    {
        protected abstract bool CalQingDanFy(string GcGuid, List<ZaoJia_GC_Zhys> ListQd);

        public abstract bool CalDwhz(string GcGuid, bool SumData2Tree = true);

        protected abstract bool CalFbfxJscsQfbl(string GcGuid);
    }
}
