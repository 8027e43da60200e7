/*
 * Compares a bidder's day-work (计日工) items with the tender's for one unit project and records each
 * mismatch as a row in PingBiao_Eval_OtherAccordCheck. The public CheckItem overloads load the
 * tender items once per section and the bid items per bidder, then hand off to the base class. The
 * per-unit-project overload loads its own tender and bid dictionaries and checks for missing,
 * extra, misnamed, wrong-unit, wrong-quantity and repeated items. It gathers every finding in one
 * DataTable through InsertError_OtherItem and bulk-saves that table at the end, so each row's
 * layout must follow fieldList.
 */
using Alvorio.PingBiao.QingBiao.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace Alvorio.PingBiao.QingBiao.Eco
{
    /// <summary>
    /// 过评标校验代表计日工的过程特殊表清单项目部分
    /// </summary>
    public class DB_PingBiao_Eval_OKJiRiGMX : QingBiaoBase
    {
        /// <summary>
        /// Target table and comma-separated column list; InsertError_OtherItem fills its object
        /// array in exactly this column order, so a change here needs a matching change there.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";

        #region More条件判断参考的对象集合
        /// <summary>
        /// 招标项集合
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_JiRiGMX>> lstZBs = null;
        /// <summary>
        /// Filled by the three-argument CheckItem; the per-unit-project check below uses local
        /// dictionaries of the same names, which hide these fields inside that method.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_JiRiGMX>> lstTBs = null;
        #endregion

        /// <summary>
        /// 基于PingBiao_Eval_OtherAccordCheck的基础
        /// </summary>
        public DB_PingBiao_Eval_OKJiRiGMX()
        {
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,"
                + "RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }

        public override void CheckItem(string BiaoDuanGuid)
        {
            // Tender items for the whole section are reloaded on every call to this overload,
            // replacing any earlier set.
            lstZBs = new PingBiao_ZB_JiRiGMX(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Reuses the section's tender items when the one-argument overload already loaded
            // them, so only the bid side is fetched per bidder.
            if (lstZBs == null) lstZBs = new PingBiao_ZB_JiRiGMX(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_JiRiGMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }

        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            #region 初始化数据
            // Findings added below are buffered in this table and written only by the bulk save at
            // the end of the method.
            DataTable dtError = BeginInsert(tableName, fieldList);
            //投标部分
            Dictionary<string, PingBiao_TB_JiRiGMX> lstTBs = new PingBiao_TB_JiRiGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

            //招标部分
            Dictionary<string, PingBiao_ZB_JiRiGMX> lstZBs = new PingBiao_ZB_JiRiGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo);

            DataView dvZB = ExecuteDataView("select * from PingBiao_ZB_JiRiGMX where BiaoDuanGuid='" + EscapeLiteral(BiaoDuanGuid) + "' and DanWeiGCNo='" + EscapeLiteral(DanWeiGCNo) + "' order by xh");
            #endregion
            #region 把挂起项-缺项
            // Missing items: each tender key with no bid entry gives one row with the tender name
            // as right content, ErrorNum 1, adjustment 0 and row id 0, since there is no bid row
            // to point to.
            if (QingBiaoCfg.JrgQueXiang)
            {
                foreach (KeyValuePair<string, PingBiao_ZB_JiRiGMX> kvp in lstZBs)
                {
                    if (!lstTBs.ContainsKey(kvp.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, kvp.Value.Xh, kvp.Value.Mc, "", kvp.Value.Mc, 1, 0, "100", "计日工", "计日工缺项目", 0);
                    }
                }
            }
            #endregion
            #region 错项
            string xh = "";
            string mc = "";
            string errContent = "";
            string TZContent = "";
            string errType = "";
            decimal zdsl = 0;
            decimal zhdj = 0;
            string tbdw = "";
            DataRow[] drsZB;
            foreach (KeyValuePair<string, PingBiao_TB_JiRiGMX> kvp in lstTBs)
            {
                xh = kvp.Value.Xh;
                mc = kvp.Value.Mc;
                zdsl = kvp.Value.ZdSl;
                zhdj = kvp.Value.Zhdj;
                tbdw = kvp.Value.Dw;
                // These are reset for each bid item because errType, TZContent and errContent
                // accumulate with += inside the loop.
                errType = "";
                TZContent = "";
                errContent = "";
                drsZB = dvZB.Table.Select("XH='" + EscapeLiteral(xh) + "'");
                //------处理多项
                if (!lstZBs.ContainsKey(kvp.Key))
                {
                    // Extra items: bid keys absent from the tender are reported under adjustment
                    // type 901 with the bid name as error content, and get no further checks.
                    if (QingBiaoCfg.JrgDuoXiang)
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, xh, mc, kvp.Value.Mc, "", 1, 0, "901", "计日工", "计日工多项目", kvp.Value.Row_ID);
                    }
                }
                else
                {
                    //------错项名称
                    if (QingBiaoCfg.JrgMcError)
                    {
                        // Names and units are compared after FormatSpecialStr is applied to both
                        // sides, so only differences that survive that normalisation count.
                        if (ComFunction.FormatSpecialStr(mc) != ComFunction.FormatSpecialStr(lstZBs[kvp.Key].Mc))
                        {
                            errType += "名称错误,\r\n";
                            TZContent += "正确名称：" + lstZBs[kvp.Key].Mc + "~";
                            errContent += "错误名称：" + mc + "~";
                        }
                    }
                    //------错项单位
                    if (QingBiaoCfg.JrgDwError)
                    {
                        if (ComFunction.FormatSpecialStr(tbdw) != ComFunction.FormatSpecialStr(lstZBs[kvp.Key].Dw))
                        {
                            errType += "单位错误,\r\n";
                            TZContent += "正确单位：" + lstZBs[kvp.Key].Dw + "~";
                            errContent += "错误单位：" + tbdw + "~";
                        }
                    }
                    //------错项投标数量
                    if (QingBiaoCfg.JrgSLError)
                    {
                        // Both quantities go through FormatXiaoShuCount with 2 decimals before the
                        // compare, and the same formatted values appear in the row text.
                        if (ComFunction.FormatXiaoShuCount(zdsl, 2) != ComFunction.FormatXiaoShuCount(lstZBs[kvp.Key].ZdSl, 2))
                        {
                            errType += "数量错误,\r\n";
                            TZContent += "正确数量：" + ComFunction.FormatXiaoShuCount(lstZBs[kvp.Key].ZdSl, 2) + "~";
                            errContent += "错误数量：" + ComFunction.FormatXiaoShuCount(zdsl, 2) + "~";
                        }
                    }

                    // The final ",\r\n" is trimmed, while the earlier labels stay separated by
                    // comma and line break.
                    if (errType.EndsWith("\r\n"))
                    {
                        errType = errType.Substring(0, errType.Length - 3);
                    }
                    if (!string.IsNullOrEmpty(errType))
                    {
                        // Example: a name and a quantity mismatch leave errType as
                        // 计日工名称错误,\r\n数量错误 at this point.
                        errType = "计日工" + errType;
                    }
                    if (errType != "")
                    {
                        decimal tzMoney = 0;
                        // Only a quantity error carries money: the bid unit price times tender
                        // minus bid quantity. For example, price 50, tender 10 and bid 8 give 100.
                        // Name or unit errors alone keep 0.
                        if (errType.IndexOf("数量") != -1)
                        {
                            tzMoney = (zhdj * (lstZBs[kvp.Key].ZdSl - zdsl));
                        }
                        // ErrorNum is the number of comma-separated parts of errType, so the
                        // example above counts 2 and a single error counts 1.
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, xh, mc, errContent, TZContent, errType.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length, tzMoney, "100", "计日工", errType, kvp.Value.Row_ID);
                    }
                }
            }
            #endregion

            #region 把清单项重复
            if (QingBiaoCfg.JrgCFError)
            {
                // A separate model instance is loaded with GetItems before GetRepeatQD is asked
                // for its repeated entries. Each repeated entry is recorded with row id 0 and its
                // own unit and bidder details.
                PingBiao_TB_JiRiGMX mxModel = new PingBiao_TB_JiRiGMX(this);
                mxModel.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                System.Collections.ObjectModel.Collection<PingBiao_TB_JiRiGMX> ErrorItems = mxModel.GetRepeatQD();
                if (ErrorItems != null && ErrorItems.Count > 0)
                {
                    foreach (PingBiao_TB_JiRiGMX item in ErrorItems)
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.DanWeiGCNO, item.DanWeiGCName, item.DanWeiGuid,
                            item.DanWeiName, item.Xh, item.Mc, "", "", 1, 0, "100", "计日工", "计日工重复", 0);
                    }
                }
            }
            #endregion
            // All findings for this unit project are written in one bulk save, in batches of 500
            // rows, with the same column list the table was built from.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH,
          string ItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType,
          string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            // Values follow fieldList order: a new RowGuid, then the caller's data, with
            // ISTiaoZheng fixed at 0 and TiaoZhengRemark empty between TiaoZhengType and
            // ErrorDescription.
            object[] objs = new object[] {
                    Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGCNo, DanWeiGCName, DanWeiGuid, DanWeiName, XH,
                    ItemName, ErrorContent, RightContent, ErrorNum, TiaoZhengTotal,
                    TiaoZhengType, "0", "", ErrorDescription, ErrorType
                };
            dtError.Rows.Add(objs);
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal; null passes
            // through and concatenates as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
