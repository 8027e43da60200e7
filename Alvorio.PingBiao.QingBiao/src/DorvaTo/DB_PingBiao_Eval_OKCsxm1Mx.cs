/*
 * Checks one unit's TB Csxm1 entries in each project against the ZB MeasureItem_Main entries and
 * writes findings to a check table whose name depends on the database type. Init chooses the table
 * and the column list. The public CheckItem overloads fill lstZBs and lstTBs before handing over
 * to the base class, and the protected per-project CheckItem runs the missing-item, name and
 * duplicate checks. Missing items carry an amount from GetTiaoZhengJE, and all rows are bulk-saved
 * once per project. Both reset methods delete the stored rows for the current BiaoDuanGuid.
 */
using System;
using System.Collections.Generic;

using System.Data;
using Alvorio.PingBiao.QingBiao.Entity;


namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    /// 措施项目表一按照依据报审，未按要求报审的：
    /// 1、	施工方报审的措施项目表一中，漏报依据项的
    /// 2、	项目名称不正确的
    /// 3、	措施项目表一中重复的
    /// </summary>
    public class DB_PingBiao_Eval_OKCsxm1Mx : QingBiaoBase
    {
        protected string tableName = "";
        protected string fieldList = "";

        public Dictionary<string, Dictionary<string, PingBiao_ZB_MeasureItem_Main>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_Csxm1Mx>> lstTBs = null;

        public DB_PingBiao_Eval_OKCsxm1Mx()
        {

        }
        /// <summary>
        /// tableName stays empty until Init has run, so the bulk save and both reset methods depend
        /// on Init being called first.
        /// </summary>
        public override void Init(string BiaoDuanGuid, Microsoft.Practices.EnterpriseLibrary.Data.Database db, System.Data.Common.DbConnection conn)
        {

            base.Init(BiaoDuanGuid, db, conn);



            // On Oracle the table name starts with PB_, and on other databases it starts with
            // PingBiao_.
            if (IsOracle())
                tableName = "PB_Eval_MeasureAccordCheck";
            else
                tableName = "PingBiao_Eval_MeasureAccordCheck";

            // This list differs from the other checks: ISTiaoZheng comes before TiaoZhengType and
            // RowID_QingDanItem is last, matching the array in InsertError_Csxm1Item.
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,MeasureItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,ISTiaoZheng,TiaoZhengType,TiaoZhengRemark,ErrorDescription,ErrorType,RowID_QingDanItem";

        }
        /// <summary>
        /// Loads the ZB items for the whole section before the base call, so later per-unit calls
        /// find lstZBs filled.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid)
        {

            lstZBs = new Entity.PingBiao_ZB_MeasureItem_Main(this).GetItems(BiaoDuanGuid);

            base.CheckItem(BiaoDuanGuid);
        }

        /// <summary>
        /// Reuses an existing lstZBs, but always reloads lstTBs for the given DanWeiGuid.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            if (lstZBs == null)
                lstZBs = new Entity.PingBiao_ZB_MeasureItem_Main(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_Csxm1Mx(this).GetItems(BiaoDuanGuid, DanWeiGuid);

            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);


        }
        /// <summary>
        /// lstZB and lstTB are queried for this project directly rather than read from lstZBs or
        /// lstTBs.
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);  //插入数据

            Dictionary<string, PingBiao_ZB_MeasureItem_Main> lstZB = new PingBiao_ZB_MeasureItem_Main(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            Dictionary<string, PingBiao_TB_Csxm1Mx> lstTB = new PingBiao_TB_Csxm1Mx(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

            //1、措施项目表一缺项
            if (QingBiaoCfgTD.QueCsxm1)
            {                //2.1、措施项目表一必填项复选		
                //招标里的措施项目不需要排序，判断的时候要顾及投标里面可能有重复的招标里面的ID
                foreach (KeyValuePair<string, PingBiao_ZB_MeasureItem_Main> kvpZB in lstZB)
                {
                    // A ZB key with no TB entry gives a row with TiaoZhengType "801" and ErrorType
                    // "8". Its amount is the largest je that any unit entered for this Xh in this
                    // project.
                    if (!lstTB.ContainsKey(kvpZB.Key))
                    {
                        //缺措施项目，扣分在金额修改中计算
                        InsertError_Csxm1Item(ref dtError, BiaoDuanGuid, kvpZB.Value.DanWeiGcNO, kvpZB.Value.DanWeiGCName, DanWeiGuid, DanWeiName, kvpZB.Value.Xh, kvpZB.Value.Mc,
                            "", kvpZB.Value.Mc, 1, GetTiaoZhengJE(kvpZB.Value.Xh, DanWeiGCNo, DanWeiGuid, "801", "8"), "801", "措施项目一", "8", 0);
                    }
                }
            }

            // Each TB item is compared by name with the ZB item under the same key, and at most
            // one row is written per item.
            foreach (KeyValuePair<string, PingBiao_TB_Csxm1Mx> kvp in lstTB)
            {

                string xh = kvp.Value.Xh;
                string mingchen = kvp.Value.Mc;

                //2、措施项目表一有错项
                string strErrors = "";
                string strRightContent = "";
                string strErrorContent = "";

                //2.1、招标有此序号的子目
                if (!lstZB.ContainsKey(kvp.Key))
                {
                    // TB items without a ZB counterpart are skipped because this check has no
                    // extra-item error, and lstZB[kvp.Key] below would throw for them.
                    continue;
                }
                //2.2、校验名称
                if (QingBiaoCfgTD.Csxm1MCError)
                {

                    if (ComFunction.FormatSpecialStr(mingchen) != ComFunction.FormatSpecialStr(lstZB[kvp.Key].Mc))
                    {
                        strErrors += "1,";

                        strRightContent += "正确措施项目名称：" + lstZB[kvp.Key].Mc + "~";
                        strErrorContent += "错误措施项目名称：" + mingchen + "~";
                    }
                    if (strErrors != "")
                    {
                        // strErrors holds the code "1," here. GetErrorType must return text of the
                        // form "type~count": the part before '~' becomes ErrorType and the part
                        // after is parsed as ErrorNum. If the '~' is missing or the count is not
                        // numeric, this line throws.
                        InsertError_Csxm1Item(ref dtError, BiaoDuanGuid, kvp.Value.DANWEIGCNO, kvp.Value.DanWeiGCName, DanWeiGuid, DanWeiName, xh, mingchen, strErrorContent,
                            strRightContent, Convert.ToInt32(ComFunction.GetErrorType(strErrors).Split('~')[1]), 0, "100", "措施项目一", ComFunction.GetErrorType(strErrors).Split('~')[0], kvp.Value.Row_ID);
                    }
                }


            }

            if (QingBiaoCfgTD.Csxm1CFError)
            {//3、措施项目表一重复
                // Relies on the Isduplicate flag of each loaded TB item. Each flagged item gives
                // one row with ErrorType "19" and uses the item's own unit fields.
                foreach (PingBiao_TB_Csxm1Mx item in lstTB.Values)
                {
                    if (item.Isduplicate)
                    {
                        InsertError_Csxm1Item(ref dtError, BiaoDuanGuid, item.DANWEIGCNO, item.DanWeiGCName, item.DanWeiGuid, item.DanWeiName, item.Xh, item.Mc,
                            "", "", 1, 0, "100", "措施项目一", "19", item.Row_ID);
                    }
                }
            }




            // All rows for this project are saved here in one call, in batches of 500.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        /// <summary>
        /// Maps TiaoZhengType to an amount. "801" returns a positive maximum and "901" returns this
        /// unit's amount negated. Every other code, including unknown ones, returns 0.
        /// </summary>
        protected virtual decimal GetTiaoZhengJE(string XH, string DanWeiGCNo, string DanWeiGuid, string TiaoZhengType, string ErrorType)
        {
            decimal je = 0;
            string strSql;
            if (TiaoZhengType == "801")
            {
                // The query has no DanWeiGuid filter, so it takes the maximum across all units.
                // For example, if two units entered 120 and 150, the result is 150. An empty
                // result string leaves je at 0, and non-numeric text makes Convert.ToDecimal
                // throw.
                strSql = "select max(je) from PingBiao_TB_Csxm1Mx where xh='" + SqlText(XH) + "' and BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "'";
                string strvalue = ExecuteToString(strSql);
                if (strvalue != "")
                {
                    je = Convert.ToDecimal(strvalue);
                }
                return je;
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
                // This query is filtered by DanWeiGuid as well, so it reads only this unit's
                // amount.
                strSql = "select je from PingBiao_TB_Csxm1Mx where xh='" + SqlText(XH) + "' and BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlText(DanWeiGCNo) + "' and DanWeiGuid='" + SqlText(DanWeiGuid) + "'";
                string strvalue = ExecuteToString(strSql);
                if (strvalue != "")
                {
                    je = Convert.ToDecimal(strvalue);
                }
                // Returned negated, so a je of 150 gives -150.
                return -je;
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
        /// Rows.Add fills columns by position, so the array follows fieldList: "0" for ISTiaoZheng
        /// comes before TiaoZhengType, and RowID_QingDanItem comes last.
        /// </summary>
        protected void InsertError_Csxm1Item(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH, string MeasureItemName,
            string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            object[] obj = new object[] {	Guid.NewGuid().ToString(),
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
                                        "" ,	//修改理由
                                        ErrorDescription,
                                        ErrorType,RowID_QingDanItem
                                                };
            dtError.Rows.Add(obj);
        }
        /// <summary>
        /// Deletes every stored finding in tableName for the current BiaoDuanGuid. QingBiao_Reset
        /// below does exactly the same.
        /// </summary>
        public void PingBiao_MeasureItemAccordCheck_Reset()
        {
            ExecuteNonQuery("delete from " + tableName + " where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "'");

        }
        //复位
        public override void QingBiao_Reset()
        {
            ExecuteNonQuery("delete from " + tableName + " where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "'");
        }

        /// <summary>
        /// Doubles single quotes for the quoted SQL literals above, so a'b becomes a''b. A null
        /// value becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
