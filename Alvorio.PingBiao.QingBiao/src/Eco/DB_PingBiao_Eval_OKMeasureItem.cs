/*
 * Checks a bidder's second-category measure items (措施项目二) against the tender for one unit project
 * and writes each finding to the measure-item check table. Init must run before any check, because
 * it picks the table name by database type and sets the column list, and both stay empty until
 * then. The public CheckItem overloads cache the section-wide tender items and load the bidder's
 * items before handing off to the base class. The per-unit-project overload loads its own
 * dictionaries, records missing, wrong and duplicated items in one DataTable and bulk-saves it.
 * GetTiaoZhengJE supplies the adjustment amount for missing items.
 */
using Alvorio.PingBiao.QingBiao.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.PingBiao.QingBiao.Eco
{
    /// <summary>
    /// PB_Eval_MeasureAccordCheck(PingBiao_Eval_MeasureAccordCheck)
    /// </summary>
    public class DB_PingBiao_Eval_OKMeasureItem : QingBiaoBase
    {
        protected string tableName = "";
        protected string fieldList = "";

        #region More条件判断参考的对象集合
        /// <summary>
        /// 招标项集合
        /// </summary>
        public Dictionary<string,Dictionary<string,PingBiao_ZB_MeasureItem>> lstZBs = null;
        /// <summary>
        /// Filled by the three-argument CheckItem; the per-unit-project check works from its own
        /// local dictionaries instead.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_MeasureItem>> lstTBs = null;
        #endregion

        /// <summary>
        /// 基于PB_Eval_MeasureAccordCheck的基础
        /// </summary>
        public DB_PingBiao_Eval_OKMeasureItem()
        {
        }

        public override void Init(string BiaoDuanGuid, Database db, DbConnection conn)
        {
            base.Init(BiaoDuanGuid, db, conn);
            // Oracle uses the shorter table name; every other database uses the full one.
            if (IsOracle()) tableName = "PB_Eval_MeasureAccordCheck";
	        else tableName = "PingBiao_Eval_MeasureAccordCheck";
            // Column order here must match the object array in InsertError_Csxm2Item, including
            // RowID_QingDanItem as the last column.
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,MeasureItemName,ErrorContent,"
                + "RightContent,ErrorNum,TiaoZhengTotal,ISTiaoZheng,TiaoZhengType,TiaoZhengRemark,ErrorDescription,ErrorType,RowID_QingDanItem";
        }

        public override void CheckItem(string BiaoDuanGuid)
        {            
            // Tender items for the whole section are reloaded on each call to this overload.
            lstZBs = new PingBiao_ZB_MeasureItem(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Reuses tender items already cached by the one-argument overload, so each bidder call
            // only fetches its own bid items.
            if (lstZBs == null) lstZBs = new PingBiao_ZB_MeasureItem(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_MeasureItem(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }

        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            #region 初始化数据
            DataTable dtError = BeginInsert(tableName, fieldList);

            //投标清单项集合
            Dictionary<string, PingBiao_TB_MeasureItem> lstTBItems = new PingBiao_TB_MeasureItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            //招标清单集合
            Dictionary<string, PingBiao_ZB_MeasureItem> lstZBItems = new PingBiao_ZB_MeasureItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            #endregion
            #region 缺项 缺清单项  

            // Missing items: each tender key absent from the bid gets one row. Its adjustment
            // comes from GetTiaoZhengJE with type 801, which is the highest total price any bidder
            // quoted for that order number.
            if (QingBiaoCfg.QueCsxm2)
            {
                foreach (KeyValuePair<string, PingBiao_ZB_MeasureItem> kvp in lstZBItems)
                {
                    if (!lstTBItems.ContainsKey(kvp.Key))
                    {
                        InsertError_Csxm2Item(ref dtError,BiaoDuanGuid, kvp.Value.DanWeiGcNO, kvp.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, kvp.Value.OrderNum, kvp.Value.MeasureItemName, "", kvp.Value.MeasureItemName, 1,
                            GetTiaoZhengJE(kvp.Value.OrderNum,DanWeiGCNo, DanWeiGuid, "801", "8"), "801", "措施项目二", "8", 0);
                    }
                }
            }
            #endregion
            #region 错清单项
            // One flag, Csxm2MCError, gates all three comparisons below; name, unit and quantity
            // cannot be switched on or off separately.
            if (QingBiaoCfg.Csxm2MCError)
            {
                foreach (KeyValuePair<string, PingBiao_TB_MeasureItem> kvp in lstTBItems)
                {
                    // 忽略只在投标文件中存在的清单项，不参与下面的验证
                    if (!lstZBItems.ContainsKey(kvp.Key))
                    {
                        // Bid-only items are skipped here, so no extra-item rows are written for
                        // measure items.
                        continue;
                    }
                    string xh = kvp.Value.OrderNum;
                    string name = kvp.Value.MeasureItemName;
                    string errType = "";
                    string errContent = "";
                    string TZContent = "";
                    // Error codes accumulate as a comma list: 1 for name, 3 for unit and 4 for
                    // quantity. For example, a wrong name and quantity give "1,4,".
                    if (ComFunction.FormatSpecialStr(name) != ComFunction.FormatSpecialStr(lstZBItems[kvp.Key].MeasureItemName))
                    {
                        errType = errType + "1,";
                        TZContent = TZContent + "正确名称：" + lstZBItems[kvp.Key].MeasureItemName + "~";
                        errContent = errContent + "错误名称：" + name + "~";
                    }

                    if (ComFunction.FormatSpecialStr(kvp.Value.Unit) != ComFunction.FormatSpecialStr(lstZBItems[kvp.Key].Unit))
                    {
                        errType = errType + "3,";
                        TZContent = TZContent + "正确单位：" + lstZBItems[kvp.Key].Unit + "~";
                        errContent = errContent + "错误单位：" + kvp.Value.Unit + "~";
                    }

                    // Quantities are compared as raw values, while names and units pass through
                    // FormatSpecialStr first.
                    if (kvp.Value.Quantity != lstZBItems[kvp.Key].Quantity)
                    {
                        errType = errType + "4,";
                        TZContent = TZContent + "正确数量：" + ComFunction.GetQuantity(lstZBItems[kvp.Key].Quantity.ToString()) + "~";
                        errContent = errContent + "错误数量：" + ComFunction.GetQuantity(kvp.Value.Quantity.ToString());
                    }
                    if (errType != "")
                    {
                        // GetErrorType turns the code list into a "type~count" string. The part
                        // after '~' is parsed into ErrorNum and the part before becomes ErrorType,
                        // and the adjustment for these rows is 0.
                        InsertError_Csxm2Item(ref dtError, BiaoDuanGuid, kvp.Value.DANWEIGCNO, kvp.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, xh, name, errContent, TZContent, Convert.ToInt32(ComFunction.GetErrorType(errType).Split('~')[1]), 0, "100",
                            "措施项目二", ComFunction.GetErrorType(errType).Split('~')[0],kvp.Value.Row_ID);
                    }
                }
            }

            #endregion
            #region 把清单项重复
            if (QingBiaoCfg.Csxm2CFError)
            {
                foreach (PingBiao_TB_MeasureItem item in lstTBItems.Values)
                {
                    // Duplicates are taken from the Isduplicate flag already set on the loaded bid
                    // items; each is stored under ErrorType 20 with its own row id.
                    if (item.Isduplicate)
                    {
                        InsertError_Csxm2Item(ref dtError, BiaoDuanGuid, item.DANWEIGCNO, item.DanWeiGCName, item.DanWeiGuid,
                            item.DanWeiName, item.OrderNum, item.MeasureItemName, "", "", 1, 0, "100",
                            "措施项目二", "20", item.Row_ID);

                    }
                }
            }

            #endregion
            // All findings for this unit project go out in one bulk save of up to 500 rows per
            // batch.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        public decimal GetTiaoZhengJE(string OrderNum,string DanWeiGCNo,string DanWeiGuid,string TiaoZhengType,string ErrorType)
        {
            // Only types 801 and 901 query the database; every other type, listed or not, yields
            // 0. A blank query result leaves the amount at 0.
            decimal je = 0;
            if (TiaoZhengType == "801")
            {
                // The 801 query has no bidder filter, so it takes the largest total price among
                // all bidders for this order number in the section and unit project.
                string temp = ExecuteToString("select max(zonghetotalprice) from PingBiao_TB_MeasureItem where OrderNum='" + EscapeLiteral(OrderNum) + "' and BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "'");
                if (temp != "")
                {
                    je = Convert.ToDecimal(temp);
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
                // For 901 the total price is read for this bidder only.
                string temp = ExecuteToString("select zonghetotalprice from PingBiao_TB_MeasureItem where OrderNum='" + EscapeLiteral(OrderNum) + "' and BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "' and DanWeiGuid='" + EscapeLiteral(DanWeiGuid) + "'");
                if (temp != "")
                {
                    je = Convert.ToDecimal(temp);
                }
                // je - je - je equals -je, so a price of 1200 returns -1200.
                return je - je - je;
            }
            else if (TiaoZhengType == "902")
            {
                return 0;
            }
            else if (TiaoZhengType == "100")
            {
                return 0;
            }

            return 0;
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
        /// <param name="MeasureItemName"></param>
        /// <param name="ErrorContent"></param>
        /// <param name="RightContent"></param>
        /// <param name="ErrorNum"></param>
        /// <param name="TiaoZhengTotal"></param>
        /// <param name="TiaoZhengType"></param>
        /// <param name="ErrorDescription"></param>
        /// <param name="ErrorType"></param>
        public void InsertError_Csxm2Item(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH,
          string MeasureItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType,
          string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            // Values follow fieldList: a new RowGuid, the caller's data, ISTiaoZheng fixed at 0
            // before TiaoZhengType, an empty TiaoZhengRemark, then the bid row id.
            object[] objs = new object[] {
              Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid, DanWeiName, XH,
              MeasureItemName, ErrorContent, RightContent, ErrorNum, TiaoZhengTotal, "0",
              TiaoZhengType,"",ErrorDescription, ErrorType,RowID_QingDanItem
            };
            dtError.Rows.Add(objs);
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes for use inside a quoted SQL literal; null passes through
            // unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
