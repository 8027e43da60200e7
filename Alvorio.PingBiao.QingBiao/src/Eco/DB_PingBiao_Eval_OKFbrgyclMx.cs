/*
 * Compares a bidder's 甲供材料 entries with the ZB-side JiaGongCL entries and stores each discrepancy
 * in PingBiao_Eval_OtherAccordCheck. The public CheckItem overloads load lstZBs and lstTBs and
 * hand control to QingBiaoBase. The protected five-argument override queries both sides again for
 * one DanWeiGCNo. It then checks for missing entries, extra entries, mismatches in name,
 * specification, unit and price, and repeats, with each check behind its own QingBiaoCfg switch.
 * Rows gather in a DataTable through InsertError_OtherItem and are bulk-saved in a single call at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Alvorio.PingBiao.QingBiao.Entity;

namespace Alvorio.PingBiao.QingBiao.Eco
{
    public class DB_PingBiao_Eval_OKFbrgyclMx : QingBiaoBase
    {
        protected string tableName = "";
        protected string fieldList = "";
        public Dictionary<string, Dictionary<string, PingBiao_ZB_JiaGongCL>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>> lstTBs = null;
        /// <summary>
        /// The table name and column list are fixed at construction, so no Init step is needed
        /// before checking.
        /// </summary>
        public DB_PingBiao_Eval_OKFbrgyclMx()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";

            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,"
                + "ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";


        }

        public override void CheckItem(string BiaoDuanGuid)
        {
            // Loads the ZB side for the whole BiaoDuanGuid once, before the base class processes
            // the bidders.
            lstZBs = new PingBiao_ZB_JiaGongCL(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Keeps a ZB cache already loaded by the one-argument overload. The TB side below is
            // always reloaded for this DanWeiGuid.
            if (lstZBs == null)
                lstZBs = new PingBiao_ZB_JiaGongCL(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_FbrgyclMx(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);
            /////////////////甲供核对
            Dictionary<string, PingBiao_TB_FbrgyclMx> lstTBS = new PingBiao_TB_FbrgyclMx(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            // Both dictionaries are keyed so the same material has the same key on each side. All
            // the matching below is done through ContainsKey and the indexer.
            Dictionary<string, PingBiao_ZB_JiaGongCL> lstZBS = new PingBiao_ZB_JiaGongCL(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            // A ZB entry without a TB counterpart becomes a 缺项目 row. The expected Mc goes in
            // RightContent, and the row id is 0.
            if (QingBiaoCfg.JgclQueXiang)
            {
                foreach (KeyValuePair<string, PingBiao_ZB_JiaGongCL> kv in lstZBS)
                {
                    if (!lstTBS.ContainsKey(kv.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kv.Value.DanWeiGCNO,
                                               kv.Value.DanWeiGCName, DanWeiGuid,
                                              DanWeiName, kv.Value.Clbh, kv.Value.Mc, "",
                                              kv.Value.Mc, 1, 0, "000", "甲供材料", "甲供材料缺项目",0);
                    }
                }
            }
            foreach (KeyValuePair<string, PingBiao_TB_FbrgyclMx> kv in lstTBS)
            {

                string XH = kv.Value.Xh;
                string Clbh = kv.Value.Clbh;
                string RCJID = kv.Value.RcjId;
                string MC = kv.Value.Mc;
                string GGXH = kv.Value.Ggxh;
                string DW = kv.Value.Dw;
                decimal DJ = kv.Value.Dj;
                

                string strtmpError = "";
                string strtmpErrorContent = "";
                string strtmpRightContent = "";
                // A TB entry with no ZB counterpart is logged as 多项目, and the continue skips the
                // field checks for it.
                if (QingBiaoCfg.JgclDuoXiang)
                {
                    if (!lstZBS.ContainsKey(kv.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kv.Value.DanWeiGCNO,
                                               kv.Value.DanWeiGCName, DanWeiGuid,
                                              DanWeiName, Clbh, MC, kv.Value.Mc,
                                              "", 1, 0, "000", "甲供材料", "甲供材料多项目", kv.Value.Row_ID);
                        continue;
                    }
                }
                // Still required when JgclDuoXiang is off, because every lstZBS[kv.Key] read below
                // would throw on an unmatched key.
                if (!lstZBS.ContainsKey(kv.Key))
                    continue;

                if (QingBiaoCfg.JgclMcError)
                {
                    // Both sides go through ComFunction.FormatSpecialStr, so only differences that
                    // survive that function are reported.
                    if (ComFunction.FormatSpecialStr(MC) != ComFunction.FormatSpecialStr(lstZBS[kv.Key].Mc))
                    {
                        strtmpError += "名称错误,\r\n";
                        strtmpRightContent += "正确名称：" + lstZBS[kv.Key].Mc + "~";
                        strtmpErrorContent += "错误名称：" + MC + "~";
                    }
                }
                if (QingBiaoCfg.JgclGGXHError)
                {
                    if (ComFunction.FormatSpecialStr(GGXH) != ComFunction.FormatSpecialStr(lstZBS[kv.Key].Ggxh))
                    {
                        strtmpError += "规格型号错误,\r\n";
                        strtmpRightContent += "正确规格型号：" + lstZBS[kv.Key].Ggxh + "~";
                        strtmpErrorContent += "错误规格型号：" + GGXH + "~";
                    }
                }
                if (QingBiaoCfg.JgclDWError)
                {
                    if (ComFunction.FormatSpecialStr(DW) != ComFunction.FormatSpecialStr(lstZBS[kv.Key].Dw))
                    {
                        strtmpError += "单位错误,\r\n";
                        strtmpRightContent += "正确单位：" + lstZBS[kv.Key].Dw + "~";
                        strtmpErrorContent += "错误单位：" + DW + "~";
                    }
                }
                if (QingBiaoCfg.JgclDJError)
                {
                    // Prices are compared as the two-place strings FormatXiaoShuCount returns.
                    // Those same strings appear in the stored content.
                    if (ComFunction.FormatXiaoShuCount(DJ,2) != ComFunction.FormatXiaoShuCount(lstZBS[kv.Key].Dj, 2))
                    {
                        strtmpError += "单价错误,\r\n";
                        strtmpRightContent += "正确单价：" + ComFunction.FormatXiaoShuCount(lstZBS[kv.Key].Dj, 2) + "~";
                        strtmpErrorContent += "错误单价：" + ComFunction.FormatXiaoShuCount(DJ,2) + "~";
                    }
                }
                // The separator here is ",\r\n", which is three characters, so three are trimmed.
                // Example: a specification and a price error leave "规格型号错误,\r\n单价错误", and the
                // prefix makes it "甲供材料规格型号错误,\r\n单价错误".
                if (strtmpError.EndsWith(",\r\n"))
                {
                    strtmpError = strtmpError.Substring(0, strtmpError.Length - 3);
                }
                if (!string.IsNullOrEmpty(strtmpError))
                {
                    strtmpError = "甲供材料" + strtmpError;
                }
                if (strtmpError != "")
                {
                    // Split(',') on the example above gives 2 parts, so 2 is stored as ErrorNum.
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, kv.Value.DanWeiGCNO,
                                          kv.Value.DanWeiGCName, DanWeiGuid,
                                         DanWeiName, Clbh, MC, strtmpErrorContent, strtmpRightContent, strtmpError.Split(',').Length,
                                         0, "000", "甲供材料", strtmpError, kv.Value.Row_ID);
                }
            }
            /////////////////检查重复清单
            if (QingBiaoCfg.JgclCFError)
            {
                // GetItems is called for its effect on this instance, because GetRepeatQD reads
                // from the same object. Each repeat gets TiaoZhengType "100".
                PingBiao_TB_FbrgyclMx tmpjgcl = new PingBiao_TB_FbrgyclMx(this);
                tmpjgcl.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                //重复
                foreach (PingBiao_TB_FbrgyclMx jgcl in tmpjgcl.GetRepeatQD())
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, jgcl.DanWeiGCNO,
                                          jgcl.DanWeiGCName, jgcl.DanWeiGuid,
                                          jgcl.DanWeiName, jgcl.Clbh, jgcl.Mc, "", "",
                                          1, 0, "100", "甲供材料", "甲供材料重复", jgcl.Row_ID);
                }

            }
            // The only write of this check. Rows added above are lost if an exception occurs
            // first.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);


        }

        /// <summary>
        /// Builds the row in fieldList order, with a new Guid as RowGuid, ISTiaoZheng "0" and an
        /// empty TiaoZhengRemark. Any change to fieldList must be mirrored in this array.
        /// </summary>
        public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid,
           string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH,
           string ItemName, string ErrorContent, string RightContent,
           int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription,
           string ErrorType, int RowID_QingDanItem)
        {
            object[] objv = new object[] {  System.Guid.NewGuid().ToString(),BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,
            DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,
            ErrorNum,TiaoZhengTotal,TiaoZhengType,"0","",ErrorDescription,ErrorType};
            dtError.Rows.Add(objv);
        }
    }
}
