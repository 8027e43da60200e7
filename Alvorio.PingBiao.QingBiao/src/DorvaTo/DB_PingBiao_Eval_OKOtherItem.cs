/*
 * Checks two fixed amounts in a bidder's other-items table against the tender for each unit
 * project: the provisional sum and the professional-work estimate. Each amount comes from a pair
 * of bid and tender queries, and a mismatch is written to PingBiao_Eval_OtherAccordCheck. The
 * adjustment is the tender amount minus the bid amount. Both reset methods delete all of the
 * section's rows from that table.
 */
using System;
using System.Linq;
using System.Data;
using Alvorio.PingBiao.QingBiao.Entity;

namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    /// 其它项目表
    /// </summary>
    public class DB_PingBiao_Eval_OKOtherItem : QingBiaoBase
    {
        /// <summary>
        /// This is the same table and column list as the day-work check, so rows from both checks
        /// end up together in PingBiao_Eval_OtherAccordCheck.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";

        public DB_PingBiao_Eval_OKOtherItem()
            : base()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }
        /// <summary>
        /// 其他项目的检查
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);
            // PBOtherItemZLConfig and PBOtherItemZYConfig are spliced in as they are, between the
            // section filter and the DanWeiGCNo filter, so they must read as valid SQL there; the
            // ZL views feed the 暂列金额 check and the ZY views the 专业工程暂估价 check.
            DataView dv_tbZL = ExecuteDataView("select * from PingBiao_TB_OtherItem where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeLiteral(DanWeiGuid) + "'" + PBOtherItemZLConfig + " and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "'");
            DataView dv_tbZY = ExecuteDataView("select * from PingBiao_TB_OtherItem where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeLiteral(DanWeiGuid) + "'" + PBOtherItemZYConfig + " and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "'");
            DataView dv_ZBZL = ExecuteDataView("select * from PingBiao_ZB_OtherItem where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "'" + PBOtherItemZLConfig + " and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "'");
            DataView dv_ZBZY = ExecuteDataView("select * from PingBiao_ZB_OtherItem where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "'" + PBOtherItemZYConfig + " and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "'");

            //暂列金额检查
            if (QingBiaoCfgTD.QtxmZLJEError)
            {
                // Only the first row of each view is compared, and only when both the bid and the
                // tender have one; an empty or null TotalPrice counts as 0.
                if (dv_tbZL.Count > 0 && dv_ZBZL.Count > 0)
                {
                    decimal tbTotalPrice = string.IsNullOrEmpty(System.Convert.ToString(dv_tbZL[0]["TotalPrice"])) ? 0 : System.Convert.ToDecimal(dv_tbZL[0]["TotalPrice"]);
                    decimal zbTotalPrice = string.IsNullOrEmpty(System.Convert.ToString(dv_ZBZL[0]["TotalPrice"])) ? 0 : System.Convert.ToDecimal(dv_ZBZL[0]["TotalPrice"]);
                    if (tbTotalPrice != zbTotalPrice)
                    {
                        // The adjustment is tender minus bid, so a tender of 100000 against a bid
                        // of 90000 gives 10000 and a higher bid gives a negative amount; labels
                        // and Row_ID come from the bid row.
                        this.InsertError_OtherItem(ref dtError, BiaoDuanGuid, dv_tbZL[0]["DanWeiGCNo"].ToString(), dv_tbZL[0]["DanWeiGCName"].ToString(), DanWeiGuid, DanWeiName, dv_tbZL[0]["OrderNum"].ToString(), dv_tbZL[0]["OtherItemName"].ToString(), "错误暂列金额：" + ComFunction.FormatXiaoShuCount(tbTotalPrice, 2), "正确暂列金额：" + ComFunction.FormatXiaoShuCount(zbTotalPrice, 2), 1, zbTotalPrice - tbTotalPrice, "100", "其他项目", "暂列金额", System.Convert.ToInt32(dv_tbZL[0]["Row_ID"]));
                    }
                }
            }

            //专业工程暂估价检查
            if (QingBiaoCfgTD.QtxmZYGCZGJError)
            {
                if (dv_tbZY.Count > 0 && dv_ZBZY.Count > 0)
                {
                    // Same rule as above but done on strings: empty text becomes "0" before
                    // conversion, and text that is not numeric makes Convert.ToDecimal throw.
                    string tbTotalPrice = dv_tbZY[0]["TotalPrice"].ToString();
                    string zbTotalPrice = dv_ZBZY[0]["TotalPrice"].ToString();
                    tbTotalPrice = string.IsNullOrEmpty(tbTotalPrice) ? "0" : tbTotalPrice;
                    zbTotalPrice = string.IsNullOrEmpty(zbTotalPrice) ? "0" : zbTotalPrice;

                    if (System.Convert.ToDecimal(tbTotalPrice) != System.Convert.ToDecimal(zbTotalPrice))
                    {
                        this.InsertError_OtherItem(ref dtError, BiaoDuanGuid, dv_tbZY[0]["DanWeiGCNo"].ToString(), dv_tbZY[0]["DanWeiGCName"].ToString(), DanWeiGuid, DanWeiName, dv_tbZY[0]["OrderNum"].ToString(), dv_tbZY[0]["OtherItemName"].ToString(), "错误专业工程暂估价：" + ComFunction.FormatXiaoShuCount(System.Convert.ToDecimal(tbTotalPrice), 2), "正确专业工程暂估价：" + ComFunction.FormatXiaoShuCount(System.Convert.ToDecimal(zbTotalPrice), 2), 1, System.Convert.ToDecimal(zbTotalPrice) - System.Convert.ToDecimal(tbTotalPrice), "100", "其他项目", "专业工程暂估价", System.Convert.ToInt32(dv_tbZY[0]["Row_ID"]));
                    }
                }
            }

            // The rows collected above are saved to the shared table in one call.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }
        public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH, string ItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            // Values follow fieldList order, with a new GUID as RowGuid, "0" for ISTiaoZheng and
            // an empty TiaoZhengRemark.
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

        /// <summary>
        /// Deletes every result row of the current section from the shared table, including the
        /// day-work rows written by the other check.
        /// </summary>
        public void PingBiao_OtherAccordCheck_Reset()
        {
            ExecuteNonQuery("delete from PingBiao_Eval_OtherAccordCheck where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "'");
        }

        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #region OtherMethod
        /// <summary>
        /// 重置
        /// </summary>
        public override void QingBiao_Reset()
        {
            // Runs the same delete as PingBiao_OtherAccordCheck_Reset, reached through the base
            // class's reset override.
            ExecuteNonQuery("delete from PingBiao_Eval_OtherAccordCheck where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "'");
        }
        #endregion
    }
}
