/*
 * Loads rows of the PingBiao_TB_MeasureItem table into instances of this same class, which serves
 * both as the row object and as the loader. Each instance holds the QingBiaoBase it was built with
 * and runs its queries against that object's Db. The two GetItems overloads read every matching
 * row with a data reader, copy each non-null column into a fresh instance that shares the same
 * QingBiaoBase, and key the results by OrderNum. The three-argument overload returns one flat
 * dictionary, and the two-argument one first groups rows by DanWeiGCNO. When an OrderNum repeats
 * within a dictionary, the later row goes into the instance's repeat list, read back through
 * GetRepeatQD, and both rows are flagged through Isduplicate.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;

namespace Alvorio.PingBiao.QingBiao.Entity
{
    /// <summary>
    /// Marked Serializable, so every instance field is part of the serialized state, including the
    /// QingBiaoBase reference and the repeat list.
    /// </summary>
    [Serializable]
    public class PingBiao_TB_MeasureItem
    {
        /// <summary>
        /// Backing fields for the column properties. Strings start as null, decimals as 0 and
        /// OperateDate as DateTime.MinValue, and a field keeps that default whenever its column
        /// comes back as DBNull or is not read at all.
        /// </summary>
        private string _BelongXiaQuCode;
        private string _OperateUserName;
        private DateTime _OperateDate;
        private int _Row_ID;
        private string _YearFlag;
        private string _RowGuid;
        private string _BiaoDuanGuid;
        private string _MeasureItemID;
        private string _OrderNum;
        private string _MeasureItemType;
        private string _Unit;
        private decimal _Quantity;
        private decimal _ZongHeUnitPrice;
        private decimal _LaborUnitPrice;
        private decimal _MaterialUnitPrice;
        private decimal _MachineUnitPrice;
        private decimal _OverheadUnitPrice;
        private decimal _Profit;
        private decimal _RiskUnitPrice;
        private decimal _ZongHeTotalPrice;
        private string _DANWEIGCNO;
        private string _DanWeiGCName;
        private string _DanWeiGuid;
        private string _DanWeiName;
        private decimal _QuFeiJS;
        private decimal _FeiLv;
        private string _Gcnr;
        private decimal _Zcf;
        private decimal _Fcf;
        private string _Jsgz;
        private string _MeasureItemName;
        private decimal _Zgj;
        private decimal _Zgr;
        private string _Xmtz;
        private string _ISBiaoDi;
        private decimal _ZongHeUnitPrice_OK;
        private decimal _ZongHeTotalPrice_OK;
        private string _ISValidCheckTZ;
        private string _ISMathErrCheckTZ;
        private string _GCType;
        private string _DuoQueX;
        private string _MeasureItemName_OK;

        /// <summary>
        /// Supplies the Database that both GetItems overloads query, and it is handed on to every
        /// item they create. It is set only in the constructor.
        /// </summary>
        private QingBiaoBase qbBase;

        /// <summary>
        /// Set to true by GetItems on both rows of a clash: the one kept in the dictionary and the
        /// one diverted to the repeat list. It stays false for rows whose OrderNum is unique in
        /// their dictionary.
        /// </summary>
        public bool Isduplicate
        {
            get { return _isduplicate; }
            set { _isduplicate = value; }
        }
        private bool _isduplicate = false;
        /// <summary>
        /// Per-instance list of rows that could not be added to a result dictionary. It is created
        /// once with the instance and is not cleared by either GetItems overload, so repeated calls
        /// on the same instance keep adding to it.
        /// </summary>
        private Collection<PingBiao_TB_MeasureItem> col = new Collection<PingBiao_TB_MeasureItem>();


        /// <summary>
        /// The passed QingBiaoBase is stored as it is. Both GetItems overloads read qbBase.Db
        /// straight away, so an instance built with null cannot run them.
        /// </summary>
        public PingBiao_TB_MeasureItem(QingBiaoBase qbBase)
        {
            this.qbBase = qbBase;
        }
        public string BelongXiaQuCode
        {
            get { return _BelongXiaQuCode; }
            set { _BelongXiaQuCode = value; }
        }
        public string OperateUserName
        {
            get { return _OperateUserName; }
            set { _OperateUserName = value; }
        }
        public DateTime OperateDate
        {
            get { return _OperateDate; }
            set { _OperateDate = value; }
        }
        public int Row_ID
        {
            get { return _Row_ID; }
            set { _Row_ID = value; }
        }
        public string YearFlag
        {
            get { return _YearFlag; }
            set { _YearFlag = value; }
        }
        public string RowGuid
        {
            get { return _RowGuid; }
            set { _RowGuid = value; }
        }
        public string BiaoDuanGuid
        {
            get { return _BiaoDuanGuid; }
            set { _BiaoDuanGuid = value; }
        }
        public string MeasureItemID
        {
            get { return _MeasureItemID; }
            set { _MeasureItemID = value; }
        }
        /// <summary>
        /// OrderNum is the dictionary key in both GetItems overloads. A DBNull OrderNum leaves it
        /// null, and such a row can never enter a dictionary and always ends up in the repeat list.
        /// </summary>
        public string OrderNum
        {
            get { return _OrderNum; }
            set { _OrderNum = value; }
        }
        public string MeasureItemType
        {
            get { return _MeasureItemType; }
            set { _MeasureItemType = value; }
        }
        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }
        /// <summary>
        /// Because a DBNull column is skipped, a stored NULL and a stored 0 both leave this and
        /// every other decimal property at 0, and callers cannot tell them apart.
        /// </summary>
        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        public decimal ZongHeUnitPrice
        {
            get { return _ZongHeUnitPrice; }
            set { _ZongHeUnitPrice = value; }
        }
        public decimal LaborUnitPrice
        {
            get { return _LaborUnitPrice; }
            set { _LaborUnitPrice = value; }
        }
        public decimal MaterialUnitPrice
        {
            get { return _MaterialUnitPrice; }
            set { _MaterialUnitPrice = value; }
        }
        public decimal MachineUnitPrice
        {
            get { return _MachineUnitPrice; }
            set { _MachineUnitPrice = value; }
        }
        public decimal OverheadUnitPrice
        {
            get { return _OverheadUnitPrice; }
            set { _OverheadUnitPrice = value; }
        }
        public decimal Profit
        {
            get { return _Profit; }
            set { _Profit = value; }
        }
        public decimal RiskUnitPrice
        {
            get { return _RiskUnitPrice; }
            set { _RiskUnitPrice = value; }
        }
        public decimal ZongHeTotalPrice
        {
            get { return _ZongHeTotalPrice; }
            set { _ZongHeTotalPrice = value; }
        }
        /// <summary>
        /// In the two-argument GetItems this property is filled from the column, while the grouping
        /// key is taken separately from the same column with ToString.
        /// </summary>
        public string DANWEIGCNO
        {
            get { return _DANWEIGCNO; }
            set { _DANWEIGCNO = value; }
        }
        public string DanWeiGCName
        {
            get { return _DanWeiGCName; }
            set { _DanWeiGCName = value; }
        }
        public string DanWeiGuid
        {
            get { return _DanWeiGuid; }
            set { _DanWeiGuid = value; }
        }
        public string DanWeiName
        {
            get { return _DanWeiName; }
            set { _DanWeiName = value; }
        }
        public decimal QuFeiJS
        {
            get { return _QuFeiJS; }
            set { _QuFeiJS = value; }
        }
        public decimal FeiLv
        {
            get { return _FeiLv; }
            set { _FeiLv = value; }
        }
        public string Gcnr
        {
            get { return _Gcnr; }
            set { _Gcnr = value; }
        }
        public decimal Zcf
        {
            get { return _Zcf; }
            set { _Zcf = value; }
        }
        public decimal Fcf
        {
            get { return _Fcf; }
            set { _Fcf = value; }
        }
        public string Jsgz
        {
            get { return _Jsgz; }
            set { _Jsgz = value; }
        }
        public string MeasureItemName
        {
            get { return _MeasureItemName; }
            set { _MeasureItemName = value; }
        }
        public decimal Zgj
        {
            get { return _Zgj; }
            set { _Zgj = value; }
        }
        public decimal Zgr
        {
            get { return _Zgr; }
            set { _Zgr = value; }
        }
        public string Xmtz
        {
            get { return _Xmtz; }
            set { _Xmtz = value; }
        }
        public string ISBiaoDi
        {
            get { return _ISBiaoDi; }
            set { _ISBiaoDi = value; }
        }
        public decimal ZongHeUnitPrice_OK
        {
            get { return _ZongHeUnitPrice_OK; }
            set { _ZongHeUnitPrice_OK = value; }
        }
        public decimal ZongHeTotalPrice_OK
        {
            get { return _ZongHeTotalPrice_OK; }
            set { _ZongHeTotalPrice_OK = value; }
        }
        public string ISValidCheckTZ
        {
            get { return _ISValidCheckTZ; }
            set { _ISValidCheckTZ = value; }
        }
        public string ISMathErrCheckTZ
        {
            get { return _ISMathErrCheckTZ; }
            set { _ISMathErrCheckTZ = value; }
        }

        /// <summary>
        /// 工程类型
        /// </summary>
        public string GCType
        {
            get { return _GCType; }
            set { _GCType = value; }
        }

        /// <summary>
        /// 多缺项标识
        /// </summary>
        public string DuoQueX
        {
            get { return _DuoQueX; }
            set { _DuoQueX = value; }
        }

        /// <summary>
        /// 调整后的措施项目名称
        /// </summary>
        public string MeasureItemName_OK
        {
            get { return _MeasureItemName_OK; }
            set { _MeasureItemName_OK = value; }
        }

        /// <summary>
        /// Returns the live list itself, not a copy, so callers see later additions and can change
        /// it. After a call it holds every row that collided on OrderNum, or had a null OrderNum,
        /// across all GetItems calls made on this instance.
        /// </summary>
        public Collection<PingBiao_TB_MeasureItem> GetRepeatQD()
        {
            return col;
        }
        /// <summary>
        /// 根据主键获取标段指定工程(未重载)
        /// </summary>
        /// <param name="BiaoDuanGuid">标段Guid</param>
        /// <param name="DanWeiGCNO">单位工程编号</param>
        /// <param name="DanWeiGuid">工程Guid</param>
        public Dictionary<string, PingBiao_TB_MeasureItem> GetItems(string BiaoDuanGuid,string DanWeiGCNO,string DanWeiGuid)
        {
            // Keyed by OrderNum. A row whose OrderNum is already present is not put here; it is
            // diverted to col.
            Dictionary<string, PingBiao_TB_MeasureItem> dic = new Dictionary<string, PingBiao_TB_MeasureItem>();

            Database db = this.qbBase.Db;
            // The placeholder prefix depends on the provider. When the factory's ToString text is
            // exactly the System.Data.OracleClient factory type name, colon placeholders are used;
            // any other factory, including other Oracle providers, gets @ placeholders. SELECT *
            // means each column name read below must exist in the table, or the reader lookup
            // fails.
            String sql = db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ? "SELECT * FROM PingBiao_TB_MeasureItem WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO AND DanWeiGuid=@DanWeiGuid " : "SELECT * FROM PingBiao_TB_MeasureItem WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGCNO=:DanWeiGCNO AND DanWeiGuid=:DanWeiGuid ";
            DbCommand dbc = db.GetSqlStringCommand(sql);
            // A CommandTimeout of 0 makes ADO.NET wait without limit, so a slow query blocks the
            // caller instead of timing out.
            dbc.CommandTimeout = 0;
            // The three filters are passed as string parameters, not spliced into the SQL. Null
            // arguments are not checked here and go to the provider as they are.
            db.AddInParameter(dbc, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbc, "DanWeiGCNO", DbType.String, DanWeiGCNO);
            db.AddInParameter(dbc, "DanWeiGuid", DbType.String, DanWeiGuid);
            // The reader is disposed when the block ends, even if a conversion inside the loop
            // throws. Rows read before the failure are then lost, since dic is never returned.
            using (IDataReader objIDataReader = db.ExecuteReader(dbc))
            {
                while (objIDataReader.Read())
                {
                    // Each row becomes a new instance built with the same QingBiaoBase, so a
                    // returned item can run GetItems itself. Its own repeat list starts empty.
                    PingBiao_TB_MeasureItem Item = new PingBiao_TB_MeasureItem(this.qbBase);
                    // Every column follows the same pattern: a DBNull check and then a Convert
                    // call. Row_ID therefore stays 0 for a NULL value, and a value that does not
                    // fit Int32 throws instead.
                    if (!Convert.IsDBNull(objIDataReader["Row_ID"]))
                    {
                        Item.Row_ID = Convert.ToInt32(objIDataReader["Row_ID"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["BiaoDuanGuid"]))
                    {
                        Item.BiaoDuanGuid = Convert.ToString(objIDataReader["BiaoDuanGuid"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["BiaoDuanGuid"]))
                    {
                        Item.BiaoDuanGuid = Convert.ToString(objIDataReader["BiaoDuanGuid"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MeasureItemID"]))
                    {
                        Item.MeasureItemID = Convert.ToString(objIDataReader["MeasureItemID"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["OrderNum"]))
                    {
                        Item.OrderNum = Convert.ToString(objIDataReader["OrderNum"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MeasureItemType"]))
                    {
                        Item.MeasureItemType = Convert.ToString(objIDataReader["MeasureItemType"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Unit"]))
                    {
                        Item.Unit = Convert.ToString(objIDataReader["Unit"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Quantity"]))
                    {
                        Item.Quantity = Convert.ToDecimal(objIDataReader["Quantity"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ZongHeUnitPrice"]))
                    {
                        Item.ZongHeUnitPrice = Convert.ToDecimal(objIDataReader["ZongHeUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["LaborUnitPrice"]))
                    {
                        Item.LaborUnitPrice = Convert.ToDecimal(objIDataReader["LaborUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MaterialUnitPrice"]))
                    {
                        Item.MaterialUnitPrice = Convert.ToDecimal(objIDataReader["MaterialUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MachineUnitPrice"]))
                    {
                        Item.MachineUnitPrice = Convert.ToDecimal(objIDataReader["MachineUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["OverheadUnitPrice"]))
                    {
                        Item.OverheadUnitPrice = Convert.ToDecimal(objIDataReader["OverheadUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Profit"]))
                    {
                        Item.Profit = Convert.ToDecimal(objIDataReader["Profit"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["RiskUnitPrice"]))
                    {
                        Item.RiskUnitPrice = Convert.ToDecimal(objIDataReader["RiskUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ZongHeTotalPrice"]))
                    {
                        Item.ZongHeTotalPrice = Convert.ToDecimal(objIDataReader["ZongHeTotalPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["DANWEIGCNO"]))
                    {
                        Item.DANWEIGCNO = Convert.ToString(objIDataReader["DANWEIGCNO"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["DanWeiGCName"]))
                    {
                        Item.DanWeiGCName = Convert.ToString(objIDataReader["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["DanWeiGuid"]))
                    {
                        Item.DanWeiGuid = Convert.ToString(objIDataReader["DanWeiGuid"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["DanWeiName"]))
                    {
                        Item.DanWeiName = Convert.ToString(objIDataReader["DanWeiName"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["QuFeiJS"]))
                    {
                        Item.QuFeiJS = Convert.ToDecimal(objIDataReader["QuFeiJS"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["FeiLv"]))
                    {
                        Item.FeiLv = Convert.ToDecimal(objIDataReader["FeiLv"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Gcnr"]))
                    {
                        Item.Gcnr = Convert.ToString(objIDataReader["Gcnr"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Zcf"]))
                    {
                        Item.Zcf = Convert.ToDecimal(objIDataReader["Zcf"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Fcf"]))
                    {
                        Item.Fcf = Convert.ToDecimal(objIDataReader["Fcf"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Jsgz"]))
                    {
                        Item.Jsgz = Convert.ToString(objIDataReader["Jsgz"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MeasureItemName"]))
                    {
                        Item.MeasureItemName = Convert.ToString(objIDataReader["MeasureItemName"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Zgj"]))
                    {
                        Item.Zgj = Convert.ToDecimal(objIDataReader["Zgj"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Zgr"]))
                    {
                        Item.Zgr = Convert.ToDecimal(objIDataReader["Zgr"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Xmtz"]))
                    {
                        Item.Xmtz = Convert.ToString(objIDataReader["Xmtz"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ISBiaoDi"]))
                    {
                        Item.ISBiaoDi = Convert.ToString(objIDataReader["ISBiaoDi"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ZongHeUnitPrice_OK"]))
                    {
                        Item.ZongHeUnitPrice_OK = Convert.ToDecimal(objIDataReader["ZongHeUnitPrice_OK"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ZongHeTotalPrice_OK"]))
                    {
                        Item.ZongHeTotalPrice_OK = Convert.ToDecimal(objIDataReader["ZongHeTotalPrice_OK"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ISValidCheckTZ"]))
                    {
                        Item.ISValidCheckTZ = Convert.ToString(objIDataReader["ISValidCheckTZ"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ISMathErrCheckTZ"]))
                    {
                        Item.ISMathErrCheckTZ = Convert.ToString(objIDataReader["ISMathErrCheckTZ"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["GCType"]))
                    {
                        Item.GCType = Convert.ToString(objIDataReader["GCType"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["DuoQueX"]))
                    {
                        Item.DuoQueX = Convert.ToString(objIDataReader["DuoQueX"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MeasureItemName_OK"]))
                    {
                        Item.MeasureItemName_OK = Convert.ToString(objIDataReader["MeasureItemName_OK"]);
                    }
                    // Dictionary.Add throws on a key already present and also on a null key, and
                    // the bare catch sends both cases down the same path.
                    try
                    {
                        dic.Add(Item.OrderNum, Item);
                    }
                    catch
                    {
                        // For example, OrderNum values "1", "2", "1" leave dic holding "1" and
                        // "2", put the third row in col, and flag both "1" rows. Three rows with
                        // "1" leave one entry in dic, two in col, and all three flagged. The row
                        // kept in dic is always the first one read.
                        col.Add(Item);
                        // The null check stops the indexer from throwing when the failure came
                        // from a null OrderNum. In that case only the diverted row is flagged,
                        // because no kept row shares its key.
                        if (Item.OrderNum != null) dic[Item.OrderNum].Isduplicate = true;
                        Item.Isduplicate = true;  
                    }
                }
            }
            // The dictionary is returned empty when no row matches. Diverted rows are reachable
            // only through GetRepeatQD on this same instance.
            return dic;
        }
        /// <summary>
        /// 根据主键获取标段指定工程(重载)
        /// </summary>
        /// <param name="BiaoDuanGuid">标段Guid</param>
        /// <param name="DanWeiGuid">工程Guid</param>
        public Dictionary<string, Dictionary<string, PingBiao_TB_MeasureItem>> GetItems(string BiaoDuanGuid, string DanWeiGuid)
        {
            // Outer key is DanWeiGCNO and inner key is OrderNum, so OrderNum only has to be unique
            // within one DanWeiGCNO group.
            Dictionary<string, Dictionary<string, PingBiao_TB_MeasureItem>> dic = new Dictionary<string, Dictionary<string, PingBiao_TB_MeasureItem>>();
            Database db = this.qbBase.Db;
            // Unlike the other overload, this one uses an explicit column list. Any column read in
            // the loop must appear in both the non-Oracle and the Oracle string, or the reader's
            // name lookup fails at run time. BiaoDuanGuid, RowGuid and the operator and year
            // columns are not selected.
            String sql = db.DbProviderFactory.ToString() != "System.Data.OracleClient.OracleClientFactory" ? "SELECT Row_ID,MeasureItemID,OrderNum,MeasureItemType,Unit,Quantity,ZongHeUnitPrice,LaborUnitPrice,MaterialUnitPrice,MachineUnitPrice,OverheadUnitPrice,Profit,RiskUnitPrice,ZongHeTotalPrice,DanWeiGCNO,DanWeiGCName,DanWeiGuid,DanWeiName,QuFeiJS,FeiLv,Gcnr,Jsgz,Zcf,Fcf,Jsgz,MeasureItemName,Zgj,Zgr,Xmtz,ISBiaoDi,ZongHeUnitPrice_OK,ZongHeTotalPrice_OK,ISValidCheckTZ,GCType,DuoQueX,MeasureItemName_OK,ISMathErrCheckTZ FROM PingBiao_TB_MeasureItem WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid " : "SELECT Row_ID,MeasureItemID,OrderNum,MeasureItemType,Unit,Quantity,ZongHeUnitPrice,LaborUnitPrice,MaterialUnitPrice,MachineUnitPrice,OverheadUnitPrice,Profit,RiskUnitPrice,ZongHeTotalPrice,DanWeiGCNO,DanWeiGCName,DanWeiGuid,DanWeiName,QuFeiJS,FeiLv,Gcnr,Jsgz,Zcf,Fcf,Jsgz,MeasureItemName,Zgj,Zgr,Xmtz,ISBiaoDi,ZongHeUnitPrice_OK,ZongHeTotalPrice_OK,ISValidCheckTZ,GCType,DuoQueX,MeasureItemName_OK,ISMathErrCheckTZ FROM PingBiao_TB_MeasureItem WHERE  BiaoDuanGuid=:BiaoDuanGuid AND DanWeiGuid=:DanWeiGuid ";
            DbCommand dbc = db.GetSqlStringCommand(sql);
            dbc.CommandTimeout = 0;
            // Only BiaoDuanGuid and DanWeiGuid filter the rows here. The unit project number is
            // not a filter and is recovered from each row for grouping.
            db.AddInParameter(dbc, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
            db.AddInParameter(dbc, "DanWeiGuid", DbType.String, DanWeiGuid);
            using (IDataReader objIDataReader = db.ExecuteReader(dbc))
            {
                while (objIDataReader.Read())
                {
                    // ToString on a DBNull value yields an empty string, so rows with no
                    // DanWeiGCNO all fall into one group under the key "" instead of throwing.
                    string DanWeiGCNO = objIDataReader["DanWeiGCNO"].ToString();
                    Dictionary<string, PingBiao_TB_MeasureItem> dicSub = null;
                    // The group is found or created before the item is built. A group whose only
                    // row had a null OrderNum therefore still appears in the result, but as an
                    // empty inner dictionary.
                    if (dic.ContainsKey(DanWeiGCNO)) dicSub = dic[DanWeiGCNO];
                    else
                    {
                        dicSub = new Dictionary<string, PingBiao_TB_MeasureItem>();
                        dic.Add(DanWeiGCNO, dicSub);
                    }
                    // Built with the same QingBiaoBase as this instance, as in the other overload.
                    PingBiao_TB_MeasureItem Item = new PingBiao_TB_MeasureItem(qbBase);

                    if (!Convert.IsDBNull(objIDataReader["Row_ID"]))
                    {
                        Item.Row_ID = Convert.ToInt32(objIDataReader["Row_ID"]);
                    }
                    // Taken from the argument instead of the row, since the column is not
                    // selected. Every item in the result therefore carries the value the caller
                    // passed in.
                    Item.BiaoDuanGuid = BiaoDuanGuid;
                    if (!Convert.IsDBNull(objIDataReader["MeasureItemID"]))
                    {
                        Item.MeasureItemID = Convert.ToString(objIDataReader["MeasureItemID"]);
                    }
                    // When this stays null, dicSub.Add below throws and the row goes to col
                    // instead of the group.
                    if (!Convert.IsDBNull(objIDataReader["OrderNum"]))
                    {
                        Item.OrderNum = Convert.ToString(objIDataReader["OrderNum"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MeasureItemType"]))
                    {
                        Item.MeasureItemType = Convert.ToString(objIDataReader["MeasureItemType"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Unit"]))
                    {
                        Item.Unit = Convert.ToString(objIDataReader["Unit"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Quantity"]))
                    {
                        Item.Quantity = Convert.ToDecimal(objIDataReader["Quantity"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ZongHeUnitPrice"]))
                    {
                        Item.ZongHeUnitPrice = Convert.ToDecimal(objIDataReader["ZongHeUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["LaborUnitPrice"]))
                    {
                        Item.LaborUnitPrice = Convert.ToDecimal(objIDataReader["LaborUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MaterialUnitPrice"]))
                    {
                        Item.MaterialUnitPrice = Convert.ToDecimal(objIDataReader["MaterialUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MachineUnitPrice"]))
                    {
                        Item.MachineUnitPrice = Convert.ToDecimal(objIDataReader["MachineUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["OverheadUnitPrice"]))
                    {
                        Item.OverheadUnitPrice = Convert.ToDecimal(objIDataReader["OverheadUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Profit"]))
                    {
                        Item.Profit = Convert.ToDecimal(objIDataReader["Profit"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["RiskUnitPrice"]))
                    {
                        Item.RiskUnitPrice = Convert.ToDecimal(objIDataReader["RiskUnitPrice"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ZongHeTotalPrice"]))
                    {
                        Item.ZongHeTotalPrice = Convert.ToDecimal(objIDataReader["ZongHeTotalPrice"]);
                    }
                    // This is the converted column value. It is null for a DBNull row, while the
                    // group key for that same row is "".
                    if (!Convert.IsDBNull(objIDataReader["DANWEIGCNO"]))
                    {
                        Item.DANWEIGCNO = Convert.ToString(objIDataReader["DANWEIGCNO"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["DanWeiGCName"]))
                    {
                        Item.DanWeiGCName = Convert.ToString(objIDataReader["DanWeiGCName"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["DanWeiGuid"]))
                    {
                        Item.DanWeiGuid = Convert.ToString(objIDataReader["DanWeiGuid"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["DanWeiName"]))
                    {
                        Item.DanWeiName = Convert.ToString(objIDataReader["DanWeiName"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["QuFeiJS"]))
                    {
                        Item.QuFeiJS = Convert.ToDecimal(objIDataReader["QuFeiJS"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["FeiLv"]))
                    {
                        Item.FeiLv = Convert.ToDecimal(objIDataReader["FeiLv"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Gcnr"]))
                    {
                        Item.Gcnr = Convert.ToString(objIDataReader["Gcnr"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Zcf"]))
                    {
                        Item.Zcf = Convert.ToDecimal(objIDataReader["Zcf"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Fcf"]))
                    {
                        Item.Fcf = Convert.ToDecimal(objIDataReader["Fcf"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Jsgz"]))
                    {
                        Item.Jsgz = Convert.ToString(objIDataReader["Jsgz"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MeasureItemName"]))
                    {
                        Item.MeasureItemName = Convert.ToString(objIDataReader["MeasureItemName"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Zgj"]))
                    {
                        Item.Zgj = Convert.ToDecimal(objIDataReader["Zgj"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Zgr"]))
                    {
                        Item.Zgr = Convert.ToDecimal(objIDataReader["Zgr"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["Xmtz"]))
                    {
                        Item.Xmtz = Convert.ToString(objIDataReader["Xmtz"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ISBiaoDi"]))
                    {
                        Item.ISBiaoDi = Convert.ToString(objIDataReader["ISBiaoDi"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ZongHeUnitPrice_OK"]))
                    {
                        Item.ZongHeUnitPrice_OK = Convert.ToDecimal(objIDataReader["ZongHeUnitPrice_OK"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ZongHeTotalPrice_OK"]))
                    {
                        Item.ZongHeTotalPrice_OK = Convert.ToDecimal(objIDataReader["ZongHeTotalPrice_OK"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ISValidCheckTZ"]))
                    {
                        Item.ISValidCheckTZ = Convert.ToString(objIDataReader["ISValidCheckTZ"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["ISMathErrCheckTZ"]))
                    {
                        Item.ISMathErrCheckTZ = Convert.ToString(objIDataReader["ISMathErrCheckTZ"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["GCType"]))
                    {
                        Item.GCType = Convert.ToString(objIDataReader["GCType"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["DuoQueX"]))
                    {
                        Item.DuoQueX = Convert.ToString(objIDataReader["DuoQueX"]);
                    }
                    if (!Convert.IsDBNull(objIDataReader["MeasureItemName_OK"]))
                    {
                        Item.MeasureItemName_OK = Convert.ToString(objIDataReader["MeasureItemName_OK"]);
                    }
                    // Duplicate detection is local to the group. Rows with OrderNum "1" under
                    // DanWeiGCNO "A" and under "B" both stay in the result, one per group. Only a
                    // second "1" under the same group is diverted.
                    try
                    {
                        dicSub.Add(Item.OrderNum, Item);
                    }
                    catch
                    {
                        // The later row goes to the shared repeat list, and both it and the row
                        // kept in dicSub are flagged. The repeat list does not record which group
                        // the clash came from beyond each item's own DANWEIGCNO.
                        col.Add(Item);
                        // If the failure came from a null OrderNum, no kept row is looked up and
                        // only the diverted item is flagged.
                        if (Item.OrderNum != null) dicSub[Item.OrderNum].Isduplicate = true;
                        Item.Isduplicate = true;  
                    }

                }
            }
            // Each outer entry holds at least the group created for its first row. Diverted rows
            // are not in this structure and are read through GetRepeatQD.
            return dic;
        }


    }
}
