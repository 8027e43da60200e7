using System;
using System.Collections.Generic;
using Alvorio.WPF.ZaoJia.Model;
using Alvorio.WPF.ZaoJia.Calculate;

namespace Alvorio.WPF.ZaoJia.JiangSuCalculate
{
    public class JiangSuCalculate : CalculateBase, ICalculate
    {
       #region 计算清单汇总

        /// <summary>
        /// 汇总清单分部
        /// </summary>
        /// <param name="GcGuid"></param>
        /// <param name="ListQd"></param>
        /// <returns></returns>
        protected override bool CalQingDanFy(string GcGuid, List<ZaoJia_GC_Zhys> ListQd)
        {
            // Reports success without touching ListQd.
            return true;
        }

        #endregion

        #region 单位汇总
        /// <summary>
        /// 单位汇总
        /// </summary>
        /// <param name="GcGuid"></param>
        /// <returns></returns>
        public override bool CalDwhz(string GcGuid, bool SumData2Tree = true)
        {
            return true;
        }

        #endregion

        #region 计算费用分析
        /// <summary>
        /// Always reports success for this region.
        /// </summary>
        protected override bool CalFbfxJscsQfbl(string GcGuid)
        {
            return true;
        }
        #endregion

        #region 私有方法

        private int CompareString(string a, string b)
        {

            // An empty or null a always sorts first and returns -1, even when b is also empty, so
            // two empty values never compare equal; otherwise CompareTo uses the current culture's
            // ordering.
            if (string.IsNullOrEmpty(a)) return -1;
            else if (string.IsNullOrEmpty(b)) return 1;
            else return a.CompareTo(b);
        }
        private int GetLength(string a)
        {
            // Null and empty both count as length 0, so callers need no null check.
            return string.IsNullOrEmpty(a) ? 0 : a.Length;
        }
        #endregion

    }
}
