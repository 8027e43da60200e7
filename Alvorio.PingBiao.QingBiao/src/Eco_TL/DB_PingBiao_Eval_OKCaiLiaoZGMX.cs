/*
 * Checks the 暂估材料 entries a DanWeiGuid submitted (PingBiao_TB_CaiLiaoZGMX) against the ZB-side
 * entries (PingBiao_ZB_CaiLiaoZGMX) of each DanWeiGCNo, and bulk-saves every difference as a row
 * of PingBiao_Eval_OtherAccordCheck. The public CheckItem overloads fill lstZBs and lstTBs and
 * then pass on to the base class. The five-argument override reads an item set from those caches
 * when they hold its DanWeiGCNo, and queries the set otherwise. Each enabled QingBiaoCfgTL flag
 * adds one check: missing items, extra items, differing name, spec, unit or price, and repeated
 * items. Rows are gathered in one DataTable through InsertError_OtherItem, whose values must
 * follow fieldList's column order.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Alvorio.PingBiao.QingBiao.Entity;

namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    public class DB_PingBiao_Eval_OKCaiLiaoZGMX : QingBiaoBase 
    {
        /// <summary>
        /// Both are set in the constructor. fieldList's 17 columns fix the order in which
        /// InsertError_OtherItem must place its values.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";

        /// <summary>
        /// The outer key is DanWeiGCNo. The inner key is the item key that pairs a ZB entry with a
        /// TB entry. lstZBs covers the whole BiaoDuanGuid, while lstTBs covers only the DanWeiGuid
        /// passed to the three-argument CheckItem.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_CaiLiaoZGMX>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>> lstTBs = null;

        private Dictionary<string, Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>>> tblsts = null;
        private Dictionary<string, Dictionary<string, PingBiao_ZB_CaiLiaoZGMX>> zblsts = null;

        /// <summary>
        /// This is loaded once per instance. StartCheck or the first five-argument CheckItem sets
        /// it, and later calls reuse it for as long as it is non-null.
        /// </summary>
        private Dictionary<string, Dictionary<string, System.Collections.Hashtable>> ResourcePriceInfo = null;


        public DB_PingBiao_Eval_OKCaiLiaoZGMX()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }


        /// <summary>
        /// Loads the ZB items of the whole section in one query, so the per-project checks can read
        /// them from lstZBs instead of querying again.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid)
        {
            lstZBs = new PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);

            base.CheckItem(BiaoDuanGuid);
        }

        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // An already-loaded lstZBs is kept. lstTBs is replaced on every call because it holds
            // only the entries of the DanWeiGuid now being checked.
            if (lstZBs == null) lstZBs = new PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);

            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }


        /// <summary>
        /// 开始核对
        /// </summary>
        public void StartCheck()
        {
            //参与造价核对的单位
            DataView dvDwList = GetAllCanYuChuBuPSDanWei(BiaoDuanGuid);

            //招标人单位工程列表
            DataView dvDwgcZB = this.SelectDWGC(BiaoDuanGuid, ZhaoBiaoDanWeiGuid);

            ResourcePriceInfo = Load_ResourceCaiLiaoPrice(BiaoDuanGuid);  //取得投标人指定的地区的价格

            tblsts = new PingBiao_TB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
            zblsts = new PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
        }

        /// <summary>
        /// Checks one DanWeiGCNo of one DanWeiGuid. Error rows stay in dtError until the single
        /// bulk save at the end, so nothing is written if an exception is thrown before that save.
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            if (ResourcePriceInfo == null)
            {
                ResourcePriceInfo = Load_ResourceCaiLiaoPrice(BiaoDuanGuid);  //取得投标人指定的地区的价格
            }


            DataTable dtError = this.BeginInsert(tableName, fieldList);

            Dictionary<string, PingBiao_ZB_CaiLiaoZGMX> dczb = null;
            // The cache is used only when it holds this DanWeiGCNo. A null cache or an absent
            // project falls back to a per-project query, so this check also works when the public
            // overloads were not called first.
            if (lstZBs != null && lstZBs.ContainsKey(DanWeiGCNo))
                dczb = lstZBs[DanWeiGCNo];
            else
                dczb = new PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo);

            Dictionary<string, PingBiao_TB_CaiLiaoZGMX> dctb = null;
            if (lstTBs != null && lstTBs.ContainsKey(DanWeiGCNo))
                dctb = lstTBs[DanWeiGCNo];
            else
                dctb = new PingBiao_TB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

            // Each ZB key absent from the TB set gives one row. That row has an empty
            // ErrorContent, the ZB name as RightContent, ErrorNum 1, TiaoZhengTotal 0 and row id
            // 0.
            if (QingBiaoCfgTL.ZgclQueXiang)
            {//缺项
                foreach (KeyValuePair<string, PingBiao_ZB_CaiLiaoZGMX> kvpz in dczb)
                {
                    if (!dctb.ContainsKey(kvpz.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvpz.Value.DanWeiGCNO, kvpz.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, kvpz.Value.Clbh, kvpz.Value.Mc, "", kvpz.Value.Mc, 1, 0, "000", "暂估材料", "缺项目", 0);
                    }
                }
            }


            string Xh, Clbh, RcjId, Mc, Ggxh, Dw, ErrorMsg, RightMsg, ErrorType;
            decimal Dj;
            // The loop is driven by the TB side. The message accumulators are cleared for each
            // item, so every row describes one item only.
            foreach (KeyValuePair<string, PingBiao_TB_CaiLiaoZGMX> kvp in dctb)
            {
                Xh = kvp.Value.Xh;
                Clbh = kvp.Value.Clbh;
                RcjId = kvp.Value.RcjId;
                Mc = kvp.Value.Mc;
                Ggxh = kvp.Value.Ggxh;
                Dw = kvp.Value.Dw;
                Dj = kvp.Value.Dj;
                ErrorMsg = "";
                RightMsg = "";
                ErrorType = "";
                // With ZgclDuoXiang on, a TB item unknown to the ZB side is recorded as "多项目", and
                // no field comparison is made for it.
                if (QingBiaoCfgTL.ZgclDuoXiang)
                {
                    if (!dczb.ContainsKey(kvp.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid,
                           DanWeiName, kvp.Value.Clbh, kvp.Value.Mc, "", "", 1, 0, "000", "暂估材料", "多项目", kvp.Value.Row_ID);

                        continue;
                    }
                }
                // This skip also applies when ZgclDuoXiang is off. The comparisons below index
                // dczb[kvp.Key], which would throw KeyNotFoundException for a key the ZB set
                // lacks.
                if (!dczb.ContainsKey(kvp.Key))
                    continue;

                // Each enabled comparison that fails appends a label ending in ",<br/>" to
                // ErrorType. It also appends one "~"-terminated segment each to RightMsg and
                // ErrorMsg. Text fields on both sides are passed through FormatSpecialStr before
                // comparing.
                if (QingBiaoCfgTL.ZgclMcError)
                {
                    if (ComFunction.FormatSpecialStr(Mc) != ComFunction.FormatSpecialStr(dczb[kvp.Key].Mc))
                    {
                        ErrorType += "名称,<br/>";
                        RightMsg = RightMsg + "正确措施项目名称：" + dczb[kvp.Key].Mc + "~";
                        ErrorMsg = ErrorMsg + "错误措施项目名称：" + Mc + "~";
                    }
                }

                if (QingBiaoCfgTL.ZgclGEXHError)
                {
                    if (ComFunction.FormatSpecialStr(Ggxh) != ComFunction.FormatSpecialStr(dczb[kvp.Key].Ggxh))
                    {
                        ErrorType += "规格型号,<br/>";
                        RightMsg = RightMsg + "正确规格型号：" + dczb[kvp.Key].Ggxh + "~";
                        ErrorMsg = ErrorMsg + "错误规格型号：" + Ggxh + "~";
                    }
                }

                if (QingBiaoCfgTL.ZgclDWError)
                {
                    if (ComFunction.FormatSpecialStr(Dw) != ComFunction.FormatSpecialStr(dczb[kvp.Key].Dw))
                    {
                        ErrorType += "单位,<br/>";
                        RightMsg = RightMsg + "正确单位：" + dczb[kvp.Key].Dw + "~";
                        ErrorMsg = ErrorMsg + "错误单位：" + Dw + "~";
                    }
                }


                if (QingBiaoCfgTL.ZgclDJError)
                {
                    // Prices are compared as the results of FormatXiaoShuCount(…, 2) on both
                    // sides, not as raw decimals. The same formatted values appear in the
                    // messages.
                    if (ComFunction.FormatXiaoShuCount(Dj, 2) != ComFunction.FormatXiaoShuCount(dczb[kvp.Key].Dj, 2))
                    {
                        ErrorType += "单价,<br/>";
                        RightMsg = RightMsg + "正确单价：" + ComFunction.FormatXiaoShuCount(dczb[kvp.Key].Dj, 2) + "~";
                        ErrorMsg = ErrorMsg + "错误单价：" + ComFunction.FormatXiaoShuCount(Dj, 2) + "~";
                    }
                }


                // Removes the last ",<br/>", which is 6 characters. Example: if name and price
                // differ, "名称,<br/>单价,<br/>" becomes "名称,<br/>单价". Splitting that on ',' gives 2
                // parts, so ErrorNum is 2.
                if (ErrorType.EndsWith(",<br/>"))
                {
                    ErrorType = ErrorType.Substring(0, ErrorType.Length - 6);
                }

                // An empty ErrorType means every enabled comparison matched, so no row is added.
                if (ErrorType != "")
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid,
                        DanWeiName, kvp.Value.Clbh, kvp.Value.Mc, ErrorMsg, RightMsg, ErrorType.Split(new char[] { ',' }).Length, 0, "000", "暂估材料", ErrorType, kvp.Value.Row_ID);
                }
            }

            if (QingBiaoCfgTL.ZgclCFError)
            {
                // The repeat check uses a fresh instance. GetItems runs on it first, and its
                // return value is not kept. GetRepeatQD is then read from that same instance. Each
                // resulting row takes DanWeiGuid and DanWeiName from the repeated item rather than
                // from the parameters.
                PingBiao_TB_CaiLiaoZGMX zgclMx = new PingBiao_TB_CaiLiaoZGMX(this);
                zgclMx.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

                foreach (PingBiao_TB_CaiLiaoZGMX repeatItem in zgclMx.GetRepeatQD())
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, repeatItem.DanWeiGCNO, repeatItem.DanWeiGCName, repeatItem.DanWeiGuid,
                        repeatItem.DanWeiName, repeatItem.Clbh, repeatItem.Mc, "", "", 1, 0, "100", "暂估材料", "22", repeatItem.Row_ID);
                }
            }

            // All rows of this project are written in one bulk copy, with a batch size of 500,
            // using the column list that built dtError.
            this.ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }





        #region etc
        /// <summary>
        /// Appends one row: a new GUID as RowGuid, then the arguments in fieldList order, with "0"
        /// as ISTiaoZheng and "" as TiaoZhengRemark.
        /// </summary>
        public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid,
            string DanWeiName, string XH, string ItemName, string ErrorContent, string RightContent,
            int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {

            object[] objItemValue = new object[] { Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGCNo,DanWeiGCName, DanWeiGuid, 
                        DanWeiName, XH, ItemName,ErrorContent, RightContent, ErrorNum, TiaoZhengTotal,TiaoZhengType,"0","",ErrorDescription, ErrorType};

            dtError.Rows.Add(objItemValue);
        }
        #endregion etc

    }
}
