/*
 * Checks one unit's TB Fbrgycl entries in each project against the ZB JiaGongCL entries and writes
 * findings to PingBiao_Eval_OtherAccordCheck. The public CheckItem overloads fill lstZBs and
 * lstTBs and then hand over to the base class. The protected per-project CheckItem queries both
 * lists itself and runs the flag-controlled missing, extra, field-mismatch and duplicate checks in
 * that order. It then saves every collected row in one bulk call, and InsertError_OtherItem builds
 * each row.
 */
using System;
using System.Collections.Generic;

using System.Data;
using Alvorio.PingBiao.QingBiao.Entity;


namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    /// 甲供材料表按依据报审，未按要求报审的：
    /// 1、	施工方报审的甲供材料表中，漏报依据项的
    /// 2、	施工方报审的甲供材料表中，属于多报依据项的
    /// 3、	项目名称、规格型号、单位、单价有一项与依据不符的
    /// 4、	甲供材料表中重复的
    /// </summary>
    public class DB_PingBiao_Eval_OKFbrgyclMx : QingBiaoBase
    {
        /// <summary>
        /// The column order must match the object array in InsertError_OtherItem. The table is
        /// fixed in the constructor.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";
        /// <summary>
        /// Filled by the public CheckItem overloads. lstZBs is loaded only when null, and lstTBs is
        /// reloaded for each DanWeiGuid.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_JiaGongCL>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_FbrgyclMx>> lstTBs = null;

        public DB_PingBiao_Eval_OKFbrgyclMx()
        {

            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }

        /// <summary>
        /// Loads the ZB items for the whole section before the base call, so later per-unit calls
        /// skip reloading them.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid)
        {
            lstZBs = new PingBiao_ZB_JiaGongCL(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        /// <summary>
        /// Reuses an existing lstZBs, but always reloads lstTBs for the given DanWeiGuid.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            if (lstZBs == null)
                lstZBs = new PingBiao_ZB_JiaGongCL(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_FbrgyclMx(this).GetItems(BiaoDuanGuid, DanWeiGuid);

            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);


        }
        /// <summary>
        /// Both lists are queried for this project here rather than read from lstZBs or lstTBs.
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);    //插入数据

            Dictionary<string, PingBiao_TB_FbrgyclMx> lstTB = new PingBiao_TB_FbrgyclMx(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

            Dictionary<string, PingBiao_ZB_JiaGongCL> lstZB = new PingBiao_ZB_JiaGongCL(this).GetItems(BiaoDuanGuid, DanWeiGCNo);

            //1、甲供材料缺项
            if (QingBiaoCfgTD.JgclQueXiang)
            {
                // Each ZB key with no TB entry gives one row. It stores the ZB Clbh as XH and the
                // ZB Mc as RightContent, with RowID 0.
                foreach (KeyValuePair<string, PingBiao_ZB_JiaGongCL> kvpZB in lstZB)
                {
                    if (!lstTB.ContainsKey(kvpZB.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvpZB.Value.DanWeiGCNO, kvpZB.Value.DanWeiGCName, DanWeiGuid, DanWeiName,
                             kvpZB.Value.Clbh, kvpZB.Value.Mc, "", kvpZB.Value.Mc, 1, 0, "000", "甲供材料", "缺项目", 0);
                    }
                }
            }
            // These accumulators are declared outside the loop and reset at the top of each
            // iteration. Without that reset, one item's mismatches would carry into the next
            // item's row.
            string strID = "";
            string strMingChen = "";
            string strRy = "";
            string strClbh = "";
            string strGGXH = "";
            string strDW = "";
            string strErrors = "";
            string strRightContent = "";
            string strErrorContent = "";
            decimal dj = 0;

            foreach (KeyValuePair<string, PingBiao_TB_FbrgyclMx> kvp in lstTB)
            {

                strID = kvp.Value.Xh;
                strMingChen = kvp.Value.Mc;
                strClbh = kvp.Value.Clbh;
                strRy = kvp.Value.RcjId;
                strGGXH = kvp.Value.Ggxh;
                strDW = kvp.Value.Dw;
                // The comparison below rounds both sides to 2 decimals.
                dj = kvp.Value.Dj;
                strErrors = "";
                strRightContent = "";
                strErrorContent = "";
                //2、甲供材料多项
                if (QingBiaoCfgTD.JgclDuoXiang)
                {
                    // For an extra item, ErrorContent carries the TB name and RightContent stays
                    // empty because there is no ZB value to show.
                    if (!lstZB.ContainsKey(kvp.Key))
                    {
                        //这个错误不需要选择修正类型
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid, DanWeiName,
                             strClbh, strMingChen, kvp.Value.Mc, "", 1, 0, "000", "甲供材料", "多项目", kvp.Value.Row_ID);

                        continue;
                    }
                }
                // This skip is needed even when the extra-item check is off, because the field
                // checks index lstZB[kvp.Key] and would throw for a key found only on the TB side.
                if (!lstZB.ContainsKey(kvp.Key))
                    continue;
                //3、甲供材料有错项
                if (QingBiaoCfgTD.JgclMcError)
                {
                    // Names are compared after both pass through FormatSpecialStr. Labels here end
                    // in ",\r\n" instead of the ",<br/>" used by the material check.
                    if (ComFunction.FormatSpecialStr(strMingChen) != ComFunction.FormatSpecialStr(lstZB[kvp.Key].Mc))
                    {
                        strErrors += "名称,\r\n";
                        strRightContent += "正确名称：" + lstZB[kvp.Key].Mc + "~";
                        strErrorContent += "错误名称：" + strMingChen + "~";
                    }
                }

                if (QingBiaoCfgTD.JgclGGXHError)
                {
                    if (ComFunction.FormatSpecialStr(strGGXH) != ComFunction.FormatSpecialStr(lstZB[kvp.Key].Ggxh))
                    {
                        strErrors += "规格型号,\r\n";
                        strRightContent += "正确规格型号：" + lstZB[kvp.Key].Ggxh + "~";
                        strErrorContent += "错误规格型号：" + strGGXH + "~";
                    }
                }
                if (QingBiaoCfgTD.JgclDWError)
                {
                    if (ComFunction.FormatSpecialStr(strDW) != ComFunction.FormatSpecialStr(lstZB[kvp.Key].Dw))
                    {
                        strErrors += "单位,\r\n";
                        strRightContent += "正确单位：" + lstZB[kvp.Key].Dw + "~";
                        strErrorContent += "错误单位：" + strDW + "~";
                    }
                }
                //3.2单价是否不同，需在设置中配置是否检查单价
                if (QingBiaoCfgTD.JgclDJError)
                {
                    // The stored right and wrong prices are the same 2-decimal formatted values
                    // that were compared.
                    if (ComFunction.FormatXiaoShuCount(dj, 2) != ComFunction.FormatXiaoShuCount(lstZB[kvp.Key].Dj, 2))
                    {
                        strErrors += "单价,\r\n";
                        strRightContent += "正确单价：" + ComFunction.FormatXiaoShuCount(lstZB[kvp.Key].Dj, 2) + "~";
                        strErrorContent += "错误单价：" + ComFunction.FormatXiaoShuCount(dj, 2) + "~";
                    }
                }
                // Removes the trailing ",\r\n", which is 3 characters. Example: a name and a price
                // mismatch give "名称,\r\n单价,\r\n", which is trimmed to "名称,\r\n单价". Split(',')
                // returns 2 parts, so ErrorNum is 2.
                if (strErrors.EndsWith(",\r\n"))
                {
                    strErrors = strErrors.Substring(0, strErrors.Length - 3);

                }
                //错误项≠“”，防止标题名称错误数以及总的扣分项依据被计算进去
                if (strErrors != "")
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid, DanWeiName,
                         strClbh, strMingChen, strErrorContent, strRightContent, strErrors.Split(',').Length, 0, "000", "甲供材料", strErrors, kvp.Value.Row_ID);
                }
            }

            //4、甲供材料重复
            if (QingBiaoCfgTD.JgclCFError)
            {
                // GetRepeatQD reads the items this fresh instance loaded for the project. Each
                // repeated item gives a row with TiaoZhengType "100" and ErrorType "25".
                PingBiao_TB_FbrgyclMx TbItem = new PingBiao_TB_FbrgyclMx(this);
                TbItem.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                foreach (PingBiao_TB_FbrgyclMx item in TbItem.GetRepeatQD())
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.DanWeiGCNO, item.DanWeiGCName, item.DanWeiGuid, item.DanWeiName, item.Clbh, item.Mc,
                        "", "", 1, 0, "100", "甲供材料", "25", item.Row_ID);
                }
            }
            // Rows collected for this project are written only here, in batches of 500.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        /// <summary>
        /// Builds one row from a new Guid followed by the values in fieldList order. ISTiaoZheng is
        /// fixed to "0" and TiaoZhengRemark is empty.
        /// </summary>
        public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName,
            string XH, string ItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
        {
            object[] obj = new object[] {	Guid.NewGuid().ToString(),
										BiaoDuanGuid,
										DanWeiGCNo, 
										DanWeiGCName,
										DanWeiGuid,
										DanWeiName,                               
										XH,
										ItemName,
										ErrorContent,
										RightContent,										
										ErrorNum,
										TiaoZhengTotal,
										TiaoZhengType,
										"0",
										"" ,	//修改理由
										ErrorDescription,
										ErrorType
										};
            dtError.Rows.Add(obj);
        }

    }
}
