/*
 * Checks one bidder's professional-engineering provisional-estimate items (专业工程暂估价) for each unit
 * project against the tenderee's list and writes each mismatch as a row for
 * PingBiao_Eval_OtherAccordCheck. The public CheckItem overloads load the section's tenderee items
 * and the bidder's items, then pass control to the base class. The protected five-argument
 * overload runs the missing, extra, name, work-content, amount and repeat checks in that order,
 * each behind a QingBiaoCfgTL flag, and collects rows in one DataTable. The table is bulk-saved
 * once at the end. GetTiaoZhengJE turns an error kind into an adjustment from the stored amounts.
 */
namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    using Alvorio.PingBiao.QingBiao;
    using Alvorio.PingBiao.QingBiao.Entity;
    using System;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// Same flow as the provisional-sum check; here the compared fields are name, work content
    /// (Gcnr) and amount.
    /// </summary>
    public class DB_PingBiao_Eval_OKZhuanYeGCZGJMX : QingBiaoBase
    {
        protected string tableName = "";
        protected string fieldList = "";
        /// <summary>
        /// Tenderee items per section, filled by the one-argument CheckItem, or lazily by the
        /// three-argument one.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ>> lstZBs = null;
        /// <summary>
        /// The current bidder's items, reloaded for each bidder.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX>> lstTBs = null;

        public DB_PingBiao_Eval_OKZhuanYeGCZGJMX()
        {
            this.tableName = "PingBiao_Eval_OtherAccordCheck";

            // The column order here must match the 17 values built in InsertError_OtherItem.
            this.fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }

        /// <summary>
        /// Doubles single quotes for use inside quoted SQL and DataTable.Select literals, e.g. a'b
        /// becomes a''b. A null value is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public override void CheckItem(string BiaoDuanGuid)
        {
            this.lstZBs = new PingBiao_ZB_ZhuanYeGCZGJ(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        /// <summary>
        /// Loading lstZBs only when null keeps one section-level load per run but still works if
        /// this overload is called first.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            if (this.lstZBs == null)
            {
                lstZBs = new PingBiao_ZB_ZhuanYeGCZGJ(this).GetItems(BiaoDuanGuid);
            }

            this.lstTBs = new PingBiao_TB_ZhuanYeGCZGJMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }

        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable table = base.BeginInsert(this.tableName, this.fieldList);
            Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX> dctb = new PingBiao_TB_ZhuanYeGCZGJMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ> dczb = new PingBiao_ZB_ZhuanYeGCZGJ(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            // Tenderee rows for this unit project, used only to count XH matches for each bidder
            // item.
            DataView view = base.ExecuteDataView("select * from PingBiao_ZB_ZhuanYeGCZGJ where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "' order by xh");

            if (QingBiaoCfgTL.ZygczgjQueXiang)
                foreach (KeyValuePair<string, PingBiao_ZB_ZhuanYeGCZGJ> pair in dczb)
                {
                    // A tenderee key absent on the bidder side becomes a "缺项目" row whose
                    // adjustment is the tenderee amount.
                    if (!dctb.ContainsKey(pair.Key))
                    {
                        this.InsertError_OtherItem(ref table, BiaoDuanGuid, pair.Value.DanWeiGCNO, pair.Value.DanWeiGCName, DanWeiGuid, DanWeiName, pair.Value.Xh,
                            pair.Value.Mc, "", pair.Value.Mc, 1,
                            GetTiaoZhengJE(pair.Value.Xh, pair.Value.DanWeiGCNO, DanWeiGuid, "缺项目"),
                            "100", "专业工程暂估价", "缺项目", 0);
                    }
                }

            string xh = "";
            string mc = "";
            string gcnr = "";
            string sErrorType = "";
            string sErrorContent = "";
            string sRightContent = "";
            decimal je = 0M;
            DataRow[] rowxh;
            foreach (KeyValuePair<string, PingBiao_TB_ZhuanYeGCZGJMX> pair in dctb)
            {
                xh = pair.Value.Xh;
                mc = pair.Value.Mc;
                gcnr = pair.Value.Gcnr;
                je = pair.Value.Je;
                sErrorType = "";
                sErrorContent = "";
                sRightContent = "";

                // Finds the tenderee rows with the bidder item's XH.
                rowxh = view.Table.Select("XH='" + EscapeSql(xh) + "'");

                // An XH that matches more than one tenderee row is left unchecked, and the loop
                // moves on to the next item.
                if (rowxh.Length > 1)
                {
                    continue;
                }

                //多项目
                if (QingBiaoCfgTL.ZygczgjDuoXiang)
                {
                    // An extra item is recorded with code "901" and a negative adjustment, then
                    // skipped. The comparisons below index dczb by this key.
                    if (!dczb.ContainsKey(pair.Key))
                    {
                        this.InsertError_OtherItem(ref table, BiaoDuanGuid, pair.Value.DanWeiGCNO, pair.Value.DanWeiGCName, DanWeiGuid, DanWeiName, xh,
                            mc, pair.Value.Mc, "", 1,
                            GetTiaoZhengJE(xh, pair.Value.DanWeiGCNO, DanWeiGuid, "多项目"),
                            "901", "专业工程暂估价", "多项目", pair.Value.Row_ID);
                        continue;
                    }
                }
                // This guard still applies when ZygczgjDuoXiang is off, so such items are dropped
                // without a row.
                if (!dczb.ContainsKey(pair.Key))
                    continue;

                //名称
                if (QingBiaoCfgTL.ZygczgjMCError)
                {
                    if (ComFunction.FormatSpecialStr(mc) != ComFunction.FormatSpecialStr(dczb[pair.Key].Mc))
                    {
                        sErrorType += "名称,<br/>";
                        sRightContent += "正确名称：" + dczb[pair.Key].Mc + "~";
                        sErrorContent += "错误名称：" + mc + "~";
                    }
                }

                //工程内容
                if (QingBiaoCfgTL.ZygczgjGCMRError)
                {
                    // Work content is compared after FormatSpecialStr on both sides, like the name
                    // check above.
                    if (ComFunction.FormatSpecialStr(gcnr) != ComFunction.FormatSpecialStr(dczb[pair.Key].Gcnr))
                    {
                        sErrorType += "工程内容,<br/>";
                        sRightContent += "正确工程内容：" + dczb[pair.Key].Gcnr + "~";
                        sErrorContent += "错误工程内容：" + gcnr + "~";
                    }
                }

                //金额
                if (QingBiaoCfgTL.ZygczgjJEError)
                {
                    // Both amounts are rounded to two decimals as formatted values before
                    // comparing.
                    if (ComFunction.FormatXiaoShuCount(je, 2) != ComFunction.FormatXiaoShuCount(dczb[pair.Key].Je, 2))
                    {
                        sErrorType += "金额,<br/>";
                        sRightContent += "正确金额：" + ComFunction.FormatXiaoShuCount(dczb[pair.Key].Je, 2) + "~";
                        sErrorContent += "错误金额：" + ComFunction.FormatXiaoShuCount(je, 2) + "~";
                    }
                }

                // Every label ends in ",<br/>", so cutting 6 characters also drops the comma:
                // "名称,<br/>工程内容,<br/>" becomes "名称,<br/>工程内容".
                if (sErrorType.EndsWith("<br/>"))
                {
                    sErrorType = sErrorType.Substring(0, sErrorType.Length - 6);
                }

                if (sErrorType != "")
                {
                    // ErrorNum is the number of labels after splitting on commas, e.g. 2 for
                    // "名称,<br/>工程内容". That text has no 金额, so its adjustment is 0.
                    this.InsertError_OtherItem(ref table, BiaoDuanGuid, pair.Value.DanWeiGCNO, pair.Value.DanWeiGCName, DanWeiGuid, DanWeiName,
                        xh, mc, sErrorContent, sRightContent,
                        sErrorType.Split(new char[] { ',' }).Length,
                        GetTiaoZhengJE(xh, pair.Value.DanWeiGCNO, DanWeiGuid, sErrorType),
                        "100", "专业工程暂估价", sErrorType, pair.Value.Row_ID);
                }
            }

            PingBiao_TB_ZhuanYeGCZGJMX m_TBDao;
            // Repeat check: GetItems is called on the new DAO before GetRepeatQD, and its returned
            // dictionary is ignored. Each repeated entity becomes a row with ErrorType "23" and
            // adjustment 0.
            if (QingBiaoCfgTL.ZygczgjCFError)
            {
                m_TBDao = new PingBiao_TB_ZhuanYeGCZGJMX(this);
                m_TBDao.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                //重复
                foreach (PingBiao_TB_ZhuanYeGCZGJMX entity in m_TBDao.GetRepeatQD())
                {
                    InsertError_OtherItem(ref table, BiaoDuanGuid, entity.DanWeiGCNO, entity.DanWeiGCName, entity.DanWeiGuid, entity.DanWeiName, entity.Xh,
                        entity.Mc, "", "", 1,
                        0,
                        "100", "专业工程暂估价", "23", 0);
                }
            }

            // The whole unit project's rows are saved in one bulk call, after all checks.
            base.ExecDBSaveTable_SqlBulkCopy(table, this.tableName, 500, this.fieldList);
        }

        /// <summary>
        /// Builds one row in fieldList order with a new GUID as RowGuid, ISTiaoZheng "0" and an
        /// empty TiaoZhengRemark.
        /// </summary>
        public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH, string ItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            object[] values = new object[] { 
                Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid, DanWeiName, XH, ItemName, ErrorContent, RightContent, ErrorNum, TiaoZhengTotal, 
                TiaoZhengType, "0", "", ErrorDescription, ErrorType
            };
            dtError.Rows.Add(values);
        }

        /// <summary>
        /// Reads the tenderee amount from column je and the bidder amount from column je_Ok,
        /// treating an empty query result as 0. Returns +tenderee amount for "缺项目", −bidder amount
        /// for "多项目", and tenderee minus bidder when the text contains 金额, e.g. 500 − 450 = 50.
        /// Otherwise it returns 0.
        /// </summary>
        public decimal GetTiaoZhengJE(string XH, string DanWeiGCNo, string DanWeiGuid, string ErrorType)
        {
            decimal zbje = 0M;
            decimal tbje = 0M;
            string str = "";
            if (ErrorType == "缺项目")
            {
                str = this.ExecuteToString("select je from PingBiao_ZB_ZhuanYeGCZGJ where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) +
                    "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) +
                    "' and XH='" + EscapeSql(XH) + "'");

                if (str != "")
                {
                    zbje = Convert.ToDecimal(str);
                }
                return zbje;
            }
            else if (ErrorType == "多项目")
            {
                str = this.ExecuteToString("select je_Ok from PingBiao_TB_ZhuanYeGCZGJMX where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) +
                                           "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) +
                                           "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) +
                                           "' and XH='" + EscapeSql(XH) + "'");

                if (str != "")
                {
                    tbje = Convert.ToDecimal(str);
                }
                return -tbje;
            }
            else if (ErrorType.IndexOf("金额") != -1)
            {

                str = this.ExecuteToString("select je_Ok from PingBiao_TB_ZhuanYeGCZGJMX where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) +
                                           "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) +
                                           "' and XH='" + EscapeSql(XH) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "'");

                if (str != "")
                {
                    tbje = Convert.ToDecimal(str);
                }

                str = this.ExecuteToString("select je from PingBiao_ZB_ZhuanYeGCZGJ where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) +
                                            "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) +
                                            "' and XH='" + EscapeSql(XH) + "'");

                if (str != "")
                {
                    zbje = Convert.ToDecimal(str);
                }
                return zbje - tbje;
            }
            return 0M;
        }
    }
}
