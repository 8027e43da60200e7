/*
 * Compares the TB-side 暂估材料 entries of one DanWeiGuid with the ZB-side entries for a BiaoDuanGuid,
 * and records each discrepancy as a row for PingBiao_Eval_OtherAccordCheck. The public CheckItem
 * overloads fill the lstZBs and lstTBs caches and then pass control to QingBiaoBase. The protected
 * five-argument override handles one DanWeiGCNo: it takes that project's entries from the caches,
 * or queries them when absent. Missing, extra, mismatched and repeated entries are each gated by a
 * QingBiaoCfg switch. Each one is added to a DataTable through InsertError_OtherItem, and the
 * table is bulk-saved once at the end.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Alvorio.PingBiao.QingBiao.Entity;
using System.Data.OracleClient;

namespace Alvorio.PingBiao.QingBiao.Eco
{
    public class DB_PingBiao_Eval_OKCaiLiaoZGMX : QingBiaoBase
    {

        /// <summary>
        /// Set in the constructor, so they are usable as soon as the object exists. fieldList fixes
        /// the column order that InsertError_OtherItem must follow value for value.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";
        /// <summary>
        /// ZB-side entries for the whole BiaoDuanGuid, keyed first by DanWeiGCNo and then by entry
        /// key. They are filled once per bid section and reused for every bidder.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_CaiLiaoZGMX>> lstZBs = null;
        /// <summary>
        /// TB-side entries for the current DanWeiGuid, keyed the same way. They are replaced on
        /// each three-argument CheckItem call.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>> lstTBs = null;
        private Dictionary<string, Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>>> tblsts = null;
        private Dictionary<string, Dictionary<string, PingBiao_ZB_CaiLiaoZGMX>> zblsts = null;
        /// <summary>
        /// Loaded only while null, so one load serves every later per-project call on this
        /// instance.
        /// </summary>
        private Dictionary<string, Dictionary<string, Hashtable>> ResourcePriceInfo = null;
        public DB_PingBiao_Eval_OKCaiLiaoZGMX()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";

            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,"
                + "ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";


        }


        public override void CheckItem(string BiaoDuanGuid)
        {
            // Loading the ZB side before the base call lets every bidder checked in this pass
            // share one query.
            lstZBs = new PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Keeps a ZB cache already filled by the one-argument overload, and loads it only when
            // this overload is the entry point.
            if (lstZBs == null)
                lstZBs = new PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
            // Always reloaded, because the TB side belongs to the bidder named in this call.
            lstTBs = new PingBiao_TB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }
        public void StartCheck()
        {

            DataView dv = GetAllCanYuChuBuPSDanWei(BiaoDuanGuid);
            DataView dvDWGC = SelectDWGC(BiaoDuanGuid, ZhaoBiaoDanWeiGuid);
            ResourcePriceInfo = Load_ResourceCaiLiaoPrice(BiaoDuanGuid);
            tblsts = new PingBiao_TB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
            zblsts = new PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
        }
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            if (ResourcePriceInfo == null)
            {
                ResourcePriceInfo = Load_ResourceCaiLiaoPrice(BiaoDuanGuid);
            }
            DataTable dtError = BeginInsert(tableName, fieldList);
            /////////////////暂估材料核对

            Dictionary<string, PingBiao_ZB_CaiLiaoZGMX> lstZBS = null;
            // A cache miss falls back to a query limited to this DanWeiGCNo. The check therefore
            // also works when it is called without the outer overloads having filled the caches.
            if (lstZBs != null && lstZBs.ContainsKey(DanWeiGCNo))
                lstZBS = lstZBs[DanWeiGCNo];
            else
                lstZBS = new PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            
            Dictionary<string, PingBiao_TB_CaiLiaoZGMX> lstTBS = null;
            if (lstTBs != null && lstTBs.ContainsKey(DanWeiGCNo))
                lstTBS = lstTBs[DanWeiGCNo];
            else
                lstTBS = new PingBiao_TB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

            // Missing entry: a ZB key with no TB counterpart. RightContent carries the expected
            // Mc, ErrorContent is empty, and the row id is 0 because no bid row exists.
            if (QingBiaoCfg.ZgclQueXiang)
            {
                foreach (KeyValuePair<string, PingBiao_ZB_CaiLiaoZGMX> kv in lstZBS)
                {
                    if (!lstTBS.ContainsKey(kv.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kv.Value.DanWeiGCNO,
                                               kv.Value.DanWeiGCName, DanWeiGuid,
                                              DanWeiName, kv.Value.Clbh, kv.Value.Mc, "",
                                              kv.Value.Mc, 1, 0, "000", "暂估材料", "暂估材料缺项目",0);
                    }
                }
            }
            foreach (KeyValuePair<string, PingBiao_TB_CaiLiaoZGMX> kv in lstTBS)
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
                // Extra entry: the continue skips the field comparisons, since there is no ZB
                // record to compare against.
                if (QingBiaoCfg.ZgclDuoXiang)
                {
                    if (!lstZBS.ContainsKey(kv.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kv.Value.DanWeiGCNO,
                                               kv.Value.DanWeiGCName, DanWeiGuid,
                                              DanWeiName, kv.Value.Clbh, kv.Value.Mc, kv.Value.Mc,
                                              "", 1, 0, "000", "暂估材料", "暂估材料多项目", kv.Value.Row_ID);
                        continue;
                    }
                }
                // Needed even when ZgclDuoXiang is off, because every lstZBS[kv.Key] lookup below
                // would throw for an unmatched key.
                if (!lstZBS.ContainsKey(kv.Key))
                    continue;

                if (QingBiaoCfg.ZgclMcError)
                {
                    // Both sides pass through the same ComFunction.FormatSpecialStr before
                    // comparison, so text differences that function removes are not reported.
                    if (ComFunction.FormatSpecialStr(MC) != ComFunction.FormatSpecialStr(lstZBS[kv.Key].Mc))
                    {
                        strtmpError += "名称错误,<br/>";
                        strtmpRightContent += "正确措施项目名称：" + lstZBS[kv.Key].Mc + "~";
                        strtmpErrorContent += "错误措施项目名称：" + MC + "~";
                    }
                }
                if (QingBiaoCfg.ZgclGEXHError)
                {
                    if (ComFunction.FormatSpecialStr(GGXH) != ComFunction.FormatSpecialStr(lstZBS[kv.Key].Ggxh))
                    {
                        strtmpError += "规格型号错误,<br/>";
                        strtmpRightContent += "正确规格型号：" + lstZBS[kv.Key].Ggxh + "~";
                        strtmpErrorContent += "错误规格型号：" + GGXH + "~";
                    }
                }
                if (QingBiaoCfg.ZgclDWError)
                {
                    if (ComFunction.FormatSpecialStr(DW) != ComFunction.FormatSpecialStr(lstZBS[kv.Key].Dw))
                    {
                        strtmpError += "单位错误,<br/>";
                        strtmpRightContent += "正确单位：" + lstZBS[kv.Key].Dw + "~";
                        strtmpErrorContent += "错误单位：" + DW + "~";
                    }
                }
                if (QingBiaoCfg.ZgclDJError)
                {
                    // Both prices are compared as the strings FormatXiaoShuCount yields for two
                    // places. The same formatted values are written into the content columns.
                    if (ComFunction.FormatXiaoShuCount(DJ, 2) != ComFunction.FormatXiaoShuCount(lstZBS[kv.Key].Dj, 2))
                    {
                        
                        strtmpError += "单价错误,<br/>";
                        strtmpRightContent += "正确单价：" + ComFunction.FormatXiaoShuCount(lstZBS[kv.Key].Dj, 2) + "~";
                        strtmpErrorContent += "错误单价：" + ComFunction.FormatXiaoShuCount(DJ, 2) + "~";
                    }
                }
                // Trims the trailing six-character ",<br/>" separator so the comma count below
                // equals the number of failed fields.
                if (strtmpError.EndsWith(",<br/>"))
                {
                    strtmpError = strtmpError.Substring(0, strtmpError.Length - 6);
                }
                if (!string.IsNullOrEmpty(strtmpError))
                {
                    strtmpError = "暂估材料" + strtmpError;
                }

                // Worked example: a name error and a unit error leave "暂估材料名称错误,<br/>单位错误".
                // Split(',') then yields 2 parts, and 2 is stored as ErrorNum. The collected right
                // and wrong texts are joined with "~".
                if (strtmpError != "")
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, kv.Value.DanWeiGCNO,
                                          kv.Value.DanWeiGCName, DanWeiGuid,
                                         DanWeiName, kv.Value.Clbh, kv.Value.Mc, strtmpErrorContent, strtmpRightContent, strtmpError.Split(',').Length,
                                         0, "000", "暂估材料", strtmpError, kv.Value.Row_ID);
                }
                
            }
            /////////////////检查重复清单
            if (QingBiaoCfg.ZgclCFError)
            {
                // A fresh instance is loaded because GetRepeatQD is called on the same instance
                // that ran GetItems. The return value of GetItems is not needed here. Repeats use
                // TiaoZhengType "100" instead of "000".
                PingBiao_TB_CaiLiaoZGMX tmpclzg = new PingBiao_TB_CaiLiaoZGMX(this);
                tmpclzg.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                //重复
                foreach (PingBiao_TB_CaiLiaoZGMX clzg in tmpclzg.GetRepeatQD())
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, clzg.DanWeiGCNO,
                                          clzg.DanWeiGCName, clzg.DanWeiGuid,
                                          clzg.DanWeiName, clzg.Clbh, clzg.Mc, "", "",
                                          1, 0, "100", "暂估材料", "暂估材料重复", clzg.Row_ID);
                }

            }
            // Rows are written only here. If any earlier step throws, nothing found for this
            // DanWeiGCNo is stored.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500,fieldList);

        }

        /// <summary>
        /// Builds one row in fieldList order. RowGuid is a new Guid, ISTiaoZheng is "0" and
        /// TiaoZhengRemark is empty. Reordering fieldList requires reordering this array to match.
        /// </summary>
        public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid,
           string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH,
           string ItemName, string ErrorContent, string RightContent,
           int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription,
           string ErrorType,int RowID_QingDanItem)
        {
            object[] objv = new object[] {  System.Guid.NewGuid().ToString(),BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,
            DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,
            ErrorNum,TiaoZhengTotal,TiaoZhengType,"0","",ErrorDescription,ErrorType};
            dtError.Rows.Add(objv);
        }
    }
}
