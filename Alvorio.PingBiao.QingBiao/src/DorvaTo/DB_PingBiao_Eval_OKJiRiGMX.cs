/*
 * Compares one bidder's day-work list with the tender list for each unit project and writes every
 * mismatch as a row of PingBiao_Eval_OtherAccordCheck. Both lists are dictionaries with matching
 * keys. A tender item with no bid item is reported as missing, and a bid item with no tender item
 * as extra. Matched items are compared on name and quantity, and repeated bid items come from
 * GetRepeatQD. A QingBiaoCfgTD flag turns each check on or off. Rows are collected through
 * InsertError_OtherItem and saved in one bulk write at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Alvorio.PingBiao.QingBiao.Entity;

namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    /// 计日工表（工程量与单价是计日工清单中的信息）
    /// </summary>
    public class DB_PingBiao_Eval_OKJiRiGMX : QingBiaoBase
    {
        /// <summary>
        /// Set in the constructor; fieldList fixes the column order that every row array built in
        /// InsertError_OtherItem has to follow.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";
        /// <summary>
        /// Section-wide lists keyed first by unit project and then by item, filled by the public
        /// CheckItem overloads; the per-unit-project check below works from its own local
        /// dictionaries instead.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_JiRiGMX>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_JiRiGMX>> lstTBs = null;

        public DB_PingBiao_Eval_OKJiRiGMX()
            : base()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }
        
        public override void CheckItem(string BiaoDuanGuid)
        {
            lstZBs = new PingBiao_ZB_JiRiGMX(this).GetItems(BiaoDuanGuid);//zbtable
            base.CheckItem(BiaoDuanGuid);
        }
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // The tender list is loaded only if the section-wide pass has not already done it,
            // while the bid list is reloaded on every call because it depends on DanWeiGuid.
            if (lstZBs == null) lstZBs = new PingBiao_ZB_JiRiGMX(this).GetItems(BiaoDuanGuid);//zbtable
            lstTBs = new PingBiao_TB_JiRiGMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);//tbtable
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }
        /// <summary>
        /// 计日工一个单位工程的检查
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            //总序号，项目编号，项目名称，项目特征，单位，暂定数量，合价
            DataTable dtError = BeginInsert(tableName, fieldList);

            // These locals hide the fields of the same name and hold only this unit project's
            // items; a bid item and a tender item under the same key are the ones compared with
            // each other.
            Dictionary<string, PingBiao_TB_JiRiGMX> lstTBs = new PingBiao_TB_JiRiGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);//tbtable
            Dictionary<string, PingBiao_ZB_JiRiGMX> lstZBs = new PingBiao_ZB_JiRiGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo);//zbtable

            DataView dvzb = ExecuteDataView("select * from PingBiao_ZB_JiRiGMX " + " where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "' " + " order by xh");

            //缺项检查
            if (QingBiaoCfgTD.JrgQueXiang)
            {
                // Each tender item with no bid item under its key gives a missing-item row: the
                // tender name goes into both ItemName and RightContent, ErrorContent stays empty,
                // the count is 1 and the adjustment 0.
                foreach (KeyValuePair<string, PingBiao_ZB_JiRiGMX> item in lstZBs)
                {
                    if (!lstTBs.ContainsKey(item.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid, DanWeiName, item.Value.Xh, item.Value.Mc, "", item.Value.Mc, 1, 0, "100", "计日工", "缺项目", 0);
                    }
                }
            }

            string xh = "", errorContent = "", strErrors = "", rightContent = "", mc = "";
            decimal sl = 0, zhdj = 0;
            DataRow[] dr;
            // strErrors, errorContent and rightContent are cleared for every bid item so messages
            // never carry over, and the two content strings separate their entries with "~".
            foreach (KeyValuePair<string, PingBiao_TB_JiRiGMX> item in lstTBs)
            {
                xh = item.Value.Xh; mc = item.Value.Mc; sl = item.Value.ZdSl; zhdj = item.Value.Zhdj;
                strErrors = ""; rightContent = ""; errorContent = "";

                dr = dvzb.Table.Select("XH='" + EscapeLiteral(xh) + "'");
                //多项检查
                if (!lstZBs.ContainsKey(item.Key))
                {
                    // A bid item whose key is not in the tender list is never compared field by
                    // field: it is reported as an extra item with type "901" when enabled, and
                    // skipped in either case.
                    if (QingBiaoCfgTD.JrgDuoXiang)
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid, DanWeiName, xh, mc, item.Value.Mc, "", 1, 0, "901", "计日工", "多项目", item.Value.Row_ID);
                    }
                    continue;
                }
                //检查标段的单位工程的计日工名称
                if (QingBiaoCfgTD.JrgMcError)
                {
                    // Names count as different only if they still differ after both pass through
                    // ComFunction.FormatSpecialStr.
                    if (ComFunction.FormatSpecialStr(mc) != ComFunction.FormatSpecialStr(lstZBs[item.Key].Mc))
                    {
                        strErrors += "名称,\r\n";
                        rightContent += "正确名称：" + lstZBs[item.Key].Mc + "~";
                        errorContent += "错误名称：" + mc + "~";
                    }

                }

                if (QingBiaoCfgTD.JrgSLError)
                {
                    // Both quantities go through FormatXiaoShuCount with 2, and the same formatted
                    // values are compared and shown in the messages.
                    if (ComFunction.FormatXiaoShuCount(sl, 2) != ComFunction.FormatXiaoShuCount(lstZBs[item.Key].ZdSl, 2))
                    {
                        strErrors += "数量,\r\n";
                        rightContent += "正确数量：" + ComFunction.FormatXiaoShuCount(lstZBs[item.Key].ZdSl, 2) + "~";
                        errorContent += "错误数量：" + ComFunction.FormatXiaoShuCount(sl, 2) + "~";
                    }
                }
                // Trims the last comma and line break, so a single error reads "名称" and not "名称,\r\n".
                if (strErrors.EndsWith("\r\n"))
                {
                    strErrors = strErrors.Substring(0, strErrors.Length - 3);
                }
                if (strErrors != "")
                {
                    decimal sum = 0;
                    // The adjustment is the bid unit price times the tender quantity minus the bid
                    // quantity, using the unformatted values, and stays 0 when only the name
                    // differs; a price of 50 with tender 10 and bid 8 gives 50 × 2 = 100.
                    if (strErrors.IndexOf("数量") != -1)
                    {
                        sum = zhdj * (lstZBs[item.Key].ZdSl - sl);
                    }

                    // The error count is the number of comma-separated parts, so one error such as
                    // "名称" gives 1.
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid, DanWeiName, xh, mc, errorContent, rightContent, strErrors.Split(',').Length, sum, "100", "计日工", strErrors, item.Value.Row_ID);
                }
            }
            //重复项检查
            if (QingBiaoCfgTD.JrgCFError)
            {
                // A new loader is filled for this unit project and bidder so that GetRepeatQD
                // works on that load; each item it returns becomes a row with count 1, adjustment
                // 0 and error type "24".
                PingBiao_TB_JiRiGMX tbJiRiGMX = new PingBiao_TB_JiRiGMX(this);
                tbJiRiGMX.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                foreach (PingBiao_TB_JiRiGMX item in tbJiRiGMX.GetRepeatQD())
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.DanWeiGCNO, item.DanWeiGCName, item.DanWeiGuid, item.DanWeiName, item.Xh, item.Mc, "", "", 1, 0, "100", "计日工", "24", 0);
                }
            }
            // The rows collected above reach the result table in this one call.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }
        public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH, string ItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            // Values follow fieldList order: a new GUID for RowGuid, then "0" for ISTiaoZheng and
            // an empty TiaoZhengRemark between TiaoZhengType and ErrorDescription.
            object[] newrow = new object[]{
                    Guid.NewGuid().ToString(),
                    BiaoDuanGuid,
                    DanWeiGCNo,
                    DanWeiGCName,
                    DanWeiGuid,
                    DanWeiName,
                    XH,
                    ItemName,
                    ErrorContent,
                    RightContent,
                    ErrorNum,
                    TiaoZhengTotal,
                    TiaoZhengType,
                    "0",
                    "",
                    ErrorDescription,
                    ErrorType
                };
            dtError.Rows.Add(newrow);//添加这一行
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; null
            // stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
