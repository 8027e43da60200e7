/*
 * Compares one bidder's 计日工 entries (PingBiao_TB_JiRiGMX) with the tender's entries
 * (PingBiao_ZB_JiRiGMX) for a unit project, and stores each difference as a row in
 * PingBiao_Eval_OtherAccordCheck. The public CheckItem overloads load the tender and bid
 * collections into the lstZBs and lstTBs fields, then call the base class. The protected
 * five-argument override does the per-project work. It gathers rows in the DataTable from
 * BeginInsert, runs the missing, extra, name/quantity and repeat checks, each behind its own
 * QingBiaoCfgTL switch, and saves the table in one bulk copy at the end. InsertError_OtherItem is
 * the single place that shapes a row.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    public class DB_PingBiao_Eval_OKJiRiGMX : QingBiaoBase
    {
        /// <summary>
        /// Both values are fixed here. fieldList names 17 columns in the order
        /// InsertError_OtherItem fills them, so the two must change together.
        /// </summary>
        public DB_PingBiao_Eval_OKJiRiGMX()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }

        protected string tableName = "";
        protected string fieldList = "";
        /// <summary>
        /// Nested dictionaries returned by GetItems for the whole section (tender) or for one
        /// bidder (bid), set by the public CheckItem overloads.
        /// </summary>
        public Dictionary<string, Dictionary<string, Alvorio.PingBiao.QingBiao.Entity.PingBiao_ZB_JiRiGMX>> lstZBs = null;
        public Dictionary<string, Dictionary<string, Alvorio.PingBiao.QingBiao.Entity.PingBiao_TB_JiRiGMX>> lstTBs = null;

        public override void CheckItem(string BiaoDuanGuid)
        {
            // Always reloads the tender entries, so a new section check never reuses another
            // section's data.
            lstZBs = new Alvorio.PingBiao.QingBiao.Entity.PingBiao_ZB_JiRiGMX(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Tender entries load only if nothing loaded them yet, so calls for several bidders in
            // one section share one load. Bid entries are reloaded on every call because they
            // depend on DanWeiGuid.
            if (lstZBs == null) lstZBs = new Entity.PingBiao_ZB_JiRiGMX(this).GetItems(BiaoDuanGuid);
            lstTBs = new Entity.PingBiao_TB_JiRiGMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }

        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);
            // Items are paired by dictionary key. A tender key absent from the bid marks a missing
            // item, and a bid key absent from the tender marks an extra one.
            Dictionary<string, Entity.PingBiao_TB_JiRiGMX> lstTB = new Entity.PingBiao_TB_JiRiGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo,DanWeiGuid);
            Dictionary<string, Entity.PingBiao_ZB_JiRiGMX> lstZB = new Entity.PingBiao_ZB_JiRiGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            DataView dvZB = ExecuteDataView("select * from PingBiao_ZB_JiRiGMX where BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeSqlValue(DanWeiGCNo) + "' order by xh");
            if (QingBiaoCfgTL.JrgQueXiang)
            {
                foreach (KeyValuePair<string, Entity.PingBiao_ZB_JiRiGMX> kvp in lstZB)
                {
                    if (!lstTB.ContainsKey(kvp.Key))
                    {
                        // Each missing item gets ErrorNum 1, no adjustment amount, the tender name
                        // as right content, TiaoZhengType 100 and row id 0.
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName,
                            DanWeiGuid, DanWeiName, kvp.Value.Xh, kvp.Value.Mc, "", kvp.Value.Mc, 1, 0, "100",
                            "计日工", "缺项目", 0);
                    }
                }
            }
            string xh = "";
            string sm = "";
            string tzcontent = "";
            string ErrorContent = "";
            string RightContent = "";
            decimal zdsl = 0;
            decimal zhdj = 0;
            DataRow[] drrowsZB;
            foreach (KeyValuePair<string, Entity.PingBiao_TB_JiRiGMX> kvp in lstTB)
            {
                xh = kvp.Value.Xh;
                sm = kvp.Value.Mc;
                zdsl = kvp.Value.ZdSl;
                zhdj = kvp.Value.Zhdj;
                // Message buffers are cleared for each bid item, so one item's findings never
                // carry into the next.
                tzcontent = "";
                ErrorContent = "";
                RightContent = "";
                drrowsZB = dvZB.Table.Select("XH='" + EscapeSqlValue(xh) + "'");
                if (!lstZB.ContainsKey(kvp.Key))
                {
                    if (QingBiaoCfgTL.JrgDuoXiang)
                    {
                        // Extra items are stored with TiaoZhengType 901 and the bid name as error
                        // content. Their name and quantity are not checked further.
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName,
                            DanWeiGuid, DanWeiName, xh, sm, kvp.Value.Mc, "", 1, 0, "901", "计日工", "多项目",kvp.Value.Row_ID);
                    }
                }
                else
                {
                    if (QingBiaoCfgTL.JrgMcError) { 
                        // Both names pass through ComFunction.FormatSpecialStr first, so only
                        // differences that survive that normalisation are reported.
                        if(ComFunction.FormatSpecialStr(sm)!=ComFunction.FormatSpecialStr(lstZB[kvp.Key].Mc))
                        {
                            tzcontent += "名称,\r\n";
                            RightContent += "正确名称：" + lstZB[kvp.Key].Mc + "~";
                            ErrorContent += "错误名称：" + sm + "~";
                        }
                    }
                    if (QingBiaoCfgTL.JrgSLError)
                    {
                        // Quantities are compared after formatting both to two decimals with
                        // ComFunction.FormatXiaoShuCount, not as raw decimals.
                        if (ComFunction.FormatXiaoShuCount(zdsl, 2) != ComFunction.FormatXiaoShuCount(lstZB[kvp.Key].ZdSl, 2))
                        {
                            tzcontent += "数量,\r\n";
                            RightContent += "正确数量：" + ComFunction.FormatXiaoShuCount(lstZB[kvp.Key].ZdSl, 2) + "~";
                            ErrorContent += "错误数量：" + ComFunction.FormatXiaoShuCount(zdsl, 2) + "~";
                        }
                    }
                    // Drops the trailing comma and line break so that splitting on commas later
                    // gives an accurate count.
                    if (tzcontent.EndsWith("\r\n")) { tzcontent = tzcontent.Substring(0, tzcontent.Length - 3); }
                    // tzcontent lists the failed checks, for example "名称,\r\n数量" after trimming.
                    // Splitting it on commas gives the error count: 2 here, 1 for a single check.
                    if (tzcontent != "")
                    {
                        decimal tzje = 0;
                        if (tzcontent.IndexOf("数量") != -1)
                        {
                            // Only a quantity difference carries an amount: unit price times
                            // (tender quantity minus bid quantity). For example, 50 × (10 − 8) =
                            // 100. A name-only mismatch keeps 0.
                            tzje = zhdj * (lstZB[kvp.Key].ZdSl - zdsl);
                        }
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName,
                            DanWeiGuid, DanWeiName, xh, sm, ErrorContent, RightContent, tzcontent.Split(',').Length, tzje, "100",
                           "计日工", tzcontent,kvp.Value.Row_ID);
                    }
                }

            }
            if (QingBiaoCfgTL.JrgCFError)
            {
                Entity.PingBiao_TB_JiRiGMX jrgMxItem = new Entity.PingBiao_TB_JiRiGMX(this);
                // The repeat list is read from this same instance right after GetItems runs on it,
                // so the two calls stay in this order. Repeats are stored with no contents,
                // ErrorNum 1 and ErrorType "24".
                jrgMxItem.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                foreach (Alvorio.PingBiao.QingBiao.Entity.PingBiao_TB_JiRiGMX repeatItem in jrgMxItem.GetRepeatQD())
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, repeatItem.DanWeiGCNO, repeatItem.DanWeiGCName,
                            repeatItem.DanWeiGuid, repeatItem.DanWeiName, repeatItem.Xh, repeatItem.Mc, "", "", 1, 0, "100",
                            "计日工", "24", 0);
                }
            }
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        /// <summary>
        /// Builds one row in fieldList order, with a new Guid as RowGuid, "0" for ISTiaoZheng and
        /// an empty TiaoZhengRemark. dtError must come from BeginInsert with the same fieldList so
        /// the values line up.
        /// </summary>
        public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo,
           string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH,
           string ItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal,
           string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            object[] objRowError ={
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
            dtError.Rows.Add(objRowError);
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside the quoted SQL literal it is
        /// concatenated into. Null becomes an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
