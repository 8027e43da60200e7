/*
 * Checks each GuiFeiList row for one DanWeiGuid and unit project against computed and stipulated
 * values, and bulk-saves one result row per list row. CheckItem walks the list rows. For each one
 * it asks GetZBFeiLv for the stipulated rate from the project settings, then GetTouBiaoPriced,
 * GetQuFeiJS, GetFeiLv and GetFeiYongPrice for the bid figures, and buffers a row through
 * InsertError_QuFei. Lists and bid data sit in DataView fields that load on first use and stay for
 * the instance's life, and every lookup narrows a shared view by resetting its RowFilter.
 * QingBiao_Reset deletes the saved rows for the current section.
 */
namespace Alvorio.PingBiao.QingBiao.Eco
{
    using Alvorio.PingBiao.QingBiao.Entity;
    using System;
    using System.Data;
    using System.Reflection;

    public class DB_PingBiao_Eval_QuFeiCheck : QingBiaoBase
    {
        /// <summary>
        /// Target table and its comma-separated column list. The same list orders the values
        /// InsertError_QuFei adds and is passed to both BeginInsert and the bulk save.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";
        /// <summary>
        /// GuiFeiListDv holds the list rows CheckItem iterates. dvGuiFeiProjectSet holds the rate
        /// settings for the section named on the first GetZBFeiLv call.
        /// </summary>
        protected DataView GuiFeiListDv = null;
        protected DataView dvGuiFeiProjectSet = null;
        /// <summary>
        /// Bid data for this.BiaoDuanGuid, loaded by GetTouBiaoPriced on first need: FeiYongWjDv
        /// for GuifeiType "1", and Csxm1MxDv and QuFeiJSDv (the same table, fewer columns) for type
        /// "2".
        /// </summary>
        public DataView FeiYongWjDv = null;
        public DataView Csxm1MxDv = null;
        public DataView QuFeiJSDv = null;

