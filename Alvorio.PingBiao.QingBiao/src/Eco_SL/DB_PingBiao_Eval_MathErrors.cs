/*
 * Runs arithmetic checks on one bidder's priced bill within a tender section and records every
 * mismatch as a row in the shared MathErrorItem table. CheckItem first resets that table. Then,
 * when the matching QingBiaoCfg switch is on, it compares each list item's unit price times
 * quantity with its stated total, and each unit project's summed item totals with its fee-detail
 * total. Last it calls MathCheck5 for the whole-project total. Every comparison goes through
 * IsPriceError, and the collected rows are bulk-copied once, at the end of CheckItem, so
 * MathCheck5 has to run before that save.
 */
using System;
using System.Data;
using System.Text;

namespace Alvorio.PingBiao.QingBiao.Eco_SL
{
    /// <summary>
    /// Arithmetic checks for one bidder in a tender section; all findings are gathered in
    /// MathErrorItem and bulk-saved together at the end of CheckItem.
    /// </summary>
    public class DB_PingBiao_Eval_MathErrors : Eco.DB_PingBiao_Eval_MathErrors 
    {
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {          
            // Reusing the table but clearing its rows keeps an earlier bidder's findings out of
            // this bidder's save; only the first call creates the table with the target columns.
            if (MathErrorItem == null)
                MathErrorItem = BeginInsert(tableName, fieldList);
            else
                MathErrorItem.Rows.Clear();

            #region 清单错误
            if (QingBiaoCfg.JscwQDZJ)
            {
                DataView dv = new DataView();
                decimal calTotalPrice = 0;
                decimal totalPrice = 0;

                StringBuilder strSql = new StringBuilder();
                // The product of unit price and quantity is computed in SQL from the _OK columns,
                // so each row can be compared directly with its stated total; for example 12.5 × 8
                // = 100 against a stated 98 gives a difference of 2, which IsPriceError then
                // judges.
                strSql.Append(@"select DanWeiGCName, DanWeiGCNo,ZongHeUnitPrice_OK as ZongHeUnitPrice,Quantity_OK as Quantity,(ZongHeUnitPrice_OK*Quantity_OK) as  UnitPriceMultQuantity
                , ZongHeTotalPrice_OK as ZongHeTotalPrice, QingDanNo,QingDanName,Unit from PingBiao_TB_QingDanItem 
                where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "'");
                dv = ExecuteDataView(strSql.ToString());

                                
                for (int i = 0; i < dv.Count; i++)
                {
                    calTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    totalPrice = ToDecimal(dv[i]["ZongHeTotalPrice"], 0);
                    if (IsPriceError(calTotalPrice, totalPrice))
                    {
                        // A failing row records the stated and the computed total, the difference
                        // as computed minus stated, and the item's code, name, unit, quantity and
                        // unit price.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName,
                            dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "清单错误：编码为：" + dv[i]["QingDanNo"].ToString(), dv[i]["QingDanNo"].ToString(), totalPrice, calTotalPrice, "1", "1",
                            calTotalPrice - totalPrice, dv[i]["QingDanName"].ToString(), dv[i]["Unit"].ToString(),
                            ToDecimal(dv[i]["Quantity"], 0), ToDecimal(dv[i]["ZongHeUnitPrice"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
            #endregion

            #region 项目费用
            if (QingBiaoCfg.JscwXMQDHJError)
            {
                // Fee-detail amounts are summed per unit project and fee category, so the extra
                // filter from JscwXMQDHJErrorConfig can pick which categories give the total
                // compared below.
                DataView fywjmxDV = ExecuteDataView("select DanWeiGCNo,fyxlb,sum(je_OK) as totalPrice,sum(zgj_OK) as zjg from PingBiao_TB_FywjMx  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' group by DanWeiGCNo,fyxlb");

                DataView dv = ExecuteDataView("select DanWeiGCNo,DanWeiGCName,sum(ZongHeTotalPrice_OK) as sumPrice from PingBiao_TB_QingDanItem  where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' group by  DanWeiGCNo,DanWeiGCName");

                // The delegate runs per unit project and looks up that project's summed item total
                // and its fee-detail total by DanWeiGCNo.
                LoopDanWeiGC(
                    delegate(string DanWeiGCName, string DanWeiGCNo)
                    {
                        decimal SumTotalPrice = ToDecimal(GetDvValue(dv, "DanWeiGCNo='" + DanWeiGCNo + "'", "sumPrice"), 0);
                        decimal TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwXMQDHJErrorConfig, "totalPrice"), 0);

                        if (IsPriceError(SumTotalPrice, TotalPrice))
                        {
                            InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName,
                                DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的清单费用总价", "分部分项工程量清单计价表", TotalPrice, SumTotalPrice, "1", "4",
                                SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                        }
                    });
            }
            #endregion

            // This call must come before the save below, because its finding goes into the same
            // MathErrorItem table.
            MathCheck5(BiaoDuanGuid, DanWeiGuid, DanWeiName);
            // Writes all collected rows in batches of 500; the save runs even when no check found
            // anything.
            ExecDBSaveTable_SqlBulkCopy(MathErrorItem, tableName, 500, fieldList);
        }

        protected override void MathCheck5(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            if (QingBiaoCfg.JscwGCZZJ)
            {
                decimal SumTotalPrice = 0;
                decimal TotalPrice = 0;

                decimal Zdjef;
                SumTotalPrice = ToDecimal(ExecuteToString(" select sum(ZongHeTotalPrice) as sumPrice from PingBiao_TB_QingDanItem "
                    + " where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "'"), 0);
                // The stated list total and zdjef are both read from the bidder's row with
                // OrderNum = 0.
                TotalPrice = ToDecimal(ExecuteToString(" select QingDanTotal as TotalPrice from " +
                    "PingBiao_TouBiao_DetailBaoJia " +
                    " where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and OrderNum = 0 "), 0);

                Zdjef = ToDecimal(ExecuteToString(" select zdjef from " +
                   "PingBiao_TouBiao_DetailBaoJia " +
                   " where BiaoDuanGuid='" + EscapeSql(BiaoDuanGuid) + "' and DanWeiGuid='" + EscapeSql(DanWeiGuid) + "' and OrderNum = 0 "), 0);

                // The item-price sum is compared with the stated list total plus zdjef, which is
                // also the recorded value the difference is taken from.
                if (IsPriceError(SumTotalPrice, TotalPrice + Zdjef))
                {
                    // The insert is skipped when this bidder already has an ErrorType 10 row in
                    // the table, so repeated calls record the project-total finding once.
                    if (MathErrorItem.Select("DanWeiGuid='" + DanWeiGuid + "' and ErrorType=10").Length == 0)
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName,
                            "单项工程", "", "分组工程总价之和=工程总造价", "工程项目总价", "工程项目总价表", TotalPrice + Zdjef, SumTotalPrice, "1", "10",
                            SumTotalPrice - (TotalPrice + Zdjef), "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// MathCheckMothed chooses an absolute or a relative tolerance. With MathCheckData = 1 and
        /// totals 1000 and 1002, "ChaE" flags an error because |−2| &gt; 1. The relative mode
        /// computes 2/1002 ≈ 0.002 and does not flag it. The relative test divides by the second
        /// argument, so a zero there is never reported as an error.
        /// </summary>
        protected virtual bool IsPriceError(decimal SumTotalPrice, decimal TotalPrice)
        {
            bool isError = false;
            if (QingBiaoCfg.MathCheckMothed == "ChaE")
            {
                if (Math.Abs(SumTotalPrice - TotalPrice) > QingBiaoCfg.MathCheckData)
                {
                    isError = true;
                }
            }
            else
            {
                if (TotalPrice != 0)
                {
                    if (Math.Abs((SumTotalPrice - TotalPrice) / TotalPrice) > QingBiaoCfg.MathCheckData)
                    {
                        isError = true;
                    }
                }
            }
            return isError;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside the quoted SQL literals built above,
        /// e.g. ab'c becomes ab''c; a null value is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }    

}
