/*
 * Checks one tender section's priced bill data for arithmetic mismatches and stores each mismatch
 * as a row of PingBiao_Eval_MathErrors. The section-wide CheckItem calls the per-bidder CheckItem
 * for every row of GetAllCanYuChuBuPSDanWei. That method creates or empties the shared
 * MathErrorItem table, runs the MathCheck groups in a fixed order, and bulk-saves the collected
 * rows once at the end. Each check compares a computed value with a stated one through
 * IsPriceError, whose mode and threshold come from QingBiaoCfg, and appends a row through
 * InsertError_MathError. Lookups use DataView row filters, and ToDecimal turns missing or
 * unparsable values into zero.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OracleClient;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.PingBiao.QingBiao.Eco
{
    /// <summary>
    /// Each check group is switched on or off by its own QingBiaoCfg flag. A flag that is off skips
    /// both the queries and the comparison for that group, so no rows of that error type can
    /// appear.
    /// </summary>
    public class DB_PingBiao_Eval_MathErrors : QingBiaoBase
    {
        /// <summary>
        /// Target table for the bulk save. The constructor fills it, and both CheckItem and the
        /// delete statements depend on it.
        /// </summary>
        protected string tableName = "";
        /// <summary>
        /// Column order for the result table. InsertError_MathError builds its row array
        /// positionally in this same order, so a change here must be mirrored there.
        /// </summary>
        protected string fieldList = "";
        //找出来的计算错误项数据
        protected DataTable MathErrorItem = null ;
        public DB_PingBiao_Eval_MathErrors()
        {
            // The constructor runs before any CheckItem call, so both strings are set by the time
            // BeginInsert and the bulk save read them.
            tableName = "PingBiao_Eval_MathErrors";
            // Twenty-three names in the same order as the object array built in
            // InsertError_MathError, starting with RowGuid and ending with Profit.
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGuid,DanWeiName,DanWeiGCName,DanWeiGCNO,Formula,TSXX,ErrorDW,TotalPrice,CalTotalPrice,ISTiaoZheng,ErrorType,TiaoZhengPrice,Name,Unit,Quantity,UnitPrice,LaborUnitPrice,MaterialUnitPrice,MachineUnitPrice,OverheadUnitPrice,Profit";
        }

        #region 重载方法
        /// <summary>
        /// Section-wide entry point. It checks each bidder in turn and measures the elapsed time
        /// for the whole run.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid)
        {
            long StartTick = GetStartTick();
            // The returned view must have DanWeiGuid and DanWeiName columns, because both are read
            // by name for each row below.
            DataView dvWJGTB = GetAllCanYuChuBuPSDanWei(BiaoDuanGuid);
            for (int i = 0; i < dvWJGTB.Count; i++)
            {
                // Each call empties MathErrorItem and saves it on its own, so every bidder's rows
                // are written in a separate bulk save.
                CheckItem(BiaoDuanGuid, dvWJGTB[i]["DanWeiGuid"].ToString(), dvWJGTB[i]["DanWeiName"].ToString());
            }
            string HeJiMemo = "计算错误检查用时：" + GetSpanSecond(StartTick) + "秒   ";
        }

        /// <summary>
        /// Per-bidder run. The order of the calls matters only for the duplicate guards, which look
        /// at rows already added in this same run.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Clearing rather than recreating keeps the column layout from BeginInsert. It also
            // stops rows of the previous bidder, which were already saved, from being saved a
            // second time.
            if (MathErrorItem == null)
                MathErrorItem = BeginInsert(tableName, fieldList);
            else
                MathErrorItem.Rows.Clear();
            //第一部分
            MathCheck1(BiaoDuanGuid, DanWeiGuid, DanWeiName);
            //第二部分
            MathCheck2(BiaoDuanGuid, DanWeiGuid, DanWeiName);
            //第三部分
            MathCheck3(BiaoDuanGuid, DanWeiGuid, DanWeiName);
            //第四部分
            MathCheck4(BiaoDuanGuid, DanWeiGuid, DanWeiName);
            //第五部分
            MathCheck5(BiaoDuanGuid, DanWeiGuid, DanWeiName);
            //投标报价检查
            MathCheckTBInfo(BiaoDuanGuid, DanWeiGuid, DanWeiName);

            //单项工程检查
            MathCheckDXGC(BiaoDuanGuid, DanWeiGuid, DanWeiName);

            // Runs only after every check returns. If any check throws, control never reaches this
            // line, so none of this bidder's collected rows are written.
            ExecDBSaveTable_SqlBulkCopy(MathErrorItem, tableName, 500, fieldList);
        }

        /// <summary>
        /// Callback shape used by the MathCheck methods. It receives one unit project's name and
        /// number for each iteration.
        /// </summary>
        public delegate void LoopDanWeiGCFunc(string DanWeiGCName, string DanWeiGCNo);
        /// <summary>
        /// Calls Func once per unit project of the tender side, in view order. It uses the instance
        /// members BiaoDuanGuid and ZhaoBiaoDanWeiGuid, not the arguments passed to the MathCheck
        /// methods.
        /// </summary>
        public void LoopDanWeiGC(LoopDanWeiGCFunc Func)
        {
            // Loaded on first use only. After that, every later call reuses the same view instead
            // of querying again.
            if (DanWeiGCNODv == null)
                DanWeiGCNODv = SelectDWGC(BiaoDuanGuid, ZhaoBiaoDanWeiGuid);
            foreach (DataRowView rowView in DanWeiGCNODv)
            {
                // The rows must have DanWeiGCName and DanWeiGCNo columns. A DBNull value becomes
                // an empty string through ToString.
                Func(rowView["DanWeiGCName"].ToString(), rowView["DanWeiGCNo"].ToString());
            }
        }

        public delegate void LoopDXGCFunc(string DanWeiGCName, string DanWeiGCNo);
        /// <summary>
        /// Same pattern as LoopDanWeiGC, but it iterates the rows from SelectZhaoBiaoDWGC, which
        /// MathCheckDXGC matches against Parent_No and against DetailBaoJia rows.
        /// </summary>
        public void LoopDXGC(LoopDXGCFunc Func)
        {
            // Cached after the first call in the same way as DanWeiGCNODv.
            if (DXGCDv == null)
                DXGCDv = SelectZhaoBiaoDWGC(BiaoDuanGuid, "1");//只循环基础单位
            foreach (DataRowView rowView in DXGCDv)
            {
                Func(rowView["DanWeiGCName"].ToString(), rowView["DanWeiGCNo"].ToString());
            }
        }

        /// <summary>
        /// The checks run only for a whole bidder. Calling the five-argument overload always raises
        /// an exception instead of checking a single unit project.
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            throw new Exception("计算错误检查不支持分单位工程");
        }
       #endregion

        //各项费用分项之和=各项费用总价=取管理费文件**分项小计  各项费用分项小计代替清单暂估价、暂列金额、暂估价-材料、专业工程暂估价、计日工暂估价
        protected virtual void MathCheck1(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // These two locals are captured by every anonymous delegate in this method. Each
            // delegate assigns both before reading them, so no value carries over from one unit
            // project or section to the next.
            decimal SumTotalPrice = 0;
            decimal TotalPrice = 0;
            //费用文件按单位工程和费用类别汇总
            DataView fywjmxDV = ExecuteDataView("select DanWeiGCNo,fyxlb,sum(je_OK) as totalPrice,sum(zgj_OK) as zjg from PingBiao_TB_FywjMx  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' group by DanWeiGCNo,fyxlb");

            //分部分项清单
            if (QingBiaoCfg.JscwXMQDHJError)
            {
                // Item-level sums are grouped per unit project. Unit projects that appear in
                // LoopDanWeiGC but have no items get no row here, and GetDvValue then yields an
                // empty string, which ToDecimal turns into 0.
                DataView dv = ExecuteDataView("select DanWeiGCNo,DanWeiGCName,sum(ZongHeTotalPrice_OK) as sumPrice from PingBiao_TB_QingDanItem  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' group by  DanWeiGCNo,DanWeiGCName");
                // The delegate runs once per tender-side unit project, so a bidder unit project
                // missing from that list is never compared.
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    // GetDvValue leaves its filter on dv after the lookup. That does no harm here,
                    // because the next iteration sets a new filter before reading.
                    SumTotalPrice = ToDecimal(GetDvValue(dv, "DanWeiGCNo='" + DanWeiGCNo + "'", "sumPrice"), 0);
                    // The stated total comes from the shared fee-file view. The config fragment is
                    // joined with " and ", so it must be a non-empty DataView filter expression.
                    // GetDataViewValue restores the view's filter so the next section still sees
                    // every row.
                    TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwXMQDHJErrorConfig, "totalPrice"), 0);
                    // Example: items sum to 1000.50 and the fee file states 1000.00. In the ChaE
                    // mode with a threshold of 0.1, the gap of 0.50 is an error, and
                    // TiaoZhengPrice is recorded as 0.50.
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // TotalPrice is stored as the stated value and SumTotalPrice as the
                        // computed one. Error type 4 marks this section, and the five component
                        // prices are recorded as zero.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的清单费用总价", "分部分项工程量清单计价表", TotalPrice, SumTotalPrice,
                               "1", "4", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }

            //措施项目
            if (QingBiaoCfg.JscwCSXMQDJJHJError)
            {
                // The config fragment is appended straight after the closing quote of the
                // DanWeiGuid value. It must therefore be empty or begin with a separator such as "
                // and ".
                DataView dv1 = ExecuteDataView("select DanWeiGCNo,sum(je_OK) as SumTotalPriceCS1 from PingBiao_TB_Csxm1Mx where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'" + JscwCSXMQDJJHJErrorConfig1 + " group by DanWeiGCNo");
                // Only measure items with a non-null quantity take part in this sum.
                DataView dv2 = ExecuteDataView("select DanWeiGCNo,sum(ZongHeTotalPrice_OK) as SumTotalPriceCS2 from PingBiao_TB_MeasureItem where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' and quantity_ok is not null  group by DanWeiGCNo");
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    decimal SumPriceCS1 = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPriceCS1"), 0);
                    decimal SumPriceCS2 = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPriceCS2"), 0);
                    // Both measure tables count toward one computed total. A unit project present
                    // in only one of them still gets a sum, because the missing side becomes 0.
                    SumTotalPrice = SumPriceCS1 + SumPriceCS2;
                    // The stated total again comes from fywjmxDV, narrowed by the second measure
                    // config fragment, and is recorded under error type 5.
                    TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwCSXMQDJJHJErrorConfig2, "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的措施项目清单费用总价", "措施项目清单计价表", TotalPrice, SumTotalPrice,
                                            "1", "5", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }

            //其他项目 
            if (QingBiaoCfg.JscwQTXMHJError)
            {
                // Other-item totals are compared with the fee-file value chosen by the second
                // config fragment and recorded under error type 6.
                DataView dv = ExecuteDataView("select DanWeiGCNo,sum(TotalPrice_OK) as SumTotalPrice from PingBiao_TB_OtherItem  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwQTXMHJErrorConfig1 + " group by DanWeiGCNo");
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwQTXMHJErrorConfig2, "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的其他项目费用总价", "其他项目清单计价表", TotalPrice, SumTotalPrice,
                                            "1", "6", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }

            //计日工人工
            if (QingBiaoCfg.JscwJRGRGError)
            {
                // From here on, both sides come from dedicated queries rather than fywjmxDV. The
                // detail rows of the day-work table are summed and compared with the header table,
                // each narrowed by its own config fragment. This section uses error type 11.
                DataView dv1 = ExecuteDataView("select DanWeiGCNo,sum(zhhj_OK) as SumTotalPrice from PingBiao_TB_JiRiGmx   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwJRGRGErrorConfig1 + " group by DanWeiGCNo");
                DataView dv2 = ExecuteDataView("select DanWeiGCNo,sum(je_OK) as totalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'" + JscwJRGRGErrorConfig2 + " group by DanWeiGCNo");
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目人工小计", "计日工项目人工小计", TotalPrice, SumTotalPrice,
                                            "1", "11", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }

            //计日工材料
            if (QingBiaoCfg.JscwJRGCLError)
            {
                // Same comparison as the section above, with its own pair of config fragments,
                // recorded under error type 12.
                DataView dv1 = ExecuteDataView("select DanWeiGCNo,sum(zhhj_OK) as SumTotalPrice from PingBiao_TB_JiRiGmx   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwJRGCLErrorConfig1 + " group by DanWeiGCNo");
                DataView dv2 = ExecuteDataView("select DanWeiGCNo,sum(je_OK) as totalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwJRGCLErrorConfig2 + " group by DanWeiGCNo");
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目材料小计", "计日工项目材料小计", TotalPrice, SumTotalPrice,
                                            "1", "12", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }

            //计日工机械
            if (QingBiaoCfg.JscwJRGJXError)
            {
                // Same comparison again with a third pair of config fragments, recorded under
                // error type 13.
                DataView dv1 = ExecuteDataView("select DanWeiGCNo,sum(zhhj_OK) as SumTotalPrice from PingBiao_TB_JiRiGmx   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwJRGJXErrorConfig1 + " group by DanWeiGCNo");
                DataView dv2 = ExecuteDataView("select DanWeiGCNo,sum(je_OK) as totalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwJRGJXErrorConfig2 + " group by DanWeiGCNo");
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目机械小计", "计日工项目机械小计", TotalPrice, SumTotalPrice,
                                            "1", "13", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }

            //计日工项目总价
            if (QingBiaoCfg.JscwJRGXMFYZJError)
            {
                // Compares the day-work header sum with the matching other-item total, as selected
                // by the two fragments. This section uses error type 14.
                DataView dv1 = ExecuteDataView(" select DanWeiGCNo,sum(je_OK) as SumTotalPrice from PingBiao_TB_JiRiGBT   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwJRGXMFYZJErrorConfig1 + " group by DanWeiGCNo");
                DataView dv2 = ExecuteDataView(" select DanWeiGCNo,sum(TotalPrice_OK) as totalPrice from PingBiao_TB_OtherItem    where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwJRGXMFYZJErrorConfig2 + " group by DanWeiGCNo");
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的计日工项目费用总价", "计日工项目清单计价表", TotalPrice, SumTotalPrice,
                                            "1", "14", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }

            //总承包服务费
            if (QingBiaoCfg.JscwZCBFUFXMQDJJBError)
            {
                // All general-contract service detail rows count toward the sum. Only the
                // other-item side is narrowed by a config fragment, and mismatches use error type
                // 15.
                DataView dv1 = ExecuteDataView("select DanWeiGCNo,sum(je_OK) as SumTotalPrice from PingBiao_TB_ZongChengBFWFMX  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'  group by DanWeiGCNo");
                DataView dv2 = ExecuteDataView("select DanWeiGCNo,sum(TotalPrice_OK) as totalPrice from PingBiao_TB_OtherItem where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'" + JscwZCBFUFXMQDJJBErrorConfig + "  group by DanWeiGCNo");
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的总承包服务费项目费用总价", "总承包服务费项目清单计价表", TotalPrice, SumTotalPrice,
                                            "1", "15", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }

            //清单暂估价
            if (QingBiaoCfg.JscwQdzgjError)
            {
                // Compares the provisional-price column zgj_OK of the bill items with the zjg sum
                // in fywjmxDV, using the same filter as the bill-total section. Mismatches use
                // error type 16.
                DataView dv = ExecuteDataView(" select DanWeiGCNo,sum(zgj_OK) as SumTotalPrice from PingBiao_TB_QingDanItem   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' group by  DanWeiGCNo ");
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwXMQDHJErrorConfig, "zjg"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的清单暂估价合计", "清单暂估价合计", TotalPrice, SumTotalPrice,
                                            "1", "16", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }

            //措施暂估价
            if (QingBiaoCfg.JscwCszgjError)
            {
                // Same provisional-price comparison for measure items, reading zjg through the
                // measure fragment, with error type 17.
                DataView dv = ExecuteDataView(" select DanWeiGCNo,sum(zgj_OK) as SumTotalPrice from PingBiao_TB_MeasureItem   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' group by  DanWeiGCNo ");
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    SumTotalPrice = ToDecimal(GetDvValue(dv, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDataViewValue(fywjmxDV, "DanWeiGCNo='" + DanWeiGCNo + "' and " + JscwCSXMQDJJHJErrorConfig2, "zjg"), 0);
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "各项费用分项之和=各项费用总价", "专业为：" + DanWeiGCName + "的措施暂估价合计", "措施暂估价合计", TotalPrice, SumTotalPrice,
                                            "1", "17", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
        }

        //单位工程各项费用之和=总价
        protected virtual void MathCheck2(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            //单位工程各项费用之和=总价
            if (QingBiaoCfg.JscwDwgczj)
            {
                //第一步，得到费用文件
                DataView dv1 = ExecuteDataView(" select DanWeiGCNo,sum(je_OK) as SumTotalPrice  from PingBiao_TB_FywjMx   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwDwgczjConfig1 + " group by DanWeiGCNo");

                //第二步 计算合计金额 
                DataView dv2 = ExecuteDataView(" select DanWeiGCNo,sum(je_OK) as totalPrice from PingBiao_TB_FywjMx    where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwDwgczjConfig2 + " group by DanWeiGCNo");
                // Compares two differently filtered sums over the same fee-detail table, grouped
                // per unit project. The two Dwgczj fragments decide which rows form the parts and
                // which form the total.
                LoopDanWeiGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    // Unlike MathCheck1, these locals belong to the delegate, so each unit project
                    // starts from zero.
                    decimal SumTotalPrice = 0;
                    decimal TotalPrice = 0;
                    SumTotalPrice = ToDecimal(GetDvValue(dv1, "DanWeiGCNo='" + DanWeiGCNo + "'", "SumTotalPrice"), 0);
                    TotalPrice = ToDecimal(GetDvValue(dv2, "DanWeiGCNo='" + DanWeiGCNo + "'", "totalPrice"), 0);
                    // A unit project missing from both views gives 0 against 0, which is never an
                    // error in either mode of IsPriceError.
                    if (IsPriceError(SumTotalPrice, TotalPrice))
                    {
                        // Recorded under error type 7. TiaoZhengPrice is the computed sum minus
                        // the stated total.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "单位工程各项费用之和=总价", "专业为：" + DanWeiGCName + "的单位工程项目总价", "单位工程费汇总表", TotalPrice, SumTotalPrice,
                                            "1", "7", SumTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
            }
        }

        //单价×数量＝合价
        protected virtual void MathCheck3(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            //分部分项清单 综合单价×数量＝总价
            if (QingBiaoCfg.JscwQDZJ)
            {
                StringBuilder sb = new StringBuilder();
                // The product is computed in SQL. If either factor is NULL, the product is NULL,
                // becomes 0 through ToDecimal, and is then compared with the stated total.
                sb.Append(@"select DanWeiGCName, DanWeiGCNo,ZongHeUnitPrice_OK as ZongHeUnitPrice,Quantity_OK as Quantity,(ZongHeUnitPrice_OK*Quantity_OK) as  UnitPriceMultQuantity
                , ZongHeTotalPrice_OK as ZongHeTotalPrice, QingDanNo,QingDanName,Unit from PingBiao_TB_QingDanItem 
                where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'");

                DataView dv = ExecuteDataView(sb.ToString());
                decimal UnitPriceMultQuantity = 0;
                decimal ZongHeTotalPrice = 0;

                // Checked row by row, with no grouping, so one error row is added per mismatching
                // bill item.
                for (int i = 0; i < dv.Count; i++)
                {
                    UnitPriceMultQuantity = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    ZongHeTotalPrice = ToDecimal(dv[i]["ZongHeTotalPrice"], 0);
                    // Example: unit price 12.50 and quantity 8 give a product of 100.00. A stated
                    // total of 100.40 in the ChaE mode with a threshold of 0.5 is not flagged,
                    // since the gap is only 0.40.
                    if (IsPriceError(UnitPriceMultQuantity, ZongHeTotalPrice))
                    {
                        // Error type 1. The bill item number fills both the message suffix and
                        // ErrorDW, and its quantity and unit price fill the Quantity and UnitPrice
                        // columns.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "清单错误：编码为：" + dv[i]["QingDanNo"].ToString(), dv[i]["QingDanNo"].ToString(), ZongHeTotalPrice, UnitPriceMultQuantity,
                                            "1", "1", UnitPriceMultQuantity - ZongHeTotalPrice, dv[i]["QingDanName"].ToString(), dv[i]["Unit"].ToString(), ToDecimal(dv[i]["Quantity"], 0), ToDecimal(dv[i]["ZongHeUnitPrice"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
            //措施项目清单
            //基数×费率＝金额
            if (QingBiaoCfg.JscwCSXM1JE)
            {
                StringBuilder sb = new StringBuilder();
                // The base js_OK is divided by 100 in SQL, so the rate is applied as a percentage.
                // The config fragment is pasted straight after the closing quote, so it must be
                // empty or begin with a separator.
                sb.Append(@"select DanWeiGCName, DanWeiGCNo,fl_OK as fl,(js_OK/100) as Quantity,je_OK as je ,mc ,xh ,js_OK as js from PingBiao_TB_Csxm1Mx 
                         where BiaoDuanGuid='" + BiaoDuanGuid + "'and DanWeiGuid='" + DanWeiGuid + "'" + JscwCSXM1JEConfig + "");

                DataView dv = ExecuteDataView(sb.ToString());
                decimal UnitPriceMultQuantity = 0;
                decimal ZongHeTotalPrice = 0;

                for (int i = 0; i < dv.Count; i++)
                {
                    // Example: base 20000 and rate 3 give Quantity 200 and a product of 600. A
                    // stated amount of 600 matches, while 6000 is flagged with an adjustment of
                    // -5400.
                    UnitPriceMultQuantity = ToDecimal(dv[i]["fl"], 0) * ToDecimal(dv[i]["Quantity"], 0);
                    ZongHeTotalPrice = ToDecimal(dv[i]["je"], 0);
                    if (IsPriceError(UnitPriceMultQuantity, ZongHeTotalPrice))
                    {
                        // Error type 2. Here the Quantity column receives the rate and the
                        // UnitPrice column receives the undivided base js.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "基数×费率＝金额", "措施项目一错误：项目为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), ZongHeTotalPrice, UnitPriceMultQuantity,
                                            "1", "2", UnitPriceMultQuantity - ZongHeTotalPrice, dv[i]["mc"].ToString(), "", ToDecimal(dv[i]["fl"], 0), ToDecimal(dv[i]["js"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
            //措施项目合价
            if (QingBiaoCfg.JscwCSXM2HJ)
            {
                StringBuilder sb = new StringBuilder();
                // Measure items are checked the same way as bill items, one row per item, and
                // mismatches are recorded as error type 3.
                sb.Append(@" select DanWeiGCName, DanWeiGCNo,ZongHeUnitPrice_OK as ZongHeUnitPrice ,Quantity_OK as Quantity,(ZongHeUnitPrice_OK * Quantity_OK)as UnitPriceMultQuantity,
                         ZongHeTotalPrice_OK as ZongHeTotalPrice,MeasureItemName,ordernum,Unit  from PingBiao_TB_MeasureItem
                         where BiaoDuanGuid='" + BiaoDuanGuid + "'and DanWeiGuid='" + DanWeiGuid + "' ");

                DataView dv = ExecuteDataView(sb.ToString());
                decimal UnitPriceMultQuantity = 0;
                decimal ZongHeTotalPrice = 0;

                for (int i = 0; i < dv.Count; i++)
                {
                    UnitPriceMultQuantity = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    ZongHeTotalPrice = ToDecimal(dv[i]["ZongHeTotalPrice"], 0);
                    if (IsPriceError(UnitPriceMultQuantity, ZongHeTotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "措施项目二错误：名称为：" + dv[i]["MeasureItemName"].ToString(), dv[i]["MeasureItemName"].ToString(), ZongHeTotalPrice, UnitPriceMultQuantity,
                                            "1", "3", UnitPriceMultQuantity - ZongHeTotalPrice, dv[i]["MeasureItemName"].ToString(), dv[i]["Unit"].ToString(), ToDecimal(dv[i]["Quantity"], 0), ToDecimal(dv[i]["ZongHeUnitPrice"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }

            //计日工明细
            //综合单价×数量＝总价	计日工项目清单计价表	计日工项目总价
            if (QingBiaoCfg.JscwJRGXMHJ)
            {
                StringBuilder sb = new StringBuilder();
                // Day-work detail rows. Each one is checked as unit price times quantity against
                // its total, with error type 18.
                sb.Append(@"select DanWeiGCName, DanWeiGCNo,zhdj_OK as zhdj,zdsl_OK as zdsl,(zhdj_OK*zdsl_OK) as UnitPriceMultQuantity,zhhj_OK as zhhj,mc,xh,dw from PingBiao_TB_JiRiGMX 
                         where BiaoDuanGuid='" + BiaoDuanGuid + "'and DanWeiGuid='" + DanWeiGuid + "' ");

                DataView dv = ExecuteDataView(sb.ToString());
                decimal UnitPriceMultQuantity = 0;
                decimal ZongHeTotalPrice = 0;

                for (int i = 0; i < dv.Count; i++)
                {
                    UnitPriceMultQuantity = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    ZongHeTotalPrice = ToDecimal(dv[i]["zhhj"], 0);
                    if (IsPriceError(UnitPriceMultQuantity, ZongHeTotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "计日工错误：名称为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), ZongHeTotalPrice, UnitPriceMultQuantity,
                                            "1", "18", UnitPriceMultQuantity - ZongHeTotalPrice, dv[i]["mc"].ToString(), dv[i]["dw"].ToString(), ToDecimal(dv[i]["zdsl"], 0), ToDecimal(dv[i]["zhdj"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
            //暂估材料明细
            //综合单价×数量＝总价		
            if (QingBiaoCfg.JscwZGJCLHJ)
            {
                StringBuilder sb = new StringBuilder();
                // Provisional material detail rows, compared as dj_OK times sl_OK against hj_OK,
                // with error type 19.
                sb.Append(@"select DanWeiGCName, DanWeiGCNo,xh,Dj_OK as dj ,sl_OK as sl,(Dj_OK*sl_OK) as UnitPriceMultQuantity,hj_OK as hj,mc,dw from PingBiao_TB_CaiLiaoZGMX 
                       where BiaoDuanGuid='" + BiaoDuanGuid + "'and DanWeiGuid='" + DanWeiGuid + "' ");

                DataView dv = ExecuteDataView(sb.ToString());
                decimal UnitPriceMultQuantity = 0;
                decimal ZongHeTotalPrice = 0;

                for (int i = 0; i < dv.Count; i++)
                {
                    UnitPriceMultQuantity = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    ZongHeTotalPrice = ToDecimal(dv[i]["hj"], 0);
                    if (IsPriceError(UnitPriceMultQuantity, ZongHeTotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "暂估材料错误：名称为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), ZongHeTotalPrice, UnitPriceMultQuantity,
                                            "1", "19", UnitPriceMultQuantity - ZongHeTotalPrice, dv[i]["mc"].ToString(), dv[i]["dw"].ToString(), ToDecimal(dv[i]["sl"], 0), ToDecimal(dv[i]["dj"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }

            //甲供材料明细
            //综合单价×数量＝总价		
            if (QingBiaoCfg.JscwJGCLHJ)
            {
                StringBuilder sb = new StringBuilder();
                // Owner-supplied material detail rows. They use the same dj, sl and hj comparison
                // and error type 20.
                sb.Append(@"select DanWeiGCName, DanWeiGCNo,xh, dj_OK as dj,sl_OK as sl,(dj_OK*sl_OK) as UnitPriceMultQuantity,hj_OK as  hj,mc,dw from PingBiao_TB_FbrgyclMx 
                     where BiaoDuanGuid='" + BiaoDuanGuid + "'and DanWeiGuid='" + DanWeiGuid + "' ");

                DataView dv = ExecuteDataView(sb.ToString());
                decimal UnitPriceMultQuantity = 0;
                decimal ZongHeTotalPrice = 0;

                for (int i = 0; i < dv.Count; i++)
                {
                    UnitPriceMultQuantity = ToDecimal(dv[i]["UnitPriceMultQuantity"], 0);
                    ZongHeTotalPrice = ToDecimal(dv[i]["hj"], 0);
                    if (IsPriceError(UnitPriceMultQuantity, ZongHeTotalPrice))
                    {
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv[i]["DanWeiGCName"].ToString(), dv[i]["DanWeiGCNo"].ToString(), "综合单价×数量＝总价", "甲供材料错误：名称为：" + dv[i]["mc"].ToString(), dv[i]["mc"].ToString(), ZongHeTotalPrice, UnitPriceMultQuantity,
                                           "1", "20", UnitPriceMultQuantity - ZongHeTotalPrice, dv[i]["mc"].ToString(), dv[i]["dw"].ToString(), ToDecimal(dv[i]["sl"], 0), ToDecimal(dv[i]["dj"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }
        }

        //人工费+材料费+机械费+管理费+利润＝综合单价
        protected virtual void MathCheck4(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {

            // Shared by both branches below. Each loop iteration overwrites both values before
            // use.
            decimal SumPrice = 0;
            decimal ZongHeUnitPrice = 0;
            DataView dv1 = new DataView();
            //分部分项的人工费+材料费+机械费+管理费+利润＝综合单价
            if (QingBiaoCfg.JscwQDZHDJ)
            {
                StringBuilder sb = new StringBuilder();
                // The five unit-price parts are added in SQL. Under standard SQL null handling,
                // one NULL part makes SumPrice NULL, which ToDecimal turns into 0.
                sb.Append(" select DanWeiGCName, DanWeiGCNo,(LaborUnitPrice_OK+MaterialUnitPrice_OK+MachineUnitPrice_OK+OverheadUnitPrice_OK+Profit_OK) as SumPrice,ZongHeUnitPrice_OK as ZongHeUnitPrice,\r\n                        DanWeiGCNo,DanWeiGCName,QingDanNo,QingDanName,Unit,LaborUnitPrice_OK as LaborUnitPrice ,MaterialUnitPrice_OK as MaterialUnitPrice,\r\n                        MachineUnitPrice_OK as MachineUnitPrice,OverheadUnitPrice_OK as OverheadUnitPrice,Profit_OK as Profit,Quantity_OK as Quantity from PingBiao_TB_QingDanItem                \r\n                        where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'");

                dv1 = ExecuteDataView(sb.ToString());
                for (int i = 0; i < dv1.Count; i++)
                {
                    // The check compares unit prices rather than totals, so Quantity is only
                    // copied into the error row.
                    SumPrice = ToDecimal(dv1[i]["SumPrice"], 0);
                    ZongHeUnitPrice = ToDecimal(dv1[i]["ZongHeUnitPrice"], 0);
                    // Example: parts 20 + 50 + 10 + 5 + 3 = 88 against a stated unit price of 90.
                    // With the ratio mode and a threshold of 0.01, |(88-90)/90| ≈ 0.022 is
                    // flagged.
                    if (IsPriceError(SumPrice, ZongHeUnitPrice))
                    {
                        // Error type 8. The five component columns are written as zero in this
                        // branch.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv1[i]["DanWeiGCName"].ToString(), dv1[i]["DanWeiGCNo"].ToString(), "人工费+材料费+机械费+管理费+利润＝综合单价", "清单错误：编码为：" + dv1[i]["QingDanNo"].ToString(), dv1[i]["QingDanNo"].ToString(), ZongHeUnitPrice, SumPrice,
                                        "1", "8", SumPrice - ZongHeUnitPrice, dv1[i]["QingDanName"].ToString(), dv1[i]["Unit"].ToString(), ToDecimal(dv1[i]["Quantity"], 0), ToDecimal(dv1[i]["ZongHeUnitPrice"], 0), 0, 0, 0, 0, 0);
                    }
                }
            }

            //计价明细中的人工费+材料费+机械费+管理费+利润＝综合单价 
            if (QingBiaoCfg.JscwCSXMZHDJ)
            {
                StringBuilder sb = new StringBuilder();
                // The sum uses the _OK part columns, and the other columns are read under their
                // plain names.
                sb.Append(@" select DanWeiGCName, DanWeiGCNo,(LaborUnitPrice_OK+MaterialUnitPrice_OK+MachineUnitPrice_OK+OverheadUnitPrice_OK+Profit_OK) as SumPrice,
                                    ZongHeUnitPrice,DanWeiGCNo,DanWeiGCName,MeasureItemName,Unit,LaborUnitPrice,MaterialUnitPrice,
                                    MachineUnitPrice,OverheadUnitPrice,Quantity,Profit from PingBiao_TB_MeasureItem                
                        where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'");

                dv1 = ExecuteDataView(sb.ToString());


                for (int i = 0; i < dv1.Count; i++)
                {
                    SumPrice = ToDecimal(dv1[i]["SumPrice"], 0);
                    ZongHeUnitPrice = ToDecimal(dv1[i]["ZongHeUnitPrice"], 0);
                    if (IsPriceError(SumPrice, ZongHeUnitPrice))
                    {
                        // Error type 9. Unlike the bill-item branch, this one copies the five
                        // individual parts into the row's component columns.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, dv1[i]["DanWeiGCName"].ToString(), dv1[i]["DanWeiGCNo"].ToString(), "人工费+材料费+机械费+管理费+利润＝综合单价", "措施项目错误：名称为：" + dv1[i]["MeasureItemName"].ToString(), dv1[i]["MeasureItemName"].ToString(), ZongHeUnitPrice, SumPrice,
                                        "1", "9", SumPrice - ZongHeUnitPrice, dv1[i]["MeasureItemName"].ToString(), dv1[i]["Unit"].ToString(), ToDecimal(dv1[i]["Quantity"], 0), ToDecimal(dv1[i]["ZongHeUnitPrice"], 0), ToDecimal(dv1[i]["LaborUnitPrice"], 0), ToDecimal(dv1[i]["MaterialUnitPrice"], 0), ToDecimal(dv1[i]["MachineUnitPrice"], 0), ToDecimal(dv1[i]["OverheadUnitPrice"], 0), ToDecimal(dv1[i]["Profit"], 0));
                    }
                }

            }
        }

        //工程总造价=单项工程取和
        protected virtual void MathCheck5(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Compares a fee-file total, chosen by JscwGCZZJConfig, with the sum of every
            // DetailBaoJia row whose OrderNum is not 0.
            if(QingBiaoCfg.JscwGCZZJ)
            {
                //工程总造价=单项工程取和
                decimal TotalPrice = 0;
                decimal TouBiaoTotal = 0;
                DataView dv = new DataView();
                //第一步，得到临时数据
                TotalPrice = ToDecimal(ExecuteToString(@" select sum(Je_OK) as sumPrice from PingBiao_TB_FywjMx  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'" + JscwGCZZJConfig + ""), 0);

                //第二步 计算合计金额 
                TouBiaoTotal = ToDecimal(ExecuteToString(@" select sum(TouBiaoTotal) as TotalPrice from PingBiao_TouBiao_DetailBaoJia  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' and OrderNum <> 0"), 0);
                // Both sides are single scalars for the whole bidder, so at most one row of type
                // 10 can result.
                if (IsPriceError(TotalPrice, TouBiaoTotal))
                {
                    //此处加Error判断是为了防止_MathError表中重复记录
                    if (MathErrorItem.Select("DanWeiGuid='" + DanWeiGuid + "' and ErrorType=10").Length == 0)
                    {
                        // The Select guard above limits type 10 to one row per bidder in the
                        // current table. DanWeiGCNO is left empty because the value covers the
                        // whole bid.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, "单项工程", "", "单位工程总价之和=工程总造价", "单项工程总价", "单项工程费汇总表", TouBiaoTotal, TotalPrice,
                                                "1", "10", TotalPrice - TouBiaoTotal, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
              
        }

        //单项工程中各要素和逻辑关系检查
        //单位工程总价之和=单项工程金额=单项工程费
        //工程费用文件中各要素之和=工程总价
        //投标单价中各要素之和=投标费用中合计 
        //费用汇总表中各要素之和=工程总价
        protected virtual void MathCheckDXGC(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            //单位工程总价之和=单项工程金额=单项工程费=投标单价中单项工程金额
            if (QingBiaoCfg.JscwDXGC1)
            {
                //单位工程总价之和
                DataView dv1 = ExecuteDataView(" select Parent_No,sum(je_OK) as SumTotalPrice  from PingBiao_TB_FywjMx   where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' " + JscwDwgczjConfig1 + " group by Parent_No");
                //单项工程总价
                DataView dv2 = ExecuteDataView(" select DanWeiGCNo,sum(TouBiaoTotal) as TotalPrice from PingBiao_TouBiao_DetailBaoJia  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' and OrderNum = 1 group by DanWeiGCNo");
                // Fee-detail rows are summed per Parent_No and compared with the OrderNum 1 rows
                // of DetailBaoJia for the same number. The number comes from LoopDXGC.
                LoopDXGC(delegate(string DanWeiGCName, string DanWeiGCNo)
                {
                    decimal sumprice = 0;
                    decimal price = 0;
                    // The Parent_No of the fee-detail rows is matched against the single-project
                    // number, so units grouped under that number add up to its computed total.
                    sumprice = ToDecimal(GetDvValue(dv1, string.Format("Parent_No='{0}'", DanWeiGCNo), "SumTotalPrice"), 0);
                    price = ToDecimal(GetDvValue(dv2, string.Format("DanWeiGCNo='{0}'", DanWeiGCNo), "totalPrice"), 0);
                    // A single project with neither fee rows nor a DetailBaoJia row compares 0
                    // with 0 and is not flagged.
                    if (IsPriceError(sumprice, price))
                    {
                        // Error type 27. The stated value is the DetailBaoJia amount and the
                        // computed value is the fee-detail sum.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNo, "单位工程金额之和=单位工程的单项工程金额", "专业为：" + DanWeiGCName + "的单项工程项目总价", "单项工程费汇总表", price, sumprice,
                                                "1", "27", sumprice - price, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                });
                
            }

            //工程费用文件中单项工程金额=工程总价=投标单价单项工程总价
            if (QingBiaoCfg.JscwDXGC2)
            {
                // Compares the sum of every OrderNum 1 row with the OrderNum 0 row, both from
                // DetailBaoJia for this bidder.
                decimal price = 0;
                decimal TouBiaoprice = 0;
                DataView dv = new DataView();
                // Missing rows make ExecuteToString's result empty or unparsable, which ToDecimal
                // turns into 0.
                price = ToDecimal(ExecuteToString(@" select sum(TouBiaoTotal) as TotalPrice from PingBiao_TouBiao_DetailBaoJia  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' and OrderNum = 1"), 0);

                //第二步 计算合计金额 
                TouBiaoprice = ToDecimal(ExecuteToString(@" select TouBiaoTotal as TotalPrice from PingBiao_TouBiao_DetailBaoJia  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' and OrderNum = 0"), 0);
                // If both sides come out as 0, neither mode flags an error, so a bidder without
                // DetailBaoJia rows adds nothing here.
                if (IsPriceError(price, TouBiaoprice))
                {
                    //此处加Error判断是为了防止_MathError表中重复记录
                    if (MathErrorItem.Select("DanWeiGuid='" + DanWeiGuid + "' and ErrorType=28").Length == 0)
                    {
                        // Guarded like type 10, so at most one type 28 row per bidder ends up in
                        // the table.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, "单项工程", "", "单项工程总价之和=工程总造价", "单项工程总价", "单项工程费汇总表", TouBiaoprice, price,
                                                "1", "28", price - TouBiaoprice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
        }

        //投标报价与之和
        private void MathCheckTBInfo(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Compares the price from the opening record with the 投标总价 bookmark value. The check
            // is skipped unless the QingDanBJYZ flag is set.
            if (QingBiaoCfg.QingDanBJYZ)
            {
                decimal QingDanTotalPrice = 0;
                decimal TotalPrice = 0;
                DataView dv = new DataView();
                string markValue;
                //工程量清单填写的报价
                QingDanTotalPrice = ToDecimal(ExecuteToString(" select TouBiaoTotal from pingbiao_kaibiaotoubiao  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "'"), 0);

                //开标一览表中投标报价列计算出来的“投标总价”值
                markValue = ExecuteToString(" select Markvalue from PingBiao_TBInfoMx  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' and BookMarkName='投标总价'");
                // A bidder without that bookmark value gets no type 26 check at all, not a
                // comparison against zero.
                if (string.IsNullOrEmpty(markValue))
                {
                    //该项目无投标报价检查
                    return;
                }

                //工程量清单填写的报价-开标一览表中投标报价列计算出来的“投标总价”值
                TotalPrice = ToDecimal(ExecuteToString(" select Markvalue from PingBiao_TBInfoMx  where BiaoDuanGuid='" + BiaoDuanGuid + "' and DanWeiGuid='" + DanWeiGuid + "' and BookMarkName='投标总价'"), 0);
                // QingDanTotalPrice is the computed side and the bookmark value is the stated
                // side. With the ratio mode, a bookmark value of 0 is never flagged.
                if (IsPriceError(QingDanTotalPrice, TotalPrice))
                {
                    //此处加Error判断是为了防止_MathError表中重复记录
                    if (MathErrorItem.Select("DanWeiGuid='" + DanWeiGuid + "' and ErrorType=26").Length == 0)
                    {
                        // Error type 26, guarded against duplicates in the same way as types 10
                        // and 28.
                        InsertError_MathError(ref MathErrorItem, BiaoDuanGuid, DanWeiGuid, DanWeiName, "单项工程", "", "工程量清单报价=投标函报价", "工程量清单报价不等于投标函报价", "工程量清单报价不等于投标函报价", TotalPrice, QingDanTotalPrice,
                                                "1", "26", QingDanTotalPrice - TotalPrice, "", "", 0, 0, 0, 0, 0, 0, 0);
                    }
                }
            }
        }

        //判断是否存在错误
        protected virtual bool IsPriceError(decimal SumTotalPrice, decimal TotalPrice)
        {
            // Returns true only when the gap between the two values exceeds
            // QingBiaoCfg.MathCheckData, measured as an absolute amount or as a ratio.
            bool IsError = false;
            // "ChaE" selects the absolute-difference mode. Any other value of MathCheckMothed
            // falls through to the ratio mode.
            if (QingBiaoCfg.MathCheckMothed== "ChaE")
            {
                // Example: 105 against 100 with a threshold of 1 gives 5 > 1, so it is an error. A
                // gap equal to the threshold is not flagged, because the comparison is strictly
                // greater.
                if (Math.Abs(SumTotalPrice - TotalPrice) > QingBiaoCfg.MathCheckData)
                {
                    IsError = true;
                }
            }
            else
            {
                // A zero stated total is not flagged in ratio mode, which also avoids dividing by
                // zero.
                if (TotalPrice != 0)
                {
                    // Example: 105 against 100 gives |5/100| = 0.05. With a threshold of 0.01 this
                    // is an error, and with 0.1 it is not.
                    if (Math.Abs((SumTotalPrice - TotalPrice) / TotalPrice) > QingBiaoCfg.MathCheckData)
                    {
                        IsError = true;
                    }
                }
            }
            return IsError;
        }
        #region 将DataView某行的某列的值找出来
        /// <summary>
        /// 将DataView某行的某列的值找出来
        /// </summary>
        /// <param name="dv"></param>
        /// <param name="RowFilter"></param>
        /// <param name="Field"></param>
        /// <returns></returns>
        protected string GetDvValue(DataView dv, string RowFilter, string Field)
        {
            // The new filter stays on the view after the call, so any later reader of the same
            // view sees it. Callers in this class set a fresh filter before every read.
            dv.RowFilter = RowFilter;
            // With no match, the result is an empty string, which ToDecimal maps to its default. A
            // DBNull cell also becomes an empty string through ToString.
            if (dv.Count == 0)
                return "";
            else
                return dv[0][Field].ToString();
        }
        /// <summary>
        /// Converts through the value's string form. The decimal parse follows the current
        /// culture's number format.
        /// </summary>
        protected decimal ToDecimal(object value, decimal defaultValue)
        {
            // Null and empty input return defaultValue. DBNull.ToString gives an empty string, so
            // database nulls take the same path.
            if (value == null)
                return defaultValue;
            else if (value.ToString() == "")
                return defaultValue;
            else
            {
                decimal result = 0;
                // Text that cannot be parsed, such as "abc", also returns defaultValue instead of
                // throwing. With a default of 0, "12.5" gives 12.5 and "abc" gives 0.
                if (!decimal.TryParse(value.ToString(), out result))
                    result = defaultValue;
                return result;
            }
        }

        /// <summary>
        /// Returns the raw cell of the first matching row, or null when nothing matches. ToDecimal
        /// treats that null as its default.
        /// </summary>
        protected object GetDataViewValue(DataView dv, string RowFilter, string Field)
        {
            // The caller's filter is saved and restored, so fywjmxDV stays unfiltered across the
            // many lookups made in MathCheck1.
            string oldFilter = dv.RowFilter;
            dv.RowFilter = RowFilter;
            object result = null;
            if (dv.Count > 0)
                result = dv[0][Field];
            // Restored before returning on both paths, whether or not a row matched.
            dv.RowFilter = oldFilter;
            return result;
        }

        #endregion 将DataView某行的某列的值找出来


        /// <summary>
        /// Appends one error row. The argument order matches fieldList, apart from RowGuid, which
        /// is generated here.
        /// </summary>
        public void InsertError_MathError(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCName, string DanWeiGCNO, string Formula, string TSXX, string ErrorDW, decimal TotalPrice, decimal CalTotalPrice, string ISTiaoZheng, string ErrorType, decimal TiaoZhengPrice, string Name, string Unit, decimal Quantity, decimal UnitPrice, decimal LaborUnitPrice, decimal MaterialUnitPrice, decimal MachineUnitPrice, decimal OverheadUnitPrice, decimal Profit)
        {
            // DataRowCollection.Add with an object array fills the columns by position, so this
            // array must stay in fieldList order. Each row gets a new GUID string as its RowGuid.
            object[] ItemArray = new object[] {Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCName, DanWeiGCNO, Formula, TSXX, ErrorDW, TotalPrice, CalTotalPrice, ISTiaoZheng, ErrorType, TiaoZhengPrice, Name, Unit, Quantity, UnitPrice, LaborUnitPrice, MaterialUnitPrice, MachineUnitPrice, OverheadUnitPrice, Profit};
            // Adds the row only to the in-memory table. Nothing reaches the database until
            // CheckItem's bulk save.
            dtError.Rows.Add(ItemArray);
        }

        /// <summary>
        /// 删除计算错误记录
        /// </summary>
        public void DeleteMathErrorsItems()
        {
            // Removes every stored math-error row for the instance's BiaoDuanGuid, across all
            // bidders of the section.
            this.ExecuteNonQuery("delete from PingBiao_Eval_MathErrors where BiaoDuanGuid='" + BiaoDuanGuid + "'");
        }

        /// <summary>
        /// 重置数据
        /// </summary>
        public override void QingBiao_Reset()
        {
            // Runs the same delete as DeleteMathErrorsItems. It removes every row of the section's
            // stored math errors, and nothing else.
            ExecuteNonQuery("delete from PingBiao_Eval_MathErrors where BiaoDuanGuid='" + BiaoDuanGuid + "'");
        }
    }
}
