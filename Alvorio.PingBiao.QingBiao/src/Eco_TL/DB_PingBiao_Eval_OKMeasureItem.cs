/*
 * Checks a bidder's measure items (PingBiao_TB_MeasureItem) against the tender's
 * (PingBiao_ZB_MeasureItem) for each unit project and stores differences in
 * PingBiao_Eval_MeasureAccordCheck, all under the description 措施项目二. The public CheckItem
 * overloads fill lstZBs and lstTBs and then call the base class. The protected five-argument
 * override compares one project, collects rows in the DataTable from BeginInsert and bulk-saves
 * them once at the end. Three checks run behind separate QingBiaoCfgTL switches: items the bid
 * lacks, field mismatches on shared items, and repeated bid items. GetTiaoZhengJE prices a missing
 * item, and InsertError_Csxm2Item shapes every row.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    public class DB_PingBiao_Eval_OKMeasureItem : QingBiaoBase
    {
        public DB_PingBiao_Eval_OKMeasureItem()
        {
            tableName = "PingBiao_Eval_MeasureAccordCheck";
            // This column list differs from the other-item table: it puts ISTiaoZheng before
            // TiaoZhengType and ends with RowID_QingDanItem. InsertError_Csxm2Item fills values in
            // exactly this order.
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,MeasureItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,ISTiaoZheng,TiaoZhengType,TiaoZhengRemark,ErrorDescription,ErrorType,RowID_QingDanItem";
        }
        protected string tableName = "";
        protected string fieldList = "";
        public Dictionary<string, Dictionary<string, Alvorio.PingBiao.QingBiao.Entity.PingBiao_ZB_MeasureItem>> lstZBs = null;
        public Dictionary<string, Dictionary<string, Alvorio.PingBiao.QingBiao.Entity.PingBiao_TB_MeasureItem>> lstTBs = null;

        public override void CheckItem(string BiaoDuanGuid)
        {
            // Always reloads the tender items for the section, so a new section never reuses
            // earlier data.
            lstZBs = new Alvorio.PingBiao.QingBiao.Entity.PingBiao_ZB_MeasureItem(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Tender items load only when still null, so calls for several bidders share one load.
            // Bid items are reloaded for each DanWeiGuid.
            if (lstZBs == null) lstZBs = new Entity.PingBiao_ZB_MeasureItem(this).GetItems(BiaoDuanGuid);
            lstTBs = new Entity.PingBiao_TB_MeasureItem(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }

        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);
            Dictionary<string, Entity.PingBiao_TB_MeasureItem> lstTB = new Alvorio.PingBiao.QingBiao.Entity.PingBiao_TB_MeasureItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            Dictionary<string, Entity.PingBiao_ZB_MeasureItem> lstZB = new Alvorio.PingBiao.QingBiao.Entity.PingBiao_ZB_MeasureItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            // Items are paired by dictionary key. Every tender key with no bid counterpart is
            // stored as missing, with ErrorNum 1, TiaoZhengType 801, ErrorType "8", row id 0, and
            // an amount from GetTiaoZhengJE.
            if (QingBiaoCfgTL.QueCsxm2)
            {
                foreach (KeyValuePair<string, Entity.PingBiao_ZB_MeasureItem> kvp in lstZB)
                {
                    if (!lstTB.ContainsKey(kvp.Key))
                    {
                        InsertError_Csxm2Item(ref dtError, BiaoDuanGuid,  kvp.Value.DanWeiGcNO,  kvp.Value.DanWeiGCName,
                            DanWeiGuid, DanWeiName,  kvp.Value.OrderNum,  kvp.Value.MeasureItemName, "",
                            kvp.Value.MeasureItemName, 1, GetTiaoZhengJE(kvp.Value.OrderNum, DanWeiGCNo, DanWeiGuid, "801", "8"),
                            "801", "措施项目二", "8",0);
                    }
                }
            }
            if (QingBiaoCfgTL.Csxm2MCError)
            {
                foreach (KeyValuePair<string, Entity.PingBiao_TB_MeasureItem> kvp in lstTB)
                {
                    // Items that exist only in the bid are skipped here. This method never reports
                    // them as extras.
                    if (!lstZB.ContainsKey(kvp.Key)) { continue; }
                    string OrderNum = kvp.Value.OrderNum;
                    string MeasureItemName = kvp.Value.MeasureItemName;
                    string errorType = "";
                    string errorContent = "";
                    string rightContent = "";

                    if (ComFunction.FormatSpecialStr(MeasureItemName) != ComFunction.FormatSpecialStr(lstZB[kvp.Key].MeasureItemName))
                    {
                        // errorType collects one code per failing field, each followed by a comma:
                        // 1 for name, 3 for unit, 4 for quantity. For example, "1,4," means the
                        // name and quantity differ.
                        errorType += "1,";
                        rightContent += "正确名称：" + lstZB[kvp.Key].MeasureItemName + "~";
                        errorContent += "错误名称：" + MeasureItemName + "~";
                    }
                    if (ComFunction.FormatSpecialStr(kvp.Value.Unit) != ComFunction.FormatSpecialStr(lstZB[kvp.Key].Unit))
                    {
                        errorType += "3,";
                        rightContent += "正确单位：" + lstZB[kvp.Key].Unit + "~";
                        errorContent += "错误单位：" + kvp.Value.Unit + "~";
                    }
                    // Quantities are compared as raw values, with no rounding to a fixed number of
                    // decimals.
                    if (kvp.Value.Quantity != lstZB[kvp.Key].Quantity)
                    {
                        errorType += "4,";
                        rightContent += "正确数量：" + ComFunction.GetQuantity(lstZB[kvp.Key].Quantity.ToString()) + "~";
                        errorContent += "错误数量：" + ComFunction.GetQuantity(kvp.Value.Quantity.ToString());
                    }

                    if (errorType != "")
                    {
                        InsertError_Csxm2Item(ref dtError, BiaoDuanGuid,  kvp.Value.DANWEIGCNO, kvp.Value.DanWeiGCName,
                            DanWeiGuid, DanWeiName, OrderNum, MeasureItemName, errorContent, rightContent,
                            Convert.ToInt32(ComFunction.GetErrorType(errorType).Split('~')[1]), 0, "100",
                           "措施项目二", ComFunction.GetErrorType(errorType).Split('~')[0],kvp.Value.Row_ID);
                    }
                }
            }
            if (QingBiaoCfgTL.Csxm2CFError)
            {
                Entity.PingBiao_TB_MeasureItem mxCsxm2Tb = new Alvorio.PingBiao.QingBiao.Entity.PingBiao_TB_MeasureItem(this);
                // The repeat list is read from this instance right after GetItems runs on it, so
                // the calls keep this order. Repeats get ErrorNum 1, no amount and ErrorType "20".
                mxCsxm2Tb.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                foreach (Entity.PingBiao_TB_MeasureItem repeatItem in mxCsxm2Tb.GetRepeatQD())
                {
                   InsertError_Csxm2Item(ref dtError, BiaoDuanGuid, repeatItem.DANWEIGCNO,  repeatItem.DanWeiGCName,  repeatItem.DanWeiGuid,
                       repeatItem.DanWeiName, repeatItem.OrderNum, repeatItem.MeasureItemName, "", "", 1, 0, "100", "措施项目二",
                       "20",repeatItem.Row_ID);
                }
            }
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        /// <summary>
        /// Returns an adjustment amount by TiaoZhengType. Only "801" and "901" query the database;
        /// every other type, known or not, yields 0.
        /// </summary>
        public decimal GetTiaoZhengJE(string OrderNum, string DanWeiGCNo, string DanWeiGuid, string TiaoZhengType,string ErrorType)
        {
            decimal TiaoZhengJE = 0;
            string tzje;
            string sql;
            if (TiaoZhengType == "801")
            {

                // Takes the highest zonghetotalprice any bidder gave for this OrderNum in the
                // section and unit project, with no DanWeiGuid filter. For example, bids of 1200
                // and 1500 give 1500. BiaoDuanGuid here is the class member, not a parameter.
                sql = @"select max(zonghetotalprice) from PingBiao_TB_MeasureItem where OrderNum='" + EscapeSqlValue(OrderNum) + "' and BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeSqlValue(DanWeiGCNo) + "'";
                tzje = ExecuteToString(sql);
                // An empty string result leaves the amount at 0 instead of failing in
                // Convert.ToDecimal.
                if (tzje != "") { TiaoZhengJE = Convert.ToDecimal(tzje); }
                return TiaoZhengJE;
            }
            if (TiaoZhengType == "802")
            {
                return 0;
            }
            if (TiaoZhengType == "803")
            {
                return 0;
            }
            if (TiaoZhengType == "901")
            {
                sql = @"select zonghetotalprice from PingBiao_TB_MeasureItem where OrderNum='" + EscapeSqlValue(OrderNum) + "' and BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeSqlValue(DanWeiGCNo) + "' and DanWeiGuid='" + EscapeSqlValue(DanWeiGuid) + "'";
                tzje = ExecuteToString(sql);
                if (tzje != "") { TiaoZhengJE = Convert.ToDecimal(tzje); }
                // Uses this bidder's own price and returns it negated, so 800 gives -800.
                return -TiaoZhengJE;
            }
            if (TiaoZhengType == "902")
            {
                return 0;
            }
            if (TiaoZhengType == "100")
            {
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Builds one row in fieldList order, with a new Guid as RowGuid, "0" for ISTiaoZheng
        /// placed before TiaoZhengType, an empty TiaoZhengRemark, and the bid row id last. dtError
        /// must match that column list.
        /// </summary>
        public void InsertError_Csxm2Item(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo,
           string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH,
           string MeasureItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal,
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
                                              MeasureItemName,
                                              ErrorContent,
                                              RightContent,
                                              ErrorNum,
                                              TiaoZhengTotal,
                                              "0",
                                              TiaoZhengType,
                                              "",
                                              ErrorDescription,
                                              ErrorType,
                                              RowID_QingDanItem
                                              
                                          };
            dtError.Rows.Add(objRowError);
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside its quoted SQL literal. Null
        /// becomes an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