        public DB_PingBiao_Eval_QuFeiCheck()
        {
            this.tableName = "PingBiao_Eval_QuFeiCheck";
            this.fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,QuFeiName,FeiyongxLb,QuFeiJS,FeiLv,TouBiaoPriced,GuiDingFl,CalPrice,FeiYongPrice,IsOK,TiaoZhengPrice";
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. a'b becomes
        /// a''b; null stays null and concatenates as an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// First tries the QDPDFWriterDlg.QuFeiInfo type from the factory: it is built with its
        /// parameterless constructor and GetGuiFeiList is invoked by reflection. If the type isn't
        /// found or the call returns no DataTable, it falls back to the rows whose biaoduanguid is
        /// null, ordered by GuifeiId.
        /// </summary>
        protected virtual DataView GetGuiFeiList()
        {
            System.Type type = base.QingBiaoFactory.GetOutDllType("QDPDFWriterDlg.QuFeiInfo");
            if (type != null)
            {
                object quFeiInfo = Activator.CreateInstance(type);
                DataTable table = type.GetMethod("GetGuiFeiList").Invoke(quFeiInfo, new object[0]) as DataTable;
                if (table != null)
                    return table.DefaultView;
            }
            return this.ExecuteDataView("SELECT * FROM PingBiao_Eval_GuiFeiList where biaoduanguid is null Order By GuifeiId asc");
        }

        /// <summary>
        /// Same lookup order as GetGuiFeiList, but through GetGuiFeiProjectSet; the database
        /// fallback takes the settings rows whose biaoduanguid is null.
        /// </summary>
        protected virtual DataView GetGuiFeiProjectSet()
        {
            System.Type type = base.QingBiaoFactory.GetOutDllType("QDPDFWriterDlg.QuFeiInfo");
            if (type != null)
            {
                object quFeiInfo = Activator.CreateInstance(type);
                DataTable table = type.GetMethod("GetGuiFeiProjectSet").Invoke(quFeiInfo, new object[0]) as DataTable;
                if (table != null)
                    return table.DefaultView;
            }
            return this.ExecuteDataView("SELECT * FROM PingBiao_Eval_GuiFeiProjectSet where biaoduanguid is null ");
        }

        /// <summary>
        /// Returns the stipulated rate for one list entry. The list row matching GuifeiLb and
        /// guifeitype gives a GuiFeiId, which names the column to read in the settings row for
        /// DanWeiGcNO; GuiFeiId 3 reads GuiFei3, matched case-insensitively to Guifei3. No list
        /// row, no settings row, an empty cell or unparsable text all give 0. The value is returned
        /// as stored, not divided by 100.
        /// </summary>
        public double GetZBFeiLv(string guifeitype, string GuifeiLb, string BiaoDuanGuid, string DanWeiGcNO)
        {
            if (this.GuiFeiListDv == null)
                this.GuiFeiListDv = this.GetGuiFeiList();
            // Loaded once with the BiaoDuanGuid of the first call; later calls reuse it whatever
            // section they pass.
            if (dvGuiFeiProjectSet == null)
                this.dvGuiFeiProjectSet = this.ExecuteDataView("SELECT  BelongXiaQuCode,OperateUserName,OperateDate,Row_ID,YearFlag,RowGuid,BiaoDuanGuid,DanWeiGcNO,DanWeiGcName,Guifei1,Guifei2,Guifei3,Guifei4,Guifei5,Guifei6,Guifei7,Guifei8,Guifei9,Guifei10,Guifei11,Guifei12,Guifei13,Guifei14,Guifei15,Guifei16,Guifei17,Guifei18,Guifei19,Guifei20,Guifei21 FROM PingBiao_Eval_GuiFeiProjectSet WHERE  BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "'");
            this.GuiFeiListDv.RowFilter = "GuifeiLb='" + GuifeiLb + "' and guifeitype='" + guifeitype + "'";
            dvGuiFeiProjectSet.RowFilter = "DanWeiGcNO ='" + DanWeiGcNO + "'";
            if (this.GuiFeiListDv.Count == 0)
                return 0.0;
            string feiLvColumn = "GuiFei" + GuiFeiListDv[0]["GuiFeiId"];
            string feiLvText = "";
            if ((dvGuiFeiProjectSet.Count > 0) && !string.IsNullOrEmpty(dvGuiFeiProjectSet[0][feiLvColumn].ToString()))
                feiLvText = dvGuiFeiProjectSet[0][feiLvColumn].ToString();
            double result = 0.0;
            double.TryParse(feiLvText, out result);
            return result;
        }

        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            if (this.GuiFeiListDv == null)
                this.GuiFeiListDv = this.GetGuiFeiList();
            DataTable dtError = this.BeginInsert(this.tableName, this.fieldList);
            // Loops over the view's underlying table rather than the view, so the RowFilter
            // GetZBFeiLv sets on GuiFeiListDv each pass neither shrinks nor reorders the loop.
            for (int i = 0; i < this.GuiFeiListDv.Table.Rows.Count; i++)
            {
                string quFeiName = this.GuiFeiListDv.Table.Rows[i]["GuifeiName"].ToString();
                string guifeiType = this.GuiFeiListDv.Table.Rows[i]["GuifeiType"].ToString();
                string guifeiLb = this.GuiFeiListDv.Table.Rows[i]["GuifeiLb"].ToString();
                // GetTouBiaoPriced must run before GetQuFeiJS and GetFeiLv, because only it loads
                // FeiYongWjDv, Csxm1MxDv and QuFeiJSDv; the other getters use those views
                // without a null check.
                double zBFeiLv = this.GetZBFeiLv(guifeiType, guifeiLb, BiaoDuanGuid, DanWeiGCNo);
                double touBiaoPriced = this.GetTouBiaoPriced(guifeiType, guifeiLb, DanWeiGuid, DanWeiGCNo);
                double quFeiJS = this.GetQuFeiJS(guifeiType, guifeiLb, DanWeiGuid, DanWeiGCNo);
                double feiLv = this.GetFeiLv(guifeiType, guifeiLb, DanWeiGuid, DanWeiGCNo);
                double feiYongPrice = this.GetFeiYongPrice(guifeiType, guifeiLb, DanWeiGuid, DanWeiGCNo);
                // GetFeiYongPrice returns the QuFeiJS value, so this is the base times the rate as
                // a fraction: QuFeiJS 50000 with FeiLv 3 gives 50000 × 0.03 = 1500.
                double calPrice = feiYongPrice * feiLv;
                // Decimal copies let the two-place rounding below work on decimal values.
                decimal decTouBiaoPriced = Convert.ToDecimal(touBiaoPriced);
                decimal decCalPrice = Convert.ToDecimal(calPrice);
                string isOK = "1";
                double tiaoZhengPrice = 0.0;
                // Amounts are compared after rounding to two places, halves away from zero.
                // Example: touBiaoPriced 1234.565 rounds to 1234.57 and calPrice 1200 to 1200.00;
                // they differ, so isOK is "0" and tiaoZhengPrice is 1200.00 − 1234.57 = −34.57.
                if (Math.Round(decTouBiaoPriced, 2, MidpointRounding.AwayFromZero) != Math.Round(decCalPrice, 2, MidpointRounding.AwayFromZero))
                {
                    isOK = "0";
                    tiaoZhengPrice = Convert.ToDouble(Math.Round(decCalPrice, 2, MidpointRounding.AwayFromZero) - Math.Round(decTouBiaoPriced, 2, MidpointRounding.AwayFromZero));
                }
                // A rate that differs from the stipulated rate also marks the row as failing,
                // without changing tiaoZhengPrice.
                if (Convert.ToDecimal(feiLv) != Convert.ToDecimal(zBFeiLv))
                {
                    isOK = "0";
                }
                // The two amounts are stored rounded; quFeiJS, feiLv, zBFeiLv and feiYongPrice are
                // stored as computed.
                this.InsertError_QuFei(ref dtError, BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid, DanWeiName, quFeiName, guifeiLb, quFeiJS, feiLv, Convert.ToDouble(Math.Round(decTouBiaoPriced, 2, MidpointRounding.AwayFromZero)), zBFeiLv, Convert.ToDouble(Math.Round(decCalPrice, 2, MidpointRounding.AwayFromZero)), feiYongPrice, isOK, tiaoZhengPrice);
            }
            this.ExecDBSaveTable_SqlBulkCopy(dtError, this.tableName, 500, this.fieldList);
        }

        /// <summary>
        /// Adds one row with a fresh RowGuid. The values follow fieldList order, so a change to
        /// either must be mirrored in the other.
        /// </summary>
        public void InsertError_QuFei(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string QuFeiName, string FeiyongxLb, double QuFeiJS, double FeiLv, double TouBiaoPriced, double GuiDingFl, double CalPrice, double FeiYongPrice, string IsOK, double TiaoZhengPrice)
        {
            object[] values = new object[] { Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid, DanWeiName, QuFeiName, FeiyongxLb, QuFeiJS, FeiLv, TouBiaoPriced, GuiDingFl, CalPrice, FeiYongPrice, IsOK, TiaoZhengPrice };
            dtError.Rows.Add(values);
        }

        /// <summary>
        /// Deletes the saved results for the instance's current BiaoDuanGuid; cached views are left
        /// as they are.
        /// </summary>
        public override void QingBiao_Reset()
        {
            this.ExecuteNonQuery("DELETE FROM PingBiao_Eval_QuFeiCheck WHERE  BiaoDuanGuid='" + SqlText(base.BiaoDuanGuid) + "'");
        }

        /// <summary>
        /// Reads the bid amount: TotalPrice from PingBiao_TB_FeiYongWJ for GuifeiType "1", Je from
        /// PingBiao_TB_Csxm1Mx for "2". Any other type, no matching row or unparsable text gives 0.
        /// The views are queried once for this.BiaoDuanGuid, then narrowed by GuifeiLb, unit
        /// project number and DanWeiGuid.
        /// </summary>
        protected virtual double GetTouBiaoPriced(string GuifeiType, string GuifeiLb, string DanWeiGuid, string DanWeiGCNo)
        {
            double result = 0.0;
            if (GuifeiType == "1")
            {
                if (this.FeiYongWjDv == null)
                    this.FeiYongWjDv = this.ExecuteDataView("SELECT * FROM PingBiao_TB_FeiYongWJ where BiaoDuanGuid='" + SqlText(this.BiaoDuanGuid) + "'");
                this.FeiYongWjDv.RowFilter = "FeiYongXType='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (this.FeiYongWjDv.Count > 0)
                {
                    double.TryParse(this.FeiYongWjDv[0]["TotalPrice"].ToString(), out result);
                }
            }
            else if (GuifeiType == "2")
            {
                if (Csxm1MxDv == null)
                    Csxm1MxDv = ExecuteDataView("SELECT * FROM PingBiao_TB_Csxm1Mx where BiaoDuanGuid='" + SqlText(this.BiaoDuanGuid) + "'");
                // QuFeiJSDv is loaded here as well, so GetQuFeiJS can read Js through its own
                // filter.
                if (QuFeiJSDv == null)
                    QuFeiJSDv = ExecuteDataView("SELECT  Xmlb,Js,DanWeiGCNo,DanWeiGuid  FROM PingBiao_TB_Csxm1Mx WHERE  BiaoDuanGuid='" + SqlText(this.BiaoDuanGuid) + "' ");
                this.Csxm1MxDv.RowFilter = "Xmlb='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (Csxm1MxDv.Count > 0)
                    double.TryParse(Csxm1MxDv[0]["Je"].ToString(), out result);
            }
            return result;
        }

        /// <summary>
        /// Reads the base from the first row matching the same filter: QuFeiJS for type "1", Js for
        /// type "2", else 0. Each getter resets the filter itself, so its result doesn't depend on
        /// which lookup ran before.
        /// </summary>
        protected virtual double GetQuFeiJS(string GuifeiType, string GuifeiLb, string DanWeiGuid, string DanWeiGCNo)
        {
            double result = 0.0;
            if (GuifeiType == "1")
            {
                this.FeiYongWjDv.RowFilter = "FeiYongXType='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (FeiYongWjDv.Count > 0)
                {
                    double.TryParse(FeiYongWjDv[0]["QuFeiJS"].ToString(), out result);
                }
            }
            else if (GuifeiType == "2")
            {
                this.QuFeiJSDv.RowFilter = "Xmlb='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (QuFeiJSDv.Count > 0)
                    double.TryParse(QuFeiJSDv[0]["Js"].ToString(), out result);
            }
            return result;
        }

        /// <summary>
        /// Reads the rate and turns the stored percentage into a fraction, e.g. 12 becomes 0.12.
        /// With no matching row or another type the result is 0.
        /// </summary>
        protected virtual double GetFeiLv(string GuifeiType, string GuifeiLb, string DanWeiGuid, string DanWeiGCNo)
        {
            double result = 0.0;
            if (GuifeiType == "1")
            {
                this.FeiYongWjDv.RowFilter = "FeiYongXType='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (FeiYongWjDv.Count > 0)
                {
                    double.TryParse(FeiYongWjDv[0]["FeiLv"].ToString(), out result);
                    result /= 100.0;
                }
            }
            else if (GuifeiType == "2")
            {
                this.Csxm1MxDv.RowFilter = "Xmlb='" + GuifeiLb + "' and DanWeiGCNo='" + DanWeiGCNo + "' and DanWeiGuid='" + DanWeiGuid + "'";
                if (Csxm1MxDv.Count > 0)
                    double.TryParse(Csxm1MxDv[0]["Fl"].ToString(), out result);
                result /= 100.0;
            }
            return result;
        }

        /// <summary>
        /// Virtual; here the base amount is the same value GetQuFeiJS returns.
        /// </summary>
        protected virtual double GetFeiYongPrice(string GuifeiType, string GuifeiLb, string DanWeiGuid, string DanWeiGCNo)
        {
            return this.GetQuFeiJS(GuifeiType, GuifeiLb, DanWeiGuid, DanWeiGCNo);
        }
    }
}
