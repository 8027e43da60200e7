/*
 * Compares two figures from a bidder's other-items list (PingBiao_TB_OtherItem) with the tender's
 * (PingBiao_ZB_OtherItem) for each unit project. Mismatches are written to
 * PingBiao_Eval_OtherAccordCheck, the same table the 计日工 check fills. The protected five-argument
 * CheckItem reads four row sets and compares TotalPrice for the rows picked by PBOtherItemZLConfig
 * and by PBOtherItemZYConfig, each behind its own QingBiaoCfgTL switch. It then bulk-saves the
 * collected rows once. InsertError_OtherItem shapes every row, and the two reset methods clear the
 * section's rows from that table.
 */
using System;
using System.Data;

namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    public class DB_PingBiao_Eval_OKOtherItem : QingBiaoBase
    {
        protected string tableName = "";
        protected string fieldList = "";

        public DB_PingBiao_Eval_OKOtherItem()
        {
            // Same table and column list as the 计日工 check, so rows from both checks sit side by
            // side and share one layout.
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }

        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);

            // PBOtherItemZLConfig and PBOtherItemZYConfig are appended verbatim between two
            // conditions, so each must be empty or begin with a connective such as " and". The
            // tender queries do not filter by DanWeiGuid.
            DataView dvTB_QDMx = ExecuteDataView(@"select * from PingBiao_TB_OtherItem where BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + @"' and DanWeiGuid='" + EscapeSqlValue(DanWeiGuid) + @"'" + PBOtherItemZLConfig + " and DanWeiGCNo='" + EscapeSqlValue(DanWeiGCNo) + @"'");
            DataView dvTB_QDMxZy = ExecuteDataView(@"select * from PingBiao_TB_OtherItem where BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + @"' and DanWeiGuid='" + EscapeSqlValue(DanWeiGuid) + @"'" + PBOtherItemZYConfig + " and DanWeiGCNo='" + EscapeSqlValue(DanWeiGCNo) + @"'");
            DataView dvZB_QDMx = ExecuteDataView(@"select * from PingBiao_ZB_OtherItem where BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + @"'" + PBOtherItemZLConfig + " and DanWeiGCNo='" + EscapeSqlValue(DanWeiGCNo) + @"'");
            DataView dvZB_QDMxZy = ExecuteDataView(@"select * from PingBiao_ZB_OtherItem where BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + @"'" + PBOtherItemZYConfig + " and DanWeiGCNo='" + EscapeSqlValue(DanWeiGCNo) + @"'");
            if (QingBiaoCfgTL.QtxmZLJEError)
            {
                // Only the first row of each view is compared. If either side has no row, no error
                // is recorded.
                if (dvTB_QDMx.Count > 0 && dvZB_QDMx.Count > 0)
                {
                    // A null or empty TotalPrice counts as 0, so a blank price on one side against
                    // a real price on the other is reported.
                    decimal Dec_tbje = string.IsNullOrEmpty(Convert.ToString(dvTB_QDMx[0]["TotalPrice"])) == true ? 0 : Convert.ToDecimal(dvTB_QDMx[0]["TotalPrice"]);
                    decimal Dec_zbje = string.IsNullOrEmpty(Convert.ToString(dvZB_QDMx[0]["TotalPrice"])) == true ? 0 : Convert.ToDecimal(dvZB_QDMx[0]["TotalPrice"]);
                    if (Dec_tbje != Dec_zbje)
                    {
                        // The adjustment is tender minus bid, for example 100000 − 80000 = 20000.
                        // It is negative when the bid is higher. ErrorNum is always 1.
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid,
                            dvTB_QDMx[0]["DanWeiGCNo"].ToString(),
                            dvTB_QDMx[0]["DanWeiGCName"].ToString(),
                            DanWeiGuid,
                            DanWeiName,
                            dvTB_QDMx[0]["OrderNum"].ToString(),
                            dvTB_QDMx[0]["OtherItemName"].ToString(),
                            "错误暂列金额：" + ComFunction.FormatXiaoShuCount(Dec_tbje, 2),
                            "正确暂列金额：" + ComFunction.FormatXiaoShuCount(Dec_zbje, 2),
                            1, Dec_zbje - Dec_tbje, "100",
                            "其他项目", "暂列金额",
                            Convert.ToInt32(dvTB_QDMx[0]["Row_ID"]));
                    }
                }
            }
            if (QingBiaoCfgTL.QtxmZYGCZGJError)
            {
                if (dvTB_QDMxZy.Count > 0 && dvZB_QDMxZy.Count > 0)
                {
                    // Same comparison as above, but blank prices become the string "0" and are
                    // converted to decimal at each use.
                    string tbje = string.IsNullOrEmpty(dvTB_QDMxZy[0]["TotalPrice"].ToString()) == true ? "0" : dvTB_QDMxZy[0]["TotalPrice"].ToString();
                    string zbje = string.IsNullOrEmpty(dvZB_QDMxZy[0]["TotalPrice"].ToString()) == true ? "0" : dvZB_QDMxZy[0]["TotalPrice"].ToString();
                    if (Convert.ToDecimal(tbje) != Convert.ToDecimal(zbje))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid,
                            dvTB_QDMxZy[0]["DanWeiGCNo"].ToString(),
                            dvTB_QDMxZy[0]["DanWeiGCName"].ToString(),
                            DanWeiGuid,
                            DanWeiName,
                            dvTB_QDMxZy[0]["OrderNum"].ToString(),
                            dvTB_QDMxZy[0]["OtherItemName"].ToString(),
                            "错误专业工程暂估价：" + ComFunction.FormatXiaoShuCount(Convert.ToDecimal(tbje), 2),
                            "正确专业工程暂估价：" + ComFunction.FormatXiaoShuCount(Convert.ToDecimal(zbje), 2),
                            1, Convert.ToDecimal(zbje) - Convert.ToDecimal(tbje), "100",
                            "其他项目", "专业工程暂估价",
                            Convert.ToInt32(dvTB_QDMxZy[0]["Row_ID"]));
                    }
                }
            }
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        /// <summary>
        /// Builds one row in fieldList order, with a new Guid as RowGuid, "0" for ISTiaoZheng and
        /// an empty TiaoZhengRemark. dtError must come from BeginInsert with the same fieldList.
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
        /// Deletes every row of the section from the shared table, including rows written by the
        /// 计日工 check.
        /// </summary>
        public void PingBiao_OtherAccordCheck_Reset()
        {
            ExecuteNonQuery("delete from PingBiao_Eval_OtherAccordCheck where BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + "'");
        }
        /// <summary>
        /// Same delete as PingBiao_OtherAccordCheck_Reset, exposed through the base class's reset
        /// hook.
        /// </summary>
        public override void QingBiao_Reset()
        {
            ExecuteNonQuery("delete from PingBiao_Eval_OtherAccordCheck where BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + "'");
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
