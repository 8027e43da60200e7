/*
 * Checks each fee defined in the fee list against each bidder's declared amount for one unit
 * project and stores one row per fee, whether it passes or not. The fee list and the per-section
 * data views are loaded once per instance into fields, then narrowed for each lookup by changing
 * their RowFilter. For each fee, the expected price is the fee base times the tender rate from the
 * project settings. That value is compared at two decimals with the bidder's declared amount.
 * GetTouBiaoPriced must run before GetQuFeiJS, GetFeiLv and GetFeiYongPrice for the same fee type,
 * because only it loads FeiYongWjDv, Csxm1MxDv and QuFeiJSDv.
 */
using System;
using System.Data;
using Alvorio.PingBiao.QingBiao;


namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    public class DB_PingBiao_Eval_QuFeiCheck : QingBiaoBase
    {
        protected string tableName = "";

        protected string fieldList = "";

        /// <summary>
        /// The fee list and the project rate settings are cached on first use. The settings view
        /// holds only the section passed to that first GetZBFeiLv call.
        /// </summary>
        protected DataView GuiFeiListDv = null;
        protected DataView dvGuiFeiProjectSet = null;
        /// <summary>
        /// Bidder-side views for the current BiaoDuanGuid, loaded by GetTouBiaoPriced on first
        /// need. Type "1" fees read FeiYongWjDv. Type "2" fees read Csxm1MxDv for amounts and
        /// QuFeiJSDv for bases.
        /// </summary>
        public DataView FeiYongWjDv = null;
        public DataView Csxm1MxDv = null;
        public DataView QuFeiJSDv = null;
        public DB_PingBiao_Eval_QuFeiCheck()
        {
            tableName = "PingBiao_Eval_QuFeiCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,QuFeiName,FeiyongxLb,QuFeiJS,FeiLv,TouBiaoPriced,GuiDingFl,CalPrice,FeiYongPrice,IsOK,TiaoZhengPrice";
        }

        private static string QuoteValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// If the factory resolves the named external type, an instance is created and its
        /// parameterless GetGuiFeiList is called through reflection. A DataTable result is used
        /// through its DefaultView. A missing type or a non-table result falls back to the
        /// section-independent rows ordered by GuifeiId.
        /// </summary>
        protected virtual DataView GetGuiFeiList()
        {
            Type t = this.QingBiaoFactory.GetOutDllType("QDPDFWriterDlg.QuFeiInfo");
            if (t != null)
            {
                object o = Activator.CreateInstance(t);
                var dt = t.GetMethod("GetGuiFeiList").Invoke(o, new object[] { }) as System.Data.DataTable;
                if (dt != null) return dt.DefaultView;
            }
            return ExecuteDataView("SELECT * FROM PingBiao_Eval_GuiFeiList where biaoduanguid is null Order By GuifeiId asc");
        }

        protected virtual DataView GetGuiFeiProjectSet()
        {
            Type t = this.QingBiaoFactory.GetOutDllType("QDPDFWriterDlg.QuFeiInfo");
            if (t != null)
            {
                object o = Activator.CreateInstance(t);
                var dt = t.GetMethod("GetGuiFeiProjectSet").Invoke(o, new object[] { }) as System.Data.DataTable;
                if (dt != null) return dt.DefaultView;
            }
            return ExecuteDataView("SELECT * FROM PingBiao_Eval_GuiFeiProjectSet where biaoduanguid is null ");
        }
        /// <summary>
        /// Finds the fee's first matching list row, takes its GuiFeiId and reads the column of that
        /// number from the unit's settings row. For example, GuiFeiId 3 reads GuiFei3, which
        /// DataTable resolves to Guifei3 because column lookup falls back to case-insensitive
        /// names. No list match, no settings row, or an empty or unparsable cell gives 0.
        /// </summary>
        public double GetZBFeiLv(string guifeitype, string GuifeiLb, string BiaoDuanGuid, string DanWeiGcNO)
        {
            if (GuiFeiListDv == null)
                GuiFeiListDv = GetGuiFeiList();
            if (dvGuiFeiProjectSet == null)
                dvGuiFeiProjectSet = ExecuteDataView("SELECT  BelongXiaQuCode,OperateUserName,OperateDate,Row_ID,YearFlag,RowGuid,BiaoDuanGuid,DanWeiGcNO,DanWeiGcName,Guifei1,Guifei2,Guifei3,Guifei4,Guifei5,Guifei6,Guifei7,Guifei8,Guifei9,Guifei10,Guifei11,Guifei12,Guifei13,Guifei14,Guifei15,Guifei16,Guifei17,Guifei18,Guifei19,Guifei20,Guifei21 FROM PingBiao_Eval_GuiFeiProjectSet WHERE  BiaoDuanGuid='" + QuoteValue(BiaoDuanGuid) + "'");

            // Filters are rebuilt on every call, so the views only ever reflect the latest fee and
            // unit.
            GuiFeiListDv.RowFilter = "GuifeiLb='" + GuifeiLb + "' and guifeitype='" + guifeitype + "'";
            dvGuiFeiProjectSet.RowFilter = "DanWeiGcNO ='" + DanWeiGcNO + "'";
            if (GuiFeiListDv.Count == 0)
                return 0;
            else
            {
                String feiLvColumn = "GuiFei" + GuiFeiListDv[0]["GuiFeiId"];//通过查找计费类型ID获得
                string feiLvText = "";

                if (dvGuiFeiProjectSet.Count > 0 && !String.IsNullOrEmpty(dvGuiFeiProjectSet[0][feiLvColumn].ToString()))
                    feiLvText = dvGuiFeiProjectSet[0][feiLvColumn].ToString();

                double result = 0;
                double.TryParse(feiLvText, out result);
                return result;
            }
        }


        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            if (GuiFeiListDv == null)
                GuiFeiListDv = GetGuiFeiList();
            DataTable dtError = BeginInsert(tableName, fieldList);

            // Iterates the underlying Table.Rows rather than the view, so the RowFilter that
            // GetZBFeiLv sets on GuiFeiListDv during the loop does not shrink or reorder it.
            for (int i = 0; i < GuiFeiListDv.Table.Rows.Count; i++)
            {

                string QuFeiName = GuiFeiListDv.Table.Rows[i]["GuifeiName"].ToString();//费用名称
                string GuifeiType = GuiFeiListDv.Table.Rows[i]["GuifeiType"].ToString();//费用类型
                string GuifeiLb = GuiFeiListDv.Table.Rows[i]["GuifeiLb"].ToString();//规费类别


                double ZBFeiLv = GetZBFeiLv(GuifeiType, GuifeiLb, BiaoDuanGuid, DanWeiGCNo);//	招标费率
                double TouBiaoPriced = GetTouBiaoPriced(GuifeiType, GuifeiLb, DanWeiGuid, DanWeiGCNo);//	暂估价投标价(从投标函附录获取)
                double QuFeiJS = GetQuFeiJS(GuifeiType, GuifeiLb, DanWeiGuid, DanWeiGCNo);//	取费基数(从投标函附录获取)
                double FeiLv = GetFeiLv(GuifeiType, GuifeiLb, DanWeiGuid, DanWeiGCNo);//	投标费率(从投标函附录获取)
                double FeiYongPrice = GetFeiYongPrice(GuifeiType, GuifeiLb, DanWeiGuid, DanWeiGCNo);//	费用价(费用价)
                // With a base of 200000 and a tender rate of 0.03, the expected price is 6000.
                // FeiYongPrice is the fee base itself, as returned by GetFeiYongPrice.
                double CalPrice = FeiYongPrice * ZBFeiLv;//	计算价格   	计算价格=费用价*招标费率
                decimal decTouBiaoPriced = Convert.ToDecimal(TouBiaoPriced);
                decimal decCalPrice = Convert.ToDecimal(CalPrice);
                string IsOK = "1";//	是否合规  	计算价格=投标暂估价? 1:0
                double TiaoZhengPrice = 0;

                // Both sides are rounded to two places away from zero before comparing. A bid of
                // 5999.996 rounds to 6000.00 and passes, while a bid of 5800 fails with
                // TiaoZhengPrice = 6000 − 5800 = 200.
                if (Math.Round(decTouBiaoPriced, 2, MidpointRounding.AwayFromZero) != Math.Round(decCalPrice, 2, MidpointRounding.AwayFromZero))
                {
                    IsOK = "0";
                    TiaoZhengPrice = Convert.ToDouble(Math.Round(decCalPrice, 2, MidpointRounding.AwayFromZero) - Math.Round(decTouBiaoPriced, 2, MidpointRounding.AwayFromZero));
                }
                // The tender rate is stored in the GuiDingFl column. The declared and calculated
                // prices are stored rounded, while the base, bid rate and fee price are stored
                // unrounded.
                InsertError_QuFei(ref dtError, BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid, DanWeiName, QuFeiName, GuifeiLb, QuFeiJS, FeiLv, Convert.ToDouble(Math.Round(decTouBiaoPriced, 2, MidpointRounding.AwayFromZero)), ZBFeiLv, Convert.ToDouble(Math.Round(decCalPrice, 2, MidpointRounding.AwayFromZero)), FeiYongPrice, IsOK, TiaoZhengPrice);

            }

            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }
        /// <summary>
        /// Values are positional and must follow fieldList order: 16 values for 16 columns, with a
        /// new GUID as RowGuid.
        /// </summary>
        public void InsertError_QuFei(ref DataTable dtError,
                                       string BiaoDuanGuid,
                                       string DanWeiGCNo,
                                       string DanWeiGCName,
                                       string DanWeiGuid,
                                       string DanWeiName,
                                       string QuFeiName,
                                       string FeiyongxLb,
                                       double QuFeiJS,
                                       double FeiLv,
                                       double TouBiaoPriced,
                                       double GuiDingFl,
                                       double CalPrice,
                                       double FeiYongPrice,
                                       string IsOK,
                                       double TiaoZhengPrice
            )
        {
            object[] objRow = { System.Guid.NewGuid().ToString(),
                                BiaoDuanGuid,
                                DanWeiGCNo,
                                DanWeiGCName,
                                DanWeiGuid,
                                DanWeiName ,
                                QuFeiName,
                                FeiyongxLb,
                                QuFeiJS ,
                                FeiLv,
                                TouBiaoPriced, 
                                GuiDingFl ,
                                CalPrice ,
                                FeiYongPrice,
                                IsOK,
                                TiaoZhengPrice
            };
            dtError.Rows.Add(objRow);
        }

        /// <summary>
        /// Deletes every row for the instance's BiaoDuanGuid member, with the value quoted by
        /// QuoteValue.
        /// </summary>
        public override void QingBiao_Reset()
        {
            ExecuteNonQuery("DELETE FROM PingBiao_Eval_QuFeiCheck WHERE  BiaoDuanGuid='" + QuoteValue(BiaoDuanGuid) + "'");
        }

        /// <summary>
        /// Type "1" reads TotalPrice from the fee document row whose FeiYongXType equals the fee
        /// category. Type "2" reads Je from the measure row whose Xmlb equals the category. Any
        /// other type, or no matching row, gives 0. The type "2" branch also loads QuFeiJSDv for
        /// the later base and rate lookups.
        /// </summary>
        protected virtual double GetTouBiaoPriced(string GuifeiType, string GuifeiLb, string DanWeiGuid, string DanWeiGCNo)
        {
            double result = 0;
            if (GuifeiType == "1")
            {
                if (FeiYongWjDv == null)
                    FeiYongWjDv = ExecuteDataView("SELECT * FROM PingBiao_TB_FeiYongWJ where BiaoDuanGuid='" + QuoteValue(BiaoDuanGuid) + "'");//逻辑需要投标单位议标的取数判断
                FeiYongWjDv.RowFilter = "FeiYongXType='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (FeiYongWjDv.Count > 0)
                {
                    double.TryParse(FeiYongWjDv[0]["TotalPrice"].ToString(), out result);
                }
            }
            else if (GuifeiType == "2")
            {
                if (Csxm1MxDv == null)
                    Csxm1MxDv = ExecuteDataView("SELECT * FROM PingBiao_TB_Csxm1Mx where BiaoDuanGuid='" + QuoteValue(BiaoDuanGuid) + "'");//逻辑需要投标单位议标的取数判断
                if (QuFeiJSDv == null)//调整为不通过循环在数据库执行,性能考虑
                    QuFeiJSDv = ExecuteDataView("SELECT  Xmlb,Js,DanWeiGCNo,DanWeiGuid  FROM PingBiao_TB_Csxm1Mx WHERE  BiaoDuanGuid='" + QuoteValue(BiaoDuanGuid) + "' ");//获取取费基数
                Csxm1MxDv.RowFilter = "Xmlb='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (Csxm1MxDv.Count > 0)
                    double.TryParse(Csxm1MxDv[0]["Je"].ToString(), out result);
            }
            return result;
        }
        /// <summary>
        /// Reads from the views loaded by GetTouBiaoPriced: the QuFeiJS column for type "1" and Js
        /// for type "2". Called first, it would meet a null view.
        /// </summary>
        protected virtual double GetQuFeiJS(string GuifeiType, string GuifeiLb, string DanWeiGuid, string DanWeiGCNo)
        {
            double result = 0;
            if (GuifeiType == "1")
            {
                FeiYongWjDv.RowFilter = "FeiYongXType='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";

                if (FeiYongWjDv.Count > 0)
                {
                    double.TryParse(FeiYongWjDv[0]["QuFeiJS"].ToString(), out result);
                }
            }
            else if (GuifeiType == "2")
            {
                QuFeiJSDv.RowFilter = "Xmlb='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (QuFeiJSDv.Count > 0)//此处有规定判断是首先判断规费取银行对应的取费基数为准
                    double.TryParse(QuFeiJSDv[0]["Js"].ToString(), out result);
            }
            return result;
        }
        /// <summary>
        /// For type "1", the stored rate is divided by 100, so 3.5 becomes 0.035. For type "2", the
        /// rate is derived as amount over base, for example 7000 / 200000 = 0.035. A zero or
        /// missing base gives 0 instead of dividing.
        /// </summary>
        protected virtual double GetFeiLv(string GuifeiType, string GuifeiLb, string DanWeiGuid, string DanWeiGCNo)
        {
            double result = 0;
            if (GuifeiType == "1")
            {
                FeiYongWjDv.RowFilter = "FeiYongXType='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (FeiYongWjDv.Count > 0)
                {
                    double.TryParse(FeiYongWjDv[0]["FeiLv"].ToString(), out result);
                    result = result / 100;
                }
            }
            else if (GuifeiType == "2")
            {
                double JeVal = 0;
                double JsVal = 0;
                Csxm1MxDv.RowFilter = "Xmlb='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (Csxm1MxDv.Count > 0)
                    double.TryParse(Csxm1MxDv[0]["Je"].ToString(), out JeVal);

                QuFeiJSDv.RowFilter = "Xmlb='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (QuFeiJSDv.Count > 0)
                    double.TryParse(QuFeiJSDv[0]["Js"].ToString(), out JsVal);

                result = JsVal != 0 ? JeVal / JsVal : 0;
            }
            return result;
        }
        /// <summary>
        /// The fee price used in the expected-price formula is the fee base itself.
        /// </summary>
        protected virtual double GetFeiYongPrice(string GuifeiType, string GuifeiLb, string DanWeiGuid, string DanWeiGCNo)
        {
            return GetQuFeiJS(GuifeiType, GuifeiLb, DanWeiGuid, DanWeiGCNo);


        }

    }


}
