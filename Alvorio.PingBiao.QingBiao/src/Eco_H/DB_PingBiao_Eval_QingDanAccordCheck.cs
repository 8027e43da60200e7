/*
 * Compares each passing unit's parameter data with the PingBiao_ZB_QdCSData entries for every unit
 * project in a section, and records each missing or differing parameter in
 * PingBiao_Eval_QingDanAccordCheck. CheckItem clears old results and loads the ZB entries once.
 * Then, for every unit and every distinct unit project, it hands the matching dictionaries to
 * QingDan_ValidCheck. Errors go through InsertError into a table held by the sd and dataset
 * fields; BeginInsert must run before any InsertError, and EndInsert writes what remains and
 * disposes both. The reset method clears results and copies original values back into the item
 * table's _OK columns.
 */
namespace Alvorio.PingBiao.QingBiao.Eco_H
{
    using Alvorio.PingBiao.QingBiao.Entity;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;

    public class DB_PingBiao_Eval_QingDanAccordCheck : QingBiaoBase
    {
        /// <summary>
        /// ZB entries keyed first by unit project number, then by parameter key. CheckItem sets
        /// this and QingDan_ValidCheck reads it, so CheckItem must run first.
        /// </summary>
        private Dictionary<string, Dictionary<string, PingBiao_ZB_QdCSData>> lstZBs = null;
        /// <summary>
        /// Adapter shared by BeginInsert, InsertError, CommonData and EndInsert; dataset holds the
        /// buffer table they fill and flush.
        /// </summary>
        private SqlDataAdapter sd = null;
        private DataSet dataset = null;

        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// BeginInsert comes first so the buffer exists before any error is added, and the delete
        /// makes a rerun replace rather than add to earlier results. Each unit's data is loaded
        /// once and reused for every unit project.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid)
        {
            this.BeginInsert();
            this.ExecuteNonQuery("delete from PingBiao_Eval_QingDanAccordCheck where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "'");
            this.lstZBs = new PingBiao_ZB_QdCSData(this).GetItems(BiaoDuanGuid);
            DataView dvDanWei = this.SelectPassRecord(BiaoDuanGuid);
            DataView dvDanWeiGCNo = this.ExecuteDataView("SELECT DISTINCT (DanWeiGcNo)  FROM PingBiao_ZB_QdCSData where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "'");
            for (int i = 0; i < dvDanWei.Count; i++)
            {
                Dictionary<string, Dictionary<string, PingBiao_TB_QdCSData>> lstTBs = new PingBiao_TB_QdCSData(this).GetItems(BiaoDuanGuid, dvDanWei[i]["DanWeiGuid"].ToString());
                for (int j = 0; j < dvDanWeiGCNo.Count; j++)
                {
                    Dictionary<string, PingBiao_TB_QdCSData> lstPB = new Dictionary<string, PingBiao_TB_QdCSData>();
                    // A unit with no data for this unit project gets an empty dictionary, so every
                    // ZB parameter for it is reported missing.
                    if (lstTBs.ContainsKey(dvDanWeiGCNo[j]["DanWeiGCNo"].ToString()))
                        lstPB = lstTBs[dvDanWeiGCNo[j]["DanWeiGCNo"].ToString()];
                    this.QingDan_ValidCheck(BiaoDuanGuid, dvDanWeiGCNo[j]["DanWeiGCNo"].ToString(), dvDanWei[i]["DanWeiGuid"].ToString(), dvDanWei[i]["DanWeiName"].ToString(), lstPB);
                }
            }
            this.EndInsert();
        }

        /// <summary>
        /// Two passes. ZB keys absent from the unit's data are recorded as missing, with ErrorNum
        /// 1, TiaoZhengType "100" and ErrorType "8". Keys present in both whose CanShuData text
        /// differs are recorded with both values. The comparison is on ToString text, so "1.0" and
        /// "1" count as different.
        /// </summary>
        public void QingDan_ValidCheck(string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGuid, string DanWeiName, Dictionary<string, PingBiao_TB_QdCSData> lstPB)
        {
            Dictionary<string, PingBiao_ZB_QdCSData> lstZB = null;
            // A unit project with no ZB entries gives an empty dictionary, so nothing is reported
            // missing and every key of the unit's data is skipped.
            if (this.lstZBs.ContainsKey(DanWeiGCNo))
                lstZB = this.lstZBs[DanWeiGCNo];
            else
                lstZB = new Dictionary<string, PingBiao_ZB_QdCSData>();
            string canShuData = "";
            foreach (KeyValuePair<string, PingBiao_ZB_QdCSData> pairZB in lstZB)
            {
                if (!lstPB.ContainsKey(pairZB.Key))
                {
                    this.InsertError(BiaoDuanGuid, DanWeiGCNo, pairZB.Value.DanWeiGcName, DanWeiGuid, DanWeiName, Convert.ToString(pairZB.Value.CanShuNumber), pairZB.Value.CanShuName, "", "", 1, 0M, "100", "8", pairZB.Value.Row_ID);
                }
            }
            foreach (KeyValuePair<string, PingBiao_TB_QdCSData> pairTB in lstPB)
            {
                canShuData = pairTB.Value.CanShuData.ToString();
                string canShuType = "";
                string rightContent = "";
                string errorContent = "";
                // A parameter the tender lacks for that unit project is passed over.
                if (!lstZB.ContainsKey(pairTB.Key))
                    continue;
                // Each value is prefixed with a label for the right or the wrong value and ends in
                // "~".
                if (canShuData != lstZB[pairTB.Key].CanShuData.ToString())
                {
                    canShuType = canShuType + "4,";
                    rightContent = rightContent + "正确参数值：" + lstZB[pairTB.Key].CanShuData.ToString() + "~";
                    errorContent = errorContent + "错误参数值：" + canShuData + "~";
                }
                if (canShuType != "")
                {
                    // GetErrorType's result for the collected types is split on "~". The first
                    // part becomes ErrorType and the second becomes ErrorNum, which must parse as
                    // an integer.
                    this.InsertError(BiaoDuanGuid, DanWeiGCNo, pairTB.Value.DanWeiGcName, DanWeiGuid, DanWeiName, Convert.ToString(pairTB.Value.CanShuNumber), pairTB.Value.CanShuName, errorContent, rightContent, Convert.ToInt32(ComFunction.GetErrorType(canShuType).Split('~')[1]), 0M, "100", ComFunction.GetErrorType(canShuType).Split('~')[0], pairTB.Value.Row_ID);
                }
            }
        }

        public void BeginInsert()
        {
            // The adapter's empty select gives the table the columns in the order InsertError adds
            // its values; the insert command is built from it.
            sd = new SqlDataAdapter("SELECT RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,QingDanNO,QingDanName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,ISTiaoZheng,TiaoZhengType,TiaoZhengRemark,ErrorType,RowID_QingDanItem FROM PingBiao_Eval_QingDanAccordCheck WHERE 1=0",
                ConfigurationManager.ConnectionStrings["AlvorioMis_ConnectionString"].ConnectionString);
            // The insert command is made once here; CommonData only attaches a new connection to
            // it before each flush.
            sd.InsertCommand = new SqlCommandBuilder(sd).GetInsertCommand();
            dataset = new DataSet();
            sd.Fill(dataset);
        }

        /// <summary>
        /// Sends the buffered rows as inserts on a new connection, then clears the table so
        /// InsertError's 100-row count covers only unsent rows. If Update throws, the rows stay
        /// buffered and the using block closes the connection.
        /// </summary>
        public void CommonData()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["AlvorioMis_ConnectionString"].ConnectionString;
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(connectionString))
            {
                conn.Open();
                sd.SelectCommand.Connection = conn;
                sd.InsertCommand.Connection = conn;
                sd.Update(dataset.Tables[0]);
                dataset.Tables[0].Clear();
                conn.Close();
            }
        }

