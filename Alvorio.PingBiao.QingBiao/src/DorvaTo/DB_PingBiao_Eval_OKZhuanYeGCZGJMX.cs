/*
 * Compares one bidder's 专业工程暂估价 items for a unit project with the PingBiao_ZB_ZhuanYeGCZGJ items
 * of the same BiaoDuanGuid and DanWeiGCNo, and writes one row per finding to
 * PingBiao_Eval_OtherAccordCheck. The public CheckItem overloads fill lstZBs and lstTBs before
 * calling the base class. The protected five-argument overload builds its own dictionaries,
 * records missing and extra items, compares name, 工程内容 and amount, and lists repeated numbers,
 * each behind a QingBiaoCfgTD switch. GetTiaoZhengJE prices each row from the database, and one
 * bulk copy saves the table.
 */
using System;
using System.Collections.Generic;
using Alvorio.PingBiao.QingBiao.Entity;
using System.Data;
namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    /// 评标 专业工程暂估错误
    /// </summary>
    public class DB_PingBiao_Eval_OKZhuanYeGCZGJMX : QingBiaoBase
    {
        /// <summary>
        /// Rows are added by position, so these 17 columns must stay in step with the values array
        /// in InsertError_OtherItem.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";
        /// <summary>
        /// Keyed lists set by the public overloads; the five-argument overload does not read them.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX>> lstTBs = null;
        public DB_PingBiao_Eval_OKZhuanYeGCZGJMX()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }



        public override void CheckItem(string BiaoDuanGuid)
        {
            // Loads lstZBs for the whole BiaoDuanGuid before the base check runs.
            lstZBs = new PingBiao_ZB_ZhuanYeGCZGJ(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Reuses lstZBs when an earlier call already loaded it, while lstTBs is reloaded for
            // each bidder.
            if (lstZBs == null) lstZBs = new PingBiao_ZB_ZhuanYeGCZGJ(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_ZhuanYeGCZGJMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // Error table for this unit project and bidder; all checks below append to it, and it
            // is written once at the end.
            System.Data.DataTable dtError = this.BeginInsert(tableName, fieldList);

            // Bidder items and list items for one unit project. Pairing is done by looking a key
            // of one dictionary up in the other.
            Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX> lstDWITEM = new PingBiao_TB_ZhuanYeGCZGJMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ> lstQD = new PingBiao_ZB_ZhuanYeGCZGJ(this).GetItems(BiaoDuanGuid, DanWeiGCNo);

            DataView qdView = this.ExecuteDataView("select * from PingBiao_ZB_ZhuanYeGCZGJ where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' order by xh");
            //缺清单项目错误--招标项目清单编号不在投标项目中
            if (QingBiaoCfgTD.ZygczgjQueXiang)
            {
                // Each list key the bidder lacks becomes a 缺项目 row priced at the full list je.
                // Unlike the mismatch rows, it uses the list item's DanWeiGCNO for both the row
                // and the price query.
                foreach (var item in lstQD)
                {
                    if (!lstDWITEM.ContainsKey(item.Key))
                    {
                        //插入缺项目记录
                        this.InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, item.Value.Xh, item.Value.Mc, "", item.Value.Mc, 1,
                            GetTiaoZhengJE(item.Value.Xh, item.Value.DanWeiGCNO, DanWeiGuid, "缺项目"), "100", "专业工程暂估价", "缺项目", 0);
                    }
                }
            }
            string xh = "";
            string mc = "";
            string gcnr = "";
            decimal je = 0;
            string pcReason = "";
            string pcError = "";
            string pcRight = "";

            // Reason, right and wrong texts start empty for every bidder item, so at most one
            // mismatch row is written per item.
            foreach (var item in lstDWITEM)
            {
                xh = item.Value.Xh;
                mc = item.Value.Mc;
                gcnr = item.Value.Gcnr;
                je = item.Value.Je;
                pcReason = "";
                pcRight = "";
                pcError = "";

                // More than one tender row with this XH passes over this item; the rest of the
                // unit project is still checked and saved.
                DataRow[] rowslstQD = qdView.Table.Select("XH='" + SqlText(xh) + "'");
                if (rowslstQD.Length > 1)
                {
                    continue;
                }

                // Extra items are recorded and skipped. The lookups lstQD[item.Key] that follow
                // only run for keys the tender list has.
                if (QingBiaoCfgTD.ZygczgjDuoXiang)
                {
                    //投标单位子项错误：投标项目编码不在专业工程暂估项目中
                    if (!lstQD.ContainsKey(item.Key))
                    {
                        //插入多项目记录
                        this.InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid,
                           DanWeiName, xh, mc, item.Value.Mc, "", 1, GetTiaoZhengJE(xh, item.Value.DanWeiGCNO, DanWeiGuid, "多项目"), "901", "专业工程暂估价", "多项目", item.Value.Row_ID);
                        continue;
                    }
                }
                // When the extra-item switch is off, unmatched items are skipped here silently.
                if (!lstQD.ContainsKey(item.Key))
                    continue;
                // Name and 工程内容 are compared after ComFunction.FormatSpecialStr on both sides, and
                // each mismatch adds a reason ending in ",<br/>".
                if (QingBiaoCfgTD.ZygczgjMCError)
                {
                    //专业工程暂估价名称错误
                    if (ComFunction.FormatSpecialStr(mc) != ComFunction.FormatSpecialStr(lstQD[item.Key].Mc))
                    {
                        pcReason += "名称,<br/>";
                        pcRight += "正确名称：" + lstQD[item.Key].Mc + "~";
                        pcError += "错误名称：" + mc + "~";
                    }
                }
                if (QingBiaoCfgTD.ZygczgjGCMRError)
                {
                    //工程内容错误
                    if (ComFunction.FormatSpecialStr(gcnr) != ComFunction.FormatSpecialStr(lstQD[item.Key].Gcnr))
                    {
                        pcReason += "工程内容,<br/>";
                        pcRight += "正确工程内容：" + lstQD[item.Key].Gcnr + "~";
                        pcError += "错误工程内容：" + gcnr + "~";
                    }
                }
                // Amounts are compared as ComFunction.FormatXiaoShuCount values with 2 decimals,
                // and those formatted values are what the texts show.
                if (QingBiaoCfgTD.ZygczgjJEError)
                {
                    //金额错误
                    if (ComFunction.FormatXiaoShuCount(je, 2) != ComFunction.FormatXiaoShuCount(lstQD[item.Key].Je, 2))
                    {
                        pcReason += "金额,<br/>";
                        pcRight += "正确金额：" + ComFunction.FormatXiaoShuCount(lstQD[item.Key].Je, 2) + "~";
                        pcError += "错误金额：" + ComFunction.FormatXiaoShuCount(je, 2) + "~";
                    }
                }

                // Every reason appended above ends in ",<br/>", so the six characters cut after
                // the "<br/>" test include the comma. Example: a wrong name and 工程内容 give
                // "名称,<br/>工程内容", split into 2 parts, so ErrorNum is 2.
                if (pcReason.EndsWith("<br/>"))
                {
                    pcReason = pcReason.Substring(0, pcReason.Length - 6);
                }
                if (pcReason != "")
                {
                    // Only a reason containing 金额 prices the row, while a wrong name or 工程内容 alone
                    // gives 0. For example, a list je of 5000 and a bidder je_Ok of 4800 give 200.
                    this.InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid,
                         DanWeiName, xh, mc, pcError, pcRight, pcReason.Split(',').Length, GetTiaoZhengJE(xh, item.Value.DanWeiGCNO, DanWeiGuid, pcReason), "100", "专业工程暂估价", pcReason, item.Value.Row_ID);
                }
            }

            {

                if (QingBiaoCfgTD.ZygczgjCFError)
                {
                    //专业工程暂估价清单编号重复
                    PingBiao_TB_ZhuanYeGCZGJMX zygczgjEntity = new PingBiao_TB_ZhuanYeGCZGJMX(this);
                    // GetItems runs on this fresh entity before GetRepeatQD, and its return value
                    // is unused. Repeats are written with the item's own bidder fields, adjustment
                    // 0 and ErrorType "23".
                    zygczgjEntity.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                    foreach (PingBiao_TB_ZhuanYeGCZGJMX item in zygczgjEntity.GetRepeatQD())
                    {
                        this.InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.DanWeiGCNO, item.DanWeiGCName, item.DanWeiGuid,
                            item.DanWeiName, item.Xh, item.Mc, "", "", 1, 0, "100", "专业工程暂估价", "23", 0);
                    }
                }
                // Saves everything gathered for this unit project in batches of 500, after all
                // checks have appended their rows.
                this.ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
            }
        }

        public void InsertError_OtherItem(ref System.Data.DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid,
            string DanWeiName, string XH, string ItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            // RowGuid gets a new GUID, ISTiaoZheng "0" and TiaoZhengRemark empty; the other values
            // follow the parameter order.
            object[] values = {
                                  System.Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid,
                                  DanWeiName, XH, ItemName, ErrorContent, RightContent, ErrorNum, TiaoZhengTotal, TiaoZhengType, "0", "", ErrorDescription, ErrorType
                              };
            dtError.Rows.Add(values);
        }

        /// <summary>
        /// Prices a finding by ErrorType: 缺项目 returns the list je, 多项目 returns minus the bidder's
        /// je_Ok, text containing 金额 returns list je minus bidder je_Ok, and anything else returns
        /// 0. The queries use the inherited BiaoDuanGuid, and an empty result counts as 0.
        /// </summary>
        public decimal GetTiaoZhengJE(string XH, string DanWeiGCNo, string DanWeiGuid, string ErrorType)
        {
            decimal zhaoBiao = 0;
            decimal touBiao = 0;
            string objVal;
            if (ErrorType == "缺项目")
            {
                objVal = this.ExecuteToString("select je from PingBiao_ZB_ZhuanYeGCZGJ where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' and XH='" + SqlText(XH) + "'");

                if (objVal != "")
                {
                    zhaoBiao = Convert.ToDecimal(objVal);
                }
                return zhaoBiao;
            }
            else if (ErrorType == "多项目")
            {

                objVal = this.ExecuteToString("select je_Ok from PingBiao_TB_ZhuanYeGCZGJMX where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' and DanWeiGuid='" + SqlText(DanWeiGuid) + "' and XH='" + SqlText(XH) + "'");
                if (objVal != "")
                {
                    touBiao = Convert.ToDecimal(objVal);
                }
                return -touBiao;
            }
            else if (ErrorType.IndexOf("金额") != -1)
            {
                // The bidder side reads je_Ok rather than je, which is the field compared in
                // CheckItem.
                objVal = this.ExecuteToString("select je_Ok from PingBiao_TB_ZhuanYeGCZGJMX where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' and XH='" + SqlText(XH) + "' and DanWeiGuid='" + SqlText(DanWeiGuid) + "'");

                if (objVal != "")
                {
                    touBiao = Convert.ToDecimal(objVal);
                }


                objVal = this.ExecuteToString("select je from PingBiao_ZB_ZhuanYeGCZGJ where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' and XH='" + SqlText(XH) + "'");
                if (objVal != "")
                {
                    zhaoBiao = Convert.ToDecimal(objVal);
                }
                return zhaoBiao - touBiao;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a quoted SQL literal; null is returned
        /// unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }






}
