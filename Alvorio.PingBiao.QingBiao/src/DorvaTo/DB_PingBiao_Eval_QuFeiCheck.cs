/*
 * Compares, for one bidder and one unit project, each regulated fee the bidder quoted with the
 * amount the tender's rate gives, and saves one result row per fee. CheckItem walks the fee list.
 * For each fee it reads the tender rate from the per-project rate table. It then reads the
 * bidder's quoted amount, fee base and rate from the fee document (type "1") or from the measure
 * items (type "2"). The DataViews are loaded on first use, cached on the instance and re-filtered
 * before each read, and GetTouBiaoPriced is the only loader of the bidder views, so it must run
 * before the other getters. QingBiao_Reset removes earlier results for the BiaoDuanGuid.
 */
using System;
using System.Data;

namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    /// Checks each regulated fee a bidder quoted against the rate set for the unit project
    /// </summary>
    public class DB_PingBiao_Eval_QuFeiCheck : QingBiaoBase
    {
        /// <summary>
        /// Result table name
        /// </summary>
        protected string tableName = "";
        /// <summary>
        /// Field list
        /// </summary>
        protected string fieldList = "";
        /// <summary>
        /// Fee list dataview
        /// </summary>
        protected DataView GuiFeiListDv = null;
        /// <summary>
        /// Fee rates set per unit project
        /// </summary>
        protected DataView dvGuiFeiProjectSet = null;
        /// <summary>
        /// Fee Document
        /// </summary>
        public DataView FeiYongWjDv = null;
        /// <summary>
        /// Bidders' measure items (PingBiao_TB_Csxm1Mx)
        /// </summary>
        public DataView Csxm1MxDv = null;
        /// <summary>
        /// Fee bases of the bidders' measure items (PingBiao_TB_Csxm1Mx)
        /// </summary>
        public DataView QuFeiJSDv = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public DB_PingBiao_Eval_QuFeiCheck()
        {
            tableName = "PingBiao_Eval_QuFeiCheck";
            // InsertError_QuFei fills these columns by position in this order: GuiDingFl receives
            // the tender rate, FeiyongxLb the fee category, and TiaoZhengPrice the difference
            // between the calculated and quoted amounts.
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,QuFeiName,FeiyongxLb,QuFeiJS,FeiLv,TouBiaoPriced,GuiDingFl,CalPrice,FeiYongPrice,IsOK,TiaoZhengPrice";
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlQuote(string value)
        {
            // Doubles each single quote so the value stays one SQL string literal, e.g. a'b
            // becomes a''b; null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Fee list
        /// </summary>
        /// <returns></returns>
        protected virtual DataView GetGuiFeiList()
        {
            // Looks up an optional external type by name; when it resolves and its parameterless
            // GetGuiFeiList returns a DataTable, that table replaces the database list.
            Type outType = QingBiaoFactory.GetOutDllType("QDPDFWriterDlg.QuFeiInfo");
            if (outType != null)
            {
                object obj = Activator.CreateInstance(outType);
                DataTable dt = outType.GetMethod("GetGuiFeiList").Invoke(obj, new object[] { }) as DataTable;
                if(dt!=null)return dt.DefaultView;

            }

            // Fallback: rows with no BiaoDuanGuid, ordered by GuifeiId, which CheckItem then walks
            // in that order.
            return ExecuteDataView("SELECT * FROM PingBiao_Eval_GuiFeiList where biaoduanguid is null Order By GuifeiId asc");

        }

        /// <summary>
        /// Fees requiring bid rate collection
        /// </summary>
        /// <returns></returns>
        protected virtual DataView GetGuiFeiProjectSet()
        {

            // Same pattern as GetGuiFeiList: use the external type's table when it yields one,
            // else read the database.
            Type outType = QingBiaoFactory.GetOutDllType("QDPDFWriterDlg.QuFeiInfo");
            if (outType != null)
            {
                object obj = Activator.CreateInstance(outType);
                DataTable dt = outType.GetMethod("GetGuiFeiProjectSet").Invoke(obj, new object[] { }) as DataTable;
                if (dt != null) return dt.DefaultView;

            }

            return ExecuteDataView("SELECT * FROM PingBiao_Eval_GuiFeiProjectSet where biaoduanguid is null ");

        }


        /// <summary>
        /// Rate the tender sets for a fee in a unit project
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        /// <param name="guifeitype"></param>
        /// <param name="GuifeiLb"></param>
        /// <param name="DanWeiGcNO"></param>
        /// <returns></returns>
        public double GetZBFeiLv(string guifeitype, string GuifeiLb,string BiaoDuanGuid,string DanWeiGcNO)
        {
            // Both views are loaded once and cached; the rate table is read with the BiaoDuanGuid
            // of the first call, and later calls only change the filters.
            if (GuiFeiListDv == null) GuiFeiListDv = GetGuiFeiList();
            if (dvGuiFeiProjectSet == null) dvGuiFeiProjectSet = ExecuteDataView(@"SELECT  BelongXiaQuCode,OperateUserName,OperateDate,Row_ID,YearFlag,RowGuid,BiaoDuanGuid,DanWeiGcNO,DanWeiGcName,Guifei1,Guifei2,Guifei3,Guifei4,Guifei5,Guifei6,Guifei7,Guifei8,Guifei9,Guifei10,Guifei11,Guifei12,Guifei13,Guifei14,Guifei15,Guifei16,Guifei17,Guifei18,Guifei19,Guifei20,Guifei21 FROM PingBiao_Eval_GuiFeiProjectSet WHERE  BiaoDuanGuid='" + SqlQuote(BiaoDuanGuid) + "'");

            // Finds the fee's id from its category and type; if several rows match, only the first
            // is used.
            GuiFeiListDv.RowFilter = "GuifeiLb='" + GuifeiLb + "' and guifeitype='" + guifeitype + "'";
            dvGuiFeiProjectSet.RowFilter = "DanWeiGcNO ='" + DanWeiGcNO + "'";
            // An unknown fee yields rate 0, so its calculated amount in CheckItem becomes 0.
            if (GuiFeiListDv.Count == 0) return 0;

            // Builds the name of the fee's rate column, e.g. GuiFeiId 3 reads Guifei3; an id
            // outside the selected Guifei1 to Guifei21 columns makes the row lookup throw.
            string key = "GuiFei" + GuiFeiListDv[0]["GuiFeiId"];

            string feiLvText = "";

            if (dvGuiFeiProjectSet.Count > 0 && !string.IsNullOrEmpty(dvGuiFeiProjectSet[0][key].ToString()))
                feiLvText = dvGuiFeiProjectSet[0][key].ToString();

            double Lv = 0;

            // An empty or non-numeric cell, or no row for the unit project, leaves the rate at 0.
            double.TryParse(feiLvText, out Lv);

            return Lv;
        }



       


        /// <summary>
        /// Checks every fee for one bidder and unit project
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        /// <param name="DanWeiGuid"></param>
        /// <param name="DanWeiName"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        protected override void CheckItem(string BiaoDuanGuid,string DanWeiGuid,string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {

            // Iterating Table.Rows rather than the view ignores the RowFilter that GetZBFeiLv sets
            // on this same view, so every fee is visited in table order.
            if (GuiFeiListDv == null) GuiFeiListDv = GetGuiFeiList();
            // Rows for all fees go into this table, matching ones too, told apart by IsOK.
            DataTable dtError = BeginInsert(tableName, fieldList);

            for (int i = 0; i < GuiFeiListDv.Table.Rows.Count; i++)
            {

                string QuFeiName = GuiFeiListDv.Table.Rows[i]["GuifeiName"].ToString(); //Fee name
                string guifeitype = GuiFeiListDv.Table.Rows[i]["GuifeiType"].ToString();
                string GuifeiLb = GuiFeiListDv.Table.Rows[i]["GuifeiLb"].ToString();

                // Call order matters: GetTouBiaoPriced loads the bidder views that GetQuFeiJS,
                // GetFeiLv and GetFeiYongPrice read, so it must stay before them.
                double ZBFeiLv = GetZBFeiLv(guifeitype, GuifeiLb, BiaoDuanGuid, DanWeiGCNo);

                double TouBiaoPriced = GetTouBiaoPriced(guifeitype, GuifeiLb, DanWeiGuid, DanWeiGCNo);

                double QuFeiJS = GetQuFeiJS(guifeitype, GuifeiLb, DanWeiGuid, DanWeiGCNo);

                double FeiLv = GetFeiLv(guifeitype, GuifeiLb, DanWeiGuid, DanWeiGCNo);

                double FeiYongPrice = GetFeiYongPrice(guifeitype, GuifeiLb,DanWeiGuid, DanWeiGCNo);
                // Expected amount is the fee base times the tender rate as stored, e.g. base 10000
                // and rate 0.03 give 300.
                double CalPrice = FeiYongPrice * ZBFeiLv;


                // Converting to decimal before rounding keeps binary noise out of the comparison,
                // since Convert.ToDecimal(double) keeps 15 significant digits; a NaN or huge
                // double makes it throw.
                decimal touBiaoPricedDec = Convert.ToDecimal(TouBiaoPriced);

                decimal calPriceDec = Convert.ToDecimal(CalPrice);
                string IsOK = "1";
                double AddPrice = 0;

                // Both amounts are rounded to two decimals, midpoint away from zero, before
                // comparing; e.g. a quoted 299.996 rounds to 300.00 and matches a calculated 300.
                if (Math.Round(touBiaoPricedDec, 2, MidpointRounding.AwayFromZero) != Math.Round(calPriceDec, 2, MidpointRounding.AwayFromZero))
                {
                    IsOK = "0";
                    // Difference is calculated minus quoted, so a quote of 295.00 against 300.00
                    // records +5.00; matching fees keep 0.
                    AddPrice = Convert.ToDouble(Math.Round(calPriceDec, 2, MidpointRounding.AwayFromZero) - Math.Round(touBiaoPricedDec, 2, MidpointRounding.AwayFromZero));
                }


                // Stored quoted and calculated amounts are the rounded values, while QuFeiJS,
                // FeiLv and FeiYongPrice are stored unrounded.
                InsertError_QuFei(ref dtError, BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid, DanWeiName, QuFeiName, GuifeiLb,
    QuFeiJS, FeiLv, Convert.ToDouble(Math.Round(touBiaoPricedDec, 2, MidpointRounding.AwayFromZero)), ZBFeiLv, Convert.ToDouble(Math.Round(calPriceDec, 2, MidpointRounding.AwayFromZero)), FeiYongPrice, IsOK,AddPrice);


            }
            // One bulk save after the loop writes every row collected for this bidder and unit
            // project.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        /// <summary>
        /// newRow
        /// </summary>
        /// <param name="dtError"></param>
        /// <param name="BiaoDuanGuid"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        /// <param name="DanWeiGuid"></param>
        /// <param name="DanWeiName"></param>
        /// <param name="QuFeiName"></param>
        /// <param name="FeiyongxLb"></param>
        /// <param name="QuFeiJS"></param>
        /// <param name="FeiLv"></param>
        /// <param name="TouBiaoPriced"></param>
        /// <param name="GuiDingFl"></param>
        /// <param name="CalPrice"></param>
        /// <param name="FeiYongPrice"></param>
        /// <param name="IsOK"></param>
        /// <param name="TiaoZhengPrice"></param>
        public void InsertError_QuFei(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName,
            string QuFeiName,string FeiyongxLb,double QuFeiJS ,double FeiLv, double TouBiaoPriced , double GuiDingFl,double CalPrice ,double FeiYongPrice,string IsOK,double TiaoZhengPrice)
        {


            // A fresh Guid fills RowGuid; Rows.Add assigns by position, so this order must match
            // fieldList.
            object[] colValues ={  System.Guid.NewGuid().ToString() ,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName, DanWeiGuid, DanWeiName,
            QuFeiName,FeiyongxLb,QuFeiJS ,FeiLv,TouBiaoPriced,GuiDingFl,CalPrice ,FeiYongPrice,IsOK,TiaoZhengPrice
    };

         
            dtError.Rows.Add(colValues);

        }

        /// <summary>
        /// reset
        /// </summary>
        public override void QingBiao_Reset()
        {
            // CheckItem only inserts rows with new Guids, so without this delete a rerun for the
            // same BiaoDuanGuid would add a second set of rows.
            ExecuteNonQuery("DELETE FROM PingBiao_Eval_QuFeiCheck WHERE  BiaoDuanGuid='" + SqlQuote(BiaoDuanGuid) + "'");
        }


        #region "Get Related Data"
        /// <summary>
        /// 投标报价
        /// </summary>
        /// <param name="GuifeiType"></param>
        /// <param name="GuifeiLb"></param>
        /// <returns></returns>
        protected virtual double GetTouBiaoPriced(string GuifeiType,string GuifeiLb,string DanWeiGuid,string DanWeiGCNo)
        {
            // Fee types other than "1" and "2", or no matching row, give a quoted amount of 0.
            double TouBiaoPriced = 0;//投标报价

            if (GuifeiType =="1")
            {
                // Fee-document rows for the whole BiaoDuanGuid are loaded once, then filtered per
                // bidder, unit project and fee category.
                if(FeiYongWjDv==null)FeiYongWjDv=ExecuteDataView("SELECT * FROM PingBiao_TB_FeiYongWJ where BiaoDuanGuid='" + SqlQuote(BiaoDuanGuid) + "'");
               
                FeiYongWjDv.RowFilter = "FeiYongXType='" + GuifeiLb + "' and DanWeiGCNo='"+DanWeiGCNo+"' and DanWeiGuid='" + DanWeiGuid + "'";


                if (FeiYongWjDv.Count > 0)
                {

                    // TotalPrice holds the quoted amount; a non-numeric value leaves 0.
                    double.TryParse(FeiYongWjDv[0]["TotalPrice"].ToString(), out TouBiaoPriced);
                }

            }
            else if (GuifeiType == "2")
            {

                if (Csxm1MxDv == null) Csxm1MxDv  = ExecuteDataView("SELECT * FROM PingBiao_TB_Csxm1Mx where BiaoDuanGuid='" + SqlQuote(BiaoDuanGuid) + "'");
                // Same table read into a second view, so the base lookup in GetQuFeiJS can filter
                // it without disturbing Csxm1MxDv.
                if (QuFeiJSDv == null) QuFeiJSDv = ExecuteDataView("SELECT  Xmlb,Js,DanWeiGCNo,DanWeiGuid  FROM PingBiao_TB_Csxm1Mx WHERE  BiaoDuanGuid='" + SqlQuote(BiaoDuanGuid) + "' ");

                Csxm1MxDv.RowFilter = "Xmlb='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                
                // Je is the quoted amount for type "2" fees.
                if (Csxm1MxDv.Count > 0) double.TryParse(Csxm1MxDv[0]["Je"].ToString(), out TouBiaoPriced);
            }

            return TouBiaoPriced;
        }


        /// <summary>
        /// 取费基数
        /// </summary>
        /// <param name="GuifeiType"></param>
        /// <param name="GuifeiLb"></param>
        /// <returns></returns>
        protected virtual double GetQuFeiJS(string GuifeiType, string GuifeiLb,string DanWeiGuid,string DanWeiGCNo)
        {
            double QuFeiJS = 0;//取费基数

            if (GuifeiType == "1")
            {
                // Relies on FeiYongWjDv loaded by GetTouBiaoPriced; called first, this line throws
                // on null.
                FeiYongWjDv.RowFilter = "FeiYongXType='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";

                if (FeiYongWjDv.Count > 0)
                {

                    double.TryParse(FeiYongWjDv[0]["QuFeiJS"].ToString(), out QuFeiJS);
                }

            }
            else if (GuifeiType == "2")
            {

                QuFeiJSDv.RowFilter = "Xmlb='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";

                // Js is the fee base for type "2" fees; QuFeiJSDv is likewise loaded only by
                // GetTouBiaoPriced.
                if (QuFeiJSDv.Count > 0) double.TryParse(QuFeiJSDv[0]["Js"].ToString(), out QuFeiJS);
            }

            return QuFeiJS;


        }


        /// <summary>
        /// 费率
        /// </summary>
        /// <param name="GuifeiType"></param>
        /// <param name="GuifeiLb"></param>
        /// <returns></returns>
        protected virtual double GetFeiLv(string GuifeiType, string GuifeiLb,string DanWeiGuid,string DanWeiGCNo)
        {
            double FeiLv = 0; 

            if (GuifeiType == "1")
            {
                FeiYongWjDv.RowFilter = "FeiYongXType='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";

                if (FeiYongWjDv.Count > 0)
                {

                    // Stored rate is a percentage, so 3.5 becomes 0.035.
                    double.TryParse(FeiYongWjDv[0]["FeiLv"].ToString(), out FeiLv);
                    FeiLv /= 100;
                }

            }
            else if (GuifeiType == "2")
            {

                // Csxm1MxDv is also filled only in GetTouBiaoPriced, so that call must come
                // first here too.
                Csxm1MxDv.RowFilter = "Xmlb='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'"; 
                if (Csxm1MxDv.Count > 0) double.TryParse(Csxm1MxDv[0]["Fl"].ToString(), out FeiLv);
                // When no row matches, the division leaves 0 unchanged.
                FeiLv /= 100; 



            }

            return FeiLv;


        }

        /// <summary>
        /// 取控制价
        /// </summary>
        /// <param name="GuifeiType"></param>
        /// <param name="GuifeiLb"></param>
        /// <returns></returns>
        protected virtual double GetFeiYongPrice(string GuifeiType, string GuifeiLb,string DanWeiGuid,string DanWeiGCNo)
        {
            // The priced amount is the fee base itself, so CalPrice in CheckItem is base times
            // tender rate, and this method shares GetQuFeiJS's dependency on GetTouBiaoPriced.
            return GetQuFeiJS(GuifeiType, GuifeiLb, DanWeiGuid, DanWeiGCNo);

        }
        #endregion



    }
}
