/*
 * Checks the 措施项目一 items of a DanWeiGuid (PingBiao_TB_Csxm1Mx) against the ZB-side
 * PingBiao_ZB_MeasureItem_Main items of one DanWeiGCNo, and bulk-saves the differences to
 * PingBiao_Eval_MeasureAccordCheck. The five-argument CheckItem queries both item sets itself. It
 * then runs the missing-item, name and repeat checks that QingBiaoCfgTL enables, writing rows
 * through InsertError_Csxm1Item. For a missing item, the adjustment amount comes from
 * GetTiaoZhengJE, which reads the je column with SQL built from values passed through SqlEscape.
 * The two reset methods delete this section's stored rows from the same table.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Alvorio.PingBiao.QingBiao.Entity;

namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    /// <summary>
    /// 措施项目一特征描述 核对
    /// </summary>
    public class DB_PingBiao_Eval_OKCsxm1Mx : QingBiaoBase
    {

        /// <summary>
        /// fieldList's 18 columns put ISTiaoZheng before TiaoZhengType and end with
        /// RowID_QingDanItem. This order differs from the OtherAccordCheck layout, and
        /// InsertError_Csxm1Item follows it exactly.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";

        /// <summary>
        /// These are filled by the public CheckItem overloads. The five-argument override below
        /// queries its own item sets instead of reading these.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_MeasureItem_Main>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_Csxm1Mx>> lstTBs = null;

        public DB_PingBiao_Eval_OKCsxm1Mx()
        {
            tableName = "PingBiao_Eval_MeasureAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,MeasureItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,ISTiaoZheng,TiaoZhengType,TiaoZhengRemark,ErrorDescription,ErrorType,RowID_QingDanItem";
        }

        /// <summary>
        /// 工程量清单整体项目投标人数据校验    
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        public override void CheckItem(string BiaoDuanGuid)
        {
            lstZBs = new PingBiao_ZB_MeasureItem_Main(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        /// <summary>
        /// 调用之前先填充lstZBs和lstTBs
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        /// <param name="DanWeiGuid"></param>
        /// <param name="DanWeiName"></param>
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // An already-loaded lstZBs is kept. lstTBs is reloaded on every call for the
            // DanWeiGuid being checked.
            if (lstZBs == null) lstZBs = new PingBiao_ZB_MeasureItem_Main(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_Csxm1Mx(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }




        /// <summary>
        /// 工程量清单整体项目投标人数据校验 run by danwei by gongcheng
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        /// <param name="DanWeiGuid"></param>
        /// <param name="DanWeiName"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // Rows stay in dtError until the single bulk save at the end, so a failure earlier in
            // the method writes nothing for this project.
            DataTable dtError = this.BeginInsert(tableName, fieldList);

            // Both sets are queried fresh for this DanWeiGCNo. The checks below rely on equal keys
            // in dczb and dctb naming the same item.
            Dictionary<string, PingBiao_ZB_MeasureItem_Main> dczb = new PingBiao_ZB_MeasureItem_Main(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            Dictionary<string, PingBiao_TB_Csxm1Mx> dctb = new PingBiao_TB_Csxm1Mx(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            // Each ZB key absent from the TB set gives one row with ErrorType "8". Its
            // TiaoZhengTotal comes from GetTiaoZhengJE with type "801", which is the largest je
            // any DanWeiGuid entered for that Xh in this DanWeiGCNo.
            if (QingBiaoCfgTL.QueCsxm1)
            {//缺项
                foreach (KeyValuePair<string, PingBiao_ZB_MeasureItem_Main> kvpz in dczb)
                {
                    if (!dctb.ContainsKey(kvpz.Key))
                    {
                        InsertError_Csxm1Item(ref dtError, BiaoDuanGuid, kvpz.Value.DanWeiGcNO, kvpz.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, kvpz.Value.Xh, kvpz.Value.Mc, "", kvpz.Value.Mc, 1, GetTiaoZhengJE(kvpz.Value.Xh, DanWeiGCNo, DanWeiGuid, "801", "8"), "801", "措施项目一", "8", 0);
                    }
                }
            }

            string Xh, Mc, ErrorType, ErrorMsg, RightMsg;
            // Only the name is compared. There is no extra-item check here, so TB items without a
            // ZB counterpart are skipped silently; indexing dczb with their keys would throw.
            if (QingBiaoCfgTL.Csxm1MCError)
            {
                foreach (KeyValuePair<string, PingBiao_TB_Csxm1Mx> kvp in dctb)
                {
                    if (!dczb.ContainsKey(kvp.Key))
                    {
                        continue;
                    }

                    Xh = kvp.Value.Xh;
                    Mc = kvp.Value.Mc;
                    ErrorType = "";
                    RightMsg = "";
                    ErrorMsg = "";

                    if (ComFunction.FormatSpecialStr(Mc) != ComFunction.FormatSpecialStr(dczb[kvp.Key].Mc))
                    {
                        ErrorType += "1,";
                        RightMsg = RightMsg + "正确措施项目名称：" + dczb[kvp.Key].Mc + "~";
                        ErrorMsg = ErrorMsg + "错误措施项目名称：" + Mc + "~";
                    }

                    if (ErrorType != "")
                    {
                        // ComFunction.GetErrorType("1,") is split on '~'. The part before the
                        // first '~' is stored as ErrorType, and the part after it goes through
                        // Convert.ToInt32 as ErrorNum, which throws if that part is not an
                        // integer. GetErrorType is evaluated twice with the same input.
                        InsertError_Csxm1Item(ref dtError, BiaoDuanGuid, kvp.Value.DANWEIGCNO, kvp.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, Xh, Mc, ErrorMsg, RightMsg, Convert.ToInt32(ComFunction.GetErrorType(ErrorType).Split('~')[1]), 0,
                            "100", "措施项目一", ComFunction.GetErrorType(ErrorType).Split('~')[0], kvp.Value.Row_ID);
                    }
                }
            }


            // GetItems runs on this fresh instance first, and its return value is discarded.
            // GetRepeatQD is then read from the same instance. Each repeated item becomes a row
            // with ErrorType "19", adjustment 0 and TiaoZhengType "100".
            if (QingBiaoCfgTL.Csxm1CFError)
            {//重复
                PingBiao_TB_Csxm1Mx tb = new PingBiao_TB_Csxm1Mx(this);
                tb.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

                foreach (PingBiao_TB_Csxm1Mx row in tb.GetRepeatQD())
                {
                    InsertError_Csxm1Item(ref dtError, BiaoDuanGuid, row.DANWEIGCNO, row.DanWeiGCName, 
                        row.DanWeiGuid, row.DanWeiName, row.Xh, row.Mc, "", "", 1, 0, "100", "措施项目一", "19", row.Row_ID);
                }
            }

            // All rows of this project are written in one bulk copy, in batches of 500, with the
            // column list that built dtError.
            this.ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        /// <summary>
        /// 获取调整金额,通过自己建立的函数查询PingBiao_TB_Csxm1Mx表.JE字段
        /// </summary>
        /// <param name="XH"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGuid"></param>
        /// <param name="TiaoZhengType"></param>
        /// <param name="ErrorType"></param>
        /// <returns></returns>
        protected virtual decimal GetTiaoZhengJE(string XH, string DanWeiGCNo, string DanWeiGuid, string TiaoZhengType, string ErrorType)
        {
            // Only "801" and "901" query the database; every other TiaoZhengType, listed or not,
            // returns 0. An empty string from ExecuteToString leaves je at 0 instead of reaching
            // Convert.ToDecimal.
            decimal je = 0;
            if (TiaoZhengType == "801")
            {
                // For "801", this is the maximum je over all DanWeiGuid rows with this XH, section
                // and project. BiaoDuanGuid here is the class member, not a parameter of this
                // method.
                string result = this.ExecuteToString("select max(je) from PingBiao_TB_Csxm1Mx where xh='" + SqlEscape(XH) + "' and BiaoDuanGuid='" + SqlEscape(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlEscape(DanWeiGCNo) + "'");
                if (result != "")
                {
                    je = Convert.ToDecimal(result);
                }
                return je;
            }
            else if (TiaoZhengType == "802")
            {
                return 0;
            }
            else if (TiaoZhengType == "803")
            {
                return 0;
            }
            else if (TiaoZhengType == "901")
            {
                // For "901", only this DanWeiGuid's je is read, and it is returned negated. For
                // example, a je of 1200.50 gives -1200.50.
                string result = this.ExecuteToString("select je from PingBiao_TB_Csxm1Mx where xh='" + SqlEscape(XH) + "' and BiaoDuanGuid='" + SqlEscape(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlEscape(DanWeiGCNo) + "' and DanWeiGuid='" + SqlEscape(DanWeiGuid) + "'");
                if (result != "")
                {
                    je = Convert.ToDecimal(result);
                }
                return (-1) * je;
            }
            else if (TiaoZhengType == "902")
            {
                return 0;
            }
            else if (TiaoZhengType == "100")
            {
                return 0;
            }
            else return 0;
        }

        /// <summary>
        /// Doubles every single quote so a value cannot end its '...' literal early; for example,
        /// "a'b" becomes "a''b". A null value becomes "", so the query still builds.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 写入一条措施项目一核对错误记录
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGCName"></param>
        /// <param name="DanWeiGuid"></param>
        /// <param name="DanWeiName"></param>
        /// <param name="XH"></param>
        /// <param name="MeasureItemName"></param>
        /// <param name="ErrorContent"></param>
        /// <param name="RightContent"></param>
        /// <param name="ErrorNum"></param>
        /// <param name="TiaoZhengTotal"></param>
        /// <param name="TiaoZhengType"></param>
        /// <param name="ErrorDescription"></param>
        /// <param name="ErrorType"></param>
        /// <param name="RowID_QingDanItem"></param>
        protected void InsertError_Csxm1Item(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid,
            string DanWeiName, string XH, string MeasureItemName, string ErrorContent, string RightContent,
            int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            // Values follow fieldList's 18 columns: a new GUID as RowGuid, "0" as ISTiaoZheng
            // before TiaoZhengType, "" as TiaoZhengRemark, and RowID_QingDanItem last.
            object[] objItemValue = new object[] { Guid.NewGuid().ToString(), BiaoDuanGuid, DanWeiGCNo,DanWeiGCName, DanWeiGuid, 
                        DanWeiName, XH, MeasureItemName,ErrorContent, RightContent, ErrorNum, TiaoZhengTotal,"0",TiaoZhengType,"",ErrorDescription, ErrorType,RowID_QingDanItem};
            dtError.Rows.Add(objItemValue);
        }


        /// <summary>
        /// 删除与标段相对应的核对数据（只是删除整体措施项目的核对数据）
        /// </summary>
        public void PingBiao_MeasureItemAccordCheck_Reset()
        {

            // Removes every row of this BiaoDuanGuid from PingBiao_Eval_MeasureAccordCheck,
            // whatever DanWeiGuid or DanWeiGCNo it belongs to.
            this.ExecuteNonQuery("delete from PingBiao_Eval_MeasureAccordCheck where BiaoDuanGuid='" + SqlEscape(BiaoDuanGuid) + "'");
        }

        /// <summary>
        /// 重置工程量清单核对内容
        /// </summary>
        public override void QingBiao_Reset()
        {

            // Runs the same delete as PingBiao_MeasureItemAccordCheck_Reset, reached here through
            // the QingBiao_Reset override.
            this.ExecuteNonQuery("delete from PingBiao_Eval_MeasureAccordCheck where BiaoDuanGuid='" + SqlEscape(BiaoDuanGuid) + "'");
        }

    }
}
