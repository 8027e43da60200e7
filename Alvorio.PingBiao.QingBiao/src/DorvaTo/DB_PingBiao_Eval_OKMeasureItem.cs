/*
 * Compares one bidder's second-part measure items with the tender list for each unit project and
 * writes mismatches to a result table chosen in Init by database type. Tender and bid items are
 * dictionaries with matching keys. A tender item with no bid item is reported as missing, and its
 * adjustment comes from GetTiaoZhengJE. Matched items are compared on name, unit and quantity, and
 * the resulting codes go through ComFunction.GetErrorType. Bid items flagged Isduplicate are
 * reported as repeats. A QingBiaoCfgTD flag turns each check on or off, and all rows are saved
 * together at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Alvorio.PingBiao.QingBiao.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    /// 措施项目(二)表
    /// </summary>
    public class DB_PingBiao_Eval_OKMeasureItem : QingBiaoBase
    {
        protected string tableName = "";
        protected string fieldList = "";
        public Dictionary<string, Dictionary<string, PingBiao_ZB_MeasureItem>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_MeasureItem>> lstTBs = null;

        /// <summary>
        /// base.Init runs first with the database and connection, and only then is IsOracle asked
        /// which table name to use; fieldList is the same for both and ends with RowID_QingDanItem,
        /// the last value InsertError_Csxm2Item adds.
        /// </summary>
        public override void Init(string BiaoDuanGuid, Database db, DbConnection conn)
        {
            base.Init(BiaoDuanGuid, db, conn);
            if (this.IsOracle())
                tableName = "PB_Eval_MeasureAccordCheck";
            else
                tableName = "PingBiao_Eval_MeasureAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,MeasureItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,ISTiaoZheng,TiaoZhengType,TiaoZhengRemark,ErrorDescription,ErrorType,RowID_QingDanItem";

        }

        public override void CheckItem(string BiaoDuanGuid)
        {
            lstZBs = new PingBiao_ZB_MeasureItem(this).GetItems(BiaoDuanGuid);//zbtable
            base.CheckItem(BiaoDuanGuid);
        }
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // The tender list is loaded once per section unless the one-argument overload already
            // did it, and the bid list is reloaded for every bidder.
            if (lstZBs == null) lstZBs = new PingBiao_ZB_MeasureItem(this).GetItems(BiaoDuanGuid);//zbtable
            lstTBs = new PingBiao_TB_MeasureItem(this).GetItems(BiaoDuanGuid, DanWeiGuid);//tbtable
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            //序号，项目编码，项目名称，措施项目，单位，数量，综合单价等
            DataTable dtError = BeginInsert(tableName, fieldList);

            //从投标文件中得到表格
            Dictionary<string, PingBiao_TB_MeasureItem> lstTBs = new PingBiao_TB_MeasureItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);//tbtable
            // These locals hide the fields and hold only this unit project's items, so a bid and a
            // tender item with the same key are compared with each other.
            Dictionary<string, PingBiao_ZB_MeasureItem> lstZBs = new PingBiao_ZB_MeasureItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo);//zbtable

            //措施项目(二)缺项检查
            if (QingBiaoCfgTD.QueCsxm2)
            {
                // A tender item missing from the bid list gets the "801" adjustment from
                // GetTiaoZhengJE, looked up by its OrderNum, with error type "8" and the tender
                // name as the right content.
                foreach (KeyValuePair<string, PingBiao_ZB_MeasureItem> item in lstZBs)
                {
                    if (!lstTBs.ContainsKey(item.Key))
                    {
                        InsertError_Csxm2Item(ref dtError, BiaoDuanGuid, item.Value.DanWeiGcNO, item.Value.DanWeiGCName, DanWeiGuid, DanWeiName, item.Value.OrderNum, item.Value.MeasureItemName, "", item.Value.MeasureItemName, 1, GetTiaoZhengJE(item.Value.OrderNum, DanWeiGCNo, DanWeiGuid, "801", "8"), "801", "措施项目二", "8", 0);
                    }
                }
            }

            #region 配置
            //序号相同指标不同
            if (QingBiaoCfgTD.Csxm2MCError)
            {
                // Bid items with no tender key are passed over; this file reports no extra items.
                foreach (KeyValuePair<string, PingBiao_TB_MeasureItem> item in lstTBs)
                {
                    if (!lstZBs.ContainsKey(item.Key))
                    {
                        continue;
                    }
                    string xh = item.Value.OrderNum;
                    string mc = item.Value.MeasureItemName;
                    string rightContent = "", errType = "", errorContent = "", zqErr = "";
                    if (ComFunction.FormatSpecialStr(mc) != ComFunction.FormatSpecialStr(lstZBs[item.Key].MeasureItemName))
                    {
                        // Each mismatch adds its code to errType: 1 for name, 3 for unit and 4 for
                        // quantity, so a wrong name and quantity give "1,4,".
                        errType += "1,";
                        rightContent = rightContent + "正确名称：" + lstZBs[item.Key].MeasureItemName + "~";
                        errorContent = errorContent + "错误名称：" + mc + "~";
                    }
                    if (ComFunction.FormatSpecialStr(item.Value.Unit) != ComFunction.FormatSpecialStr(lstZBs[item.Key].Unit))
                    {
                        errType += "3,";
                        rightContent = rightContent + "正确单位：" + lstZBs[item.Key].Unit + "~";
                        errorContent = errorContent + "错误单位：" + item.Value.Unit + "~";
                    }
                    // Quantities are compared directly with no rounding, and GetQuantity only
                    // formats them for the messages.
                    if (item.Value.Quantity != lstZBs[item.Key].Quantity)
                    {
                        errType += "4,";
                        rightContent = rightContent + "正确数量：" + ComFunction.GetQuantity(lstZBs[item.Key].Quantity.ToString()) + "~";
                        errorContent = errorContent + "错误数量：" + ComFunction.GetQuantity(item.Value.Quantity.ToString());
                    }

                    if (errType != "")
                    {
                        // GetErrorType turns the code list into a "~"-separated pair: the part
                        // before "~" is stored as ErrorType and the part after as the integer
                        // ErrorNum, with adjustment 0 and type "100".
                        InsertError_Csxm2Item(ref dtError, BiaoDuanGuid, item.Value.DANWEIGCNO, item.Value.DanWeiGCName, DanWeiGuid, DanWeiName, xh, mc, errorContent, rightContent, Convert.ToInt32(ComFunction.GetErrorType(errType).Split('~')[1]), 0, "100", "措施项目二", ComFunction.GetErrorType(errType).Split('~')[0], item.Value.Row_ID);
                    }
                }
            }
            //单条重复
            if (QingBiaoCfgTD.Csxm2CFError)
            {//先检查是否有重复的文档，如果有重复一次的项目就列进去
                // This reads the Isduplicate flag set on each loaded bid item, so unlike the name
                // check it also covers items whose key is missing from the tender list.
                foreach (PingBiao_TB_MeasureItem item in lstTBs.Values)
                {
                    if (item.Isduplicate)
                    {
                        InsertError_Csxm2Item(ref dtError, BiaoDuanGuid, item.DANWEIGCNO, item.DanWeiGCName, item.DanWeiGuid, item.DanWeiName, item.OrderNum, item.MeasureItemName, "", "", 1, 0, "100", "措施项目二", "20", item.Row_ID);// "20~自动重复一次"
                    }
                }
            }

            // All rows built above are written to the result table in this one call.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
            #endregion
        }

        /// <summary>
        /// The amount depends only on TiaoZhengType. "801" gives the highest zonghetotalprice among
        /// bid measure items with this OrderNum in the section's unit project, across all bidders.
        /// "901" gives this bidder's own value as a negative number. Every other type gives 0.
        /// </summary>
        public decimal GetTiaoZhengJE(string OrderNum, string DanWeiGCNo, string DanWeiGuid, string TiaoZhengType, string ErrorType)
        {
            decimal zhdj = 0;
            if (TiaoZhengType == "801")
            {//投标/投标  需要调增的 取综合单价，投标清单中
                // BiaoDuanGuid here is the inherited member, not a parameter; an empty string from
                // ExecuteToString leaves the amount at 0, and any other text has to parse as a
                // decimal.
                string zhdj_ = ExecuteToString("select max(zonghetotalprice) from PingBiao_TB_MeasureItem where OrderNum='" + EscapeLiteral(OrderNum) + "' and BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "'");
                if (zhdj_ != "")
                {
                    zhdj = Convert.ToDecimal(zhdj_);
                }
                return zhdj;
            }
            else if (TiaoZhengType == "802")
            {
                return 0;
            }
            else if (TiaoZhengType == "803")
            {
                return 0;
            }
            else if (TiaoZhengType == "901")//需要调减的  取综合单价
            {
                string zhdj_ = ExecuteToString("select zonghetotalprice from PingBiao_TB_MeasureItem where OrderNum='" + EscapeLiteral(OrderNum) + "' and BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "' and DanWeiGuid='" + EscapeLiteral(DanWeiGuid) + "'");
                if (zhdj_ != "")
                {
                    zhdj = Convert.ToDecimal(zhdj_);
                }
                // The value is negated so that it lowers the total: a stored 1200.50 gives
                // -1200.50 here, while "801" with the same value gives 1200.50.
                return -zhdj;
            }
            else if (TiaoZhengType == "902")
            {
                return 0;
            }
            else if (TiaoZhengType == "100")
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
        public void InsertError_Csxm2Item(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH, string MeasureItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            // The order follows this class's fieldList, where ISTiaoZheng ("0") comes before
            // TiaoZhengType and RowID_QingDanItem is the last value.
            object[] newrow = new object[]{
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
            dtError.Rows.Add(newrow);//添加这一行
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes so the value fits inside a quoted SQL literal; null is
            // returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
