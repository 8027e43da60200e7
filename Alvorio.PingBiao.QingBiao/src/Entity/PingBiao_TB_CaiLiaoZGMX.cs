/*
 * Holds one material line of a bid section (item, spec, unit, quantity, prices, supplier, and the
 * "_OK" adjusted values), read from the PingBiao_TB_CaiLiaoZGMX table through the Enterprise
 * Library Database supplied by a QingBiaoBase. The three GetItems overloads each run a
 * parameterized SELECT filtered by bid section and, optionally, supplier and supplier project
 * number, and copy each non-null column into a new instance that shares the caller's qbBase.
 * Results are keyed by Clbh: flat for one supplier project, one level deeper per DanWeiGCNO, or
 * two levels deeper with DanWeiGuid outermost. Rows that cannot be added under their Clbh are
 * collected on the querying instance and exposed through GetRepeatQD.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.ObjectModel;


namespace Alvorio.PingBiao.QingBiao.Entity
{
 /// <summary>
 /// 属性类
 /// </summary>
 [Serializable]
 public class PingBiao_TB_CaiLiaoZGMX
 {
     /// <summary>
     /// Source of the Database used by every GetItems overload; it is dereferenced without a check,
     /// so an instance built with null here throws NullReferenceException as soon as a query runs.
     /// </summary>
     QingBiaoBase qbBase = null;
     /// <summary>
     /// Rows rejected by Dictionary.Add during any GetItems call on this instance: a duplicate Clbh
     /// within the same inner dictionary, or a null Clbh (DBNull column), which makes Add throw
     /// ArgumentNullException. Nothing in this class clears it, so it accumulates across repeated
     /// calls on the same instance.
     /// </summary>
     private Collection<PingBiao_TB_CaiLiaoZGMX> col = new Collection<PingBiao_TB_CaiLiaoZGMX>();


     /// <summary>
     /// Each instance created by GetItems receives this same qbBase, so loaded rows can in turn run
     /// queries against the same database.
     /// </summary>
     public PingBiao_TB_CaiLiaoZGMX(QingBiaoBase qbBase)
     {
         this.qbBase = qbBase;
     }
     #region 属性
/// <summary>
/// BelongXiaQuCode, OperateUserName, OperateDate, Row_ID, YearFlag and RowGuid are never filled by
/// the GetItems overloads here, so loaded rows keep their defaults (null, DateTime.MinValue or 0).
/// </summary>
private string _BelongXiaQuCode; /// <summary>
/// 属性：BelongXiaQuCode
/// 说明：行政区划代码
/// </summary>
public string BelongXiaQuCode
{
    get{return _BelongXiaQuCode;}
    set{_BelongXiaQuCode=value;}
}
private string _OperateUserName; /// <summary>
/// 属性：OperateUserName
/// 说明：OperateUserName
/// </summary>
public string OperateUserName
{
    get{return _OperateUserName;}
    set{_OperateUserName=value;}
}
private System.DateTime _OperateDate; /// <summary>
/// 属性：OperateDate
/// 说明：OperateDate
/// </summary>
public System.DateTime OperateDate
{
    get{return _OperateDate;}
    set{_OperateDate=value;}
}
private int _Row_ID; /// <summary>
/// 属性：Row_ID
/// 说明：Row_ID
/// </summary>
public int Row_ID
{
    get{return _Row_ID;}
    set{_Row_ID=value;}
}
private string _YearFlag; /// <summary>
/// 属性：YearFlag
/// 说明：YearFlag
/// </summary>
public string YearFlag
{
    get{return _YearFlag;}
    set{_YearFlag=value;}
}
private string _RowGuid; /// <summary>
/// 属性：RowGuid
/// 说明：RowGuid
/// </summary>
public string RowGuid
{
    get{return _RowGuid;}
    set{_RowGuid=value;}
}
private string _Xh; /// <summary>
/// 属性：Xh
/// 说明：编号
/// </summary>
public string Xh
{
    get{return _Xh;}
    set{_Xh=value;}
}
private string _Mc; /// <summary>
/// 属性：Mc
/// 说明：材料名称
/// </summary>
public string Mc
{
    get{return _Mc;}
    set{_Mc=value;}
}
private string _Ggxh; /// <summary>
/// 属性：Ggxh
/// 说明：规格型号
/// </summary>
public string Ggxh
{
    get{return _Ggxh;}
    set{_Ggxh=value;}
}
private string _Dw; /// <summary>
/// 属性：Dw
/// 说明：单位
/// </summary>
public string Dw
{
    get{return _Dw;}
    set{_Dw=value;}
}
/// <summary>
/// Decimal properties such as this one stay 0 when the column is DBNull, so a loaded 0 cannot be
/// told apart from a missing value; string properties stay null instead.
/// </summary>
private decimal _Sl; /// <summary>
/// 属性：Sl
/// 说明：数量
/// </summary>
public decimal Sl
{
    get{return _Sl;}
    set{_Sl=value;}
}
private decimal _Dj; /// <summary>
/// 属性：Dj
/// 说明：单价
/// </summary>
public decimal Dj
{
    get{return _Dj;}
    set{_Dj=value;}
}
private decimal _Hj; /// <summary>
/// 属性：Hj
/// 说明：合价
/// </summary>
public decimal Hj
{
    get{return _Hj;}
    set{_Hj=value;}
}
private string _Bz; /// <summary>
/// 属性：Bz
/// 说明：备注
/// </summary>
public string Bz
{
    get{return _Bz;}
    set{_Bz=value;}
}
private string _BiaoDuanGuid; /// <summary>
/// 属性：BiaoDuanGuid
/// 说明：标段id
/// </summary>
public string BiaoDuanGuid
{
    get{return _BiaoDuanGuid;}
    set{_BiaoDuanGuid=value;}
}
private string _DanWeiGuid; /// <summary>
/// 属性：DanWeiGuid
/// 说明：材料材料供应商编号
/// </summary>
public string DanWeiGuid
{
    get{return _DanWeiGuid;}
    set{_DanWeiGuid=value;}
}
private string _DanWeiName; /// <summary>
/// 属性：DanWeiName
/// 说明：材料供应商名称
/// </summary>
public string DanWeiName
{
    get{return _DanWeiName;}
    set{_DanWeiName=value;}
}
private string _DanWeiGCNO; /// <summary>
/// 属性：DanWeiGCNO
/// 说明：材料供应商工程编号（投标时候有用）
/// </summary>
public string DanWeiGCNO
{
    get{return _DanWeiGCNO;}
    set{_DanWeiGCNO=value;}
}
private string _RcjId; /// <summary>
/// 属性：RcjId
/// 说明：材料id
/// </summary>
public string RcjId
{
    get{return _RcjId;}
    set{_RcjId=value;}
}
private string _Clbh; /// <summary>
/// 属性：Clbh
/// 说明：材料编码
/// </summary>
public string Clbh
{
    get{return _Clbh;}
    set{_Clbh=value;}
}
private string _DanWeiGCName; /// <summary>
/// 属性：DanWeiGCName
/// 说明：材料供应商工程名称（投标时候有用）
/// </summary>
public string DanWeiGCName
{
    get{return _DanWeiGCName;}
    set{_DanWeiGCName=value;}
}
private decimal _Hj_OK; /// <summary>
/// 属性：Hj_OK
/// 说明：修改后合计
/// </summary>
public decimal Hj_OK
{
    get{return _Hj_OK;}
    set{_Hj_OK=value;}
}
private string _ISBiaoDi; /// <summary>
/// 属性：ISBiaoDi
/// 说明：是否标底
/// </summary>
public string ISBiaoDi
{
    get{return _ISBiaoDi;}
    set{_ISBiaoDi=value;}
}
private string _DuoQueX; /// <summary>
/// 属性：DuoQueX
/// 说明：漏项
/// </summary>
public string DuoQueX
{
    get{return _DuoQueX;}
    set{_DuoQueX=value;}
}
private string _ISMathErrCheckTZ; /// <summary>
/// 属性：ISMathErrCheckTZ
/// 说明：是否存在计算错误
/// </summary>
public string ISMathErrCheckTZ
{
    get{return _ISMathErrCheckTZ;}
    set{_ISMathErrCheckTZ=value;}
}
private string _GCType; /// <summary>
/// 属性：GCType
/// 说明：GCType
/// </summary>
public string GCType
{
    get{return _GCType;}
    set{_GCType=value;}
}
private string _ISValidCheckTZ; /// <summary>
/// 属性：ISValidCheckTZ
/// 说明：是否有效
/// </summary>
public string ISValidCheckTZ
{
    get{return _ISValidCheckTZ;}
    set{_ISValidCheckTZ=value;}
}
private string _Mc_OK; /// <summary>
/// 属性：Mc_OK
/// 说明：修改后名称
/// </summary>
public string Mc_OK
{
    get{return _Mc_OK;}
    set{_Mc_OK=value;}
}
private string _Ggxh_OK; /// <summary>
/// 属性：Ggxh_OK
/// 说明：修改后规格
/// </summary>
public string Ggxh_OK
{
    get{return _Ggxh_OK;}
    set{_Ggxh_OK=value;}
}
private string _Dw_OK; /// <summary>
/// 属性：Dw_OK
/// 说明：修改后单位
/// </summary>
public string Dw_OK
{
    get{return _Dw_OK;}
    set{_Dw_OK=value;}
}
private decimal _Dj_OK; /// <summary>
/// 属性：Dj_OK
/// 说明：修改后单价
/// </summary>
public decimal Dj_OK
{
    get{return _Dj_OK;}
    set{_Dj_OK=value;}
}

/// <summary>
/// Returns the same Collection object held in col, not a copy, so changes by the caller are visible
/// to later calls and later GetItems calls keep appending to what the caller holds.
/// </summary>
public Collection<PingBiao_TB_CaiLiaoZGMX> GetRepeatQD()
{
    return this.col;
}


//取得投标的材料 供应商
public Dictionary<string, Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>>> GetItems(string BiaoDuanGuid)
{
    // Result shape is DanWeiGuid → DanWeiGCNO → Clbh → row. Example: three rows for supplier "A",
    // project "1" with Clbh "C01", "C02", "C01" give list["A"]["1"] holding C01 and C02, while the
    // second C01 row lands in col.
    Dictionary<string, Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>>> list = new Dictionary<string, Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>>>();

    Database db = this.qbBase.Db;
    // The column list excludes BiaoDuanGuid, which is why the row's BiaoDuanGuid is taken from the
    // argument further down.
    string s = "SELECT Xh,Mc,Ggxh,Dw,Sl,Dj,Hj,Bz,DanWeiGuid,DanWeiName,DanWeiGCNO,RcjId,Clbh,DanWeiGCName,Hj_OK,ISBiaoDi,DuoQueX,ISMathErrCheckTZ,GCType,ISValidCheckTZ,Mc_OK,Ggxh_OK,Dw_OK,Dj_OK FROM PingBiao_TB_CaiLiaoZGMX WHERE  BiaoDuanGuid=@BiaoDuanGuid ";
    // OracleClient binds named parameters with a ':' prefix, so every '@' in the SQL is swapped;
    // this only works because '@' appears nowhere else in the statement text.
    if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
    { s = s.Replace("@", ":"); }
    DbCommand dbc = db.GetSqlStringCommand(s);
    // A timeout of 0 makes ADO.NET wait indefinitely, so a slow query on a large section blocks
    // the caller rather than failing.
    dbc.CommandTimeout = 0;
    // The value is passed as a bound parameter, never concatenated into the SQL text.
    db.AddInParameter(dbc, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
    // The using block disposes the reader even if a conversion inside the loop throws, and the
    // exception still propagates to the caller.
    using (IDataReader dr = db.ExecuteReader(dbc))
    {
    while (dr.Read())
    {
        // DBNull.ToString() yields an empty string, so rows with a null DanWeiGCNO or DanWeiGuid
        // are grouped under the "" key instead of failing.
        string gcno = dr["DanWeiGCNO"].ToString();
        string gysid = dr["DanWeiGuid"].ToString();
        Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>> gysList = null;
        // Find-or-create for the supplier level: the first row of each DanWeiGuid creates its
        // inner dictionary, and later rows reuse it.
        if (list.ContainsKey( gysid)) gysList = list[gysid];
        else { gysList = new Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>>();list.Add(gysid, gysList); }
        Dictionary<string, PingBiao_TB_CaiLiaoZGMX> gysItems = null;
        // Same find-or-create for the project-number level inside the current supplier.
        if (gysList.ContainsKey(gcno)) gysItems = gysList[gcno];
        else { gysItems = new Dictionary<string, PingBiao_TB_CaiLiaoZGMX>(); gysList.Add(gcno, gysItems);}
        PingBiao_TB_CaiLiaoZGMX model = new PingBiao_TB_CaiLiaoZGMX( this.qbBase);
        		if (!Convert.IsDBNull(dr["Xh"]))
			{
			   model.Xh =Convert.ToString(dr["Xh"]);
			}
		if (!Convert.IsDBNull(dr["Mc"]))
			{
			   model.Mc =Convert.ToString(dr["Mc"]);
			}
		if (!Convert.IsDBNull(dr["Ggxh"]))
			{
			   model.Ggxh =Convert.ToString(dr["Ggxh"]);
			}
		if (!Convert.IsDBNull(dr["Dw"]))
			{
			   model.Dw =Convert.ToString(dr["Dw"]);
			}
		if (!Convert.IsDBNull(dr["Sl"]))
			{
			   // Convert.ToDecimal throws if the column holds a non-numeric value that cannot be
			   // converted, and that aborts the whole load.
			   model.Sl =Convert.ToDecimal(dr["Sl"]);
			}
		if (!Convert.IsDBNull(dr["Dj"]))
			{
			   model.Dj =Convert.ToDecimal(dr["Dj"]);
			}
		if (!Convert.IsDBNull(dr["Hj"]))
			{
			   model.Hj =Convert.ToDecimal(dr["Hj"]);
			}
		if (!Convert.IsDBNull(dr["Bz"]))
			{
			   model.Bz =Convert.ToString(dr["Bz"]);
			}
		
			// Set from the argument because the query filters on it but does not select it; all
			// rows therefore carry the exact string the caller passed.
			model.BiaoDuanGuid =BiaoDuanGuid;
		if (!Convert.IsDBNull(dr["DanWeiGuid"]))
			{
			   model.DanWeiGuid =Convert.ToString(dr["DanWeiGuid"]);
			}
		if (!Convert.IsDBNull(dr["DanWeiName"]))
			{
			   model.DanWeiName =Convert.ToString(dr["DanWeiName"]);
			}
		if (!Convert.IsDBNull(dr["DanWeiGCNO"]))
			{
			   model.DanWeiGCNO =Convert.ToString(dr["DanWeiGCNO"]);
			}
		if (!Convert.IsDBNull(dr["RcjId"]))
			{
			   model.RcjId =Convert.ToString(dr["RcjId"]);
			}
		if (!Convert.IsDBNull(dr["Clbh"]))
			{
			   model.Clbh =Convert.ToString(dr["Clbh"]);
			}
		if (!Convert.IsDBNull(dr["DanWeiGCName"]))
			{
			   model.DanWeiGCName =Convert.ToString(dr["DanWeiGCName"]);
			}
		if (!Convert.IsDBNull(dr["Hj_OK"]))
			{
			   model.Hj_OK =Convert.ToDecimal(dr["Hj_OK"]);
			}
		if (!Convert.IsDBNull(dr["ISBiaoDi"]))
			{
			   model.ISBiaoDi =Convert.ToString(dr["ISBiaoDi"]);
			}
		if (!Convert.IsDBNull(dr["DuoQueX"]))
			{
			   model.DuoQueX =Convert.ToString(dr["DuoQueX"]);
			}
		if (!Convert.IsDBNull(dr["ISMathErrCheckTZ"]))
			{
			   model.ISMathErrCheckTZ =Convert.ToString(dr["ISMathErrCheckTZ"]);
			}
		if (!Convert.IsDBNull(dr["GCType"]))
			{
			   model.GCType =Convert.ToString(dr["GCType"]);
			}
		if (!Convert.IsDBNull(dr["ISValidCheckTZ"]))
			{
			   model.ISValidCheckTZ =Convert.ToString(dr["ISValidCheckTZ"]);
			}
		if (!Convert.IsDBNull(dr["Mc_OK"]))
			{
			   model.Mc_OK =Convert.ToString(dr["Mc_OK"]);
			}
		if (!Convert.IsDBNull(dr["Ggxh_OK"]))
			{
			   model.Ggxh_OK =Convert.ToString(dr["Ggxh_OK"]);
			}
		if (!Convert.IsDBNull(dr["Dw_OK"]))
			{
			   model.Dw_OK =Convert.ToString(dr["Dw_OK"]);
			}
		if (!Convert.IsDBNull(dr["Dj_OK"]))
			{
			   model.Dj_OK =Convert.ToDecimal(dr["Dj_OK"]);
			}


        // Add throws on a duplicate or null Clbh; the bare catch routes such rows to col so the
        // rest of the result set still loads, and the first row with a given Clbh wins in the
        // dictionary.
        try
        {
            gysItems.Add(model.Clbh, model);
        }
        catch
        {
                col.Add(model);
        }
        
    }
    }
    // An unknown section yields an empty dictionary, not null.
    return list;
}

/// <summary>
/// Flat lookup for one supplier project: rows matching all three arguments, keyed by Clbh only.
/// Example: project rows C01, C02, C01 return two entries, and the repeated C01 goes to col.
/// </summary>
public Dictionary<string,PingBiao_TB_CaiLiaoZGMX> GetItems(string BiaoDuanGuid,string DanWeiGCNO,string DanWeiGuid)
{
    Dictionary<string, PingBiao_TB_CaiLiaoZGMX> list = new Dictionary<string, PingBiao_TB_CaiLiaoZGMX>();

    Database db = this.qbBase.Db;
    // SELECT * means every column read below must exist in the table, or the reader indexer
    // throws; unlike the other overloads, extra table columns are fetched but ignored.
    string s = "SELECT * FROM PingBiao_TB_CaiLiaoZGMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGCNO=@DanWeiGCNO AND DanWeiGuid=@DanWeiGuid ";
    if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
    { s = s.Replace("@", ":"); }
    DbCommand dbc = db.GetSqlStringCommand(s);
    dbc.CommandTimeout = 0;
    // Parameter order matches the placeholders, so providers that bind by position still work,
    // while Oracle uses the ':' names produced above.
    db.AddInParameter(dbc, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
    db.AddInParameter(dbc, "DanWeiGCNO", DbType.String, DanWeiGCNO);
    db.AddInParameter(dbc, "DanWeiGuid", DbType.String, DanWeiGuid);
    // No grouping is needed here because all three filters already fix supplier and project, so
    // each row goes straight into one dictionary.
    using (IDataReader dr = db.ExecuteReader(dbc))
    {
    while (dr.Read())
    {
        PingBiao_TB_CaiLiaoZGMX model = new PingBiao_TB_CaiLiaoZGMX( this.qbBase);
            if (!Convert.IsDBNull(dr["Xh"]))
			{
			   model.Xh =Convert.ToString(dr["Xh"]);
			}
		if (!Convert.IsDBNull(dr["Mc"]))
			{
			   model.Mc =Convert.ToString(dr["Mc"]);
			}
		if (!Convert.IsDBNull(dr["Ggxh"]))
			{
			   model.Ggxh =Convert.ToString(dr["Ggxh"]);
			}
		if (!Convert.IsDBNull(dr["Dw"]))
			{
			   model.Dw =Convert.ToString(dr["Dw"]);
			}
		if (!Convert.IsDBNull(dr["Sl"]))
			{
			   model.Sl =Convert.ToDecimal(dr["Sl"]);
			}
		if (!Convert.IsDBNull(dr["Dj"]))
			{
			   model.Dj =Convert.ToDecimal(dr["Dj"]);
			}
		if (!Convert.IsDBNull(dr["Hj"]))
			{
			   model.Hj =Convert.ToDecimal(dr["Hj"]);
			}
		if (!Convert.IsDBNull(dr["Bz"]))
			{
			   model.Bz =Convert.ToString(dr["Bz"]);
			}
		// Read from the row because SELECT * includes it; since it also matched the filter, it
		// normally equals the argument, but it stays null if the column is DBNull.
		if (!Convert.IsDBNull(dr["BiaoDuanGuid"]))
			{
			   model.BiaoDuanGuid =Convert.ToString(dr["BiaoDuanGuid"]);
			}
		if (!Convert.IsDBNull(dr["DanWeiGuid"]))
			{
			   model.DanWeiGuid =Convert.ToString(dr["DanWeiGuid"]);
			}
		if (!Convert.IsDBNull(dr["DanWeiName"]))
			{
			   model.DanWeiName =Convert.ToString(dr["DanWeiName"]);
			}
		if (!Convert.IsDBNull(dr["DanWeiGCNO"]))
			{
			   model.DanWeiGCNO =Convert.ToString(dr["DanWeiGCNO"]);
			}
		if (!Convert.IsDBNull(dr["RcjId"]))
			{
			   model.RcjId =Convert.ToString(dr["RcjId"]);
			}
		if (!Convert.IsDBNull(dr["Clbh"]))
			{
			   model.Clbh =Convert.ToString(dr["Clbh"]);
			}
		if (!Convert.IsDBNull(dr["DanWeiGCName"]))
			{
			   model.DanWeiGCName =Convert.ToString(dr["DanWeiGCName"]);
			}
		if (!Convert.IsDBNull(dr["Hj_OK"]))
			{
			   // Adjusted totals and prices keep 0 when the adjusted column is null; nothing here
			   // copies Hj or Dj into them.
			   model.Hj_OK =Convert.ToDecimal(dr["Hj_OK"]);
			}
		if (!Convert.IsDBNull(dr["ISBiaoDi"]))
			{
			   model.ISBiaoDi =Convert.ToString(dr["ISBiaoDi"]);
			}
		if (!Convert.IsDBNull(dr["DuoQueX"]))
			{
			   model.DuoQueX =Convert.ToString(dr["DuoQueX"]);
			}
		if (!Convert.IsDBNull(dr["ISMathErrCheckTZ"]))
			{
			   model.ISMathErrCheckTZ =Convert.ToString(dr["ISMathErrCheckTZ"]);
			}
		if (!Convert.IsDBNull(dr["GCType"]))
			{
			   model.GCType =Convert.ToString(dr["GCType"]);
			}
		if (!Convert.IsDBNull(dr["ISValidCheckTZ"]))
			{
			   model.ISValidCheckTZ =Convert.ToString(dr["ISValidCheckTZ"]);
			}
		if (!Convert.IsDBNull(dr["Mc_OK"]))
			{
			   model.Mc_OK =Convert.ToString(dr["Mc_OK"]);
			}
		if (!Convert.IsDBNull(dr["Ggxh_OK"]))
			{
			   model.Ggxh_OK =Convert.ToString(dr["Ggxh_OK"]);
			}
		if (!Convert.IsDBNull(dr["Dw_OK"]))
			{
			   model.Dw_OK =Convert.ToString(dr["Dw_OK"]);
			}
		if (!Convert.IsDBNull(dr["Dj_OK"]))
			{
			   model.Dj_OK =Convert.ToDecimal(dr["Dj_OK"]);
			}


        // Same duplicate handling as the other overloads; with no grouping, any two rows in this
        // project sharing a Clbh collide.
        try
        {
            list.Add(model.Clbh, model);
        }
        catch
        {
            col.Add(model);
        }
    }
    }


    // Callers get an empty dictionary when no row matches the three keys.
    return list;
}


//取得评标的材料 供应商
public Dictionary<string, Dictionary<string,PingBiao_TB_CaiLiaoZGMX>> GetItems(string BiaoDuanGuid,string DanWeiGuid)
{
    // Result shape is DanWeiGCNO → Clbh → row for one supplier in one section. Example: supplier
    // rows in projects "1" and "2", both with Clbh "C01", do not collide, because each project has
    // its own inner dictionary.
    Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>> list = new Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>>();

    Database db = this.qbBase.Db;
    // Same column list as the supplier-grouped overload, so BiaoDuanGuid is again filled from the
    // argument, while DanWeiGuid comes from the row.
    string s = "SELECT Xh,Mc,Ggxh,Dw,Sl,Dj,Hj,Bz,DanWeiGuid,DanWeiName,DanWeiGCNO,RcjId,Clbh,DanWeiGCName,Hj_OK,ISBiaoDi,DuoQueX,ISMathErrCheckTZ,GCType,ISValidCheckTZ,Mc_OK,Ggxh_OK,Dw_OK,Dj_OK FROM PingBiao_TB_CaiLiaoZGMX WHERE  BiaoDuanGuid=@BiaoDuanGuid AND DanWeiGuid=@DanWeiGuid ";
    if (db.DbProviderFactory.ToString() == "System.Data.OracleClient.OracleClientFactory")
    { s = s.Replace("@", ":"); }
    DbCommand dbc = db.GetSqlStringCommand(s);
    dbc.CommandTimeout = 0;
    db.AddInParameter(dbc, "BiaoDuanGuid", DbType.String, BiaoDuanGuid);
    db.AddInParameter(dbc, "DanWeiGuid", DbType.String, DanWeiGuid);
    using (IDataReader dr = db.ExecuteReader(dbc))
    {
    while (dr.Read())
    {
        // A null DanWeiGCNO becomes "" through DBNull.ToString(), so such rows share one group
        // keyed by the empty string.
        string gcno = dr["DanWeiGCNO"].ToString();
        Dictionary<string, PingBiao_TB_CaiLiaoZGMX> gysItems = null;
        // Find-or-create for the project level, so the first row of each project number creates
        // its dictionary.
        if (list.ContainsKey(gcno)) gysItems = list[gcno];
        else { gysItems = new Dictionary<string, PingBiao_TB_CaiLiaoZGMX>(); list.Add(gcno, gysItems); }
        PingBiao_TB_CaiLiaoZGMX model = new PingBiao_TB_CaiLiaoZGMX(this.qbBase);
        		if (!Convert.IsDBNull(dr["Xh"]))
			{
			   model.Xh =Convert.ToString(dr["Xh"]);
			}
		if (!Convert.IsDBNull(dr["Mc"]))
			{
			   model.Mc =Convert.ToString(dr["Mc"]);
			}
		if (!Convert.IsDBNull(dr["Ggxh"]))
			{
			   model.Ggxh =Convert.ToString(dr["Ggxh"]);
			}
		if (!Convert.IsDBNull(dr["Dw"]))
			{
			   model.Dw =Convert.ToString(dr["Dw"]);
			}
		if (!Convert.IsDBNull(dr["Sl"]))
			{
			   model.Sl =Convert.ToDecimal(dr["Sl"]);
			}
		if (!Convert.IsDBNull(dr["Dj"]))
			{
			   model.Dj =Convert.ToDecimal(dr["Dj"]);
			}
		if (!Convert.IsDBNull(dr["Hj"]))
			{
			   model.Hj =Convert.ToDecimal(dr["Hj"]);
			}
		if (!Convert.IsDBNull(dr["Bz"]))
			{
			   model.Bz =Convert.ToString(dr["Bz"]);
			}
		
			// Assigned unconditionally, so this value never depends on the row's data.
			model.BiaoDuanGuid =BiaoDuanGuid;
		if (!Convert.IsDBNull(dr["DanWeiGuid"]))
			{
			   model.DanWeiGuid =Convert.ToString(dr["DanWeiGuid"]);
			}
		if (!Convert.IsDBNull(dr["DanWeiName"]))
			{
			   model.DanWeiName =Convert.ToString(dr["DanWeiName"]);
			}
		if (!Convert.IsDBNull(dr["DanWeiGCNO"]))
			{
			   model.DanWeiGCNO =Convert.ToString(dr["DanWeiGCNO"]);
			}
		if (!Convert.IsDBNull(dr["RcjId"]))
			{
			   model.RcjId =Convert.ToString(dr["RcjId"]);
			}
		if (!Convert.IsDBNull(dr["Clbh"]))
			{
			   model.Clbh =Convert.ToString(dr["Clbh"]);
			}
		if (!Convert.IsDBNull(dr["DanWeiGCName"]))
			{
			   model.DanWeiGCName =Convert.ToString(dr["DanWeiGCName"]);
			}
		if (!Convert.IsDBNull(dr["Hj_OK"]))
			{
			   model.Hj_OK =Convert.ToDecimal(dr["Hj_OK"]);
			}
		if (!Convert.IsDBNull(dr["ISBiaoDi"]))
			{
			   model.ISBiaoDi =Convert.ToString(dr["ISBiaoDi"]);
			}
		if (!Convert.IsDBNull(dr["DuoQueX"]))
			{
			   model.DuoQueX =Convert.ToString(dr["DuoQueX"]);
			}
		if (!Convert.IsDBNull(dr["ISMathErrCheckTZ"]))
			{
			   model.ISMathErrCheckTZ =Convert.ToString(dr["ISMathErrCheckTZ"]);
			}
		if (!Convert.IsDBNull(dr["GCType"]))
			{
			   model.GCType =Convert.ToString(dr["GCType"]);
			}
		if (!Convert.IsDBNull(dr["ISValidCheckTZ"]))
			{
			   model.ISValidCheckTZ =Convert.ToString(dr["ISValidCheckTZ"]);
			}
		if (!Convert.IsDBNull(dr["Mc_OK"]))
			{
			   model.Mc_OK =Convert.ToString(dr["Mc_OK"]);
			}
		if (!Convert.IsDBNull(dr["Ggxh_OK"]))
			{
			   model.Ggxh_OK =Convert.ToString(dr["Ggxh_OK"]);
			}
		if (!Convert.IsDBNull(dr["Dw_OK"]))
			{
			   model.Dw_OK =Convert.ToString(dr["Dw_OK"]);
			}
		if (!Convert.IsDBNull(dr["Dj_OK"]))
			{
			   model.Dj_OK =Convert.ToDecimal(dr["Dj_OK"]);
			}


        // Collisions are counted only within one project group here; rejected rows join col
        // alongside any rows from earlier calls on this instance.
        try
        {
            gysItems.Add(model.Clbh, model);
        }
        catch
        {
            col.Add(model);
        }
    }
    }
    // An empty dictionary comes back when the supplier has no rows in the section.
    return list;
}


#endregion
}
}