        /// <summary>
        /// Flushes the last partial batch before disposing. CheckItem calls BeginInsert on every
        /// run, so each run starts with a fresh adapter and table.
        /// </summary>
        public void EndInsert()
        {
            this.CommonData();
            this.sd.Dispose();
            this.dataset.Dispose();
        }

        /// <summary>
        /// Values follow the column order of BeginInsert's select; ISTiaoZheng is always "1" and
        /// TiaoZhengRemark is empty. A flush fires at 100 buffered rows, so 250 errors are written
        /// as 100, 100 and, at EndInsert, 50.
        /// </summary>
        public void InsertError(string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string QingDanNo, string QingDanName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorType, int RowID_QingDanItem)
        {
            object[] values = new object[] { Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid, DanWeiName, QingDanNo, QingDanName, ErrorContent, RightContent, ErrorNum, TiaoZhengTotal, "1", TiaoZhengType, "", ErrorType, RowID_QingDanItem };
            dataset.Tables[0].Rows.Add(values);
            if (dataset.Tables[0].Rows.Count >= 100)
                CommonData();
        }

        /// <summary>
        /// Works out an adjustment from TBDJ (ZongHeUnitPrice), ZBSL and TBSL, each 0 when its key
        /// is absent. 801 gives TBDJ × ZBSL and 901 gives −TBDJ × TBSL. 100 with ErrorType 1, 3, 4,
        /// 7, 10, 12, 13 or 16 gives TBDJ × (ZBSL − TBSL), and every other case gives 0. Example:
        /// TBDJ 25, ZBSL 10, TBSL 8, type 100, ErrorType 1 gives 25 × 2 = 50.
        /// </summary>
        private decimal GetTiaoZhengJE(string QingDanNo, string DanWeiGCNo, string DanWeiGuid, string TiaoZhengType, string ErrorType, string BiaoDuanGuid, Dictionary<string, PingBiao_ZB_QingDanItem> lstZB, Dictionary<string, PingBiao_TB_QingDanItem> lstTB)
        {
            decimal TBDJ = 0;
            decimal ZBSL = 0;
            decimal TBSL = 0;
            if (lstTB.ContainsKey(QingDanNo))
                TBDJ = lstTB[QingDanNo].ZongHeUnitPrice;
            if (lstZB.ContainsKey(QingDanNo))
                ZBSL = lstZB[QingDanNo].Quantity;
            if (lstTB.ContainsKey(QingDanNo))
                TBSL = lstTB[QingDanNo].Quantity;
            if (TiaoZhengType == "801")
                return (TBDJ * ZBSL);
            if (TiaoZhengType == "802")
                return 0M;
            if (TiaoZhengType == "803")
                return 0M;
            if (TiaoZhengType == "901")
                return (-TBDJ * TBSL);
            if (TiaoZhengType == "902")
                return 0M;
            if (TiaoZhengType == "100")
            {
                if ((((ErrorType == "1") || (ErrorType == "3")) || ((ErrorType == "4") || (ErrorType == "7"))) || (((ErrorType == "10") || (ErrorType == "12")) || ((ErrorType == "13") || (ErrorType == "16"))))
                {
                    return (TBDJ * (ZBSL - TBSL));
                }
                return 0M;
            }
            return 0M;
        }

