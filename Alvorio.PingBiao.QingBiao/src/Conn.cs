/*
 * Resolves connection details for the current web request: a session entry stored under the
 * requested name overrides that name, and the base database name is read out of the configured
 * main connection string with a regular expression.
 */
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Web.Caching;
using System.Security.Policy;


namespace Alvorio.PingBiao.QingBiao
{
    class Conn
    {
        /// <summary>
        /// 获取数据库ConnectionString
        /// </summary>
        /// <param name="ConnectionStringName"></param>
        /// <returns></returns>
        public static string GetConnectionString(string ConnectionStringName)
        {
            string ret = "";
            // Needs a live HttpContext with session state. When no session entry exists, the name
            // passed in is returned unchanged.
            if (HttpContext.Current.Session[ConnectionStringName] != null)
            {
                ret = HttpContext.Current.Session[ConnectionStringName].ToString();
            }
            else
            {
                ret = ConnectionStringName;
            }
            return ret;
        }



        public static string BaseDBName
        {
            get
            {
                string BaseDBName = "";
                string baseConnStr = ConfigurationManager.ConnectionStrings["AlvorioMis_ConnectionString"].ConnectionString.ToString();
                // The match ignores case and needs a semicolon after the value, so
                // "Server=x;Database=Db1;" yields "Db1". When nothing matches, the named group's
                // value is empty and the property returns "".
                Regex Regx = new Regex("Database=(?<name>[^;]*);", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

                Match m = Regx.Match(baseConnStr);
                if (m.Groups.Count > 0)
                {
                    BaseDBName = m.Groups["name"].Value;
                }
                return BaseDBName;
            }
        }

    }

}
