/*
 * Checks the 甲供材料 entries of a DanWeiGuid (PingBiao_TB_FbrgyclMx) against the ZB-side
 * PingBiao_ZB_JiaGongCL entries of one DanWeiGCNo, and bulk-saves each difference to
 * PingBiao_Eval_OtherAccordCheck. The public CheckItem overloads fill lstZBs and lstTBs before
 * calling the base class. The five-argument override queries both sets for its project itself.
 * Under the Jgcl flags of QingBiaoCfgTL, it reports missing and extra items, differing name, spec,
 * unit or price, and repeated items. Rows are added through InsertError_OtherItem in fieldList's
 * column order.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Alvorio.PingBiao.QingBiao.Entity;

namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    /// <summary>
    /// 甲供材料
    /// </summary>
    public class DB_PingBiao_Eval_OKFbrgyclMx : QingBiaoBase
    {
        /// <summary>
        /// This is the same table and 17-column layout that the 暂估材料 check writes to. Rows from
        /// this class carry "甲供材料" as ErrorDescription.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";

        public Dictionary<string, Dictionary<string, PingBiao_ZB_JiaGongCL>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>> lstTBs = null;

        public DB_PingBiao_Eval_OKFbrgyclMx()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }


        public override void CheckItem(string BiaoDuanGuid)
        {
            lstZBs = new PingBiao_ZB_JiaGongCL(this).GetItems(BiaoDuanGuid);

            base.CheckItem(BiaoDuanGuid);
        }

        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // An already-loaded lstZBs is kept. lstTBs is replaced on every call because it
            // belongs to the DanWeiGuid being checked.
            if (lstZBs == null) lstZBs = new PingBiao_ZB_JiaGongCL(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_FbrgyclMx(this).GetItems(BiaoDuanGuid, DanWeiGuid);

            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }







        /// <summary>
        /// Checks one DanWeiGCNo of one DanWeiGuid. All rows are gathered in dtError and saved
        /// together at the end.
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = this.BeginInsert(tableName, fieldList);

            // Both sets are queried fresh for this project. Equal keys in dctb and dczb are taken
            // to name the same material.
            Dictionary<string, PingBiao_TB_FbrgyclMx> dctb = new PingBiao_TB_FbrgyclMx(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            Dictionary<string, PingBiao_ZB_JiaGongCL> dczb = new PingBiao_ZB_JiaGongCL(this).GetItems(BiaoDuanGuid, DanWeiGCNo);

            // Each ZB key missing from the TB set gives one "缺项目" row, with the ZB name as
            // RightContent and row id 0.
            if (QingBiaoCfgTL.JgclQueXiang)
            {//缺项
                foreach (KeyValuePair<string, PingBiao_ZB_JiaGongCL> kvpz in dczb)
                {
                    if (!dctb.ContainsKey(kvpz.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvpz.Value.DanWeiGCNO, kvpz.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, kvpz.Value.Clbh, kvpz.Value.Mc, "", kvpz.Value.Mc, 1, 0, "000", "甲供材料", "缺项目", 0);
                    }
                }
            }

            // These locals are declared once, outside the loop. The three message strings are
            // cleared again for every item, so no text carries over between rows.
            string XH = "", Clbh = "", RcjId = "", Mc = "", Ggxh = "", Dw = "", ErrorMsg = "", RightMsg = "", ErrorType = "";
            decimal Dj=0;
            foreach (KeyValuePair<string, PingBiao_TB_FbrgyclMx> kvp in dctb)
            {
                XH = kvp.Value.Xh;
                Clbh = kvp.Value.Clbh;
                RcjId = kvp.Value.RcjId;
                Mc = kvp.Value.Mc;
                Ggxh = kvp.Value.Ggxh;
                Dw = kvp.Value.Dw;
                Dj = kvp.Value.Dj;
                ErrorMsg = "";
                RightMsg = "";
                ErrorType = "";
                // With JgclDuoXiang on, an unmatched TB item becomes a "多项目" row. Its ErrorContent
                // holds the TB name and its RightContent is empty, and no comparison is made for
                // it.
                if (QingBiaoCfgTL.JgclDuoXiang)
                {
                    if (!dczb.ContainsKey(kvp.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid,
                           DanWeiName, Clbh, Mc, kvp.Value.Mc, "", 1, 0, "000", "甲供材料", "多项目", kvp.Value.Row_ID);

                        continue;
                    }
                }
                // This skip applies whatever the flag is, because the comparisons below index
                // dczb[kvp.Key] and would throw for a missing key.
                if (!dczb.ContainsKey(kvp.Key))
                    continue;

                // Each failing comparison appends a label ending in ",\r\n" to ErrorType, plus one
                // "~"-terminated segment each to RightMsg and ErrorMsg. Text fields are compared
                // after FormatSpecialStr on both sides.
                if (QingBiaoCfgTL.JgclMcError)
                {
                    if (ComFunction.FormatSpecialStr(Mc) != ComFunction.FormatSpecialStr(dczb[kvp.Key].Mc))
                    {
                        ErrorType += "名称,\r\n";
                        RightMsg = RightMsg + "正确名称：" + dczb[kvp.Key].Mc + "~";
                        ErrorMsg = ErrorMsg + "错误名称：" + Mc + "~";
                    }
                }

                if (QingBiaoCfgTL.JgclGGXHError)
                {
                    if (ComFunction.FormatSpecialStr(Ggxh) != ComFunction.FormatSpecialStr(dczb[kvp.Key].Ggxh))
                    {
                        ErrorType += "规格型号,\r\n";
                        RightMsg = RightMsg + "正确规格型号：" + dczb[kvp.Key].Ggxh + "~";
                        ErrorMsg = ErrorMsg + "错误规格型号：" + Ggxh + "~";
                    }
                }

                if (QingBiaoCfgTL.JgclDWError)
                {
                    if (ComFunction.FormatSpecialStr(Dw) != ComFunction.FormatSpecialStr(dczb[kvp.Key].Dw))
                    {
                        ErrorType += "单位,\r\n";
                        RightMsg = RightMsg + "正确单位：" + dczb[kvp.Key].Dw + "~";
                        ErrorMsg = ErrorMsg + "错误单位：" + Dw + "~";
                    }
                }

                if (QingBiaoCfgTL.JgclDJError)
                {
                    // Prices are compared through FormatXiaoShuCount(…, 2) on both sides, and
                    // those formatted values also go into the messages.
                    if (ComFunction.FormatXiaoShuCount(Dj, 2) != ComFunction.FormatXiaoShuCount(dczb[kvp.Key].Dj, 2))
                    {
                        ErrorType += "单价,\r\n";
                        RightMsg = RightMsg + "正确单价：" + ComFunction.FormatXiaoShuCount(dczb[kvp.Key].Dj, 2) + "~";
                        ErrorMsg = ErrorMsg + "错误单价：" + ComFunction.FormatXiaoShuCount(Dj, 2) + "~";
                    }
                }

                // Removes the final ",\r\n", which is 3 characters. Example: if spec and unit
                // differ, "规格型号,\r\n单位,\r\n" becomes "规格型号,\r\n单位". Splitting on ',' gives 2
                // parts, so ErrorNum is 2.
                if (ErrorType.EndsWith(",\r\n"))
                {
                    ErrorType = ErrorType.Substring(0, ErrorType.Length - 3);
                }

                if (ErrorType != "")
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid,
                        DanWeiName, Clbh, Mc, ErrorMsg, RightMsg, ErrorType.Split(',').Length, 0, "000", "甲供材料", ErrorType, kvp.Value.Row_ID);
                }
            }

            // GetItems runs on the fresh instance before GetRepeatQD is read from it. Each
            // repeated item gives a row with ErrorType "25", taking DanWeiGuid and DanWeiName from
            // the item itself.
            if (QingBiaoCfgTL.JgclCFError)
            {
                //发包人提供的主要材料明细
                PingBiao_TB_FbrgyclMx jgcl = new PingBiao_TB_FbrgyclMx(this);
                jgcl.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

                foreach (PingBiao_TB_FbrgyclMx repeatItem in jgcl.GetRepeatQD())
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, repeatItem.DanWeiGCNO, repeatItem.DanWeiGCName, repeatItem.DanWeiGuid,
                        repeatItem.DanWeiName, repeatItem.Clbh, repeatItem.Mc, "", "", 1, 0, "100", "甲供材料", "25", repeatItem.Row_ID);

                }
            }

            // All rows are written in one bulk copy, with a batch size of 500, using the column
            // list that built dtError.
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
