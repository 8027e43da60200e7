/*
 * Checks a bidder's 措施项目一 entries against the ZB-side measure items and writes discrepancies to a
 * measure-check table. Init chooses that table by database type, and the reset methods clear it
 * for the instance's BiaoDuanGuid. Init must run before CheckItem or a reset, because tableName
 * and fieldList stay empty until then. For each DanWeiGCNo, the protected CheckItem reports
 * missing items with an adjustment amount from GetTiaoZhengJE. It also reports name mismatches and
 * entries flagged as duplicates, and bulk-saves all of them at the end. String values spliced into
 * SQL go through SqlText.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Alvorio.PingBiao.QingBiao.Entity;
using System.Data.OracleClient;

namespace Alvorio.PingBiao.QingBiao.Eco
{
    public class DB_PingBiao_Eval_OKCsxm1Mx : QingBiaoBase
    {
        protected string tableName = "";
        protected string fieldList = "";
        public Dictionary<string, Dictionary<string, PingBiao_ZB_MeasureItem_Main>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_Csxm1Mx>> lstTBs = null;
        public override void Init(string BiaoDuanGuid, Database db, DbConnection conn)
        {
            base.Init(BiaoDuanGuid, db, conn);

            // The Oracle table name differs from the other database's, so every later query and
            // the bulk save follow the choice made here.
            if (IsOracle())
                tableName = "PB_Eval_MeasureAccordCheck";
            else
                tableName = "PingBiao_Eval_MeasureAccordCheck";
            // Unlike the other checks, this column list ends with RowID_QingDanItem, and
            // ISTiaoZheng comes before TiaoZhengType. InsertError_Csxm1Item follows this order.
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,MeasureItemName,"
            + "ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,ISTiaoZheng,TiaoZhengType,TiaoZhengRemark,ErrorDescription,"
            + "ErrorType,RowID_QingDanItem";
        }

        public override void CheckItem(string BiaoDuanGuid)
        {
            lstZBs = new PingBiao_ZB_MeasureItem_Main(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            if (lstZBs == null)
                lstZBs = new PingBiao_ZB_MeasureItem_Main(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_Csxm1Mx(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);
            // Both sides are queried per DanWeiGCNo here. The lstZBs and lstTBs caches are not
            // consulted.
            Dictionary<string, PingBiao_ZB_MeasureItem_Main> lstZBS = new PingBiao_ZB_MeasureItem_Main(this).GetItems(BiaoDuanGuid,DanWeiGCNo);
            //丢失清单
            Dictionary<string, PingBiao_TB_Csxm1Mx> lstTBS = new PingBiao_TB_Csxm1Mx(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            if (QingBiaoCfg.QueCsxm1)
            {
                foreach (KeyValuePair<string, PingBiao_ZB_MeasureItem_Main> kv in lstZBS)
                {
                    if (!lstTBS.ContainsKey(kv.Key))
                    {
                        // A missing item is charged GetTiaoZhengJE with type "801", which is the
                        // largest je any bidder entered for that Xh in this project. It is
                        // recorded with ErrorType "8".
                        InsertError_Csxm1Item(ref dtError, BiaoDuanGuid, kv.Value.DanWeiGcNO, kv.Value.DanWeiGCName, DanWeiGuid, DanWeiName,
                                   kv.Value.Xh, kv.Value.Mc, "", kv.Value.Mc, 1, GetTiaoZhengJE(kv.Value.Xh, DanWeiGCNo, DanWeiGuid, "801", "8"),
                                   "801", "措施项目一", "8", 0);
                    }
                }
            }
            if (QingBiaoCfg.Csxm1MCError)
            {
                foreach (KeyValuePair<string, PingBiao_TB_Csxm1Mx> kv in lstTBS)
                {
                    // TB entries without a ZB counterpart are skipped here. No extra-item check
                    // exists in this file.
                    if (!lstZBS.ContainsKey(kv.Key))
                    {
                        continue;
                    }

                    string XH = kv.Value.Xh;
                    string MC = kv.Value.Mc;
                    string strError = "";
                    string strErrorContent = "";
                    string strRightContent = "";

                    if (ComFunction.FormatSpecialStr(MC) != ComFunction.FormatSpecialStr(lstZBS[kv.Key].Mc))
                    {
                        // "1," is a code passed to ComFunction.GetErrorType. Part 0 of its
                        // "~"-separated result is stored as ErrorType and part 1 as ErrorNum.
                        strError += "1,";
                        strRightContent += "正确措施项目名称：" + lstZBS[kv.Key].Mc + "~";
                        strErrorContent += "错误措施项目名称：" + MC + "~";
                    }
                    if (strError != "")
                    {
                        InsertError_Csxm1Item(ref dtError, BiaoDuanGuid, kv.Value.DANWEIGCNO, kv.Value.DanWeiGCName, DanWeiGuid, DanWeiName, 
                            XH, MC, strErrorContent, strRightContent, Convert.ToInt32(ComFunction.GetErrorType(strError).Split('~')[1]), 
                            0, "100", "措施项目一", ComFunction.GetErrorType(strError).Split('~')[0], kv.Value.Row_ID);
                    }
                }
            }

            ////////////检查重复错误
            if (QingBiaoCfg.Csxm1CFError)
            {
                // Only entries whose Isduplicate is set are reported, each with ErrorType "19" and
                // TiaoZhengType "100".
                foreach (PingBiao_TB_Csxm1Mx item in lstTBS.Values)
                {
                    if (item.Isduplicate)
                    {
                        InsertError_Csxm1Item(ref dtError, BiaoDuanGuid, item.DANWEIGCNO, item.DanWeiGCName, item.DanWeiGuid, item.DanWeiName,
                          item.Xh, item.Mc, "", "", 1, 0, "100", "措施项目一", "19", item.Row_ID);
                    }

                }
            }

            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500,fieldList);
        }
        /// <summary>
        /// Handles type "801" as the maximum je across all bidders for the same Xh, BiaoDuanGuid
        /// and DanWeiGCNo, and "901" as this bidder's own je negated. Every other type gives 0. An
        /// empty query result also gives 0. Example: if bidders entered 1200 and 1500, "801"
        /// returns 1500.
        /// </summary>
        protected virtual decimal GetTiaoZhengJE(string XH, string DanWeiGCNo, string DanWeiGuid, string TiaoZhengType, string ErrorType)
        {
            decimal deTiaoZhengJE = 0;
            if (TiaoZhengType == "801")
            {
                //取最大的金额
                string strRes = ExecuteToString("select max(je) from PingBiao_TB_Csxm1Mx where xh='" + SqlText(XH)
                                + "' and BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "'");
                if (strRes != "")
                {
                    deTiaoZhengJE = Convert.ToDecimal(strRes);
                }
                return deTiaoZhengJE;

            }
            else if (TiaoZhengType == "802")
            {
                return 0;
            }
            else if (TiaoZhengType == "803")
            {
                return 0;
            }
            else if (TiaoZhengType == "901")
            {
                //自己的金额
                string strRes = ExecuteToString("select je from PingBiao_TB_Csxm1Mx where xh='" + SqlText(XH)
                               + "' and BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' and DanWeiGuid='" + SqlText(DanWeiGuid) + "'");
                if (strRes != "")
                {
                    deTiaoZhengJE = Convert.ToDecimal(strRes);
                }
                //应该是负的
                return -deTiaoZhengJE;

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
                return 0;
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL string literal, and turns null
        /// into an empty string. For example, a'b becomes a''b.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        public void InsertError_Csxm1Item(ref DataTable dtError, string BiaoDuanGuid,
           string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH,
           string MeasureItemName, string ErrorContent, string RightContent,
           int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, 
            string ErrorType, int RowID_QingDanItem)
        {
            // The array order must match fieldList from Init, including RowID_QingDanItem last.
            // Without that match, values land in the wrong columns.
            object[] objv = new object[] {  System.Guid.NewGuid().ToString(),BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,
            DanWeiGuid,DanWeiName,XH,MeasureItemName,ErrorContent,RightContent,
            ErrorNum,TiaoZhengTotal,"0",TiaoZhengType,"",ErrorDescription,ErrorType,RowID_QingDanItem};
            dtError.Rows.Add(objv);
        }

        public void PingBiao_MeasureItemAccordCheck_Reset()
        {

            // Deletes every check row for the instance's BiaoDuanGuid, whatever DanWeiGuid or
            // DanWeiGCNo produced it.
            ExecuteNonQuery("delete from "+tableName +" where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "'");


        }

        public override void QingBiao_Reset()
        {

            // Issues the same delete as PingBiao_MeasureItemAccordCheck_Reset, which QingBiaoBase
            // callers reach through this override.
            ExecuteNonQuery("delete from "+tableName +" where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "'");


        }
    }
}
