/*
 * Checks one bidder's provisional-sum detail items (暂列金额明细) for each unit project against the
 * tenderee's list and records every mismatch as a row for PingBiao_Eval_OtherAccordCheck. The
 * public CheckItem overloads load tenderee and bidder data and then hand control to the base
 * class. The protected five-argument overload does the per-unit work: it builds a DataTable
 * through BeginInsert, adds rows through InsertError_OtherItem and bulk-saves them once at the
 * end. The checks run in a fixed order, each switched by its own QingBiaoCfgTL flag: missing
 * items, then extra, name, unit and amount per item, then repeats. GetTiaoZhengJE queries the
 * stored amounts to give each row its adjustment.
 */
namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    using Alvorio.PingBiao.QingBiao;
    using Alvorio.PingBiao.QingBiao.Entity;
    using System;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// 暂列金额明细核对
    /// </summary>
    public class DB_PingBiao_Eval_OKZanLieJEMX : QingBiaoBase
    {
        /// <summary>
        /// Target table, used both to start the DataTable in BeginInsert and for the final bulk
        /// save.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";
        /// <summary>
        /// Tenderee items for the whole section, in a nested string-keyed dictionary. The
        /// one-argument CheckItem fills it, or the three-argument one fills it when it is still
        /// null.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_ZanLieJEMX>> lstZBs = null;
        /// <summary>
        /// Bidder items for the current bidder, replaced on each three-argument CheckItem call.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_ZanLieJEMX>> lstTBs = null;

        public DB_PingBiao_Eval_OKZanLieJEMX()
        {
            this.tableName = "PingBiao_Eval_OtherAccordCheck";
            // These 17 column names must stay in the same order as the values array in
            // InsertError_OtherItem, or rows land in the wrong columns.
            this.fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal or a
        /// DataTable.Select filter, e.g. O'Neil becomes O''Neil. A null value is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Loads the section's tenderee items once before the base class goes on with the checks.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid)
        {
            this.lstZBs = new PingBiao_ZB_ZanLieJEMX(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        /// <summary>
        /// The null test lets this overload run without the one-argument call first, while the
        /// bidder list is fetched fresh for every bidder.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            if (this.lstZBs == null)
            {
                lstZBs = new PingBiao_ZB_ZanLieJEMX(this).GetItems(BiaoDuanGuid);
            }
            this.lstTBs = new PingBiao_TB_ZanLieJEMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }

        /// <summary>
        /// This check fetches its own tenderee and bidder dictionaries for this unit project
        /// through the DAO calls below.
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable table = base.BeginInsert(this.tableName, this.fieldList);
            Dictionary<string, PingBiao_TB_ZanLieJEMX> dctb = new PingBiao_TB_ZanLieJEMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            Dictionary<string, PingBiao_ZB_ZanLieJEMX> dczb = new PingBiao_ZB_ZanLieJEMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            // The tenderee rows of this unit project; below they are only used to count how many
            // rows share a bidder item's XH.
            DataView view = base.ExecuteDataView("select * from PingBiao_ZB_ZanLieJEMX where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "' order by Xh");
            // 判断 缺项
            if (QingBiaoCfgTL.ZljeQXError)
            {
                // Each tenderee key missing from the bidder's dictionary gives one row with
                // ErrorNum 1, the tenderee name as right content and the full tenderee amount as
                // adjustment.
                foreach (KeyValuePair<string, PingBiao_ZB_ZanLieJEMX> pair in dczb)
                {
                    if (dctb.ContainsKey(pair.Key))
                    {
                        continue;
                    }
                    this.InsertError_OtherItem(ref table, BiaoDuanGuid, pair.Value.DanWeiGCNO, pair.Value.DanWeiGCName, DanWeiGuid, DanWeiName, pair.Value.Xh,
                        pair.Value.Mc, "", pair.Value.Mc,1,
                        GetTiaoZhengJE(pair.Value.Xh, DanWeiGCNo, DanWeiGuid, "缺项目"),
                        "100", "暂列金额", "缺项目", 0);
                }
            }

            // Working values for each bidder item. The three message strings are reset at the top
            // of every pass so one item's errors never carry into the next.
            string xh = "";
            string mc = "";
            string dw = "";
            decimal zdje = 0M;

            string sRightContent = "";
            string sErrorContent = "";
            string sErrorType = "";
            DataRow[] rowXH;
            foreach (KeyValuePair<string, PingBiao_TB_ZanLieJEMX> pair in dctb)
            {
                xh = pair.Value.Xh;
                mc = pair.Value.Mc;
                dw = pair.Value.Dw;
                zdje = pair.Value.ZdJe;
                sErrorType = "";
                sErrorContent = "";
                sRightContent = "";

                rowXH = view.Table.Select("XH='" + EscapeSql(xh) + "'");

                // If the bidder's XH matches two or more tenderee rows, the item is skipped with
                // no extra, field or amount check at all.
                if (rowXH.Length > 1)
                {
                    continue;
                }

                //多项
                if (QingBiaoCfgTL.ZljeDXError)
                {
                    // An extra item is recorded with its own code and a negative adjustment, then
                    // skipped. The field comparisons below index dczb by this key and would
                    // throw if it were missing.
                    if (!dczb.ContainsKey(pair.Key))
                    {
                        this.InsertError_OtherItem(ref table, BiaoDuanGuid, pair.Value.DanWeiGCNO, pair.Value.DanWeiGCName, DanWeiGuid, DanWeiName, pair.Value.Xh,
                           pair.Value.Mc, pair.Value.Mc, "", 1,
                           GetTiaoZhengJE(pair.Value.Xh, pair.Value.DanWeiGCNO, DanWeiGuid, "多项目"),
                           "801", "暂列金额", "多项目", pair.Value.Row_ID);
                        continue;
                    }
                }
                // This repeats the guard for when ZljeDXError is off, so extra items then end here
                // and get no row.
                if (!dczb.ContainsKey(pair.Key))
                    continue;

                //名称
                if (QingBiaoCfgTL.ZljeMcError)
                {
                    // Both names go through FormatSpecialStr before comparing. Each failed check
                    // adds a label ending in ",<br/>" plus right and wrong texts ending in "~".
                    if (ComFunction.FormatSpecialStr(mc) != ComFunction.FormatSpecialStr(dczb[pair.Key].Mc))
                    {
                        sErrorType += "名称,<br/>";
                        sRightContent += "正确名称：" + dczb[pair.Key].Mc + "~";
                        sErrorContent += "错误名称：" + mc + "~";

                    }
                }

                //单位
                if (QingBiaoCfgTL.ZljeDWError)
                {
                    if (ComFunction.FormatSpecialStr(dw) != ComFunction.FormatSpecialStr(dczb[pair.Key].Dw))
                    {
                        sErrorType += "单位,<br/>";
                        sRightContent += "正确单位：" + dczb[pair.Key].Dw + "~";
                        sErrorContent += "错误单位：" + dw + "~";

                    }
                }

                //金额
                if (QingBiaoCfgTL.ZljeJEError)
                {
                    // Amounts are compared as two-decimal formatted values, so two amounts that
                    // format alike count as equal.
                    if (ComFunction.FormatXiaoShuCount(zdje, 2) != ComFunction.FormatXiaoShuCount(dczb[pair.Key].ZdJe, 2))
                    {
                        sErrorType += "金额,<br/>";
                        sRightContent += "正确金额：" + ComFunction.FormatXiaoShuCount(dczb[pair.Key].ZdJe, 2) + "~";
                        sErrorContent += "错误金额：" + ComFunction.FormatXiaoShuCount(zdje, 2) + "~";
                    }
                }

                // Removes the trailing ",<br/>" (6 characters), e.g. "名称,<br/>金额,<br/>" becomes
                // "名称,<br/>金额".
                if (sErrorType.EndsWith(",<br/>"))
                {
                    sErrorType = sErrorType.Substring(0, sErrorType.Length - 6);
                }

                if (sErrorType != "")
                {
                    // ErrorNum counts the comma-separated labels: "名称,<br/>金额" splits into 2.
                    // sErrorType holds 金额 only when the amount check failed, so a name or unit
                    // error on its own gets an adjustment of 0.
                    this.InsertError_OtherItem(ref table, BiaoDuanGuid, pair.Value.DanWeiGCNO, pair.Value.DanWeiGCName, DanWeiGuid, DanWeiName,
                        pair.Value.Xh, pair.Value.Mc, sErrorContent, sRightContent,
                        sErrorType.Split(new char[] { ',' }).Length,
                        GetTiaoZhengJE(pair.Value.Xh, pair.Value.DanWeiGCNO, DanWeiGuid, sErrorType),
                        "100", "暂列金额", sErrorType, pair.Value.Row_ID);
                }
            }


            PingBiao_TB_ZanLieJEMX m_PingBiao_TB_ZanLieJEMXDao;
            // Repeat check: a new DAO runs GetItems before GetRepeatQD, and the dictionary
            // GetItems returns is not used. Each repeated entity gets a row with ErrorType "21",
            // no content, adjustment 0, and that entity's own bidder fields.
            if (QingBiaoCfgTL.ZljeCFError)
            {
                m_PingBiao_TB_ZanLieJEMXDao = new PingBiao_TB_ZanLieJEMX(this);
                m_PingBiao_TB_ZanLieJEMXDao.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                //重复
                foreach (PingBiao_TB_ZanLieJEMX entity in m_PingBiao_TB_ZanLieJEMXDao.GetRepeatQD())
                {

                    InsertError_OtherItem(ref table, BiaoDuanGuid, entity.DanWeiGCNO, entity.DanWeiGCName, entity.DanWeiGuid, entity.DanWeiName, entity.Xh,
                        entity.Mc, "", "", 1,
                       0,
                        "100", "暂列金额", "21", 0);
                }
            }

            // All rows gathered for this unit project are written here in one bulk save. Nothing
            // reaches the database before this point.
            base.ExecDBSaveTable_SqlBulkCopy(table, this.tableName, 500, this.fieldList);
        }

        /// <summary>
        /// Appends one row in fieldList order: a new GUID as RowGuid, then the arguments, with
        /// ISTiaoZheng fixed to "0" and TiaoZhengRemark left empty.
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
        /// Reads the stored amounts again by section, unit project and XH; an empty query result
        /// leaves an amount at 0. A missing item gives +tenderee amount, an extra item gives
        /// −bidder amount, and an error text containing 金额 gives tenderee minus bidder, e.g. 1000 −
        /// 1200 = −200. Any other text gives 0.
        /// </summary>
        public decimal GetTiaoZhengJE(string XH, string DanWeiGCNo, string DanWeiGuid, string ErrorType)
        {
            decimal zbje = 0M;
            decimal tbje = 0M;
            string str = "";

            if (ErrorType == "缺项目")
            { //单位工程暂列金额维护表
                str = this.ExecuteToString(
                    "select zdje from PingBiao_ZB_ZanLieJEMX where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) +
                    "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) +
                    "' and XH='" + EscapeSql(XH) + "'");

                if (str != "")
                {
                    zbje = Convert.ToDecimal(str);
                }
                return zbje;
            }
            else if (ErrorType == "多项目")
            { //投标单位暂列金额明细表
                str = this.ExecuteToString(
                    "select zdje from PingBiao_TB_ZanLieJEMX where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) +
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
                // 单位工程暂列金额维护表
                str = this.ExecuteToString(
                    "select zdje from PingBiao_ZB_ZanLieJEMX where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) +
                    "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) +
                    "' and XH='" + EscapeSql(XH) + "'");
                if (str != "")
                {
                    zbje = Convert.ToDecimal(str);
                }
                // 投标单位暂列金额明细表
                str = this.ExecuteToString(
                    "select zdje from PingBiao_TB_ZanLieJEMX where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) +
                    "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) +
                    "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) +
                    "' and XH='" + EscapeSql(XH) + "'");

                if (str != "")
                {
                    tbje = Convert.ToDecimal(str);
                }

                return zbje - tbje;
            }
            return 0M;
        }

    }
}
