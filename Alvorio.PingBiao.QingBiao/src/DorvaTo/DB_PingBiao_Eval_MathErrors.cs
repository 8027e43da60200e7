/*
 * Checks each bidder's priced bill data in the bid evaluation tables for arithmetic mismatches and
 * records them as rows of PingBiao_Eval_MathErrors. CheckItem(BiaoDuanGuid) walks the bidders of a
 * section and calls the per-bidder CheckItem. That method runs MathCheck1 to MathCheck5 and then
 * MathCheckTBInfo against one shared DataTable, and bulk-saves the table at the end. Each check is
 * switched on by its own flag on QingBiaoCfgTD, queries a recomputed and a stated amount, and
 * passes the pair to IsPriceError, whose mode and threshold also come from QingBiaoCfgTD. Checks
 * that work per unit project iterate a list that LoopDanWeiGC loads once and keeps for the life of
 * the instance, and every mismatch goes through InsertError_MathError with an ErrorType code
 * naming the check that raised it.
 */
using System;
using System.Text;
using System.Data;

namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    /// Relies on members not declared in this class, such as the query helpers, the QingBiaoCfgTD
    /// switches, the SQL and filter config fragments, and BiaoDuanGuid, ZhaoBiaoDanWeiGuid and
    /// DanWeiGCNODv.
    /// </summary>
    public class DB_PingBiao_Eval_MathErrors : QingBiaoBase
    {
       /// <summary>
       /// Name of the target table, passed to BeginInsert and to the bulk save; the delete
       /// statements below spell the name out themselves.
       /// </summary>
       protected string tableName = "";
       /// <summary>
       /// Holds 23 comma-separated column names. InsertError_MathError builds each row as a
       /// 23-value array in exactly this order, so adding, removing or moving a name here needs the
       /// same change there.
       /// </summary>
       protected string fieldList = "";
       /// <summary>
       /// Reused error buffer. The first per-bidder CheckItem creates it and every later call
       /// clears it, so at any time it holds only the rows of the bidder being checked.
       /// </summary>
       protected DataTable MathErrorItem = null;
       /// <summary>
       /// Sets the table name and column list, which are read when the buffer is first created and
       /// on every bulk save.
       /// </summary>
       public DB_PingBiao_Eval_MathErrors()
       {
           tableName = "PingBiao_Eval_MathErrors";            
           fieldList = "RowGuid,BiaoDuanGuid,DanWeiGuid,DanWeiName,DanWeiGCName,DanWeiGCNO,Formula,TSXX,ErrorDW,TotalPrice,CalTotalPrice,ISTiaoZheng,ErrorType,TiaoZhengPrice,Name,Unit,Quantity,UnitPrice,LaborUnitPrice,MaterialUnitPrice,MachineUnitPrice,OverheadUnitPrice,Profit";
       }
        /// <summary>
        /// 检查
        /// </summary>       
        public override  void CheckItem(string BiaoDuanGuid)
        {
            // Start tick for the elapsed-time text that is built once all bidders are done.
            long Ticks = GetStartTick();
            // Returns one row per bidder to be checked; each row must supply DanWeiGuid and
            // DanWeiName columns, and an empty view means no bidder is checked.
            DataView dvDanWeiGuid = GetAllCanYuChuBuPSDanWei(BiaoDuanGuid);
            for (int i = 0; i < dvDanWeiGuid.Count; i++)
            {
                // Each bidder is checked and saved separately by the three-argument overload, so a
                // failure part-way leaves the earlier bidders' rows already saved.
                CheckItem(BiaoDuanGuid, dvDanWeiGuid[i]["DanWeiGuid"].ToString(), dvDanWeiGuid[i]["DanWeiName"].ToString());
            }
           // Formats the elapsed seconds since the start tick as a status message.
           string outinfo= "计算错误检查用时：" + GetSpanSecond(Ticks) + "秒   ";
        }
        /// <summary>
        /// 计算错误检查主方法
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        public override  void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // The first call builds the buffer from the table name and field list. Later calls
            // clear its rows so that one bidder's errors are not saved a second time together with
            // the next bidder's.
            if (MathErrorItem == null)
                MathErrorItem = BeginInsert(tableName, fieldList);
            else
                MathErrorItem.Rows.Clear();

            // The checks run in this fixed order on the same buffer. MathCheck5 and
            // MathCheckTBInfo look in it for an existing row of their own ErrorType for this
            // bidder before adding one.
            MathCheck1(BiaoDuanGuid, DanWeiGuid, DanWeiName);
            MathCheck2(BiaoDuanGuid, DanWeiGuid, DanWeiName);
            MathCheck3(BiaoDuanGuid, DanWeiGuid, DanWeiName);
            MathCheck4(BiaoDuanGuid, DanWeiGuid, DanWeiName);
            MathCheck5(BiaoDuanGuid, DanWeiGuid, DanWeiName);          
            MathCheckTBInfo(BiaoDuanGuid, DanWeiGuid, DanWeiName);

            // Writes every row collected for this bidder in one bulk call, passing 500 as the
            // third argument; if no check raised anything the table passed is empty.
            ExecDBSaveTable_SqlBulkCopy(MathErrorItem, tableName, 500, fieldList);
        }
        /// <summary>
        /// 对于一点特殊情况 如安徽标 专业工程分开计算 则必须对每个单位工程都判断专业工程进行比较
        /// </summary>       
        public void LoopDanWeiGC(LoopDanWeiGCFunc Func)
        {
            // Loaded once and cached in an inherited member, so every check and every bidder
            // handled by this instance iterates the same unit project list. The query uses the
            // instance's BiaoDuanGuid and ZhaoBiaoDanWeiGuid members rather than any caller's
            // parameters.
            if (DanWeiGCNODv == null)
                DanWeiGCNODv = SelectDWGC(BiaoDuanGuid,ZhaoBiaoDanWeiGuid);
            foreach (DataRowView r in DanWeiGCNODv)
            {
                // The cached view must have DanWeiGCName and DanWeiGCNo columns. If it is empty
                // the callback never runs, and none of the per-unit-project checks records
                // anything.
                Func(r["DanWeiGCName"].ToString(), r["DanWeiGCNo"].ToString());
            }
        }
        /// <summary>
        /// Callback run once for each cached unit project, receiving its name and number.
        /// </summary>
        public delegate void LoopDanWeiGCFunc(string DanWeiGCName, string DanWeiGCNo);
        /// <summary>
        /// 对于一点特殊情况 如安徽标 专业工程分开计算 则必须对每个单位工程都判断专业工程进行比较
        /// </summary>       
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // Unit projects are handled inside each check through LoopDanWeiGC, so this entry
            // point fails the call at once instead of running any check.
            throw new Exception("计算错误检查不支持分单位工程");
        }
        /// <summary>
        /// 检查是否各个费用分项之和=费用总价
        /// </summary>
        protected virtual void MathCheck1(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // These two locals are captured by every lambda below. Each lambda overwrites both
            // before comparing, so no value carries over between unit projects or blocks.
            decimal SumTotalPrice = 0;
            decimal TotalPrice = 0;
            //0.费用分项
            DataView fywjmxDV = ExecuteDataView("select DanWeiGCNo,fyxlb,sum(je_OK) as totalPrice,sum(zgj_OK) as zjg from PingBiao_TB_FywjMx " +
              " where BiaoDuanGuid='" +BiaoDuanGuid+ "' and DanWeiGuid='" +DanWeiGuid + "' group by DanWeiGCNo,fyxlb");
            // Each block below runs only when its own QingBiaoCfgTD switch is on, and the blocks
            // do not depend on each other, so any subset of them can be enabled.
            if (QingBiaoCfgTD.JscwXMQDHJError)
            {
                //项目清单合计
                DataView dv = ExecuteDataView("select DanWeiGCNo,DanWeiGCName,sum(ZongHeTotalPrice_OK) as sumPrice from PingBiao_TB_QingDanItem " +
                " where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' group by  DanWeiGCNo,DanWeiGCName");
                // For each cached unit project, the bill items' composite total is compared with
                // the fee summary amount of the matching fee category. A missing row on either
                // side reads as 0, so a project with no data on both sides compares 0 with 0.
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    // dv is grouped by both DanWeiGCNo and DanWeiGCName, so filtering on the
                    // number alone takes the first group that has that number.
                    SumTotalPrice = ToDecimal(GetDvValue(dv, "DanWeiGCNo='" + DanWeiGCNo + "'", "sumPrice"), 0);
                    // fywjmxDV holds one summed row per DanWeiGCNo and fyxlb. The config fragment
                    // is appended as extra DataView filter text and must pick out a single fee
                    // category row, and GetDataViewValue restores the view's filter afterwards
                    // because all the blocks read this same view.
                    TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwXMQDHJErrorConfig, "totalPrice"), 0);
                    // The recomputed value goes first and the stated value second, which matters
                    // because the relative mode of IsPriceError divides by the second argument.
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // The formula, message and table title are fixed for this block, and
                        // ErrorType 4 marks it. The adjustment stored is recomputed minus stated:
                        // for example, 1050 against 1000 stores 50.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的清单费用总价", "分部分项工程量清单计价表", TotalPrice, SumTotalPrice, "1", "4", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });

            }
            //措施项目合计
            if (QingBiaoCfgTD.JscwCSXMQDJJHJError)
            {
                // The config fragment is concatenated directly after the closing quote of the
                // DanWeiGuid condition, so it must bring its own leading space and connective for
                // the SQL to stay valid.
                DataView dv1 = ExecuteDataView("select DanWeiGCNo,sum(je_OK) as SumTotalPriceCS1 from PingBiao_TB_Csxm1Mx where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'"
                    + JscwCSXMQDJJHJErrorConfig1 + " group by DanWeiGCNo");
                // Only measure items with a positive, non-null quantity are summed from this
                // second list.
                DataView dv2 = ExecuteDataView("select DanWeiGCNo,sum(ZongHeTotalPrice_OK) as SumTotalPriceCS2 from PingBiao_TB_MeasureItem where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'"
                    + " and quantity_ok is not null and quantity_ok>0 group by DanWeiGCNo");
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    decimal SumTotalPriceCS1 = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPriceCS1"), 0);
                    decimal SumTotalPriceCS2 = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPriceCS2"), 0);
                    // Example: 300 from the first list plus 700 from the second gives 1000, which
                    // is compared with the fee summary's measure row.
                    SumTotalPrice = SumTotalPriceCS1 + SumTotalPriceCS2;//措施项目清单1和措施项目清单2都属于措施项目清单
                    // The second measure fragment is used as filter text on the shared fee summary
                    // view, while the first one narrowed the SQL above.
                    TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwCSXMQDJJHJErrorConfig2, "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的措施项目清单费用总价", "措施项目清单计价表", TotalPrice, SumTotalPrice, "1", "5", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
            //其他项目合计
            if (QingBiaoCfgTD.JscwQTXMHJError)
            {
                // Other items are summed per unit project and narrowed by the first fragment; the
                // second fragment selects the matching fee summary row.
                DataView dv = ExecuteDataView("select DanWeiGCNo,sum(TotalPrice_OK) as SumTotalPrice from PingBiao_TB_OtherItem  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' "
                    + JscwQTXMHJErrorConfig1 + " group by DanWeiGCNo");
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwQTXMHJErrorConfig2, "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的其他项目费用总价", "其他项目清单计价表", TotalPrice, SumTotalPrice, "1", "6", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
            //计日工人工合计
            if (QingBiaoCfgTD.JscwJRGRGError)
            {
                // The labour, material and machine blocks share this shape. Day-work detail totals
                // are compared with the day-work header amounts, each side narrowed by its own
                // config fragment, and both sides come from these two queries rather than from
                // fywjmxDV.
                DataView dv1 = ExecuteDataView("select DanWeiGCNo,sum(zhhj_OK) as SumTotalPrice from PingBiao_TB_JiRiGmx   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' "
                    + JscwJRGRGErrorConfig1 + " group by DanWeiGCNo");
                DataView dv2 = ExecuteDataView("select DanWeiGCNo,sum(je_OK) as totalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'"
                    + JscwJRGRGErrorConfig2 + " group by DanWeiGCNo");
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    // GetDvValue leaves dv2's filter set after reading. Each call sets its own
                    // filter first, so the leftover filter does not affect the next unit project.
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // ErrorType 11 here, with 12 for material and 13 for machine below, so the
                        // saved rows can be told apart by block.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目人工小计", "计日工项目人工小计", TotalPrice, SumTotalPrice, "1", "11", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
            //计日工材料合计
            if (QingBiaoCfgTD.JscwJRGCLError)
            {
                DataView dv1 = ExecuteDataView("select DanWeiGCNo,sum(zhhj_OK) as SumTotalPrice from PingBiao_TB_JiRiGmx   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' "
                    + JscwJRGCLErrorConfig1 + " group by DanWeiGCNo");
                DataView dv2 = ExecuteDataView("select DanWeiGCNo,sum(je_OK) as totalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' "
                    + JscwJRGCLErrorConfig2 + " group by DanWeiGCNo");
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目材料小计", "计日工项目材料小计", TotalPrice, SumTotalPrice, "1", "12", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
            //计日工机械合计
            if (QingBiaoCfgTD.JscwJRGJXError)
            {
                DataView dv1 = ExecuteDataView("select DanWeiGCNo,sum(zhhj_OK) as SumTotalPrice from PingBiao_TB_JiRiGmx   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' "
                    + JscwJRGJXErrorConfig1 + " group by DanWeiGCNo");
                DataView dv2 = ExecuteDataView("select DanWeiGCNo,sum(je_OK) as totalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' "
                    + JscwJRGJXErrorConfig2 + " group by DanWeiGCNo");
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目机械小计", "计日工项目机械小计", TotalPrice, SumTotalPrice, "1", "13", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
            //计日工项目费用合计
            if (QingBiaoCfgTD.JscwJRGXMFYZJError)
            {
                // Day-work header amounts are compared with the other items' day-work line, chosen
                // by the second fragment, under ErrorType 14.
                DataView dv1 = ExecuteDataView(" select DanWeiGCNo,sum(je_OK) as SumTotalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' "
                    + JscwJRGXMFYZJErrorConfig1 + " group by DanWeiGCNo");
                DataView dv2 = ExecuteDataView(" select DanWeiGCNo,sum(TotalPrice_OK) as totalPrice from PingBiao_TB_OtherItem    where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' "
                    + JscwJRGXMFYZJErrorConfig2 + " group by DanWeiGCNo");
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目费用总价", "计日工项目清单计价表", TotalPrice, SumTotalPrice, "1", "14", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
            //总承包服务费项目清单计价表
            if (QingBiaoCfgTD.JscwZCBFUFXMQDJJBError)
            {
                // The general contractor service detail is summed without any config filter. Only
                // the other items side is narrowed, by a fragment appended without a leading
                // space.
                DataView dv1 = ExecuteDataView("select DanWeiGCNo,sum(je_OK) as SumTotalPrice from PingBiao_TB_ZongChengBFWFMX  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'  group by DanWeiGCNo");
                DataView dv2 = ExecuteDataView("select DanWeiGCNo,sum(TotalPrice_OK) as totalPrice from PingBiao_TB_OtherItem where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'" + JscwZCBFUFXMQDJJBErrorConfig + "  group by DanWeiGCNo");
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的总承包服务费项目费用总价", "总承包服务费项目清单计价表", TotalPrice, SumTotalPrice, "1", "15", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
            //清单暂估价合计
            if (QingBiaoCfgTD.JscwQdzgjError)
            {
                // Provisional sums from bill items are compared with the zjg column of the fee
                // summary row picked by the bill items fragment, the same row the first block
                // reads for totalPrice.
                DataView dv = ExecuteDataView(" select DanWeiGCNo,sum(zgj_OK) as SumTotalPrice from PingBiao_TB_QingDanItem   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' group by  DanWeiGCNo ");
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwXMQDHJErrorConfig, "zjg"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的清单暂估价合计", "清单暂估价合计", TotalPrice, SumTotalPrice, "1", "16", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
            //措施暂估价合计
            if (QingBiaoCfgTD.JscwCszgjError)
            {
                // Measure item provisional sums are compared with the zjg column of the fee
                // summary row picked by the second measure fragment, under ErrorType 17.
                DataView dv = ExecuteDataView(" select DanWeiGCNo,sum(zgj_OK) as SumTotalPrice from PingBiao_TB_MeasureItem   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' group by  DanWeiGCNo ");
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwCSXMQDJJHJErrorConfig2, "zjg"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的措施暂估价合计", "措施暂估价合计", TotalPrice, SumTotalPrice, "1", "17", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
        }
        /// <summary>
        /// 检查是否各个分项汇总不等于总价
        /// </summary>
        protected virtual void MathCheck2(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {            
            // Both sides come from the fee summary table and differ only in the config fragment
            // appended to each query. They are compared per cached unit project under ErrorType 7.
            if (QingBiaoCfgTD.JscwDwgczj)//单位工程总价
            {
                decimal SumTotalPrice = 0;
                decimal TotalPrice = 0;
                //费用分项是否等于单位工程造价
                //确定单位工程总价
                DataView dv1 = ExecuteDataView(" select DanWeiGCNo,sum(je_OK) as SumTotalPrice  from PingBiao_TB_FywjMx   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' "
                    + JscwDwgczjConfig1 + " group by DanWeiGCNo");
                // The fragment is concatenated after a trailing space, so it needs only its
                // connective and condition.
                DataView dv2 = ExecuteDataView(" select DanWeiGCNo,sum(je_OK) as totalPrice from PingBiao_TB_FywjMx    where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' "
                    + JscwDwgczjConfig2 + " group by DanWeiGCNo");
                LoopDanWeiGC((DanWeiGCName, DanWeiGCNo) =>
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "单位工程各项费用之和=总价", "专业为：" + DanWeiGCName + "的单位工程项目总价", "单位工程费汇总表", TotalPrice, SumTotalPrice, "1", "7", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
        }
        /// <summary>
        /// 检查是否费用分项之和不等于总价
        /// </summary>
        protected virtual void MathCheck3(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {           
            //工程项目
           decimal SumTotalPrice = 0;
           // These locals are reused row by row, and each block fully reassigns them before
           // comparing.
           decimal TotalPrice = 0;

           StringBuilder sb;
           // Each enabled block replaces this view with its own query result; if no block is
           // enabled, the empty view is never read.
           DataView dv = new DataView();
            // Unlike MathCheck1, these checks work row by row over every detail row of the bidder,
            // not per cached unit project. They take the unit project name and number from the row
            // itself.
            if (QingBiaoCfgTD.JscwQDZJ)
            {
                sb = new StringBuilder();
                // The product is computed in SQL, so a NULL price or quantity gives a NULL
                // product, which ToDecimal reads as 0.
                sb.Append(@"select DanWeiGCName, DanWeiGCNo,ZongHeUnitPrice_OK as ZongHeUnitPrice,Quantity_OK as Quantity,(ZongHeUnitPrice_OK*Quantity_OK) as  UnitPriceMultQuantity
                , ZongHeTotalPrice_OK as ZongHeTotalPrice, QingDanNo,QingDanName,Unit from PingBiao_TB_QingDanItem 
                where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'");
                dv = ExecuteDataView(sb.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    // Example: a unit price of 12.50 times a quantity of 8 gives 100.00. A stated
                    // total of 100.20 is then flagged under ChaE with a threshold of 0.1, and the
                    // row stores -0.20 as its adjustment.
                    SumTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    TotalPrice = ToDecimal(dv[i]["ZongHeTotalPrice"], 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // ErrorType 1. The bill code fills both the message and ErrorDW, and
                        // quantity and composite unit price are stored while the five component
                        // columns stay 0.
                        InsertError_MathError(ref  MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "清单错误：编码为：" + dv[i]["QingDanNo"].ToString(), dv[i]["QingDanNo"].ToString(), TotalPrice, SumTotalPrice,
                        "1", "1", (SumTotalPrice - TotalPrice),dv[i]["QingDanName"].ToString(),dv[i]["Unit"].ToString(),ToDecimal(dv[i]["Quantity"], 0),ToDecimal(dv[i]["ZongHeUnitPrice"], 0),0,0,0,0,0);
                    }
                }
            }
            //措施项目计算公式1
            if (QingBiaoCfgTD.JscwCSXM1JE)
            {
                sb = new StringBuilder();
                // js_OK divided by 100 is returned as Quantity, so the recomputed amount is the
                // rate times the base over 100. The config fragment is appended straight after the
                // DanWeiGuid quote.
                sb.Append(@"select DanWeiGCName, DanWeiGCNo,fl_OK as fl,(js_OK/100) as Quantity,je_OK as je ,mc ,xh ,js_OK as js from PingBiao_TB_Csxm1Mx 
                         where BiaoDuanGuid='" + BiaoDuanGuid + "'and DanWeiGuid='" + DanWeiGuid + "'" + JscwCSXM1JEConfig);
                dv = ExecuteDataView(sb.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    // Example: a rate of 3 and a base of 20000 give 3 × 200 = 600, which is
                    // compared with je.
                    SumTotalPrice = ToDecimal(dv[i]["fl"], 0) * ToDecimal(dv[i]["Quantity"], 0);
                    TotalPrice = ToDecimal(dv[i]["je"], 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // ErrorType 2. The row's Quantity column receives the rate and its
                        // UnitPrice column the undivided base, and Unit is left empty.
                        InsertError_MathError(ref  MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "基数×费率＝金额", "措施项目一错误：项目为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), TotalPrice, SumTotalPrice,
                         "1", "2", (SumTotalPrice - TotalPrice),dv[i]["mc"].ToString(),"",ToDecimal(dv[i]["fl"], 0),ToDecimal(dv[i]["js"], 0),0,0,0,0,0);
                    }
                }

            }
            //措施项目计算公式2
            if (QingBiaoCfgTD.JscwCSXM2HJ)
            {
                sb = new StringBuilder();
                // Same composite unit price times quantity test as for bill items, applied to
                // measure items and identified by name and ordernum.
                sb.Append(@" select DanWeiGCName, DanWeiGCNo,ZongHeUnitPrice_OK as ZongHeUnitPrice ,Quantity_OK as Quantity,(ZongHeUnitPrice_OK * Quantity_OK)as UnitPriceMultQuantity,
                         ZongHeTotalPrice_OK as ZongHeTotalPrice,MeasureItemName,ordernum,Unit  from PingBiao_TB_MeasureItem
                         where BiaoDuanGuid='" + BiaoDuanGuid + "'and DanWeiGuid='" + DanWeiGuid + "' ");
                dv = ExecuteDataView(sb.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    SumTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    TotalPrice = ToDecimal(dv[i]["ZongHeTotalPrice"], 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // ErrorType 3, with the measure item name used as message key, ErrorDW and
                        // Name.
                        InsertError_MathError(ref  MathErrorItem, BiaoDuanGuid,  DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "措施项目二错误：名称为：" + dv[i]["MeasureItemName"].ToString(), dv[i]["MeasureItemName"].ToString(), TotalPrice, SumTotalPrice,
                         "1", "3", (SumTotalPrice - TotalPrice),dv[i]["MeasureItemName"].ToString(),dv[i]["Unit"].ToString(),ToDecimal(dv[i]["Quantity"], 0),ToDecimal(dv[i]["ZongHeUnitPrice"], 0),0,0,0,0,0);
                    }
                }

            }
            //计日工项目合计
            if (QingBiaoCfgTD.JscwJRGXMHJ)
            {
                sb = new StringBuilder();
                // Day-work detail rows are checked with zhdj as unit price and zdsl as quantity
                // against zhhj.
                sb.Append(@"select DanWeiGCName, DanWeiGCNo,zhdj_OK as zhdj,zdsl_OK as zdsl,(zhdj_OK*zdsl_OK) as UnitPriceMultQuantity,zhhj_OK as zhhj,mc,xh,dw from PingBiao_TB_JiRiGMX 
                         where BiaoDuanGuid='" + BiaoDuanGuid + "'and DanWeiGuid='" + DanWeiGuid + "' ");
                dv = ExecuteDataView(sb.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    SumTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    TotalPrice = ToDecimal(dv[i]["zhhj"], 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // ErrorType 18, storing zdsl as quantity and zhdj as unit price.
                        InsertError_MathError(ref  MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "计日工错误：名称为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), TotalPrice, SumTotalPrice,
                         "1", "18", (SumTotalPrice - TotalPrice),dv[i]["mc"].ToString(),dv[i]["dw"].ToString(),ToDecimal(dv[i]["zdsl"], 0),ToDecimal(dv[i]["zhdj"], 0),0,0,0,0,0);

                    }
                }
            }
            //暂估材料小计
            if (QingBiaoCfgTD.JscwZGJCLHJ)
            {
                sb = new StringBuilder();
                // PingBiao_TB_CaiLiaoZGMX rows are checked as price times quantity against hj.
                sb.Append(@"select DanWeiGCName, DanWeiGCNo,xh,Dj_OK as dj ,sl_OK as sl,(Dj_OK*sl_OK) as UnitPriceMultQuantity,hj_OK as hj,mc,dw from PingBiao_TB_CaiLiaoZGMX 
                       where BiaoDuanGuid='" + BiaoDuanGuid + "'and DanWeiGuid='" + DanWeiGuid + "' ");
                dv = ExecuteDataView(sb.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    SumTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    TotalPrice = ToDecimal(dv[i]["hj"], 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // ErrorType 19, with sl stored as quantity and dj as unit price.
                        InsertError_MathError(ref  MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "暂估材料错误：名称为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), TotalPrice, SumTotalPrice,
                         "1", "19", (SumTotalPrice - TotalPrice),dv[i]["mc"].ToString(),dv[i]["dw"].ToString(),ToDecimal(dv[i]["sl"], 0),ToDecimal(dv[i]["dj"], 0),0,0,0,0,0);
                    }
                }

            }
            //甲供材料小计
            if (QingBiaoCfgTD.JscwJGCLHJ)
            {
                sb = new StringBuilder();
                // PingBiao_TB_FbrgyclMx rows get the same price times quantity test against hj.
                sb.Append(@"select DanWeiGCName, DanWeiGCNo,xh, dj_OK as dj,sl_OK as sl,(dj_OK*sl_OK) as UnitPriceMultQuantity,hj_OK as  hj,mc,dw from PingBiao_TB_FbrgyclMx 
                     where BiaoDuanGuid='" + BiaoDuanGuid + "'and DanWeiGuid='" + DanWeiGuid + "' ");
                dv = ExecuteDataView(sb.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    SumTotalPrice = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    TotalPrice = ToDecimal(dv[i]["hj"], 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // ErrorType 20, with sl stored as quantity and dj as unit price.
                        InsertError_MathError(ref  MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "甲供材料错误：名称为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), TotalPrice, SumTotalPrice,
                         "1", "20", (SumTotalPrice - TotalPrice),dv[i]["mc"].ToString(),dv[i]["dw"].ToString(),ToDecimal(dv[i]["sl"], 0),ToDecimal(dv[i]["dj"], 0),0,0,0,0,0);
                    }
                }

            }

        }
        /// <summary>
        /// 检查是否综合指标调差或原单价调差
        /// </summary>
        protected virtual void MathCheck4(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {            
           decimal SumTotalPrice = 0;
           decimal TotalPrice = 0;

           DataView dv = new DataView();
           StringBuilder sb;

           // Checks that the five component unit prices add up to the composite unit price, first
           // on bill items and then on measure items.
           if (QingBiaoCfgTD.JscwQDZHDJ)
            {
                sb = new StringBuilder();
                // The sum is computed in SQL, so a single NULL component makes SumPrice NULL,
                // which ToDecimal reads as 0 before it is compared with the composite price.
                sb.Append(@" select DanWeiGCName, DanWeiGCNo,(LaborUnitPrice_OK+MaterialUnitPrice_OK+MachineUnitPrice_OK+OverheadUnitPrice_OK+Profit_OK) as SumPrice,ZongHeUnitPrice_OK as ZongHeUnitPrice,
                        DanWeiGCNo,DanWeiGCName,QingDanNo,QingDanName,Unit,LaborUnitPrice_OK as LaborUnitPrice ,MaterialUnitPrice_OK as MaterialUnitPrice,
                        MachineUnitPrice_OK as MachineUnitPrice,OverheadUnitPrice_OK as OverheadUnitPrice,Profit_OK as Profit,Quantity_OK as Quantity from PingBiao_TB_QingDanItem                
                        where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'");
                dv = ExecuteDataView(sb.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    // Example: 40 + 30 + 10 + 8 + 5 = 93 against a composite price of 95 gives an
                    // adjustment of -2.
                    SumTotalPrice = ToDecimal(dv[i]["SumPrice"], 0);
                    TotalPrice = ToDecimal(dv[i]["ZongHeUnitPrice"], 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // ErrorType 8. Only quantity and composite unit price are stored, and the
                        // component columns stay 0.
                        InsertError_MathError(ref  MathErrorItem, BiaoDuanGuid,  DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "人工费+材料费+机械费+管理费+利润＝综合单价", "清单错误：编码为：" + dv[i]["QingDanNo"].ToString(), dv[i]["QingDanNo"].ToString(), TotalPrice, SumTotalPrice,
                        "1", "8", (SumTotalPrice - TotalPrice),dv[i]["QingDanName"].ToString(),dv[i]["Unit"].ToString(),ToDecimal(dv[i]["Quantity"], 0),ToDecimal(dv[i]["ZongHeUnitPrice"], 0),0,0,0,0,0);
                    }
                }
            }
            //措施项目计算项目综合单价
            if (QingBiaoCfgTD.JscwCSXMZHDJ)
            {
                sb = new StringBuilder();
                // Here SumPrice is built from the _OK columns, while ZongHeUnitPrice, Quantity and
                // the component values passed to the error row are read from the columns without
                // that suffix.
                sb.Append(@" select DanWeiGCName, DanWeiGCNo,(LaborUnitPrice_OK+MaterialUnitPrice_OK+MachineUnitPrice_OK+OverheadUnitPrice_OK+Profit_OK) as SumPrice,
                                    ZongHeUnitPrice,DanWeiGCNo,DanWeiGCName,MeasureItemName,Unit,LaborUnitPrice,MaterialUnitPrice,
                                    MachineUnitPrice,OverheadUnitPrice,Quantity,Profit from PingBiao_TB_MeasureItem                
                        where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'");
                dv = ExecuteDataView(sb.ToString());
                for (int i = 0; i < dv.Count; i++)
                {
                    SumTotalPrice = ToDecimal(dv[i]["SumPrice"], 0);
                    TotalPrice = ToDecimal(dv[i]["ZongHeUnitPrice"], 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // ErrorType 9, the only call in this class that fills all five component
                        // columns of the error row.
                        InsertError_MathError(ref  MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "人工费+材料费+机械费+管理费+利润＝综合单价", "措施项目错误：名称为：" + dv[i]["MeasureItemName"].ToString(), dv[i]["MeasureItemName"].ToString(), TotalPrice, SumTotalPrice,
                        "1", "9", (SumTotalPrice - TotalPrice),dv[i]["MeasureItemName"].ToString(),dv[i]["Unit"].ToString(),ToDecimal(dv[i]["Quantity"], 0),
                        ToDecimal(dv[i]["ZongHeUnitPrice"], 0),ToDecimal(dv[i]["LaborUnitPrice"], 0),ToDecimal(dv[i]["MaterialUnitPrice"], 0),
                        ToDecimal(dv[i]["MachineUnitPrice"], 0),ToDecimal(dv[i]["OverheadUnitPrice"], 0),ToDecimal(dv[i]["Profit"], 0));
                    }
                }

            }
        }
        /// <summary>
        /// 检查工程总造价是否正确
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        /// <param name="DanWeiGuid"></param>
        /// <param name="DanWeiName"></param>
        protected virtual void MathCheck5(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Compares the whole bidder's total across all unit projects, so it does not use
            // LoopDanWeiGC.
            if (QingBiaoCfgTD.JscwGCZZJ)
            {
                decimal SumTotalPrice = 0;
                decimal TotalPrice = 0;
                DataView dv = new DataView();
                StringBuilder sb;
                //提取费用分项工程总价
                 sb = new StringBuilder();
                // Sums fee summary amounts over every unit project of the bidder. The config
                // fragment is appended directly after the closing quote.
                sb.Append(@" select sum(Je_OK) as sumPrice from PingBiao_TB_FywjMx  where BiaoDuanGuid='"+BiaoDuanGuid+"' and DanWeiGuid='"+DanWeiGuid+"'");
                sb.Append( JscwGCZZJConfig );
               // The scalar text goes through ToDecimal, so an empty or non-numeric result reads
               // as 0.
               SumTotalPrice = ToDecimal(ExecuteToString(sb.ToString()), 0);

               //提取投标报价表中数据
               sb = new StringBuilder();
               // Rows of the bid price detail with OrderNum 0 are left out of this sum.
               sb.Append(" select sum(TouBiaoTotal) as TotalPrice from PingBiao_TouBiao_DetailBaoJia  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' and OrderNum <> 0");
               TotalPrice = ToDecimal(ExecuteToString(sb.ToString()), 0);

                if (IsPriceError(SumTotalPrice, TotalPrice))
                {
                    // Adds at most one ErrorType 10 row per bidder to the current buffer, even if
                    // this method is run again before the buffer is cleared.
                    if (MathErrorItem.Select("DanWeiGuid='" + DanWeiGuid + "' and ErrorType=10").Length == 0)
                    {
                        // Whole-bidder row: DanWeiGCName is fixed text and DanWeiGCNO is empty,
                        // because no single unit project applies.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, "单项工程", "", "单位工程总价之和=工程总造价", "单项工程总价", "单项工程费汇总表", TotalPrice, SumTotalPrice, "1", "10", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
        }
        /// <summary>
        /// 清单报价一致性判断
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        /// <param name="DanWeiGuid"></param>
        /// <param name="DanWeiName"></param>
        private void MathCheckTBInfo(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            //清单报价同投标报价判断配置
            if (QingBiaoCfgTD.QingDanBJYZ)
            {
                // Declared inside the switch, so nothing is read when the consistency check is
                // off.
                decimal SumTotalPrice = 0;
                decimal TotalPrice = 0;
                DataView dv = new DataView();
                string str = "";
                //提取清单报价表中的数据
                SumTotalPrice = ToDecimal(ExecuteToString(" select TouBiaoTotal from pingbiao_kaibiaotoubiao  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'"), 0);

                   //提取投标函价格 用于判断是否投标函价格和清单价格是否一致用
                str = ExecuteToString(" select Markvalue from PingBiao_TBInfoMx  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' and BookMarkName='投标总价'");
                // If the bid letter has no total bookmark value, the method returns without
                // comparing, and nothing is recorded for this bidder.
                if (string.IsNullOrEmpty(str))
                {
                    return;
                }
                // The same bookmark value is read again and parsed. A non-numeric value becomes 0
                // and is still compared.
                TotalPrice = ToDecimal(ExecuteToString(" select Markvalue from PingBiao_TBInfoMx  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' and BookMarkName='投标总价'"), 0);
                // The opening-record total is the first argument and the bid letter total the
                // second, so in relative mode a letter total of 0 never raises an error.
                if (IsPriceError(SumTotalPrice, TotalPrice))
                {
                    // At most one ErrorType 26 row per bidder is kept in the current buffer.
                    if (MathErrorItem.Select("DanWeiGuid='" + DanWeiGuid + "' and ErrorType=26").Length == 0)
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, "单项工程", "", "工程量清单报价=投标函报价", "工程量清单报价不等于投标函报价", "工程量清单报价不等于投标函报价", TotalPrice, SumTotalPrice, "1", "26", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when a recomputed and a stated amount differ by more than
        /// QingBiaoCfgTD.MathCheckData. If MathCheckMothed is ChaE the test is absolute; with any
        /// other value it is relative to the stated amount.
        /// </summary>
        protected virtual bool IsPriceError(decimal SumTotalPrice, decimal TotalPrice)
        {
            bool flag = false;
            if (QingBiaoCfgTD.MathCheckMothed == "ChaE")
            {
                // Example: 100.05 against 100 with a threshold of 0.01 differs by 0.05 and is
                // flagged. The test is strictly greater, so a difference equal to the threshold
                // passes.
                if (Math.Abs(SumTotalPrice - TotalPrice) > QingBiaoCfgTD.MathCheckData)
                {
                    flag = true;
                }
            }
            else
            {
                // A stated amount of 0 skips the relative test, so for example 500 against 0 is
                // not flagged in this mode.
                if (TotalPrice!=0)
                {
                    // Example: the same 100.05 against 100 differs by 0.0005 relative to the
                    // stated amount, which is below 0.01, so it is not flagged.
                    if (Math.Abs((SumTotalPrice - TotalPrice) / TotalPrice) > QingBiaoCfgTD.MathCheckData)
                    {
                        flag = true;
                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// Applies the filter and returns the first matching row's field as text, or an empty
        /// string when nothing matches. The filter stays on the view after the call.
        /// </summary>
        protected string GetDvValue(DataView dv, string RowFilter, string Field)
        {
            dv.RowFilter = RowFilter;
            if (dv.Count == 0)
                return "";
            return dv[0][Field].ToString();
        }
        /// <summary>
        /// Returns the default for null, for a value whose text is empty (which covers DBNull), and
        /// for text that decimal.TryParse rejects under the current culture. For example, "12.5"
        /// gives 12.5, and "abc" gives 0 when the default is 0.
        /// </summary>
        protected decimal ToDecimal(object value, decimal defaultValue)
        {
            if (value == null)
                return defaultValue;
            else if (value.ToString() == "")
                return defaultValue;
            else
            {
                decimal result = 0M;
                if (!decimal.TryParse(value.ToString(), out result))
                    result = defaultValue;
                return result;
            }
        }
        /// <summary>
        /// 使用RowFilter取得值
        /// </summary>
        /// <param name="dv"></param>
        /// <param name="RowFilter"></param>
        /// <param name="Field"></param>
        /// <returns></returns>
        protected object GetDataViewValue(DataView dv, string RowFilter, string Field)
        {
            // Saves the caller's filter and restores it after reading, so a shared view such as
            // fywjmxDV is left as it was.
            string backup = dv.RowFilter;
            dv.RowFilter = RowFilter;
            object ret = null;
            if (dv.Count > 0)
                ret = dv[0][Field];
            dv.RowFilter = backup;
            // Returns null when no row matches, which ToDecimal also maps to its default.
            return ret;
        }
        /// <summary>
        /// Appends one error row to the given table. Rows.Add with an object array assigns by
        /// position, so the value order must match fieldList and the table's column order.
        /// </summary>
        public void InsertError_MathError(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCName,
            string DanWeiGCNO, string Formula, string TSXX, string ErrorDW, decimal TotalPrice,
            decimal CalTotalPrice, string ISTiaoZheng, string ErrorType, decimal TiaoZhengPrice, string Name, string Unit, decimal Quantity, decimal UnitPrice, 
            decimal LaborUnitPrice,decimal MaterialUnitPrice,decimal MachineUnitPrice,decimal OverheadUnitPrice,decimal Profit)
        {
            // A fresh Guid string for each row gives every error its own RowGuid, even when two
            // rows repeat the same check for the same bidder.
            object[] ret = new object[] {
            System.Guid.NewGuid().ToString(),
            BiaoDuanGuid,
            DanWeiGuid,
            DanWeiName,
            DanWeiGCName,
            DanWeiGCNO,
            Formula,
            TSXX,
            ErrorDW,
            TotalPrice,
            CalTotalPrice,
            ISTiaoZheng,
            ErrorType,
            TiaoZhengPrice,
            Name,
            Unit,
             Quantity,
             UnitPrice,
             LaborUnitPrice,
             MaterialUnitPrice,
             MachineUnitPrice,
             OverheadUnitPrice,
             Profit
            };
            dtError.Rows.Add(ret);
        }
        #region actioncommand
        /// <summary>
        /// Deletes every stored math error of the instance's BiaoDuanGuid member, for all bidders
        /// at once.
        /// </summary>
        public void DeleteMathErrorsItems()
        {
            ExecuteNonQuery("delete from PingBiao_Eval_MathErrors where BiaoDuanGuid='" + BiaoDuanGuid + "'");
        }
        /// <summary>
        /// Same delete as DeleteMathErrorsItems, run as this class's reset step, which leaves the
        /// section ready for a fresh check.
        /// </summary>
        public override void QingBiao_Reset()
        {
            ExecuteNonQuery("delete from PingBiao_Eval_MathErrors where BiaoDuanGuid='" + BiaoDuanGuid + "'");
        }
        #endregion
    }
}
