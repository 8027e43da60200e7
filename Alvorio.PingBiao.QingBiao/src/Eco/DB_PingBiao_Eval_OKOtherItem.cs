/*
 * Compares the bidder's provisional-sum (暂列金额) and specialty-works estimate (专业工程暂估价) totals with
 * the tender's for one unit project. It records one row in PingBiao_Eval_OtherAccordCheck for each
 * amount that differs. The per-unit-project CheckItem reads four views, compares the first row of
 * each bid/tender pair and bulk-saves its findings. QingBiao_Reset deletes the whole section's
 * rows from that table.
 */
using Alvorio.PingBiao.QingBiao.Entity;
using System;
using System.Linq;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace Alvorio.PingBiao.QingBiao.Eco
{
    /// <summary>
    /// PingBiao_Eval_OtherAccordCheck
    /// </summary>
    public class DB_PingBiao_Eval_OKOtherItem : QingBiaoBase
    {
        /// <summary>
        /// Target table and column list; InsertError_OtherItem must fill its values in this exact
        /// column order.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";
        public DB_PingBiao_Eval_OKOtherItem()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,"
                + "RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }

        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            #region 初始化数据
            // Each query appends PBOtherItemZLConfig or PBOtherItemZYConfig verbatim to its where
            // clause to pick the item kind. Bid views are filtered by bidder; tender views are
            // not.
            DataTable dtError = BeginInsert(tableName, fieldList);
            //投标清单项中的暂列金额
            DataView tbZL = ExecuteDataView("select * from PingBiao_TB_OtherItem where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeLiteral(DanWeiGuid) + "'" + PBOtherItemZLConfig + " and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "'");
            //投标清单项中的专业工程暂估价
            DataView tbZY = ExecuteDataView("select * from PingBiao_TB_OtherItem where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeLiteral(DanWeiGuid) + "'" + PBOtherItemZYConfig + " and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "'");

            //招标中的入围单位的清单项中的暂列金额
            DataView zbZL = ExecuteDataView("select * from PingBiao_ZB_OtherItem where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "'" + PBOtherItemZLConfig + " and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "'");
            //招标中的清单项中的专业工程暂估价
            DataView zbZY = ExecuteDataView("select * from PingBiao_ZB_OtherItem where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "'" + PBOtherItemZYConfig + " and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "'");
            #endregion
            #region 暂列金额错误
            if (QingBiaoCfg.QtxmZLJEError)
            {
                // Only the first row on each side is compared, and only when both sides have one;
                // if either view is empty, no row is written.
                if (tbZL.Count > 0 && zbZL.Count > 0)
                {
                    // A null or blank TotalPrice counts as 0.
                    decimal tbZLMoney = string.IsNullOrEmpty(Convert.ToString(tbZL[0]["TotalPrice"])) ? 0 : Convert.ToDecimal(tbZL[0]["TotalPrice"]);
                    decimal zbZLMoney = string.IsNullOrEmpty(Convert.ToString(zbZL[0]["TotalPrice"])) ? 0 : Convert.ToDecimal(zbZL[0]["TotalPrice"]);
                    // The adjustment is tender minus bid. For example, tender 100000 and bid 95000
                    // give 5000, and a higher bid gives a negative amount.
                    if (tbZLMoney != zbZLMoney)
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, tbZL[0]["DanWeiGCNo"].ToString(), tbZL[0]["DanWeiGCName"].ToString(),
                            DanWeiGuid, DanWeiName, tbZL[0]["OrderNum"].ToString(), tbZL[0]["OtherItemName"].ToString(), "错误暂列金额：" + ComFunction.FormatXiaoShuCount(tbZLMoney, 2),
                            "正确暂列金额：" + ComFunction.FormatXiaoShuCount(zbZLMoney, 2), 1, zbZLMoney - tbZLMoney, "100", "其他项目", "暂列金额不同", Convert.ToInt32(tbZL[0]["Row_ID"]));
                    }
                }
            }
            #endregion
            #region 专业工程暂估价错误
            if (QingBiaoCfg.QtxmZYGCZGJError)
            {
                if (tbZY.Count > 0 && zbZY.Count > 0)
                {
                    // Blank totals become "0", and both strings are converted to decimal for the
                    // compare, the row text and the adjustment.
                    string tbZYMoney = string.IsNullOrEmpty(tbZY[0]["TotalPrice"].ToString()) ? "0" : tbZY[0]["TotalPrice"].ToString();
                    string zbZYMoney = string.IsNullOrEmpty(zbZY[0]["TotalPrice"].ToString()) ? "0" : zbZY[0]["TotalPrice"].ToString();
                    if (Convert.ToDecimal(tbZYMoney) != Convert.ToDecimal(zbZYMoney))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, tbZY[0]["DanWeiGCNo"].ToString(), tbZY[0]["DanWeiGCName"].ToString(),
                            DanWeiGuid, DanWeiName, tbZY[0]["OrderNum"].ToString(), tbZY[0]["OtherItemName"].ToString(), "错误专业工程暂估价："
                            + ComFunction.FormatXiaoShuCount(Convert.ToDecimal(tbZYMoney), 2), "正确专业工程暂估价："
                            + ComFunction.FormatXiaoShuCount(Convert.ToDecimal(zbZYMoney), 2), 1,
                            Convert.ToDecimal(zbZYMoney) - Convert.ToDecimal(tbZYMoney), "100", "其他项目", "专业工程暂估价不同",
                            Convert.ToInt32(tbZY[0]["Row_ID"]));
                    }
                }
            }
            #endregion

            // The findings are written in one bulk save of up to 500 rows per batch.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        /// <summary>
        /// 带unit类型，为插入单位错误和缺少等个于错误表方法
        /// </summary>
        /// <param name="dtError"></param>
        /// <param name="BiaoDuanGuid"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        /// <param name="DanWeiGuid"></param>
        /// <param name="DanWeiName"></param>
        /// <param name="XH"></param>
        /// <param name="ItemName"></param>
        /// <param name="ErrorContent"></param>
        /// <param name="RightContent"></param>
        /// <param name="ErrorNum"></param>
        /// <param name="TiaoZhengTotal"></param>
        /// <param name="TiaoZhengType"></param>
        /// <param name="ErrorDescription"></param>
        /// <param name="ErrorType"></param>
        public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH,
          string ItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType,
          string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            // Values follow fieldList order, with ISTiaoZheng fixed at 0 and TiaoZhengRemark
            // empty.
            object[] objs = new object[] {
              Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid, DanWeiName, XH,
              ItemName, ErrorContent, RightContent, ErrorNum, TiaoZhengTotal,
              TiaoZhengType, "0", "", ErrorDescription, ErrorType
            };
            dtError.Rows.Add(objs);
        }

        /// <summary>
        /// 清空单位工程错误
        /// </summary>
        public void PingBiao_OtherAccordCheck_Reset()
        {
            string sql = "";
            // Deletes every row of PingBiao_Eval_OtherAccordCheck for the current section. The
            // day-work checker writes to the same table, so its findings are removed as well.
            sql = "delete from PingBiao_Eval_OtherAccordCheck where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "'";
            ExecuteNonQuery(sql);
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes for use inside a quoted SQL literal; null passes through
            // unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        public override void QingBiao_Reset()
        {
            // Reset for this checker consists solely of the section-wide delete above.
            this.PingBiao_OtherAccordCheck_Reset();
        }
    }
}
