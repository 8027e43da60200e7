/*
 * Static string helpers with no shared state: GetErrorType maps a comma-separated list of error
 * codes to a display-mode code and joins it with "~" to the number of codes, while the other
 * methods normalise values by rounding or zero-padding decimals, stripping whitespace and trimming
 * trailing zeros.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using System.Security.Policy;


namespace Alvorio.PingBiao.QingBiao
{
    public class ComFunction
    {
        #region 清单错误识别
        /// <summary>
        /// 根据清单错误类型获取正确预览的显示模式
        /// </summary>
        /// <param name="ErrorType"></param>清单错误类型
        /// <returns></returns>
        public static string GetErrorType(string ErrorType)
        {
            // Stays empty when no case matches, so an unlisted or reordered list such as "3,1"
            // returns "~2".
            string errorType = "";
            // One trailing comma is dropped before the lookup, so "1,3," is matched as "1,3" and
            // returns "2~2".
            if (ErrorType.EndsWith(","))
            {
                ErrorType = ErrorType.Substring(0, ErrorType.Length - 1);
            }
            switch (ErrorType)
            {
                case "1,2,3,4":
                    errorType = "10";
                    break;
                case "1,2,3":
                    errorType = "11";
                    break;
                case "1,2":
                    errorType = "14";
                    break;
                case "1":
                    errorType = "5";
                    break;

                case "1,3,4":
                    errorType = "1";
                    break;
                case "1,3":
                    errorType = "2";
                    break;
                case "1,4":
                    errorType = "4";
                    break;
                case "2,3,4":
                    errorType = "12";
                    break;
                case "2,3":
                    errorType = "15";
                    break;
                case "2,4":
                    errorType = "16";
                    break;
                case "2":
                    errorType = "17";
                    break;
                case "3,4":
                    errorType = "3";
                    break;
                case "3":
                    errorType = "6";
                    break;
                case "4":
                    errorType = "7";
                    break;
                case "18":
                    errorType = "18";
                    break;
                case "1,2,4":
                    errorType = "13";
                    break;

            }
            // The count is taken from the trimmed list, and an empty input still splits into one
            // item, so it returns "~1".
            return errorType + "~" + ErrorType.Split(',').Length;
        }

        public enum QingDanErrType
        {
            多清单 = 9,
            缺清单 = 8,
            清单名称错误 = 1,
            项目特征错误 = 2,
            清单单位错误 = 3,
            清单数量错误 = 4
        }
        #endregion
        /// <summary>
        /// Formats Value with XiaoShuCount decimals. Text containing a dot, or any text when
        /// XiaoShuCount is 0, is rounded half away from zero, so "2.345" with 2 gives "2.35". Text
        /// without a dot is padded instead, so "12" with 2 gives "12.00".
        /// </summary>
        public static string FormatXiaoShuCount(object Value, int XiaoShuCount)
        {
            string val = Value.ToString();
            if (val == "") return "";
            if (val.IndexOf('.') != -1 || XiaoShuCount == 0)
            {
                val = Convert.ToString(Math.Round(Convert.ToDecimal(val), XiaoShuCount, MidpointRounding.AwayFromZero));
            }
            else
            {
                if (val != "")
                {

                    val += ".";
                    for (int i = 0; i < XiaoShuCount; i++)
                    {
                        val += "0";
                    }
                }
                else
                {
                    val += "0.";
                    for (int i = 0; i < XiaoShuCount; i++)
                    {
                        val += "0";
                    }
                }

            }
            return val;
        }
        /// <summary>
        /// Removes every tab, carriage return, line feed and space, not only those at the ends, so
        /// "a b\n" becomes "ab". Null or empty input returns "".
        /// </summary>
        public static string FormatSpecialStr(string StrValue)
        {
            if (!string.IsNullOrEmpty(StrValue))
                return StrValue.Replace("\t", "").Replace("\r", "").Replace("\n", "").Replace(" ", "").Trim();
            else
                return "";
        }
        /// <summary>
        /// Trailing zeros are trimmed only when a dot is present, so "12.500" becomes "12.5" and
        /// "3.000" becomes "3", while "100" keeps its zeros.
        /// </summary>
        public static string GetQuantity(string StrValue)
        {
            if (StrValue.IndexOf('.') != -1)
            {
                return StrValue.TrimEnd('0').TrimEnd('.');
            }
            else
            {
                return StrValue;
            }
        }
    }
}