        /// <summary>
        /// Picks code items from VIEW_CodeMain_CodeItems by the first digit of ItemValue. 9 and 8
        /// each select their own group, and any other number selects the group starting with 1. The
        /// text must parse as a short; null converts to 0 and takes the 1 group.
        /// </summary>
        public DataView GetErrorType(string ErrorType)
        {
            switch (Convert.ToInt16(ErrorType))
            {
                case 9:
                    return this.ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='9'");

                case 8:
                    return this.ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='8'");
            }
            return this.ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='1'");
        }

        /// <summary>
        /// The delete of DuoQueX=1 rows runs before the update because the update sets DuoQueX to 0
        /// on IS_Accord_TZ=1 rows; in the other order, such rows would survive the delete. The
        /// update copies each original value back into its _OK column.
        /// </summary>
        public void PingBiao_QingDanItemAccordCheck_Reset(string BiaoDuanGuid)
        {
            this.ExecuteNonQuery("delete from PingBiao_Eval_QingDanAccordCheck where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "'");
            this.ExecuteNonQuery("delete from PingBiao_TB_QingDanItem where BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "' and DuoQueX=1");
            this.ExecuteNonQuery("Update PingBiao_TB_QingDanItem set QingDanName_OK=QingDanName,\tXiangMuTZ_OK =XiangMuTZ,Unit_OK =Unit, Quantity_OK =Quantity,ZongHeUnitPrice_OK =ZongHeUnitPrice ,ZongHeTotalPrice_OK = ZongHeTotalPrice,DuoQueX =0 Where IS_Accord_TZ=1 and BiaoDuanGuid='" + SqlText(BiaoDuanGuid) + "'");
        }
    }
}
