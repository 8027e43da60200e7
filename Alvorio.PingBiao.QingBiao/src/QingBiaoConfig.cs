/*
 * Holds the on/off switches of the individual checks and the tolerance settings of the math check.
 * The constructor fixes IsAccess and DQInfo, and Init then copies appSettings values into the
 * public properties of the same name. Before Init every switch is false, MathCheckData is 0 and
 * MathCheckMothed is null. The four subclasses add nothing and read the same keys.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;

namespace Alvorio.PingBiao.QingBiao
{
    /// <summary>
    /// 清标检查的开关与计算错误的容差。Init从配置文件的appSettings读取与属性同名的值，
    /// 没有配置的项保持默认（开关为关）。
    /// </summary>
    public class QingBiaoConfig
    {
        /// <summary>
        /// 连接的是否Access数据库
        /// </summary>
        public bool IsAccess { get; private set; }
        /// <summary>
        /// 地区信息
        /// </summary>
        public string DQInfo { get; private set; }

        public QingBiaoConfig(bool isAccess, string DQInfo)
        {
            this.IsAccess = isAccess;
            this.DQInfo = DQInfo;
        }

        /// <summary>
        /// Reads ConfigurationManager.AppSettings afresh on every call. A key that is missing or
        /// empty leaves the property's current value, so calling Init again never turns a switch
        /// back off.
        /// </summary>
        public void Init()
        {
            NameValueCollection settings = ConfigurationManager.AppSettings;
            // GetProperties returns the public instance properties, inherited ones included, so a
            // subclass instance reads the same keys as the base.
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                string value = settings[property.Name];
                // CanWrite is true even for IsAccess and DQInfo, whose setters are private.
                // GetSetMethod() returns only a public setter, so this test is what keeps those
                // two from being overwritten by appSettings.
                if (property.CanWrite && property.GetSetMethod() != null && !string.IsNullOrEmpty(value))
                    property.SetValue(this, Convert.ChangeType(value, property.PropertyType, System.Globalization.CultureInfo.InvariantCulture), null);
            }
        }

        /// <summary>
        /// Each switch stays off unless appSettings holds its name with a value that Boolean.Parse
        /// reads as true, such as "True".
        /// </summary>
        public bool CheckDanWeiGC { get; set; }
        public bool CheckDanWeiGC_ParentNo { get; set; }
        public bool CheckDanXiangGC { get; set; }
        public bool Csxm1CFError { get; set; }
        public bool Csxm1MCError { get; set; }
        public bool Csxm2CFError { get; set; }
        public bool Csxm2MCError { get; set; }
        public bool DuoQingDan { get; set; }
        public bool DuoQingDanBT { get; set; }
        public bool JgclCFError { get; set; }
        public bool JgclDJError { get; set; }
        public bool JgclDWError { get; set; }
        public bool JgclDuoXiang { get; set; }
        public bool JgclGGXHError { get; set; }
        public bool JgclMcError { get; set; }
        public bool JgclQueXiang { get; set; }
        public bool JrgCFError { get; set; }
        public bool JrgDuoXiang { get; set; }
        public bool JrgDwError { get; set; }
        public bool JrgMcError { get; set; }
        public bool JrgQueXiang { get; set; }
        public bool JrgSLError { get; set; }
        public bool JscwCSXM1JE { get; set; }
        public bool JscwCSXM2HJ { get; set; }
        public bool JscwCSXMQDJJHJError { get; set; }
        public bool JscwCSXMZHDJ { get; set; }
        public bool JscwCszgjError { get; set; }
        public bool JscwDXGC1 { get; set; }
        public bool JscwDXGC2 { get; set; }
        public bool JscwDwgczj { get; set; }
        public bool JscwGCZZJ { get; set; }
        public bool JscwJGCLHJ { get; set; }
        public bool JscwJRGCLError { get; set; }
        public bool JscwJRGJXError { get; set; }
        public bool JscwJRGRGError { get; set; }
        public bool JscwJRGXMFYZJError { get; set; }
        public bool JscwJRGXMHJ { get; set; }
        public bool JscwQDZHDJ { get; set; }
        public bool JscwQDZJ { get; set; }
        public bool JscwQTXMHJError { get; set; }
        public bool JscwQdzgjError { get; set; }
        public bool JscwXMQDHJError { get; set; }
        public bool JscwZCBFUFXMQDJJBError { get; set; }
        public bool JscwZGJCLHJ { get; set; }
        /// <summary>
        /// These are the only settings that are not switches. MathCheckData is converted to
        /// decimal, and MathCheckMothed is kept as the string given.
        /// </summary>
        public decimal MathCheckData { get; set; }
        public string MathCheckMothed { get; set; }
        public bool QingDanBJYZ { get; set; }
        public bool QingDanBTCFError { get; set; }
        public bool QingDanBTDwError { get; set; }
        public bool QingDanBTMcError { get; set; }
        public bool QingDanBTSlError { get; set; }
        public bool QingDanBTValidCheck { get; set; }
        public bool QingDanCFError { get; set; }
        public bool QingDanDwError { get; set; }
        public bool QingDanMcError { get; set; }
        public bool QingDanSlError { get; set; }
        public bool QingDanXMTZError { get; set; }
        public bool QtxmZLJEError { get; set; }
        public bool QtxmZYGCZGJError { get; set; }
        public bool QueCsxm1 { get; set; }
        public bool QueCsxm2 { get; set; }
        public bool QueQingDan { get; set; }
        public bool QueQingDanBT { get; set; }
        public bool ZgclCFError { get; set; }
        public bool ZgclDJError { get; set; }
        public bool ZgclDWError { get; set; }
        public bool ZgclDuoXiang { get; set; }
        public bool ZgclGEXHError { get; set; }
        public bool ZgclMcError { get; set; }
        public bool ZgclQueXiang { get; set; }
        public bool ZljeCFError { get; set; }
        public bool ZljeDWError { get; set; }
        public bool ZljeDXError { get; set; }
        public bool ZljeJEError { get; set; }
        public bool ZljeMcError { get; set; }
        public bool ZljeQXError { get; set; }
        public bool ZygczgjCFError { get; set; }
        public bool ZygczgjDuoXiang { get; set; }
        public bool ZygczgjGCMRError { get; set; }
        public bool ZygczgjJEError { get; set; }
        public bool ZygczgjMCError { get; set; }
        public bool ZygczgjQueXiang { get; set; }
    }

    /// <summary>
    /// Adds no members; Init on it reads exactly the keys the base reads.
    /// </summary>
    public class QingBiaoConfigJT : QingBiaoConfig
    {
        public QingBiaoConfigJT(bool isAccess, string DQInfo) : base(isAccess, DQInfo) { }
    }

    public class QingBiaoConfigSL : QingBiaoConfig
    {
        public QingBiaoConfigSL(bool isAccess, string DQInfo) : base(isAccess, DQInfo) { }
    }

    public class QingBiaoConfigTL : QingBiaoConfig
    {
        public QingBiaoConfigTL(bool isAccess, string DQInfo) : base(isAccess, DQInfo) { }
    }

    public class QingBiaoConfigTD : QingBiaoConfig
    {
        public QingBiaoConfigTD(bool isAccess, string DQInfo) : base(isAccess, DQInfo) { }
    }
}
