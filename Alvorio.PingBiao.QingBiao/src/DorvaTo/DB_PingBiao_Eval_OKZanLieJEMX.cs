/*
 * Compares one bidder's 暂列金额 items for a unit project with the PingBiao_ZB_ZanLieJEMX items of the
 * same BiaoDuanGuid and DanWeiGCNo, and writes one row per finding to
 * PingBiao_Eval_OtherAccordCheck. The two public CheckItem overloads fill lstZBs and lstTBs and
 * then hand off to the base class. The five-argument overload does not read those fields and loads
 * its own dictionaries instead. Findings cover missing items, extra items, mismatched name, unit
 * or amount, and repeated list numbers, and each is turned on by its own QingBiaoCfgTD switch.
 * InsertError_OtherItem collects the rows in a DataTable, GetTiaoZhengJE prices them, and one bulk
 * copy writes them at the end.
 */
using System;
using System.Collections.Generic;
using Alvorio.PingBiao.QingBiao.Entity;
using System.Data;

namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    /// 评标 暂列金额错误
    /// </summary>
    public class DB_PingBiao_Eval_OKZanLieJEMX : QingBiaoBase
    {
        /// <summary>
        /// Target table and its column list. Rows are added by position, so these 17 columns must
        /// stay in the same order as the values array built in InsertError_OtherItem.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";
        /// <summary>
        /// Keyed lists filled by the public CheckItem overloads; the five-argument overload below
        /// works from its own locals instead.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_ZanLieJEMX>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_ZanLieJEMX>> lstTBs = null;
        public DB_PingBiao_Eval_OKZanLieJEMX()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }

        public override void CheckItem(string BiaoDuanGuid)
        {
            // Loads lstZBs for the whole BiaoDuanGuid before the base check runs.
            lstZBs = new PingBiao_ZB_ZanLieJEMX(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Keeps lstZBs when it is already set, so lists from an earlier one-argument call on
            // this instance are reused, while lstTBs is reloaded for every bidder.
            if (lstZBs == null) lstZBs = new PingBiao_ZB_ZanLieJEMX(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_ZanLieJEMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // One error table per unit project and bidder; every check below appends to it, and it
            // is saved once at the end.
            System.Data.DataTable dtError = this.BeginInsert(tableName, fieldList);

            // lstDWITEM holds the bidder's items and lstQD the list items for this unit project.
            // Items are paired by looking a key from one dictionary up in the other.
            Dictionary<string, PingBiao_TB_ZanLieJEMX> lstDWITEM = new PingBiao_TB_ZanLieJEMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            Dictionary<string, PingBiao_ZB_ZanLieJEMX> lstQD = new PingBiao_ZB_ZanLieJEMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo);

            DataView qdView = this.ExecuteDataView("select * from PingBiao_ZB_ZanLieJEMX where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' order by Xh");
            //缺清单项目错误--招标项目清单编号不在投标项目中
            if (QingBiaoCfgTD.ZljeQXError)
            {
                // Each list key with no bidder item gives a 缺项目 row: ItemName and RightContent
                // carry the list name, ErrorContent is empty, and the adjustment is the full list
                // amount. The arguments "100", "暂列金额" and "缺项目" land in TiaoZhengType,
                // ErrorDescription and ErrorType.
                foreach (var item in lstQD)
                {
                    if (!lstDWITEM.ContainsKey(item.Key))
                    {
                        //插入缺项目记录
                        this.InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, item.Value.Xh, item.Value.Mc, "", item.Value.Mc, 1,
                            GetTiaoZhengJE(item.Value.Xh, DanWeiGCNo, DanWeiGuid, "缺项目"), "100", "暂列金额", "缺项目", 0);
                    }
                }
            }
            string xh = "";
            string mc = "";
            string dw = "";
            decimal zdje = 0;
            string pcReason = "";
            string pcError = "";
            string pcRight = "";

            // The reason, right and wrong texts are reset for each bidder item, so an item yields
            // at most one mismatch row.
            foreach (var item in lstDWITEM)
            {
                xh = item.Value.Xh;
                mc = item.Value.Mc;
                dw = item.Value.Dw;
                zdje = item.Value.ZdJe;
                pcReason = "";
                pcRight = "";
                pcError = "";

                // Counts how many tender rows share this XH; more than one passes over this item
                // and the check goes on with the next.
                DataRow[] rowslstQD = qdView.Table.Select("XH='" + SqlText(xh) + "'");
                if (rowslstQD.Length > 1)
                {
                    continue;
                }

                // An extra item is recorded on its own and skipped by continue. The lookups
                // lstQD[item.Key] below only run for keys the tender list has.
                if (QingBiaoCfgTD.ZljeDXError)
                {
                    //投标单位子项错误：投标项目编码不在暂列项目中
                    if (!lstQD.ContainsKey(item.Key))
                    {
                        //插入多项目记录
                        this.InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, xh, mc, item.Value.Mc, "", 1, GetTiaoZhengJE(item.Value.Xh, item.Value.DanWeiGCNO, DanWeiGuid, "多项目"), "801", "暂列金额", "多项目", item.Value.Row_ID);
                        continue;
                    }
                }
                // With the extra-item switch off, an unmatched item is dropped here without any
                // row.
                if (!lstQD.ContainsKey(item.Key))
                    continue;
                // Name and unit are compared after ComFunction.FormatSpecialStr on both sides.
                // Each mismatch appends a reason ending in ",<br/>", plus right and wrong texts
                // ending in "~".
                if (QingBiaoCfgTD.ZljeMcError)
                {
                    //暂列金额清单名称错误
                    if (ComFunction.FormatSpecialStr(mc) != ComFunction.FormatSpecialStr(lstQD[item.Key].Mc))
                    {
                        pcReason += "名称,<br/>";
                        pcRight += "正确名称：" + lstQD[item.Key].Mc + "~";
                        pcError += "错误名称：" + mc + "~";
                    }
                }
                if (QingBiaoCfgTD.ZljeDWError)
                {
                    //单位错误
                    if (ComFunction.FormatSpecialStr(dw) != ComFunction.FormatSpecialStr(lstQD[item.Key].Dw))
                    {
                        pcReason += "单位,<br/>";
                        pcRight += "正确单位：" + lstQD[item.Key].Dw + "~";
                        pcError += "错误单位：" + dw + "~";
                    }
                }
                // Amounts are compared through ComFunction.FormatXiaoShuCount with 2 decimals on
                // both sides, and the same formatted values go into the texts.
                if (QingBiaoCfgTD.ZljeJEError)
                {
                    //金额错误
                    if (ComFunction.FormatXiaoShuCount(zdje, 2) != ComFunction.FormatXiaoShuCount(lstQD[item.Key].ZdJe, 2))
                    {
                        pcReason += "金额,<br/>";
                        pcRight += "正确金额：" + ComFunction.FormatXiaoShuCount(lstQD[item.Key].ZdJe, 2) + "~";
                        pcError += "错误金额：" + ComFunction.FormatXiaoShuCount(zdje, 2) + "~";
                    }
                }

                // Drops the trailing ",<br/>" (six characters). Example: a wrong name and amount
                // give "名称,<br/>金额,<br/>", trimmed to "名称,<br/>金额", which splits on commas into 2
                // parts, so ErrorNum is 2.
                if (pcReason.EndsWith(",<br/>"))
                {
                    pcReason = pcReason.Substring(0, pcReason.Length - 6);
                }
                if (pcReason != "")
                {
                    // The trimmed reason is passed to GetTiaoZhengJE. Only text containing 金额
                    // gives a nonzero adjustment: for example, a list amount of 1000 and a bid of
                    // 800 give 200.
                    this.InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid,
                          DanWeiName, xh, mc, pcError, pcRight, pcReason.Split(',').Length, GetTiaoZhengJE(xh, item.Value.DanWeiGCNO, DanWeiGuid, pcReason), "100", "暂列金额", pcReason, item.Value.Row_ID);
                }
            }

            if (QingBiaoCfgTD.ZljeCFError)
            {
                // A fresh entity is loaded with GetItems before GetRepeatQD is called on it, and
                // the returned dictionary is not kept. Each repeat is recorded with the item's own
                // DanWeiGuid and DanWeiName, adjustment 0 and ErrorType "21".
                PingBiao_TB_ZanLieJEMX zljeEntity = new PingBiao_TB_ZanLieJEMX(this);
                zljeEntity.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                foreach (PingBiao_TB_ZanLieJEMX item in zljeEntity.GetRepeatQD())
                {
                    this.InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.DanWeiGCNO, item.DanWeiGCName, item.DanWeiGuid,
                         item.DanWeiName, item.Xh, item.Mc, "", "", 1, 0, "100", "暂列金额", "21", 0);
                }
            }

            // Saves the rows in batches of 500.
            this.ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        public void InsertError_OtherItem(ref System.Data.DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid,
            string DanWeiName, string XH, string ItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            // A new GUID for RowGuid, ISTiaoZheng "0" and an empty TiaoZhengRemark fill the
            // columns the caller does not pass.
            object[] values = {
                                  System.Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid,
                                  DanWeiName, XH, ItemName, ErrorContent, RightContent, ErrorNum, TiaoZhengTotal, TiaoZhengType, "0", "", ErrorDescription, ErrorType
                              };
            dtError.Rows.Add(values);
        }

        /// <summary>
        /// Chooses the adjustment by ErrorType: 缺项目 returns the list zdje, 多项目 returns minus the
        /// bidder's zdje, any text containing 金额 returns list minus bidder, and anything else
        /// returns 0. BiaoDuanGuid in the queries is the inherited member, not a parameter, and an
        /// empty query result counts as 0.
        /// </summary>
        public decimal GetTiaoZhengJE(string XH, string DanWeiGCNo, string DanWeiGuid, string ErrorType)
        {
            decimal zanLie = 0;
            decimal touBiao = 0;
            string objVal;
            if (ErrorType == "缺项目")
            {
                objVal = this.ExecuteToString("select zdje from PingBiao_ZB_ZanLieJEMX where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' and XH='" + SqlText(XH) + "'");

                if (objVal != "")
                {
                    zanLie = Convert.ToDecimal(objVal);
                }
                return zanLie;
            }
            else if (ErrorType == "多项目")
            {

                objVal = this.ExecuteToString("select zdje from PingBiao_TB_ZanLieJEMX where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' and DanWeiGuid='" + SqlText(DanWeiGuid) + "' and XH='" + SqlText(XH) + "'");
                if (objVal != "")
                {
                    touBiao = Convert.ToDecimal(objVal);
                }
                return -touBiao;
            }
            else if (ErrorType.IndexOf("金额") != -1)
            {
                objVal = this.ExecuteToString("select zdje from PingBiao_ZB_ZanLieJEMX where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' and XH='" + SqlText(XH) + "'");

                if (objVal != "")
                {
                    zanLie = Convert.ToDecimal(objVal);
                }
                objVal = this.ExecuteToString("select zdje from PingBiao_TB_ZanLieJEMX where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' and DanWeiGuid='" + SqlText(DanWeiGuid) + "' and XH='" + SqlText(XH) + "'");

                if (objVal != "")
                {
                    touBiao = Convert.ToDecimal(objVal);
                }
                return zanLie - touBiao;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, for example O'K
        /// becomes O''K; null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }






}
