/*
 * Checks the arithmetic of one tender section's priced bid data and stores each mismatch as a row
 * for the PingBiao_Eval_MathErrors table. The per-unit-project CheckItem override first gets a
 * working table from BeginInsert. It then runs the MathCheck methods and MathCheckTBInfo in a
 * fixed order, and finally bulk-saves that table. Each check is switched on by its own
 * QingBiaoCfgTL flag. A check compares a recomputed figure (a sum of lines, or a unit price times
 * quantity) with the declared figure through IsPriceError, and on a mismatch adds a row with
 * InsertError_MathError. The checks share MathErrorItem as the row buffer. The two ischecked
 * collections make the bidder-level checks run once per bidder for the life of the instance.
 */
using System;
using Alvorio.PingBiao.QingBiao;
using System.Data;

namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    /// <summary>
    /// 评标系统评审审查管理DB
    /// </summary>
    public class DB_PingBiao_Eval_MathErrors : QingBiaoBase
    {
        /// <summary>
        /// Target table for the bulk save and the name passed to BeginInsert; set in the
        /// constructor.
        /// </summary>
        protected string tableName = "";
        /// <summary>
        /// Column list shared by BeginInsert, the bulk save and InsertError_MathError, whose value
        /// array is filled positionally in exactly this order.
        /// </summary>
        protected string fieldList = "";
        /// <summary>
        /// Row buffer for the current unit project; reassigned by the per-unit-project CheckItem
        /// before any check adds rows, and read by the duplicate lookups in MathCheck5 and
        /// MathCheckTBInfo.
        /// </summary>
        protected DataTable MathErrorItem = null;
        /// <summary>
        /// DanWeiGuid values already handled by MathCheck5; it lives on the instance, so later unit
        /// projects of the same bidder skip the bidder-wide total check.
        /// </summary>
        protected System.Collections.ObjectModel.Collection<string> ischecked = new System.Collections.ObjectModel.Collection<string>();
        /// <summary>
        /// Same once-per-bidder guard as ischecked, but used only by MathCheckTBInfo, so the two
        /// bidder-level checks are tracked independently.
        /// </summary>
        private System.Collections.ObjectModel.Collection<string> ischeckedTBInfo = new System.Collections.ObjectModel.Collection<string>();
        #region 初始化

        /// <summary>
        /// 构造函数
        /// </summary>
        public DB_PingBiao_Eval_MathErrors()
        {
            // Must match the table the rows are saved into, and is also the name handed to
            // BeginInsert.
            tableName = "PingBiao_Eval_MathErrors";
            // 23 columns; InsertError_MathError builds a 23-element array in the same order, so
            // adding or reordering a column here needs the same change there.
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGuid,DanWeiName,DanWeiGCName,DanWeiGCNO,Formula,TSXX,ErrorDW,TotalPrice,CalTotalPrice,ISTiaoZheng,ErrorType,TiaoZhengPrice,Name,Unit,Quantity,UnitPrice,LaborUnitPrice,MaterialUnitPrice,MachineUnitPrice,OverheadUnitPrice,Profit";
        }


        #endregion 

        #region 方法
        /// <summary>
        /// 计算标段的数学错误
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid)
        {
            // Adds nothing to the base behaviour for a whole section.
            base.CheckItem(BiaoDuanGuid);
        }

        /// <summary>
        /// 计算单位的数学错误
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Adds nothing to the base behaviour for a single bidder.
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }

        /// <summary>
        /// 计算单位工程的数学错误
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // Must run before the checks because every InsertError_MathError call appends to the
            // table assigned here.
            MathErrorItem = BeginInsert(tableName, fieldList);
            // The order only matters for duplicates: MathCheck5 and MathCheckTBInfo look in
            // MathErrorItem for rows the earlier checks or earlier passes added.
            MathCheck1(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
            MathCheck2(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
            MathCheck3(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
            MathCheck4(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
            MathCheck5(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
            MathCheckTBInfo(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
            // Writes the rows collected for this unit project, with a batch size of 500; the
            // checks themselves never write to the database.
            ExecDBSaveTable_SqlBulkCopy(MathErrorItem, tableName, 500, fieldList);
        }
        /// <summary>
        /// Compares table totals with the sums of their detail lines for one unit project; each
        /// enabled block adds at most one row, with ErrorType 4, 5, 6 or 11 to 17.
        /// </summary>
        protected virtual void MathCheck1(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // Reused by every block below; each block assigns both values before it compares them,
            // so nothing from one block carries into the next.
            decimal sumPrice = 0;
            decimal totalPrice = 0;
            // One row per fyxlb category, with je_OK summed as totalPrice and zgj_OK summed as
            // zjg; several blocks read category totals from this view through GetDataViewValue,
            // without querying again.
            DataView dv = ExecuteDataView("select fyxlb,sum(je_OK) as totalPrice,sum(zgj_OK) as zjg from PingBiao_TB_FywjMx  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "' group by fyxlb");
            if (QingBiaoCfgTL.JscwXMQDHJError)
            {
                // Sums the composite total prices of the bill items; ToDecimal turns a NULL sum
                // (no rows) into 0.
                sumPrice = ToDecimal(ExecuteToString(" select sum(ZongHeTotalPrice_OK) as sumPrice from PingBiao_TB_QingDanItem  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "' "), 0);
                // JscwXMQDHJErrorConfig is used as a DataView row filter to pick the declared
                // category row; when no row matches, the value is null and becomes 0.
                totalPrice = ToDecimal(GetDataViewValue(dv, JscwXMQDHJErrorConfig, "totalPrice"), 0);

                // The recomputed sum goes in first, so a relative check divides by the declared
                // total.
                if (IsPriceError(sumPrice, totalPrice))
                {
                    // The declared total is stored as TotalPrice, the recomputed sum as
                    // CalTotalPrice, and their difference as TiaoZhengPrice; for example, items
                    // summing to 10,200 against a declared 10,000 give 200.
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的清单费用总价", "分部分项工程量清单计价表", totalPrice, sumPrice, "1", "4", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }
            if (QingBiaoCfgTL.JscwCSXMQDJJHJError)
            {
                // The JscwCSXMQDJJHJErrorConfig1 text is appended directly after the DanWeiGCNo
                // condition, so it becomes part of the WHERE clause.
                decimal SumTotalPriceCS1 = ToDecimal(ExecuteToString("select sum(je_OK) as SumTotalPriceCS1 from PingBiao_TB_Csxm1Mx where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwCSXMQDJJHJErrorConfig1 + ""), 0);
                // Only measure items with a positive quantity_ok count; rows with a NULL or zero
                // quantity are left out of this sum.
                decimal SumTotalPriceCS2 = ToDecimal(ExecuteToString("select sum(ZongHeTotalPrice_OK) as SumTotalPriceCS2 from PingBiao_TB_MeasureItem where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + "  and quantity_ok is not null and quantity_ok>0"), 0);

                // The measure total on the recomputed side combines both measure tables; for
                // example, 3,000 from Csxm1Mx plus 7,000 from MeasureItem gives 10,000.
                sumPrice = SumTotalPriceCS1 + SumTotalPriceCS2;

                // Reads a different category row of the same grouped view, chosen by
                // JscwCSXMQDJJHJErrorConfig2.
                totalPrice = ToDecimal(GetDataViewValue(dv, JscwCSXMQDJJHJErrorConfig2, "totalPrice"), 0);
                if (IsPriceError(sumPrice, totalPrice))
                {
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的措施项目清单费用总价", "措施项目清单计价表", totalPrice, sumPrice, "1", "5", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }
            if (QingBiaoCfgTL.JscwQTXMHJError)
            {
                // Sums the other-item totals matched by the appended JscwQTXMHJErrorConfig1
                // condition.
                sumPrice = ToDecimal(ExecuteToString("select sum(TotalPrice_OK) as SumTotalPrice from PingBiao_TB_OtherItem  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwQTXMHJErrorConfig1 + ""), 0);
                totalPrice = ToDecimal(GetDataViewValue(dv, JscwQTXMHJErrorConfig2, "totalPrice"), 0);

                if (IsPriceError(sumPrice, totalPrice))
                {
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的其他项目费用总价", "其他项目清单计价表", totalPrice, sumPrice, "1", "6", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }

            if (QingBiaoCfgTL.JscwJRGRGError)
            {
                // The three day-work checks (ErrorType 11, 12, 13) run the same pair of queries
                // and differ only in their appended filters, which narrow the detail lines and the
                // header rows.
                sumPrice = ToDecimal(ExecuteToString("select sum(zhhj_OK) as SumTotalPrice from PingBiao_TB_JiRiGmx   where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwJRGRGErrorConfig1 + ""), 0);
                // Declared subtotal from the day-work header table, summed over the rows left by
                // JscwJRGRGErrorConfig2.
                totalPrice = ToDecimal(ExecuteToString("select sum(je_OK) as totalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwJRGRGErrorConfig2 + ""), 0);
                if (IsPriceError(sumPrice, totalPrice))
                {
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目人工小计", "计日工项目人工小计", totalPrice, sumPrice, "1", "11", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }
            if (QingBiaoCfgTL.JscwJRGCLError)
            {
                sumPrice = ToDecimal(ExecuteToString("select sum(zhhj_OK) as SumTotalPrice from PingBiao_TB_JiRiGmx   where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwJRGCLErrorConfig1 + ""), 0);
                totalPrice = ToDecimal(ExecuteToString("select sum(je_OK) as totalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwJRGCLErrorConfig2 + ""), 0);
                if (IsPriceError(sumPrice, totalPrice))
                {
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目材料小计", "计日工项目材料小计", totalPrice, sumPrice, "1", "12", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }
            if (QingBiaoCfgTL.JscwJRGJXError)
            {
                sumPrice = ToDecimal(ExecuteToString("select sum(zhhj_OK) as SumTotalPrice from PingBiao_TB_JiRiGmx   where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwJRGJXErrorConfig1 + ""), 0);
                totalPrice = ToDecimal(ExecuteToString("select sum(je_OK) as totalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwJRGJXErrorConfig2 + ""), 0);
                if (IsPriceError(sumPrice, totalPrice))
                {
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目机械小计", "计日工项目机械小计", totalPrice, sumPrice, "1", "13", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }
            if (QingBiaoCfgTL.JscwJRGXMFYZJError)
            {
                // Sums all day-work header amounts to compare them with the day-work line declared
                // in the other-items table.
                sumPrice = ToDecimal(ExecuteToString(" select sum(je_OK) as SumTotalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwJRGXMFYZJErrorConfig1 + ""), 0);
                // Unlike the left side, this reads TotalPrice_OK without summing, from the
                // OtherItem rows matched by JscwJRGXMFYZJErrorConfig2.
                totalPrice = ToDecimal(ExecuteToString(" select TotalPrice_OK as totalPrice from PingBiao_TB_OtherItem    where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwJRGXMFYZJErrorConfig2 + ""), 0);
                if (IsPriceError(sumPrice, totalPrice))
                {
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目费用总价", "计日工项目清单计价表", totalPrice, sumPrice, "1", "14", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }
            if (QingBiaoCfgTL.JscwZCBFUFXMQDJJBError)
            {
                // Sums every general-contractor service fee detail line of the unit project, with
                // no extra filter.
                sumPrice = ToDecimal(ExecuteToString("select sum(je_OK) as SumTotalPrice from PingBiao_TB_ZongChengBFWFMX  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'"), 0);
                // The declared service fee comes from the OtherItem row chosen by
                // JscwZCBFUFXMQDJJBErrorConfig.
                totalPrice = ToDecimal(ExecuteToString("select TotalPrice_OK as totalPrice from PingBiao_TB_OtherItem where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwZCBFUFXMQDJJBErrorConfig + ""), 0);
                if (IsPriceError(sumPrice, totalPrice))
                {
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的总承包服务费项目费用总价", "总承包服务费项目清单计价表", totalPrice, sumPrice, "1", "15", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }
            if (QingBiaoCfgTL.JscwQdzgjError)
            {
                // Sums the provisional-price amounts over the bill items.
                sumPrice = ToDecimal(ExecuteToString(" select sum(zgj_OK) as SumTotalPrice from PingBiao_TB_QingDanItem   where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'"), 0);
                // Uses the zjg column (summed zgj_OK) of the same category row that the ErrorType
                // 4 check reads for totalPrice.
                totalPrice = ToDecimal(GetDataViewValue(dv, JscwXMQDHJErrorConfig, "zjg"), 0);
                if (IsPriceError(sumPrice, totalPrice))
                {
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的清单暂估价合计", "清单暂估价合计", totalPrice, sumPrice, "1", "16", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }
            if (QingBiaoCfgTL.JscwCszgjError)
            {
                sumPrice = ToDecimal(ExecuteToString(" select sum(zgj_OK) as SumTotalPrice from PingBiao_TB_MeasureItem   where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'"), 0);
                // Uses zjg from the measure category row that the ErrorType 5 check uses.
                totalPrice = ToDecimal(GetDataViewValue(dv, JscwCSXMQDJJHJErrorConfig2, "zjg"), 0);
                if (IsPriceError(sumPrice, totalPrice))
                {
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的措施暂估价合计", "措施暂估价合计", totalPrice, sumPrice, "1", "17", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }
        }
        /// <summary>
        /// Compares the unit-project summary total with the sum of its fee lines; both come from
        /// PingBiao_TB_FywjMx and differ only by their appended filters.
        /// </summary>
        protected virtual void MathCheck2(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            if (QingBiaoCfgTL.JscwDwgczj)
            {
                decimal sumPriceTotal = 0;
                decimal PriceTotal = 0;
                // JscwDwgczjConfig1 is expected to select the component fee lines that make up the
                // total.
                sumPriceTotal = ToDecimal(ExecuteToString(" select sum(je_OK) as SumTotalPrice  from PingBiao_TB_FywjMx   where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwDwgczjConfig1 + ""), 0);
                // JscwDwgczjConfig2 selects the line or lines that hold the declared total.
                PriceTotal = ToDecimal(ExecuteToString(" select sum(je_OK) as totalPrice from PingBiao_TB_FywjMx    where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwDwgczjConfig2 + ""), 0);
                if (IsPriceError(sumPriceTotal, PriceTotal))
                {
                    // Adds at most one ErrorType 7 row for each unit project.
                    InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "单位工程各项费用之和=总价", "专业为：" + DanWeiGCName + "的单位工程项目总价", "单位工程费汇总表", PriceTotal, sumPriceTotal, "1", "7", sumPriceTotal - PriceTotal, "", "", 0, 0, 0, 0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Per-row checks of price times quantity against the stated amount; unlike the total
        /// checks, each failing row adds its own error row, with its name, unit, quantity and
        /// price.
        /// </summary>
        protected virtual void MathCheck3(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // Each enabled block reassigns this view with its own query.
            DataView dv = new DataView();
            decimal calTotalPrice = 0;
            decimal totalPrice = 0;
            if (QingBiaoCfgTL.JscwQDZJ)
            {
                System.Text.StringBuilder sql = new System.Text.StringBuilder();
                // The product is computed in SQL; if either operand is NULL the product is NULL,
                // and ToDecimal turns it into 0.
                sql.Append("select ZongHeUnitPrice_OK as ZongHeUnitPrice,Quantity_OK as Quantity,(ZongHeUnitPrice_OK*Quantity_OK) as  UnitPriceMultQuantity\r\n                , ZongHeTotalPrice_OK as ZongHeTotalPrice, QingDanNo,QingDanName,Unit from PingBiao_TB_QingDanItem \r\n                where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'");
                dv = ExecuteDataView(sql.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    calTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    totalPrice = ToDecimal(dv[i]["ZongHeTotalPrice"], 0);
                    if (IsPriceError(calTotalPrice, totalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "综合单价×数量＝总价", "清单错误：编码为：" + dv[i]["QingDanNo"].ToString(), dv[i]["QingDanNo"].ToString(), totalPrice, calTotalPrice, "1", "1", calTotalPrice - totalPrice, dv[i]["QingDanName"].ToString(), dv[i]["Unit"].ToString(), ToDecimal(dv[i]["Quantity"], 0), ToDecimal(dv[i]["ZongHeUnitPrice"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
            if (QingBiaoCfgTL.JscwCSXM1JE)
            {
                System.Text.StringBuilder sql = new System.Text.StringBuilder();
                // The base js_OK is divided by 100 in SQL, which treats fl_OK as a percentage
                // rate.
                sql.Append("select fl_OK as fl,(js_OK/100) as Quantity,je_OK as je ,mc ,xh ,js_OK as js from PingBiao_TB_Csxm1Mx \r\n                         where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "'and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'" + JscwCSXM1JEConfig + "");
                dv = ExecuteDataView(sql.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    // The product is computed here rather than in SQL; for example, a base of
                    // 50,000 becomes 500, and at rate 2.5 it gives 1,250, which is compared with
                    // je.
                    calTotalPrice = ToDecimal(dv[i]["fl"], 0) * ToDecimal(dv[i]["Quantity"], 0);
                    totalPrice = ToDecimal(dv[i]["je"], 0);
                    if (IsPriceError(calTotalPrice, totalPrice))
                    {
                        // For this type the fl and js values are passed in the Quantity and
                        // UnitPrice argument positions.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "基数×费率＝金额", "措施项目一错误：项目为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), totalPrice, calTotalPrice, "1", "2", calTotalPrice - totalPrice, dv[i]["mc"].ToString(), "", ToDecimal(dv[i]["fl"], 0), ToDecimal(dv[i]["js"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
            if (QingBiaoCfgTL.JscwCSXM2HJ)
            {
                System.Text.StringBuilder sql = new System.Text.StringBuilder();
                // Same shape as the bill-item check, applied to priced measure items (ErrorType
                // 3).
                sql.Append(" select ZongHeUnitPrice_OK as ZongHeUnitPrice ,Quantity_OK as Quantity,(ZongHeUnitPrice_OK * Quantity_OK)as UnitPriceMultQuantity,\r\n                         ZongHeTotalPrice_OK as ZongHeTotalPrice,MeasureItemName,ordernum,Unit  from PingBiao_TB_MeasureItem\r\n                         where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "'and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'");
                dv = ExecuteDataView(sql.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    calTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    totalPrice = ToDecimal(dv[i]["ZongHeTotalPrice"], 0);
                    if (IsPriceError(calTotalPrice, totalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "综合单价×数量＝总价", "措施项目二错误：名称为：" + dv[i]["MeasureItemName"].ToString(), dv[i]["MeasureItemName"].ToString(), totalPrice, calTotalPrice, "1", "3", calTotalPrice - totalPrice, dv[i]["MeasureItemName"].ToString(), dv[i]["Unit"].ToString(), ToDecimal(dv[i]["Quantity"], 0), ToDecimal(dv[i]["ZongHeUnitPrice"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
            if (QingBiaoCfgTL.JscwJRGXMHJ)
            {
                System.Text.StringBuilder sql = new System.Text.StringBuilder();
                // Day-work detail lines: zhdj times zdsl compared with zhhj (ErrorType 18).
                sql.Append("select zhdj_OK as zhdj,zdsl_OK as zdsl,(zhdj_OK*zdsl_OK) as UnitPriceMultQuantity,zhhj_OK as zhhj,mc,xh,dw from PingBiao_TB_JiRiGMX \r\n                         where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "'and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'");
                dv = ExecuteDataView(sql.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    calTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    totalPrice = ToDecimal(dv[i]["zhhj"], 0);
                    if (IsPriceError(calTotalPrice, totalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "综合单价×数量＝总价", "计日工错误：名称为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), totalPrice, calTotalPrice, "1", "18", calTotalPrice - totalPrice, dv[i]["mc"].ToString(), dv[i]["dw"].ToString(), ToDecimal(dv[i]["zdsl"], 0), ToDecimal(dv[i]["zhdj"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
            if (QingBiaoCfgTL.JscwZGJCLHJ)
            {
                System.Text.StringBuilder sql = new System.Text.StringBuilder();
                // Provisional material lines: dj times sl compared with hj (ErrorType 19).
                sql.Append("select xh,Dj_OK as dj ,sl_OK as sl,(Dj_OK*sl_OK) as UnitPriceMultQuantity,hj_OK as hj,mc,dw from PingBiao_TB_CaiLiaoZGMX \r\n                       where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "'and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'");
                dv = ExecuteDataView(sql.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    calTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    totalPrice = ToDecimal(dv[i]["hj"], 0);
                    if (IsPriceError(calTotalPrice, totalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "综合单价×数量＝总价", "暂估材料错误：名称为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), totalPrice, calTotalPrice, "1", "19", calTotalPrice - totalPrice, dv[i]["mc"].ToString(), dv[i]["dw"].ToString(), ToDecimal(dv[i]["sl"], 0), ToDecimal(dv[i]["dj"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
            if (QingBiaoCfgTL.JscwJGCLHJ)
            {
                System.Text.StringBuilder sql = new System.Text.StringBuilder();
                // Owner-supplied material lines, with the same comparison as above (ErrorType 20).
                sql.Append("select xh, dj_OK as dj,sl_OK as sl,(dj_OK*sl_OK) as UnitPriceMultQuantity,hj_OK as  hj,mc,dw from PingBiao_TB_FbrgyclMx \r\n                     where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "'and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'");
                dv = ExecuteDataView(sql.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    calTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    totalPrice = ToDecimal(dv[i]["hj"], 0);
                    if (IsPriceError(calTotalPrice, totalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "综合单价×数量＝总价", "甲供材料错误：名称为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), totalPrice, calTotalPrice, "1", "20", calTotalPrice - totalPrice, dv[i]["mc"].ToString(), dv[i]["dw"].ToString(), ToDecimal(dv[i]["sl"], 0), ToDecimal(dv[i]["dj"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Checks per row that the five cost components add up to the composite unit price, for
        /// bill items (ErrorType 8) and measure items (ErrorType 9).
        /// </summary>
        protected virtual void MathCheck4(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            decimal sumPrice = 0;
            decimal totalPrice = 0;
            DataView dv = new DataView();            
            if (QingBiaoCfgTL.JscwQDZHDJ)
            {
                System.Text.StringBuilder sql = new System.Text.StringBuilder();
                // The five components are added in SQL, so a NULL in any one of them gives a NULL
                // SumPrice, which is read as 0.
                sql.Append(" select (LaborUnitPrice_OK+MaterialUnitPrice_OK+MachineUnitPrice_OK+OverheadUnitPrice_OK+Profit_OK) as SumPrice,ZongHeUnitPrice_OK as ZongHeUnitPrice,\r\n                        DanWeiGCNo,DanWeiGCName,QingDanNo,QingDanName,Unit,LaborUnitPrice_OK as LaborUnitPrice ,MaterialUnitPrice_OK as MaterialUnitPrice,\r\n                        MachineUnitPrice_OK as MachineUnitPrice,OverheadUnitPrice_OK as OverheadUnitPrice,Profit_OK as Profit,Quantity_OK as Quantity from PingBiao_TB_QingDanItem                \r\n                        where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'");
                dv = ExecuteDataView(sql.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    sumPrice = ToDecimal(dv[i]["SumPrice"], 0);
                    totalPrice = ToDecimal(dv[i]["ZongHeUnitPrice"], 0);
                    // Here totalPrice is a unit price, not a total, so under an absolute tolerance
                    // the threshold applies per unit.
                    if (IsPriceError(sumPrice, totalPrice))
                    {                        
                        // For bill items the component breakdown is not stored; zeros are passed
                        // for the five component columns.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "人工费+材料费+机械费+管理费+利润＝综合单价", "清单错误：编码为：" + dv[i]["QingDanNo"].ToString(), dv[i]["QingDanNo"].ToString(), totalPrice, sumPrice, "1", "8", sumPrice - totalPrice, dv[i]["QingDanName"].ToString(), dv[i]["Unit"].ToString(), ToDecimal(dv[i]["Quantity"], 0), ToDecimal(dv[i]["ZongHeUnitPrice"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
            if (QingBiaoCfgTL.JscwCSXMZHDJ)
            {
                System.Text.StringBuilder sql = new System.Text.StringBuilder();
                // This query reads the measure-item unit-price columns without the _OK suffix,
                // unlike the bill-item query above.
                sql.Append(" select (LaborUnitPrice_OK+MaterialUnitPrice_OK+MachineUnitPrice_OK+OverheadUnitPrice_OK+Profit_OK) as SumPrice,\r\n                                    ZongHeUnitPrice,DanWeiGCNo,DanWeiGCName,MeasureItemName,Unit,LaborUnitPrice,MaterialUnitPrice,\r\n                                    MachineUnitPrice,OverheadUnitPrice,Quantity,Profit from PingBiao_TB_MeasureItem                \r\n                        where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and DanWeiGCNo='" + EscapeSql(DanWeiGCNo) + "'");
                dv = ExecuteDataView(sql.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    sumPrice = ToDecimal(dv[i]["SumPrice"], 0);
                    totalPrice = ToDecimal(dv[i]["ZongHeUnitPrice"], 0);
                    if (IsPriceError(sumPrice, totalPrice))
                    {
                        // Measure-item rows keep the full component breakdown, so a reviewer can
                        // see which part differs.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "人工费+材料费+机械费+管理费+利润＝综合单价", "措施项目错误：名称为：" + dv[i]["MeasureItemName"].ToString(), dv[i]["MeasureItemName"].ToString(), totalPrice, sumPrice, "1", "9", sumPrice - totalPrice, dv[i]["MeasureItemName"].ToString(), dv[i]["Unit"].ToString(), ToDecimal(dv[i]["Quantity"], 0), ToDecimal(dv[i]["ZongHeUnitPrice"], 0),ToDecimal(dv[i]["LaborUnitPrice"],0),
                            ToDecimal(dv[i]["MaterialUnitPrice"],0),ToDecimal(dv[i]["MachineUnitPrice"],0),ToDecimal(dv[i]["OverheadUnitPrice"],0),ToDecimal(dv[i]["Profit"],0));
                    }
                }
            }
        }
        /// <summary>
        /// Bidder-level check: the total of all unit projects against the bid total, run once per
        /// bidder whichever unit project triggers it first.
        /// </summary>
        protected virtual void MathCheck5(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            if (QingBiaoCfgTL.JscwGCZZJ)
            {
                // This guard runs only when the flag is on, and it is checked before any query.
                if (ischecked.Contains(DanWeiGuid))
                    return;
                // The bidder is marked before the comparison, so it is not checked again even when
                // no error is found.
                ischecked.Add(DanWeiGuid);
                decimal sumPrice = 0;
                decimal totalPrice = 0;
                // The DanWeiGCNo condition is left out, so this sums fee lines across all of the
                // bidder's unit projects, narrowed by JscwGCZZJConfig.
                sumPrice = ToDecimal(ExecuteToString(" select sum(Je_OK) as sumPrice from PingBiao_TB_FywjMx  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "'" + JscwGCZZJConfig), 0);
                // Rows with OrderNum 0 are excluded from the declared bid total.
                totalPrice = ToDecimal(ExecuteToString(" select sum(TouBiaoTotal) as TotalPrice from PingBiao_TouBiao_DetailBaoJia  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and OrderNum <> 0"), 0);

                if (IsPriceError(sumPrice, totalPrice))
                {
                    // This only looks at rows in the current MathErrorItem, to avoid a second
                    // ErrorType 10 row in the same batch.
                    if (MathErrorItem.Select("DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and ErrorType=10").Length == 0)
                    {
                        // This row is recorded at bidder level, with the unit-project name set to
                        // a fixed label and the number left empty.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, "单项工程", "", "单位工程总价之和=工程总造价", "单项工程总价", "单项工程费汇总表", totalPrice, sumPrice, "1", "10", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// 校验工程量清单报价与投标函报价是否一致
        /// </summary>
        private void MathCheckTBInfo(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // Compares the total from the opening record with the 投标总价 bookmark in the bid letter,
            // once per bidder.
            if (QingBiaoCfgTL.QingDanBJYZ)
            {
                if (ischeckedTBInfo.Contains(DanWeiGuid))
                    return;
                // The bidder is marked before the bookmark lookup, so a missing bookmark also ends
                // further checks for that bidder.
                ischeckedTBInfo.Add(DanWeiGuid);
                decimal sumPrice = 0;
                decimal totalPrice = 0;
                string markvalue;
                // The figure from the opening record is taken as the recomputed side of the
                // comparison.
                sumPrice = ToDecimal(ExecuteToString(" select TouBiaoTotal from pingbiao_kaibiaotoubiao  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "'"), 0);
                markvalue = ExecuteToString(" select Markvalue from PingBiao_TBInfoMx  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and BookMarkName='投标总价'");
                // With no bookmark value, no comparison is made; an unparsable value would
                // otherwise be read as 0 and flagged as a mismatch.
                if (string.IsNullOrEmpty(markvalue))
                {
                    return;
                }
                // Runs the same bookmark query again and parses its result as the declared
                // bid-letter price.
                totalPrice = ToDecimal(ExecuteToString(" select Markvalue from PingBiao_TBInfoMx  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and BookMarkName='投标总价'"), 0);
                if (IsPriceError(sumPrice, totalPrice))
                {
                    // Looks up ErrorType 26 rows already in the current buffer, so each batch has
                    // at most one such row per bidder.
                    if (MathErrorItem.Select("DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and ErrorType=26").Length == 0)
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, "单项工程", "", "工程量清单报价=投标函报价", "工程量清单报价不等于投标函报价", "工程量清单报价不等于投标函报价", totalPrice, sumPrice, "1", "26", sumPrice - totalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
        }
        /// <summary>
        /// 按设置的误差进行判断
        /// </summary>
        protected virtual bool IsPriceError(decimal SumTotalPrice, decimal TotalPrice)
        {
            // The mode string decides between an absolute tolerance ("ChaE") and a relative one;
            // any other value, including null, uses the relative rule.
            bool IsError = false;
            if (QingBiaoCfgTL.MathCheckMothed == "ChaE")
            {
                // Absolute mode: with MathCheckData 1, the values 100.50 and 100 differ by 0.50,
                // which is not an error; a difference of exactly the threshold is also not an
                // error.
                if (Math.Abs(SumTotalPrice - TotalPrice) > QingBiaoCfgTL.MathCheckData)
                {
                    IsError = true;
                }
            }
            else
            {
                // Relative mode never flags a zero declared value, and this check also keeps
                // decimal division from throwing on zero.
                if (TotalPrice != 0)
                {
                    // Relative mode: with MathCheckData 0.01, a sum of 103 against a declared 100
                    // gives 0.03, which is an error; 100.8 against 100 gives 0.008, which is not.
                    if (Math.Abs((SumTotalPrice - TotalPrice) / TotalPrice) > QingBiaoCfgTL.MathCheckData)
                    {
                        IsError = true;
                    }
                }
            }
            return IsError;
        }

        /// <summary>
        /// Converts query and cell values, falling back to defaultValue for null, for text that
        /// converts to empty (DBNull does), or for text decimal.TryParse rejects in the current
        /// culture.
        /// </summary>
        protected decimal ToDecimal(object value, decimal defaultValue)
        {
            if (value == null) return defaultValue;
            else if (value.ToString() == "") return defaultValue;
            else
            {
                decimal d = 0;
                if (!decimal.TryParse(value.ToString(), out d))
                    d = defaultValue;
                return d;
            }
        }
        /// <summary>
        /// Applies RowFilter to the shared view only long enough to read Field from the first
        /// matching row, and returns null when no row matches.
        /// </summary>
        protected object GetDataViewValue(DataView dv, string RowFilter, string Field)
        {
            // The previous filter is saved because MathCheck1 reuses one view for several
            // different category lookups.
            string savedFilter = dv.RowFilter;
            dv.RowFilter = RowFilter;
            object obj = null;
            // If several rows match, only the first in view order is used.
            if (dv.Count > 0)
                obj = dv[0][Field];
            // The filter is restored even when nothing matched, so the next lookup starts from the
            // same view state.
            dv.RowFilter = savedFilter;
            return obj;
        }

        /// <summary>
        /// 转义字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value containing one stays inside its quoted SQL
            // literal; for example, O'Neil becomes O''Neil. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }


        /// <summary>
        /// 插入表格
        /// </summary>
        public void InsertError_MathError(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCName, string DanWeiGCNO,
    string Formula, string TSXX, string ErrorDW, decimal TotalPrice, decimal CalTotalPrice, string ISTiaoZheng,
    string ErrorType, decimal TiaoZhengPrice, string Name, string Unit, decimal Quantity,
    decimal UnitPrice, decimal LaborUnitPrice, decimal MaterialUnitPrice, decimal MachineUnitPrice, decimal OverheadUnitPrice, decimal Profit)
        {
            // A new GUID string fills RowGuid for every row. DataRowCollection.Add maps values by
            // column position, so this order must follow fieldList.
            object[] values = new object[] { Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNO, Formula, TSXX, ErrorDW, TotalPrice, CalTotalPrice, ISTiaoZheng, ErrorType, TiaoZhengPrice,
        Name,Unit,Quantity,UnitPrice,LaborUnitPrice,MaterialUnitPrice,MachineUnitPrice,OverheadUnitPrice,Profit};
            // The row is only added to the in-memory table; nothing is written until the bulk save
            // in CheckItem.
            dtError.Rows.Add(values);
        }

        /// <summary>
        /// 删除错误项
        /// </summary>
        public void DeleteMathErrorsItems()
        {
            // Removes every stored math-error row for the section held in the inherited
            // BiaoDuanGuid, whatever its ErrorType or bidder.
            ExecuteNonQuery("delete from PingBiao_Eval_MathErrors where BiaoDuanGuid='" + EscapeSql(this.BiaoDuanGuid) + "'");
        }

        /// <summary>
        /// 数学计算重置
        /// </summary>
        public override void QingBiao_Reset()
        {
            // Runs the same delete as DeleteMathErrorsItems, so resetting clears all stored
            // results for the section.
            ExecuteNonQuery("delete from PingBiao_Eval_MathErrors where BiaoDuanGuid='" + EscapeSql(this.BiaoDuanGuid) + "'");
        }

        #endregion
    }
}
