/*
 * Builds and caches the evaluation check objects for one BiaoDuanGuid. A project-type code picks
 * each check's implementation, and an optional add-on assembly beside the binaries can replace any
 * built-in class. The constructor stores its inputs, finds the add-on file and creates and
 * initializes five configuration objects once. Each check property then follows one path:
 * GetOutDllType looks up a fixed type name in the add-on; the getter instantiates it if found and
 * castable, otherwise builds the built-in class; InitQingBiaoBase then gives it the shared
 * configs, DQInfo and a back-reference to this factory, and calls its Init. For some project types
 * a property returns a fresh, uncached base object instead.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web;
using System.IO;
using System.Reflection;
namespace Alvorio.PingBiao.QingBiao
{
    /// <summary>
    /// Holds at most one cached instance per check kind. ProjectType is assigned only in the
    /// constructor, so a property's field only ever holds an object built by one branch. Every
    /// object a property returns has been through InitQingBiaoBase, so callers never need to set it
    /// up themselves. Properties can be read in any order once construction has finished.
    /// </summary>
    public class QingBiaoFactory
    {
        /// <summary>
        /// 符合会标表清单和报价指定要求检查
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_QingDanAccordCheck = null;
        /// <summary>
        /// 重点材料审查 2014-03-12
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_OKCsxm1Mx = null;
        /// <summary>
        /// 措施项目1名单明细表 2014-03-12
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_OKMeasureItem = null;
        /// <summary>
        /// 其他项目清单 2014-03-12
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_OKOtherItem = null;
        /// <summary>
        /// 暂列金额明细表 2014-03-12
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_OKZanLieJEMX = null;
        /// <summary>
        /// 材料暂估价格一览表 2014-03-12
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_OKCaiLiaoZGMX = null;
        /// <summary>
        /// DB_PingBiao_Eval_DZ1ZYGCZGJMX专业工程暂估价表 2014-03-12
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_OKZhuanYeGCZGJMX = null;
        /// <summary>
        /// 计日工表 2014-03-12
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_OKJiRiGMX = null;
        /// <summary>
        /// 发包人供应材料设备一览表 2014-03-12
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_OKFbrgyclMx = null;
        /// <summary>
        /// 合价是否超过20万报价说明代理人签字盖章
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_QuFeiCheck = null;
        /// <summary>
        /// 数学错误说明
        /// </summary>
        private QingBiaoBase iDB_PingBiao_Eval_MathErrors = null;
        /// <summary>
        /// 外部检查
        /// </summary>
        private Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_ExternCheck iDB_PingBiao_Eval_ExternCheck = null;

        /// <summary>
        /// Passed unchanged as the first argument of every check's Init. It is not read anywhere
        /// else in this class.
        /// </summary>
        string BiaoDuanGuid = "";
        /// <summary>
        /// Handed to every check's Init. The factory itself runs no query through it.
        /// </summary>
        Database db = null;
        /// <summary>
        /// Shared by every check built here, since the same reference goes to each Init. The
        /// factory never opens or closes it. The constructor reads its ConnectionString, so a null
        /// connection makes construction throw before any config exists.
        /// </summary>
        DbConnection conn = null;
        /// <summary>
        /// Forwarded to all five config constructors and copied into each check's DQInfo property.
        /// It is a string, so a check keeps the value it had when the check was built.
        /// </summary>
        string DQInfo = "";
        /// <summary>
        /// Compared with == in every getter. "1" to "6" select a branch and any other value takes
        /// the final else branch. This includes the empty default, null, " 1" and "01", because the
        /// comparison is exact and ordinal.
        /// </summary>
        string ProjectType = "";
        /// <summary>
        /// Either the full path of an existing add-on file or an empty string. GetOutDllType reads
        /// empty as "no add-on", and every getter then builds its built-in class.
        /// </summary>
        string dllPath = "";
        /// <summary>
        /// Runs once per factory. It stores the inputs, resolves the add-on path, then builds and
        /// initializes all five configs, whatever ProjectType is. The property getters depend on
        /// the configs being ready, because InitQingBiaoBase copies them into each check. An
        /// exception from any config constructor or Init leaves this constructor, and no factory is
        /// returned.
        /// </summary>
        public QingBiaoFactory(string BiaoDuanGuid, Database db, System.Data.Common.DbConnection conn, string DQInfo, string ProjectType)
        {
            // The parameters have the same names as the fields, so the this. prefix is what stores
            // them. The config calls below read the parameters conn and DQInfo directly, not these
            // fields.
            this.BiaoDuanGuid = BiaoDuanGuid;
            this.db = db;
            this.conn = conn;
            this.DQInfo = DQInfo;
            this.ProjectType = ProjectType;
            // During an ASP.NET request the add-on is looked for in the site's bin folder through
            // Server.MapPath. Outside a request HttpContext.Current is null, and the folder of
            // this assembly's own file is used instead.
            if (HttpContext.Current != null)
                dllPath = HttpContext.Current.Server.MapPath("~/bin") + "/QDPDFWriterDlg.dll";
            else
            {
                // Location is the full file path this assembly was loaded from. Only its folder is
                // kept, so the add-on must sit beside this assembly when no web request is active.
                string path = this.GetType().Assembly.Location;
                // The folder is taken with the platform's own separator.
                path = Path.GetDirectoryName(path);
                // Path.Combine adds a separator between folder and file name only when the folder
                // does not already end with one.
                dllPath = Path.Combine(path, "QDPDFWriterDlg.dll");
            }
            // The file is checked only here, once. A file added after construction is never seen
            // by this factory, and all its lookups keep returning null.
            if (!File.Exists(dllPath))
                dllPath = "";
            // The flag is true when the connection string contains ace.oledb.12.0 in any letter
            // case, because the string is lowered before the Contains test. For example, a string
            // holding ACE.OLEDB.12.0 or Ace.OleDb.12.0 gives true, and one without that text gives
            // false. The same test is repeated for every config below, so all five get the same
            // flag.
            QingBiaoCfg = new QingBiaoConfig(conn.ConnectionString.ToLower().Contains("ace.oledb.12.0"), DQInfo);
            // Init is called straight after each config is created, so any check that receives the
            // config gets it already initialized.
            QingBiaoCfg.Init();

            // This config is built and initialized for every factory. ProjectType does not decide
            // which configs exist; it only decides which check classes are chosen.
            QingBiaoCfgJT = new QingBiaoConfigJT(conn.ConnectionString.ToLower().Contains("ace.oledb.12.0"), DQInfo);
            QingBiaoCfgJT.Init();

            // Gets the same flag and DQInfo text as the other configs. It is handed to every
            // check, including checks chosen for other project types.
            QingBiaoCfgSL = new QingBiaoConfigSL(conn.ConnectionString.ToLower().Contains("ace.oledb.12.0"), DQInfo);
            QingBiaoCfgSL.Init();

            // The order of the five config constructions does not matter to the getters, because
            // no getter can run until the constructor has returned.
            QingBiaoCfgTL = new QingBiaoConfigTL(conn.ConnectionString.ToLower().Contains("ace.oledb.12.0"), DQInfo);
            QingBiaoCfgTL.Init();

            // This is the last config. After this line every field that InitQingBiaoBase reads is
            // set.
            QingBiaoCfgTD = new QingBiaoConfigTD(conn.ConnectionString.ToLower().Contains("ace.oledb.12.0"), DQInfo);
            QingBiaoCfgTD.Init();
        }
        /// <summary>
        /// Backing field for the main config. Replacing it through the setter affects only checks
        /// built afterwards. Checks already cached keep the reference they were given when
        /// InitQingBiaoBase ran.
        /// </summary>
        QingBiaoConfig _QingBiaoCfg;
        /// <summary>
        /// The setter does not call Init, so an object assigned here must already be initialized by
        /// the caller before any new check reads it.
        /// </summary>
        public QingBiaoConfig QingBiaoCfg
        {
            set { _QingBiaoCfg = value; }
            get { return _QingBiaoCfg; }
        }
        /// <summary>
        /// The replace-after-construction rule described for the main config also applies to this
        /// config and the three that follow.
        /// </summary>
        QingBiaoConfigJT _QingBiaoCfgJT;
        /// <summary>
        /// A value set here reaches only the JT config of checks built after the assignment.
        /// </summary>
        public QingBiaoConfigJT QingBiaoCfgJT
        {
            set { _QingBiaoCfgJT = value; }
            get { return _QingBiaoCfgJT; }
        }

        /// <summary>
        /// Backing field for the SL config. It is filled once by the constructor unless a caller
        /// replaces it.
        /// </summary>
        QingBiaoConfigSL _QingBiaoCfgSL;
        public QingBiaoConfigSL QingBiaoCfgSL
        {
            set { _QingBiaoCfgSL = value; }
            get { return _QingBiaoCfgSL; }
        }
        /// <summary>
        /// Backing field for the TL config. Checks already built keep their earlier reference.
        /// </summary>
        QingBiaoConfigTL _QingBiaoCfgTL;
        public QingBiaoConfigTL QingBiaoCfgTL
        {
            set { _QingBiaoCfgTL = value; }
            get { return _QingBiaoCfgTL; }
        }
        /// <summary>
        /// Backing field for the TD config. Like the others, it is copied by reference into each
        /// new check.
        /// </summary>
        QingBiaoConfigTD _QingBiaoCfgTD;
        public QingBiaoConfigTD QingBiaoCfgTD
        {
            set { _QingBiaoCfgTD = value; }
            get { return _QingBiaoCfgTD; }
        }
        /// <summary>
        /// 获取组件
        /// </summary>
        /// <param name="TypeName"></param>
        /// <returns></returns>
        public Type GetOutDllType(string TypeName)
        {
            // An empty dllPath means the constructor found no add-on file. Null is returned, and
            // the caller builds its built-in class instead.
            if (!string.IsNullOrEmpty(dllPath))
            {
                // Every lookup calls Assembly.LoadFile with the exact path resolved in the
                // constructor. Nothing here caches the Assembly object between calls.
                Assembly assembly = Assembly.LoadFile(dllPath);
                // GetType returns null when the assembly has no type with exactly this full name,
                // including case and namespace. An add-on can therefore replace only some checks
                // and leave the rest to the built-in classes.
                return assembly.GetType(TypeName);
            }
            // Null is the "not available" result every caller tests before calling
            // Activator.CreateInstance.
            return null;
        }
        /// <summary>
        /// 符合会标表清单和报价指定要求检查
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_QingDanAccordCheck
        {
            // Each ProjectType branch runs the same cache-or-build steps and differs only in the
            // add-on type name and the built-in namespace. "1" and the default use Eco, "2"
            // Eco_JT, "3" Eco_SL, "4" Eco_H, "5" DorvaTo and "6" Eco_TL.
            get
            {
                // _type is assigned only inside a build block, right before it is tested, so reads
                // that hit the cache never touch it.
                Type _type;
                // == on strings is an exact ordinal comparison. For example, ProjectType "1 " with
                // a trailing space skips this branch and ends in the default branch, which here
                // builds the same Eco class.
                if (ProjectType == "1")
                {
                    // The cache test sits inside each branch. The first read builds and
                    // initializes the object, and later reads return it without calling
                    // InitQingBiaoBase again, so Init runs once per cached check.
                    if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                    {
                        // The add-on type name uses the same namespace layout as the built-in one,
                        // e.g. "QDPDFWriterDlg.QingBiao.Eco_JT.X" for
                        // Alvorio.PingBiao.QingBiao.Eco_JT.X. A renamed built-in class needs its
                        // string renamed too.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_QingDanAccordCheck");
                        // If the add-on has the type, Activator.CreateInstance needs a public
                        // parameterless constructor, and any exception it throws leaves the
                        // getter. A type that exists but does not derive from QingBiaoBase makes
                        // the as cast give null instead of throwing.
                        if (_type != null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        // This fallback covers both a missing add-on type and a failed cast, so
                        // the field is never null when InitQingBiaoBase is reached.
                        if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_QingDanAccordCheck();
                        // Initialization comes after the fallback, so whichever class was chosen
                        // gets the configs, DQInfo and its Init call.
                        InitQingBiaoBase(iDB_PingBiao_Eval_QingDanAccordCheck);
                    }
                    // Returns the same object on every later read as long as ProjectType stays
                    // "1".
                    return iDB_PingBiao_Eval_QingDanAccordCheck;
                }
                else if (ProjectType == "2")
                {
                    if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                    {
                        // For "2" the add-on name has the Eco_JT segment, and the built-in
                        // fallback is the Eco_JT class of this assembly.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_JT.DB_PingBiao_Eval_QingDanAccordCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = new Alvorio.PingBiao.QingBiao.Eco_JT.DB_PingBiao_Eval_QingDanAccordCheck();
                        InitQingBiaoBase(iDB_PingBiao_Eval_QingDanAccordCheck);
                    }
                    return iDB_PingBiao_Eval_QingDanAccordCheck;
                }
                else if (ProjectType == "3")
                {
                    if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                    {
                        // For "3" the lookup name and the fallback both use the Eco_SL namespace.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_SL.DB_PingBiao_Eval_QingDanAccordCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = new Alvorio.PingBiao.QingBiao.Eco_SL.DB_PingBiao_Eval_QingDanAccordCheck();
                        InitQingBiaoBase(iDB_PingBiao_Eval_QingDanAccordCheck);
                    }
                    return iDB_PingBiao_Eval_QingDanAccordCheck;
                }
                else if (ProjectType == "4")
                {
                    if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                    {
                        // For "4" the lookup name and the fallback both use the Eco_H namespace.
                        // This property is one of the few that builds a specialized check for this
                        // code.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_H.DB_PingBiao_Eval_QingDanAccordCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = new Alvorio.PingBiao.QingBiao.Eco_H.DB_PingBiao_Eval_QingDanAccordCheck();
                        InitQingBiaoBase(iDB_PingBiao_Eval_QingDanAccordCheck);
                    }
                    return iDB_PingBiao_Eval_QingDanAccordCheck;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                    {
                        // For "5" the lookup name and the fallback both use the DorvaTo namespace.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_QingDanAccordCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_QingDanAccordCheck();
                        InitQingBiaoBase(iDB_PingBiao_Eval_QingDanAccordCheck);
                    }
                    return iDB_PingBiao_Eval_QingDanAccordCheck;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                    {
                        // For "6" the lookup name and the fallback both use the Eco_TL namespace.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_QingDanAccordCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_QingDanAccordCheck();
                        InitQingBiaoBase(iDB_PingBiao_Eval_QingDanAccordCheck);
                    }
                    return iDB_PingBiao_Eval_QingDanAccordCheck;
                }

                else //未指定工程类型
                {
                    // The default branch repeats the "1" branch: same add-on name and same Eco
                    // class. Null or an unknown code therefore gives the same check as "1".
                    if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                    {
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_QingDanAccordCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_QingDanAccordCheck == null)
                            iDB_PingBiao_Eval_QingDanAccordCheck = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_QingDanAccordCheck();
                        InitQingBiaoBase(iDB_PingBiao_Eval_QingDanAccordCheck);
                    }
                    return iDB_PingBiao_Eval_QingDanAccordCheck;
                }
            }
        }
        /// <summary>
        /// 重点材料审查 2014-03-12
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_OKCsxm1Mx
        {
            // Only "1", "5", "6" and the default build and cache a specialized check here. "2",
            // "3" and "4" get a plain QingBiaoBase instead.
            get
            {
                // _type is declared once for the whole getter. Only the branches that look up an
                // add-on type use it.
                Type _type;
                if (ProjectType == "1")
                {
                    if (iDB_PingBiao_Eval_OKCsxm1Mx == null)
                    {
                        // For "1" the lookup name has no namespace segment between QingBiao and
                        // the class name, the same as in the default branch.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKCsxm1Mx");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKCsxm1Mx = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKCsxm1Mx == null)
                            iDB_PingBiao_Eval_OKCsxm1Mx = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKCsxm1Mx();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKCsxm1Mx);
                    }
                    return iDB_PingBiao_Eval_OKCsxm1Mx;
                }
                else if (ProjectType == "2")
                {
                    // A new base object is created and initialized on every read and is never
                    // stored in the field. Two reads therefore give two different objects, and
                    // Init runs each time with the same BiaoDuanGuid, db and conn.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "3")
                {
                    // Same uncached base object as for "2". The add-on is not consulted for this
                    // code.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "4")
                {
                    // Same uncached base object. Eco_H has no class for this check among the
                    // branches here.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_OKCsxm1Mx == null)
                    {
                        // For "5" the first read looks up the DorvaTo name in the add-on. If it is
                        // absent, the DorvaTo class of this assembly is built and cached.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_OKCsxm1Mx");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKCsxm1Mx = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKCsxm1Mx == null)
                            iDB_PingBiao_Eval_OKCsxm1Mx = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_OKCsxm1Mx();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKCsxm1Mx);
                    }
                    return iDB_PingBiao_Eval_OKCsxm1Mx;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_OKCsxm1Mx == null)
                    {
                        // For "6" the Eco_TL name is looked up first. The built-in Eco_TL class is
                        // the fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_OKCsxm1Mx");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKCsxm1Mx = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKCsxm1Mx == null)
                            iDB_PingBiao_Eval_OKCsxm1Mx = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_OKCsxm1Mx();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKCsxm1Mx);
                    }
                    return iDB_PingBiao_Eval_OKCsxm1Mx;
                }
                else //未指定工程类型
                {
                    if (iDB_PingBiao_Eval_OKCsxm1Mx == null)
                    {
                        // In the default branch the add-on name is the same as in the "1" branch.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKCsxm1Mx");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKCsxm1Mx = Activator.CreateInstance(_type) as Eco.DB_PingBiao_Eval_OKCsxm1Mx;
                        if (iDB_PingBiao_Eval_OKCsxm1Mx == null)
                            iDB_PingBiao_Eval_OKCsxm1Mx = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKCsxm1Mx();
                        // Reached with either the add-on object or the Eco fallback, never with
                        // null.
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKCsxm1Mx);
                    }
                    return iDB_PingBiao_Eval_OKCsxm1Mx;
                }
            }
        }
        /// <summary>
        /// 措施项目1名单明细表 2014-03-12
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_OKMeasureItem
        {
            // Same shape as the previous property: cached specialized checks for "1", "5", "6" and
            // the default, and fresh uncached base objects for "2" to "4".
            get
            {
                Type _type;
                if (ProjectType == "1")
                {
                    if (iDB_PingBiao_Eval_OKMeasureItem == null)
                    {
                        // The "1" branch looks the type up without a namespace segment and falls
                        // back to the Eco class.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKMeasureItem");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKMeasureItem = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKMeasureItem == null)
                            iDB_PingBiao_Eval_OKMeasureItem = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKMeasureItem();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKMeasureItem);
                    }
                    return iDB_PingBiao_Eval_OKMeasureItem;
                }
                else if (ProjectType == "2")
                {
                    // Each read for "2" creates and initializes a new base object. Changes a
                    // caller makes to one returned object are not seen through the next read.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "3")
                {
                    // Same per-read base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "4")
                {
                    // Same per-read base object. The add-on file is never opened for this code.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_OKMeasureItem == null)
                    {
                        // For "5" the add-on can supply the DorvaTo type. Without one, the DorvaTo
                        // built-in class is cached.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_OKMeasureItem");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKMeasureItem = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKMeasureItem == null)
                            iDB_PingBiao_Eval_OKMeasureItem = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_OKMeasureItem();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKMeasureItem);
                    }
                    return iDB_PingBiao_Eval_OKMeasureItem;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_OKMeasureItem == null)
                    {
                        // For "6" the Eco_TL name is looked up first, and the Eco_TL built-in
                        // class is the fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_OKMeasureItem");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKMeasureItem = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKMeasureItem == null)
                            iDB_PingBiao_Eval_OKMeasureItem = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_OKMeasureItem();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKMeasureItem);
                    }
                    return iDB_PingBiao_Eval_OKMeasureItem;
                }
                else //未指定工程类型
                {
                    if (iDB_PingBiao_Eval_OKMeasureItem == null)
                    {
                        // The default branch uses the same add-on name and Eco class as "1", so an
                        // unset ProjectType gives the "1" behaviour.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKMeasureItem");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKMeasureItem = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKMeasureItem == null)
                            iDB_PingBiao_Eval_OKMeasureItem = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKMeasureItem();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKMeasureItem);
                    }
                    return iDB_PingBiao_Eval_OKMeasureItem;
                }
            }
        }
        /// <summary>
        /// 其他项目清单 2014-03-12
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_OKOtherItem
        {
            // Follows the same split as the two properties above: specialized and cached for "1",
            // "5", "6" and the default, plain and uncached for "2" to "4".
            get
            {
                Type _type;
                if (ProjectType == "1")
                {
                    if (iDB_PingBiao_Eval_OKOtherItem == null)
                    {
                        // For "1" the first read tries the add-on type and otherwise builds the
                        // Eco class. Either object is stored in the field for later reads.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKOtherItem");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKOtherItem = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKOtherItem == null)
                            iDB_PingBiao_Eval_OKOtherItem = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKOtherItem();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKOtherItem);
                    }
                    return iDB_PingBiao_Eval_OKOtherItem;
                }
                else if (ProjectType == "2")
                {
                    // A fresh base object on every read for "2". Its Init runs with the factory's
                    // current values each time.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "3")
                {
                    // Same as the "2" branch: nothing is cached.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "4")
                {
                    // Same as the "2" branch: nothing is cached, and no add-on lookup is made.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_OKOtherItem == null)
                    {
                        // For "5" the lookup name is
                        // QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_OKOtherItem. If the
                        // add-on lacks it, DorvaTo.DB_PingBiao_Eval_OKOtherItem from this assembly
                        // is built.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_OKOtherItem");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKOtherItem = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKOtherItem == null)
                            iDB_PingBiao_Eval_OKOtherItem = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_OKOtherItem();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKOtherItem);
                    }
                    return iDB_PingBiao_Eval_OKOtherItem;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_OKOtherItem == null)
                    {
                        // For "6" the Eco_TL name is looked up, with the Eco_TL class as the
                        // fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_OKOtherItem");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKOtherItem = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKOtherItem == null)
                            iDB_PingBiao_Eval_OKOtherItem = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_OKOtherItem();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKOtherItem);
                    }
                    return iDB_PingBiao_Eval_OKOtherItem;
                }
                else //未指定工程类型
                {
                    if (iDB_PingBiao_Eval_OKOtherItem == null)
                    {
                        // The default branch matches the "1" branch in both lookup name and
                        // fallback class.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKOtherItem");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKOtherItem = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKOtherItem == null)
                            iDB_PingBiao_Eval_OKOtherItem = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKOtherItem();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKOtherItem);
                    }
                    return iDB_PingBiao_Eval_OKOtherItem;
                }
            }
        }
        /// <summary>
        /// 暂列金额明细表 2014-03-12
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_OKZanLieJEMX
        {
            // This property has its own split. "2" and "3" look up an add-on type with a different
            // class name and, if none is found, cache an initialized plain QingBiaoBase. "4" gets
            // an uncached base object, and the remaining codes follow the usual pattern.
            get
            {
                Type _type;
                if (ProjectType == "1")
                {
                    if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                    {
                        // For "1" the usual name without a namespace segment is tried first, then
                        // the Eco class.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKZanLieJEMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKZanLieJEMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKZanLieJEMX);
                    }
                    return iDB_PingBiao_Eval_OKZanLieJEMX;
                }
                else if (ProjectType == "2")
                {
                    if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                    {
                        // The class name looked up here differs from this property's name. The
                        // built-in fallback for "2" is QingBiaoBase itself, not a specialized
                        // class.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_JT.DB_PingBiao_Eval_ZanDingAccordCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        // Unlike the uncached branches, this base object is stored in the field,
                        // so later reads return it without another Init.
                        if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = new QingBiaoBase();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKZanLieJEMX);
                    }
                    return iDB_PingBiao_Eval_OKZanLieJEMX;
                }
                else if (ProjectType == "3")
                {
                    if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                    {
                        // The "3" branch looks up the same Eco_JT name as the "2" branch above.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_JT.DB_PingBiao_Eval_ZanDingAccordCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        // As for "2", the fallback is a plain QingBiaoBase, and it is cached.
                        if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = new QingBiaoBase();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKZanLieJEMX);
                    }
                    return iDB_PingBiao_Eval_OKZanLieJEMX;
                }
                else if (ProjectType == "4")
                {
                    // "4" is the only code that gets a new, uncached base object on each read of
                    // this property.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                    {
                        // For "5" the DorvaTo name and class are used.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_OKZanLieJEMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_OKZanLieJEMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKZanLieJEMX);
                    }
                    return iDB_PingBiao_Eval_OKZanLieJEMX;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                    {
                        // For "6" the Eco_TL name and class are used.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_OKZanLieJEMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_OKZanLieJEMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKZanLieJEMX);
                    }
                    return iDB_PingBiao_Eval_OKZanLieJEMX;
                }
                else //未指定工程类型
                {
                    if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                    {
                        // The default branch uses the same lookup and fallback as "1".
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKZanLieJEMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKZanLieJEMX == null)
                            iDB_PingBiao_Eval_OKZanLieJEMX = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKZanLieJEMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKZanLieJEMX);
                    }
                    return iDB_PingBiao_Eval_OKZanLieJEMX;
                }
            }
        }
        /// <summary>
        /// 材料暂估价格一览表 2014-03-12
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_OKCaiLiaoZGMX
        {
            // Only "1", "5", "6" and the default build a specialized, cached check. "2" to "4"
            // return a new base object on every read.
            get
            {
                Type _type;
                if (ProjectType == "1")
                {
                    if (iDB_PingBiao_Eval_OKCaiLiaoZGMX == null)
                    {
                        // For "1" the add-on can override this check by defining the type name in
                        // its QingBiao namespace; otherwise the Eco class is used.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKCaiLiaoZGMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKCaiLiaoZGMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKCaiLiaoZGMX == null)
                            iDB_PingBiao_Eval_OKCaiLiaoZGMX = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKCaiLiaoZGMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKCaiLiaoZGMX);
                    }
                    return iDB_PingBiao_Eval_OKCaiLiaoZGMX;
                }
                else if (ProjectType == "2")
                {
                    // Each read for "2" returns a new base object that has already passed through
                    // InitQingBiaoBase.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "3")
                {
                    // Same uncached base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "4")
                {
                    // Same uncached base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_OKCaiLiaoZGMX == null)
                    {
                        // For "5" the DorvaTo add-on type is tried before the DorvaTo built-in
                        // class.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_OKCaiLiaoZGMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKCaiLiaoZGMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKCaiLiaoZGMX == null)
                            iDB_PingBiao_Eval_OKCaiLiaoZGMX = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_OKCaiLiaoZGMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKCaiLiaoZGMX);
                    }
                    return iDB_PingBiao_Eval_OKCaiLiaoZGMX;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_OKCaiLiaoZGMX == null)
                    {
                        // For "6" the Eco_TL add-on type is tried before the Eco_TL built-in
                        // class.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_OKCaiLiaoZGMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKCaiLiaoZGMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKCaiLiaoZGMX == null)
                            iDB_PingBiao_Eval_OKCaiLiaoZGMX = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_OKCaiLiaoZGMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKCaiLiaoZGMX);
                    }
                    return iDB_PingBiao_Eval_OKCaiLiaoZGMX;
                }
                else //未指定工程类型
                {
                    if (iDB_PingBiao_Eval_OKCaiLiaoZGMX == null)
                    {
                        // The default branch uses the "1" lookup name and the Eco fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKCaiLiaoZGMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKCaiLiaoZGMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKCaiLiaoZGMX == null)
                            iDB_PingBiao_Eval_OKCaiLiaoZGMX = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKCaiLiaoZGMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKCaiLiaoZGMX);
                    }
                    return iDB_PingBiao_Eval_OKCaiLiaoZGMX;
                }
            }
        }
        /// <summary>
        /// DB_PingBiao_Eval_DZ1ZYGCZGJMX专业工程暂估价表 2014-03-12
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_OKZhuanYeGCZGJMX
        {
            // Same branch layout as the material price property above: cached for "1", "5", "6"
            // and the default, fresh base objects for "2" to "4".
            get
            {
                Type _type;
                if (ProjectType == "1")
                {
                    if (iDB_PingBiao_Eval_OKZhuanYeGCZGJMX == null)
                    {
                        // For "1" a missing or non-derived add-on type leads to the Eco class
                        // below.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKZhuanYeGCZGJMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKZhuanYeGCZGJMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKZhuanYeGCZGJMX == null)
                            iDB_PingBiao_Eval_OKZhuanYeGCZGJMX = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKZhuanYeGCZGJMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKZhuanYeGCZGJMX);
                    }
                    return iDB_PingBiao_Eval_OKZhuanYeGCZGJMX;
                }
                else if (ProjectType == "2")
                {
                    // Each read creates a new base object. Nothing is kept in the field for this
                    // code.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "3")
                {
                    // Same per-read base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "4")
                {
                    // Same per-read base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_OKZhuanYeGCZGJMX == null)
                    {
                        // For "5" the lookup uses the DorvaTo segment.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_OKZhuanYeGCZGJMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKZhuanYeGCZGJMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKZhuanYeGCZGJMX == null)
                            iDB_PingBiao_Eval_OKZhuanYeGCZGJMX = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_OKZhuanYeGCZGJMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKZhuanYeGCZGJMX);
                    }
                    return iDB_PingBiao_Eval_OKZhuanYeGCZGJMX;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_OKZhuanYeGCZGJMX == null)
                    {
                        // For "6" the lookup uses the Eco_TL segment.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_OKZhuanYeGCZGJMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKZhuanYeGCZGJMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKZhuanYeGCZGJMX == null)
                            iDB_PingBiao_Eval_OKZhuanYeGCZGJMX = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_OKZhuanYeGCZGJMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKZhuanYeGCZGJMX);
                    }
                    return iDB_PingBiao_Eval_OKZhuanYeGCZGJMX;
                }
                else //未指定工程类型
                {
                    if (iDB_PingBiao_Eval_OKZhuanYeGCZGJMX == null)
                    {
                        // The default branch is the same as the "1" branch.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKZhuanYeGCZGJMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKZhuanYeGCZGJMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKZhuanYeGCZGJMX == null)
                            iDB_PingBiao_Eval_OKZhuanYeGCZGJMX = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKZhuanYeGCZGJMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKZhuanYeGCZGJMX);
                    }
                    return iDB_PingBiao_Eval_OKZhuanYeGCZGJMX;
                }
            }
        }
        /// <summary>
        /// DB_PingBiao_Eval_DZ1JiRiGMX计日工表 2014-03-12
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_OKJiRiGMX
        {
            // Same branch layout again: specialized and cached for "1", "5", "6" and the default,
            // plain and uncached for "2" to "4".
            get
            {
                Type _type;
                if (ProjectType == "1")
                {
                    if (iDB_PingBiao_Eval_OKJiRiGMX == null)
                    {
                        // For "1" the add-on type is tried first and the Eco class is the
                        // fallback. The result is cached for later reads.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKJiRiGMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKJiRiGMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKJiRiGMX == null)
                            iDB_PingBiao_Eval_OKJiRiGMX = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKJiRiGMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKJiRiGMX);
                    }
                    return iDB_PingBiao_Eval_OKJiRiGMX;
                }
                else if (ProjectType == "2")
                {
                    // A new base object is built for each read with code "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "3")
                {
                    // Same per-read base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "4")
                {
                    // Same per-read base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_OKJiRiGMX == null)
                    {
                        // For "5" the DorvaTo lookup and fallback are used.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_OKJiRiGMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKJiRiGMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKJiRiGMX == null)
                            iDB_PingBiao_Eval_OKJiRiGMX = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_OKJiRiGMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKJiRiGMX);
                    }
                    return iDB_PingBiao_Eval_OKJiRiGMX;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_OKJiRiGMX == null)
                    {
                        // For "6" the Eco_TL lookup and fallback are used.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_OKJiRiGMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKJiRiGMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKJiRiGMX == null)
                            iDB_PingBiao_Eval_OKJiRiGMX = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_OKJiRiGMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKJiRiGMX);
                    }
                    return iDB_PingBiao_Eval_OKJiRiGMX;
                }
                else //未指定工程类型
                {
                    if (iDB_PingBiao_Eval_OKJiRiGMX == null)
                    {
                        // The default branch repeats the "1" lookup and Eco fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKJiRiGMX");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKJiRiGMX = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKJiRiGMX == null)
                            iDB_PingBiao_Eval_OKJiRiGMX = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKJiRiGMX();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKJiRiGMX);
                    }
                    return iDB_PingBiao_Eval_OKJiRiGMX;
                }
            }
        }
        /// <summary>
        /// DB_PingBiao_Eval_DZ1FsgrygMX发包人供应材料设备一览表 2014-03-12
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_OKFbrgyclMx
        {
            // Same branch layout as the properties above: cached specialized checks for "1", "5",
            // "6" and the default, new base objects for "2" to "4".
            get
            {
                Type _type;
                if (ProjectType == "1")
                {
                    if (iDB_PingBiao_Eval_OKFbrgyclMx == null)
                    {
                        // For "1" the type name without a namespace segment is tried, then the Eco
                        // class.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKFbrgyclMx");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKFbrgyclMx = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKFbrgyclMx == null)
                            iDB_PingBiao_Eval_OKFbrgyclMx = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKFbrgyclMx();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKFbrgyclMx);
                    }
                    return iDB_PingBiao_Eval_OKFbrgyclMx;
                }
                else if (ProjectType == "2")
                {
                    // Code "2" gets a new base object on every read, so no state carries over
                    // between reads.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "3")
                {
                    // Same per-read base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "4")
                {
                    // Same per-read base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_OKFbrgyclMx == null)
                    {
                        // For "5" the DorvaTo name is looked up, and the DorvaTo class is the
                        // fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_OKFbrgyclMx");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKFbrgyclMx = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKFbrgyclMx == null)
                            iDB_PingBiao_Eval_OKFbrgyclMx = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_OKFbrgyclMx();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKFbrgyclMx);
                    }
                    return iDB_PingBiao_Eval_OKFbrgyclMx;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_OKFbrgyclMx == null)
                    {
                        // For "6" the Eco_TL name is looked up, and the Eco_TL class is the
                        // fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_OKFbrgyclMx");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKFbrgyclMx = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKFbrgyclMx == null)
                            iDB_PingBiao_Eval_OKFbrgyclMx = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_OKFbrgyclMx();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKFbrgyclMx);
                    }
                    return iDB_PingBiao_Eval_OKFbrgyclMx;
                }
                else //未指定工程类型
                {
                    if (iDB_PingBiao_Eval_OKFbrgyclMx == null)
                    {
                        // The default branch is the same as "1".
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_OKFbrgyclMx");
                        if (_type != null)
                            iDB_PingBiao_Eval_OKFbrgyclMx = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_OKFbrgyclMx == null)
                            iDB_PingBiao_Eval_OKFbrgyclMx = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKFbrgyclMx();
                        InitQingBiaoBase(iDB_PingBiao_Eval_OKFbrgyclMx);
                    }
                    return iDB_PingBiao_Eval_OKFbrgyclMx;
                }
            }
        }
        /// <summary>
        /// 合价是否超过20万报价说明代理人签字盖章
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_QuFeiCheck
        {
            // Same layout as the detail-table properties: cached for "1", "5", "6" and the
            // default, new base objects for "2" to "4".
            get
            {
                Type _type;
                if (ProjectType == "1")
                {
                    if (iDB_PingBiao_Eval_QuFeiCheck == null)
                    {
                        // For "1" an add-on type with this name replaces the Eco class when it
                        // derives from QingBiaoBase.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_QuFeiCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_QuFeiCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_QuFeiCheck == null)
                            iDB_PingBiao_Eval_QuFeiCheck = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_QuFeiCheck();
                        InitQingBiaoBase(iDB_PingBiao_Eval_QuFeiCheck);
                    }
                    return iDB_PingBiao_Eval_QuFeiCheck;
                }
                else if (ProjectType == "2")
                {
                    // Code "2" returns a new base object on each read.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "3")
                {
                    // Same per-read base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "4")
                {
                    // Same per-read base object as for "2".
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_QuFeiCheck == null)
                    {
                        // For "5" the DorvaTo name is looked up, with the DorvaTo class as the
                        // fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_QuFeiCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_QuFeiCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_QuFeiCheck == null)
                            iDB_PingBiao_Eval_QuFeiCheck = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_QuFeiCheck();
                        InitQingBiaoBase(iDB_PingBiao_Eval_QuFeiCheck);
                    }
                    return iDB_PingBiao_Eval_QuFeiCheck;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_QuFeiCheck == null)
                    {
                        // For "6" the Eco_TL name is looked up, with the Eco_TL class as the
                        // fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_QuFeiCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_QuFeiCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_QuFeiCheck == null)
                            iDB_PingBiao_Eval_QuFeiCheck = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_QuFeiCheck();
                        InitQingBiaoBase(iDB_PingBiao_Eval_QuFeiCheck);
                    }
                    return iDB_PingBiao_Eval_QuFeiCheck;
                }
                else //未指定工程类型
                {
                    if (iDB_PingBiao_Eval_QuFeiCheck == null)
                    {
                        // The default branch is the same as "1".
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_QuFeiCheck");
                        if (_type != null)
                            iDB_PingBiao_Eval_QuFeiCheck = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_QuFeiCheck == null)
                            iDB_PingBiao_Eval_QuFeiCheck = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_QuFeiCheck();
                        InitQingBiaoBase(iDB_PingBiao_Eval_QuFeiCheck);
                    }
                    return iDB_PingBiao_Eval_QuFeiCheck;
                }
            }
        }
        /// <summary>
        /// 数学错误说明
        /// </summary>
        public QingBiaoBase DB_PingBiao_Eval_MathErrors
        {
            // This property has specialized checks for "2" (Eco_JT) and "3" (Eco_SL) as well. Only
            // "4" gets an uncached base object.
            get
            {
                Type _type;
                if (ProjectType == "1")
                {
                    if (iDB_PingBiao_Eval_MathErrors == null)
                    {
                        // For "1" the add-on type is tried and the Eco class is the fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_MathErrors");
                        if (_type != null)
                            iDB_PingBiao_Eval_MathErrors = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_MathErrors == null)
                            iDB_PingBiao_Eval_MathErrors = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_MathErrors();
                        InitQingBiaoBase(iDB_PingBiao_Eval_MathErrors);
                    }
                    return iDB_PingBiao_Eval_MathErrors;
                }
                else if (ProjectType == "2")
                {
                    if (iDB_PingBiao_Eval_MathErrors == null)
                    {
                        // For "2" the Eco_JT name is looked up and the Eco_JT built-in class is
                        // the fallback, as in the list-conformity property.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_JT.DB_PingBiao_Eval_MathErrors");
                        if (_type != null)
                            iDB_PingBiao_Eval_MathErrors = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_MathErrors == null)
                            iDB_PingBiao_Eval_MathErrors = new Alvorio.PingBiao.QingBiao.Eco_JT.DB_PingBiao_Eval_MathErrors();
                        InitQingBiaoBase(iDB_PingBiao_Eval_MathErrors);
                    }
                    return iDB_PingBiao_Eval_MathErrors;
                }
                else if (ProjectType == "3")
                {
                    if (iDB_PingBiao_Eval_MathErrors == null)
                    {
                        // For "3" the Eco_SL name is looked up and the Eco_SL built-in class is
                        // the fallback.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_SL.DB_PingBiao_Eval_MathErrors");
                        if (_type != null)
                            iDB_PingBiao_Eval_MathErrors = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_MathErrors == null)
                            iDB_PingBiao_Eval_MathErrors = new Alvorio.PingBiao.QingBiao.Eco_SL.DB_PingBiao_Eval_MathErrors();
                        InitQingBiaoBase(iDB_PingBiao_Eval_MathErrors);
                    }
                    return iDB_PingBiao_Eval_MathErrors;
                }
                else if (ProjectType == "4")
                {
                    // "4" returns a new base object on each read. The Eco_H namespace has no class
                    // for this check here.
                    QingBiaoBase bb = new QingBiaoBase();
                    InitQingBiaoBase(bb);
                    return bb;
                }
                else if (ProjectType == "5")
                {
                    if (iDB_PingBiao_Eval_MathErrors == null)
                    {
                        // For "5" the DorvaTo lookup and fallback are used.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_MathErrors");
                        if (_type != null)
                            iDB_PingBiao_Eval_MathErrors = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_MathErrors == null)
                            iDB_PingBiao_Eval_MathErrors = new Alvorio.PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_MathErrors();
                        InitQingBiaoBase(iDB_PingBiao_Eval_MathErrors);
                    }
                    return iDB_PingBiao_Eval_MathErrors;
                }
                else if (ProjectType == "6")
                {
                    if (iDB_PingBiao_Eval_MathErrors == null)
                    {
                        // For "6" the Eco_TL lookup and fallback are used.
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.Eco_TL.DB_PingBiao_Eval_MathErrors");
                        if (_type != null)
                            iDB_PingBiao_Eval_MathErrors = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_MathErrors == null)
                            iDB_PingBiao_Eval_MathErrors = new Alvorio.PingBiao.QingBiao.Eco_TL.DB_PingBiao_Eval_MathErrors();
                        InitQingBiaoBase(iDB_PingBiao_Eval_MathErrors);
                    }
                    return iDB_PingBiao_Eval_MathErrors;
                }
                else //未指定工程类型
                {
                    if (iDB_PingBiao_Eval_MathErrors == null)
                    {
                        // The default branch uses the same name and class as "1".
                        _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_MathErrors");
                        if (_type != null)
                            iDB_PingBiao_Eval_MathErrors = Activator.CreateInstance(_type) as QingBiaoBase;
                        if (iDB_PingBiao_Eval_MathErrors == null)
                            iDB_PingBiao_Eval_MathErrors = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_MathErrors();
                        InitQingBiaoBase(iDB_PingBiao_Eval_MathErrors);
                    }
                    return iDB_PingBiao_Eval_MathErrors;
                }
            }
        }
        /// <summary>
        /// 外部检查
        /// </summary>
        public Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_ExternCheck DB_PingBiao_Eval_ExternCheck
        {
            // Ignores ProjectType. Every code uses the same add-on name and the Eco class, and the
            // result is cached on the first read.
            get
            {
                if (iDB_PingBiao_Eval_ExternCheck == null)
                {
                    // The lookup name has no namespace segment between QingBiao and the class
                    // name, as in the "1" branches of the other properties.
                    Type _type = GetOutDllType("QDPDFWriterDlg.QingBiao.DB_PingBiao_Eval_ExternCheck");
                    if (_type != null)
                        iDB_PingBiao_Eval_ExternCheck = Activator.CreateInstance(_type) as Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_ExternCheck;
                    if (iDB_PingBiao_Eval_ExternCheck == null)
                        iDB_PingBiao_Eval_ExternCheck = new Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_ExternCheck();
                    // Accepted by InitQingBiaoBase because the Eco ExternCheck class converts to
                    // QingBiaoBase. It therefore gets the same configs, DQInfo, factory reference
                    // and Init call as the other checks.
                    InitQingBiaoBase(iDB_PingBiao_Eval_ExternCheck);
                }
                // The property type is the concrete Eco class, so callers can use its members
                // without casting.
                return iDB_PingBiao_Eval_ExternCheck;
            }
        }
        /// <summary>
        /// 充实数据基本操作类
        /// </summary>
        /// <param name="QingBiaoBase"></param>
        private void InitQingBiaoBase(QingBiaoBase QingBiaoBase)
        {//若今后新增属性,此处需要传入
            // All configs are assigned before Init is called, so they are already set when Init
            // runs. The objects are shared by reference with every other check from this factory.
            QingBiaoBase.QingBiaoCfg = QingBiaoCfg;
            QingBiaoBase.QingBiaoCfgJT = QingBiaoCfgJT;
            QingBiaoBase.QingBiaoCfgSL = QingBiaoCfgSL;
            QingBiaoBase.QingBiaoCfgTL = QingBiaoCfgTL;
            QingBiaoBase.QingBiaoCfgTD = QingBiaoCfgTD;
            // Gives each check a reference back to this factory and through it to the other
            // properties. The factory and the checks it caches therefore refer to each other.
            QingBiaoBase.QingBiaoFactory = this;
            // Copies the current DQInfo string. Every check built by this factory gets the same
            // text.
            QingBiaoBase.DQInfo = DQInfo;
            // Init is the last step and receives the stored BiaoDuanGuid, db and conn. For a
            // cached check this happens once, on the first read; for an uncached base object it
            // happens on every read.
            QingBiaoBase.Init(BiaoDuanGuid, db, conn);
        }
    }
}
