/*
 * Loads bill-of-quantities rows from the PingBiao_TB_QingDanItem table for one BiaoDuanGuid and
 * DanWeiGuid, turning each row into an instance of this class. Each entity is keyed by QingDanNO,
 * and one overload also groups them by DanWeiGCNO. The instance that runs a query keeps the rows
 * whose QingDanNO clashes with an earlier row, or is null, in a private list that GetRepeatQD
 * returns. Both overloads build the same SQL for Oracle and other providers, differing only in the
 * placeholder prefix. Database access goes through the QingBiaoBase passed to the constructor, so
 * a QingBiaoBase with a usable Db must be supplied before GetItems is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.ObjectModel;

namespace Alvorio.PingBiao.QingBiao.Entity
{
    /// <summary>
    /// One object plays two roles. It is a row with one property per table column, and it is a
    /// loader whose GetItems calls create new row objects and record clashing rows in this object's
    /// own list.
    /// </summary>
    [Serializable]
    public class PingBiao_TB_QingDanItem
    {
        /// <summary>
        /// qbBase supplies the Database used by GetItems and is handed on to every entity built
        /// from a row, so loaded items can run further queries against the same connection
        /// settings.
        /// </summary>
        public PingBiao_TB_QingDanItem(QingBiaoBase qbBase)
        {
            this.qbBase = qbBase;
        }

         /// <summary>
         /// The fields from here to RiskUnitPrice are plain backing fields with no checks. Any
         /// column that is never selected or read keeps its default: null for strings, 0 for int
         /// and decimal, and DateTime.MinValue for OperateDate.
         /// </summary>
         private string _BelongXiaQuCode;
    public string BelongXiaQuCode
    {
        get {return _BelongXiaQuCode;}
        set{ _BelongXiaQuCode=value;}
    }

         private string _OperateUserName;
    public string OperateUserName
    {
        get {return _OperateUserName;}
        set{ _OperateUserName=value;}
    }

         private DateTime _OperateDate;
    public DateTime OperateDate
    {
        get {return _OperateDate;}
        set{ _OperateDate=value;}
    }

         /// <summary>
         /// Only the three-argument GetItems fills this from the row. The two-argument overload
         /// does not select the column, so it stays 0 there.
         /// </summary>
         private int _Row_ID;
    public int Row_ID
    {
        get {return _Row_ID;}
        set{ _Row_ID=value;}
    }

         private string _YearFlag;
    public string YearFlag
    {
        get {return _YearFlag;}
        set{ _YearFlag=value;}
    }

         /// <summary>
         /// Neither GetItems overload reads RowGuid, YearFlag, BelongXiaQuCode, OperateUserName or
         /// OperateDate, so loaded entities keep defaults for them.
         /// </summary>
         private string _RowGuid;
    public string RowGuid
    {
        get {return _RowGuid;}
        set{ _RowGuid=value;}
    }

         /// <summary>
         /// The two-argument GetItems copies this from its argument rather than from the row. The
         /// three-argument overload reads it from the row.
         /// </summary>
         private string _BiaoDuanGuid;
    public string BiaoDuanGuid
    {
        get {return _BiaoDuanGuid;}
        set{ _BiaoDuanGuid=value;}
    }

         /// <summary>
         /// Both GetItems overloads use this as the dictionary key. A second row with the same
         /// value in the same dictionary, or a null value, sends the row to the duplicate list
         /// instead.
         /// </summary>
         private string _QingDanNO;
    public string QingDanNO
    {
        get {return _QingDanNO;}
        set{ _QingDanNO=value;}
    }

         private string _QingDanName;
    public string QingDanName
    {
        get {return _QingDanName;}
        set{ _QingDanName=value;}
    }

         private int _QingDanType;
    public int QingDanType
    {
        get {return _QingDanType;}
        set{ _QingDanType=value;}
    }

         private string _XiangMuTZ;
    public string XiangMuTZ
    {
        get {return _XiangMuTZ;}
        set{ _XiangMuTZ=value;}
    }

         private string _Unit;
    public string Unit
    {
        get {return _Unit;}
        set{ _Unit=value;}
    }

         private decimal _Quantity;
    public decimal Quantity
    {
        get {return _Quantity;}
        set{ _Quantity=value;}
    }

         private decimal _ZongHeUnitPrice;
    public decimal ZongHeUnitPrice
    {
        get {return _ZongHeUnitPrice;}
        set{ _ZongHeUnitPrice=value;}
    }

         private decimal _LaborUnitPrice;
    public decimal LaborUnitPrice
    {
        get {return _LaborUnitPrice;}
        set{ _LaborUnitPrice=value;}
    }

         private decimal _MaterialUnitPrice;
    public decimal MaterialUnitPrice
    {
        get {return _MaterialUnitPrice;}
        set{ _MaterialUnitPrice=value;}
    }

         private decimal _MachineUnitPrice;
    public decimal MachineUnitPrice
    {
        get {return _MachineUnitPrice;}
        set{ _MachineUnitPrice=value;}
    }

         private decimal _OverheadUnitPrice;
    public decimal OverheadUnitPrice
    {
        get {return _OverheadUnitPrice;}
        set{ _OverheadUnitPrice=value;}
    }

         private decimal _Profit;
    public decimal Profit
    {
        get {return _Profit;}
        set{ _Profit=value;}
    }

         private decimal _RiskUnitPrice;
    public decimal RiskUnitPrice
    {
        get {return _RiskUnitPrice;}
        set{ _RiskUnitPrice=value;}
    }

         private decimal _ZongHeTotalPrice;
    public decimal ZongHeTotalPrice
    {
        get {return _ZongHeTotalPrice;}
        set{ _ZongHeTotalPrice=value;}
    }

         private string _Remark;
    public string Remark
    {
        get {return _Remark;}
        set{ _Remark=value;}
    }

         /// <summary>
         /// This is the outer grouping key in the two-argument GetItems and a filter in the
         /// three-argument one.
         /// </summary>
         private string _DanWeiGCNO;
    public string DanWeiGCNO
    {
        get {return _DanWeiGCNO;}
        set{ _DanWeiGCNO=value;}
    }

         private string _DanWeiGCName;
    public string DanWeiGCName
    {
        get {return _DanWeiGCName;}
        set{ _DanWeiGCName=value;}
    }

         /// <summary>
         /// Like BiaoDuanGuid, this comes from the argument in the two-argument overload and from
         /// the row in the three-argument one.
         /// </summary>
         private string _DanWeiGuid;
    public string DanWeiGuid
    {
        get {return _DanWeiGuid;}
        set{ _DanWeiGuid=value;}
    }

         private string _DanWeiName;
    public string DanWeiName
    {
        get {return _DanWeiName;}
        set{ _DanWeiName=value;}
    }

         private string _Gcnr;
    public string Gcnr
    {
        get {return _Gcnr;}
        set{ _Gcnr=value;}
    }

         private string _Jsgz;
    public string Jsgz
    {
        get {return _Jsgz;}
        set{ _Jsgz=value;}
    }

         private decimal _Zcf;
    public decimal Zcf
    {
        get {return _Zcf;}
        set{ _Zcf=value;}
    }

         private decimal _Fcf;
    public decimal Fcf
    {
        get {return _Fcf;}
        set{ _Fcf=value;}
    }

         private decimal _Zgr;
    public decimal Zgr
    {
        get {return _Zgr;}
        set{ _Zgr=value;}
    }

         private string _Xh;
    public string Xh
    {
        get {return _Xh;}
        set{ _Xh=value;}
    }

         private decimal _Zgj;
    public decimal Zgj
    {
        get {return _Zgj;}
        set{ _Zgj=value;}
    }

        /// <summary>
        /// This is set only by the constructor. Every GetItems call dereferences qbBase.Db, so a
        /// null here throws before any query runs.
        /// </summary>
        private QingBiaoBase qbBase = null;

        /// <summary>
        /// This is set to true by GetItems on both the row kept in the dictionary and on every
        /// later row that clashed with it. It stays false for rows whose QingDanNO appeared once.
        /// </summary>
        public bool Isduplicate
        {
            get { return _isduplicate; }
            set { _isduplicate = value; }
        }

        private bool _isduplicate = false;
        /// <summary>
        /// This list is filled only by GetItems on this instance and is never cleared here. Calling
        /// GetItems twice on the same object appends the second call's duplicates to the first's.
        /// </summary>
        Collection<PingBiao_TB_QingDanItem> col = new Collection<PingBiao_TB_QingDanItem>();

        /// <summary>
        /// This returns the live list, not a snapshot. Callers see rows added by later GetItems
        /// calls and can change its contents.
        /// </summary>
        public Collection<PingBiao_TB_QingDanItem> GetRepeatQD()
        {
            return col;
        }

        /// <summary>
        /// The result is an outer dictionary keyed by DanWeiGCNO, with inner dictionaries keyed by
        /// QingDanNO. The method selects a fixed column list that leaves out Row_ID, BiaoDuanGuid
        /// and DanWeiGuid. For example, rows (G1,A), (G1,B) and (G2,A) give two groups, and A is
        /// not a duplicate because it sits in different groups. An empty query result returns an
        /// empty outer dictionary.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_QingDanItem>> GetItems(string BiaoDuanGuid, string DanWeiGuid)
        {
            Dictionary<string, Dictionary<string, PingBiao_TB_QingDanItem>> results = new Dictionary<string, Dictionary<string, PingBiao_TB_QingDanItem>>();
            Database db = qbBase.Db;
            string strSQl = "";
            // The provider is identified by comparing the factory's type name as text. Oracle SQL
            // needs ':' placeholders, and every other provider gets '@'.
            if (db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory")
            {
                strSQl = "SELECT QingDanNO,QingDanName,QingDanType,XiangMuTZ,Unit,Quantity,ZongHeUnitPrice,LaborUnitPrice,MaterialUnitPrice,MachineUnitPrice,OverheadUnitPrice,Profit,RiskUnitPrice,ZongHeTotalPrice,Remark,DanWeiGCNO,DanWeiGCName,DanWeiName,Gcnr,Jsgz,Zcf,Fcf,Zgr,Xh,Zgj FROM PingBiao_TB_QingDanItem WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid ";
            }
            else
            {
                strSQl = "SELECT QingDanNO,QingDanName,QingDanType,XiangMuTZ,Unit,Quantity,ZongHeUnitPrice,LaborUnitPrice,MaterialUnitPrice,MachineUnitPrice,OverheadUnitPrice,Profit,RiskUnitPrice,ZongHeTotalPrice,Remark,DanWeiGCNO,DanWeiGCName,DanWeiName,Gcnr,Jsgz,Zcf,Fcf,Zgr,Xh,Zgj FROM PingBiao_TB_QingDanItem WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGuid=:DanWeiGuid ";
            }
            DbCommand dbCommand = db.GetSqlStringCommand(strSQl);
            // A timeout of 0 lets the command wait without limit, so a slow query blocks the
            // caller rather than timing out.
            dbCommand.CommandTimeout = 0;
            db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
            // The using block closes the reader even when a conversion below throws. Such an
            // exception is not caught and ends the whole call, discarding rows already read.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    // A NULL DanWeiGCNO becomes an empty string through DBNull.ToString, so all
                    // such rows fall into one shared group rather than failing.
                    string DanWeiGCNO = dr["DanWeiGCNO"].ToString();
                    Dictionary<string, PingBiao_TB_QingDanItem> dic = null;
                    // The group is found or created before the row is converted, so every row
                    // creates a group, even one that ends up only in the duplicate list.
                    if (results.ContainsKey(DanWeiGCNO))
                    {
                        dic = results[DanWeiGCNO];
                    }
                    else
                    {
                        dic = new Dictionary<string, PingBiao_TB_QingDanItem>();
                        results.Add(DanWeiGCNO, dic);
                    }
                    // Each row gets its own entity. It shares qbBase with this reader but not the
                    // duplicate list.
                    PingBiao_TB_QingDanItem entity = new PingBiao_TB_QingDanItem(qbBase);
                    // BiaoDuanGuid and DanWeiGuid are not in the SELECT list, so the arguments are
                    // copied in instead. They equal the row's values because the WHERE clause
                    // filters on them.
                    entity.BiaoDuanGuid = BiaoDuanGuid;
                    #region 程序添加代码
                    // Each column is converted only when it is not DBNull. A NULL leaves the
                    // property at its default, so a NULL price reads as 0 and cannot be told apart
                    // from a stored 0.
                    if (!Convert.IsDBNull(dr["QingDanNO"]))
                    {
                        entity.QingDanNO = Convert.ToString(dr["QingDanNO"]);
                    }
                    if (!Convert.IsDBNull(dr["QingDanName"]))
                    {
                        entity.QingDanName = Convert.ToString(dr["QingDanName"]);
                    }
                    if (!Convert.IsDBNull(dr["QingDanType"]))
                    {
                        // Convert.ToInt32 throws if the stored value does not fit in an int or
                        // cannot be converted. Convert.ToDecimal below behaves the same way for
                        // the price columns.
                        entity.QingDanType = Convert.ToInt32(dr["QingDanType"]);
                    }
                    if (!Convert.IsDBNull(dr["XiangMuTZ"]))
                    {
                        entity.XiangMuTZ = Convert.ToString(dr["XiangMuTZ"]);
                    }
                    if (!Convert.IsDBNull(dr["Unit"]))
                    {
                        entity.Unit = Convert.ToString(dr["Unit"]);
                    }
                    if (!Convert.IsDBNull(dr["Quantity"]))
                    {
                        entity.Quantity = Convert.ToDecimal(dr["Quantity"]);
                    }
                    if (!Convert.IsDBNull(dr["ZongHeUnitPrice"]))
                    {
                        entity.ZongHeUnitPrice = Convert.ToDecimal(dr["ZongHeUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["LaborUnitPrice"]))
                    {
                        entity.LaborUnitPrice = Convert.ToDecimal(dr["LaborUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["MaterialUnitPrice"]))
                    {
                        entity.MaterialUnitPrice = Convert.ToDecimal(dr["MaterialUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["MachineUnitPrice"]))
                    {
                        entity.MachineUnitPrice = Convert.ToDecimal(dr["MachineUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["OverheadUnitPrice"]))
                    {
                        entity.OverheadUnitPrice = Convert.ToDecimal(dr["OverheadUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["Profit"]))
                    {
                        entity.Profit = Convert.ToDecimal(dr["Profit"]);
                    }
                    if (!Convert.IsDBNull(dr["RiskUnitPrice"]))
                    {
                        entity.RiskUnitPrice = Convert.ToDecimal(dr["RiskUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["ZongHeTotalPrice"]))
                    {
                        entity.ZongHeTotalPrice = Convert.ToDecimal(dr["ZongHeTotalPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["Remark"]))
                    {
                        entity.Remark = Convert.ToString(dr["Remark"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGCNO"]))
                    {
                        entity.DanWeiGCNO = Convert.ToString(dr["DanWeiGCNO"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGCName"]))
                    {
                        entity.DanWeiGCName = Convert.ToString(dr["DanWeiGCName"]);
                    }
                    // This assignment sits between column reads but depends only on the argument.
                    entity.DanWeiGuid = DanWeiGuid;
                    if (!Convert.IsDBNull(dr["DanWeiName"]))
                    {
                        entity.DanWeiName = Convert.ToString(dr["DanWeiName"]);
                    }
                    if (!Convert.IsDBNull(dr["Gcnr"]))
                    {
                        entity.Gcnr = Convert.ToString(dr["Gcnr"]);
                    }
                    if (!Convert.IsDBNull(dr["Jsgz"]))
                    {
                        entity.Jsgz = Convert.ToString(dr["Jsgz"]);
                    }
                    if (!Convert.IsDBNull(dr["Zcf"]))
                    {
                        entity.Zcf = Convert.ToDecimal(dr["Zcf"]);
                    }
                    if (!Convert.IsDBNull(dr["Fcf"]))
                    {
                        entity.Fcf = Convert.ToDecimal(dr["Fcf"]);
                    }
                    if (!Convert.IsDBNull(dr["Zgr"]))
                    {
                        entity.Zgr = Convert.ToDecimal(dr["Zgr"]);
                    }
                    if (!Convert.IsDBNull(dr["Xh"]))
                    {
                        entity.Xh = Convert.ToString(dr["Xh"]);
                    }
                    if (!Convert.IsDBNull(dr["Zgj"]))
                    {
                        entity.Zgj = Convert.ToDecimal(dr["Zgj"]);
                    }
                    #endregion

                    // Dictionary.Add throws on a repeated key and also on a null key, and any
                    // exception from it is caught here. Only the first row with a given QingDanNO
                    // in a group stays in the dictionary.
                    try
                    {
                        dic.Add(entity.QingDanNO, entity);
                    }
                    catch
                    {
                        // With three rows numbered A in one group, the first is stored. The second
                        // and third each re-mark the first and land in col, so the first row ends
                        // up flagged too. A null QingDanNO skips this lookup, because no entry can
                        // exist under a null key.
                        if (entity.QingDanNO != null) dic[entity.QingDanNO].Isduplicate = true;
                        entity.Isduplicate = true;
                        // The clashing row is kept only in col. The returned dictionary never
                        // holds it, so callers that want every row must also read GetRepeatQD.
                        col.Add(entity);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// This is a narrower form of the other overload. It filters on DanWeiGCNO as well and
        /// returns one flat dictionary keyed by QingDanNO. It uses SELECT * and reads columns by
        /// name, so any of the named columns missing from the table throws when read. An empty
        /// result returns an empty dictionary.
        /// </summary>
        public Dictionary<string, PingBiao_TB_QingDanItem> GetItems(string BiaoDuanGuid, string DanWeiGCNO, string DanWeiGuid)
        {
            Dictionary<string, PingBiao_TB_QingDanItem> results = new Dictionary<string, PingBiao_TB_QingDanItem>();
            Database db = qbBase.Db;
            string strSQl = "";
            if (db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory")
            {
                // The three parameters are added below in the same order as they appear in the
                // statement, with names that match the placeholders.
                strSQl = "SELECT * FROM PingBiao_TB_QingDanItem WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO AND DanWeiGuid=@DanWeiGuid ";
            }
            else
            {
                strSQl = "SELECT * FROM PingBiao_TB_QingDanItem WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO AND DanWeiGuid=:DanWeiGuid ";
            }
            DbCommand dbCommand = db.GetSqlStringCommand(strSQl);
            dbCommand.CommandTimeout = 0;
            db.AddInParameter(dbCommand, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbCommand, "DanWeiGCNO", DbType.String, DanWeiGCNO);
            db.AddInParameter(dbCommand, "DanWeiGuid", DbType.String, DanWeiGuid);
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    PingBiao_TB_QingDanItem entity = new PingBiao_TB_QingDanItem(qbBase);
                    #region 程序添加代码
                    // Unlike the other overload, Row_ID, BiaoDuanGuid and DanWeiGuid are read from
                    // the row here. NULL columns still leave defaults, as above.
                    if (!Convert.IsDBNull(dr["Row_ID"]))
                    {
                        entity.Row_ID = Convert.ToInt32(dr["Row_ID"]);
                    }
                    if (!Convert.IsDBNull(dr["BiaoDuanGuid"]))
                    {
                        entity.BiaoDuanGuid = Convert.ToString(dr["BiaoDuanGuid"]);
                    }
                    if (!Convert.IsDBNull(dr["QingDanNO"]))
                    {
                        entity.QingDanNO = Convert.ToString(dr["QingDanNO"]);
                    }
                    if (!Convert.IsDBNull(dr["QingDanName"]))
                    {
                        entity.QingDanName = Convert.ToString(dr["QingDanName"]);
                    }
                    if (!Convert.IsDBNull(dr["QingDanType"]))
                    {
                        entity.QingDanType = Convert.ToInt32(dr["QingDanType"]);
                    }
                    if (!Convert.IsDBNull(dr["XiangMuTZ"]))
                    {
                        entity.XiangMuTZ = Convert.ToString(dr["XiangMuTZ"]);
                    }
                    if (!Convert.IsDBNull(dr["Unit"]))
                    {
                        entity.Unit = Convert.ToString(dr["Unit"]);
                    }
                    if (!Convert.IsDBNull(dr["Quantity"]))
                    {
                        entity.Quantity = Convert.ToDecimal(dr["Quantity"]);
                    }
                    if (!Convert.IsDBNull(dr["ZongHeUnitPrice"]))
                    {
                        entity.ZongHeUnitPrice = Convert.ToDecimal(dr["ZongHeUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["LaborUnitPrice"]))
                    {
                        entity.LaborUnitPrice = Convert.ToDecimal(dr["LaborUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["MaterialUnitPrice"]))
                    {
                        entity.MaterialUnitPrice = Convert.ToDecimal(dr["MaterialUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["MachineUnitPrice"]))
                    {
                        entity.MachineUnitPrice = Convert.ToDecimal(dr["MachineUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["OverheadUnitPrice"]))
                    {
                        entity.OverheadUnitPrice = Convert.ToDecimal(dr["OverheadUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["Profit"]))
                    {
                        entity.Profit = Convert.ToDecimal(dr["Profit"]);
                    }
                    if (!Convert.IsDBNull(dr["RiskUnitPrice"]))
                    {
                        entity.RiskUnitPrice = Convert.ToDecimal(dr["RiskUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["ZongHeTotalPrice"]))
                    {
                        entity.ZongHeTotalPrice = Convert.ToDecimal(dr["ZongHeTotalPrice"]);
                    }
                    if (!Convert.IsDBNull(dr["Remark"]))
                    {
                        entity.Remark = Convert.ToString(dr["Remark"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGCNO"]))
                    {
                        entity.DanWeiGCNO = Convert.ToString(dr["DanWeiGCNO"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGCName"]))
                    {
                        entity.DanWeiGCName = Convert.ToString(dr["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiGuid"]))
                    {
                        entity.DanWeiGuid = Convert.ToString(dr["DanWeiGuid"]);
                    }
                    if (!Convert.IsDBNull(dr["DanWeiName"]))
                    {
                        entity.DanWeiName = Convert.ToString(dr["DanWeiName"]);
                    }
                    if (!Convert.IsDBNull(dr["Gcnr"]))
                    {
                        entity.Gcnr = Convert.ToString(dr["Gcnr"]);
                    }
                    if (!Convert.IsDBNull(dr["Jsgz"]))
                    {
                        entity.Jsgz = Convert.ToString(dr["Jsgz"]);
                    }
                    if (!Convert.IsDBNull(dr["Zcf"]))
                    {
                        entity.Zcf = Convert.ToDecimal(dr["Zcf"]);
                    }
                    if (!Convert.IsDBNull(dr["Fcf"]))
                    {
                        entity.Fcf = Convert.ToDecimal(dr["Fcf"]);
                    }
                    if (!Convert.IsDBNull(dr["Zgr"]))
                    {
                        entity.Zgr = Convert.ToDecimal(dr["Zgr"]);
                    }
                    if (!Convert.IsDBNull(dr["Xh"]))
                    {
                        entity.Xh = Convert.ToString(dr["Xh"]);
                    }
                    if (!Convert.IsDBNull(dr["Zgj"]))
                    {
                        entity.Zgj = Convert.ToDecimal(dr["Zgj"]);
                    }
                    #endregion
                    // The duplicate handling matches the two-argument overload. There is only one
                    // dictionary, so any two rows sharing a QingDanNO clash.
                    try
                    {
                        results.Add(entity.QingDanNO, entity);
                    }
                    catch
                    {
                        // The earlier row stays in results and is flagged, while the later row
                        // goes only to col. A null QingDanNO row goes only to col and flags
                        // nothing else.
                        if (entity.QingDanNO != null) results[entity.QingDanNO].Isduplicate = true;
                        entity.Isduplicate = true;
                        col.Add(entity);
                    }
                }
            }

            // The dictionary holds at most one entity per distinct non-null QingDanNO. Its Count
            // can be smaller than the number of rows read, and the difference is what this call
            // added to col.
            return results;
        }

    
    }
}
