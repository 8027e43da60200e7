/*
 * Checks one unit's TB material entries in each project against the ZB entries and writes one row
 * to PingBiao_Eval_OtherAccordCheck for every finding. The public CheckItem overloads fill lstZBs
 * for the whole BiaoDuanGuid and lstTBs for one DanWeiGuid, then hand over to the base class. The
 * protected per-project CheckItem reads those dictionaries and runs its own query when a project
 * key is absent. It collects findings in a DataTable through InsertError_OtherItem and bulk-saves
 * them once per project. A QingBiaoCfgTD flag switches each check on or off.
 */
using System;
using System.Collections.Generic;

using System.Data;
using Alvorio.PingBiao.QingBiao.Entity;


namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    /// 材料暂估表检查，项目名称、规格型号、单位、单价均应与依据一致；未按要求报审的：
    /// 1、	施工方报审的各材料暂估表中，漏报依据项的
    /// 2、	施工方报审的各材料暂估表中，属于多报依据项的
    /// 3、	项目名称、规格型号、单位、单价有一项与依据不符的
    /// 4、	材料暂估表中重复的
    /// </summary>
    public class DB_PingBiao_Eval_OKCaiLiaoZGMX : QingBiaoBase
    {
        /// <summary>
        /// Target table and comma-separated column list used by BeginInsert and the bulk save.
        /// Rows.Add fills columns by position, so this order has to match the object array built in
        /// InsertError_OtherItem.
        /// </summary>
        protected string tableName = "";
        protected string fieldList = "";

        /// <summary>
        /// The outer key is DanWeiGCNo, and the inner key pairs a ZB item with a TB item. lstZBs is
        /// loaded once and reused across units, while lstTBs is replaced for every unit.
        /// </summary>
        public Dictionary<string, Dictionary<string, Entity.PingBiao_ZB_CaiLiaoZGMX>> lstZBs = null;
        public Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>> lstTBs = null;

        /// <summary>
        /// Filled by StartCheck. The per-project CheckItem also loads ResourcePriceInfo itself when
        /// it is still null.
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<string, PingBiao_TB_CaiLiaoZGMX>>> tblsts = null;
        private Dictionary<string, Dictionary<string, PingBiao_ZB_CaiLiaoZGMX>> zblsts = null;
        private Dictionary<string, Dictionary<string, System.Collections.Hashtable>> ResourcePriceInfo = null;

        public DB_PingBiao_Eval_OKCaiLiaoZGMX()
        {
            // Set in the constructor, so the table name does not depend on the database type.
            tableName = "PingBiao_Eval_OtherAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";
        }
        /// <summary>
        /// Loads the ZB items for the whole section before the base call. Later per-unit calls then
        /// find lstZBs already filled and skip reloading it.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid)
        {
            lstZBs = new Alvorio.PingBiao.QingBiao.Entity.PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);

        }
        /// <summary>
        /// Keeps any existing lstZBs and queries only when it is null. lstTBs is always reloaded
        /// because its items are fetched per DanWeiGuid.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            if (lstZBs == null)
                lstZBs = new Entity.PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);

            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);


        }
        /// <summary>
        /// Preloads price information and section-wide TB and ZB dictionaries. Once
        /// ResourcePriceInfo is set, the per-project CheckItem skips its own
        /// Load_ResourceCaiLiaoPrice call.
        /// </summary>
        public void StartCheck()
        {
            DataView dv = GetAllCanYuChuBuPSDanWei(BiaoDuanGuid);//获取所有参与评审的单位
            DataView dvGC = SelectDWGC(BiaoDuanGuid, ZhaoBiaoDanWeiGuid);

            ResourcePriceInfo = Load_ResourceCaiLiaoPrice(BiaoDuanGuid);

            tblsts = new PingBiao_TB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
            zblsts = new Entity.PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid);
        }
        /// <summary>
        /// Runs the enabled checks for one project of one unit in a fixed order: missing ZB items,
        /// then extra or mismatched TB items, then repeats, then a single save of every collected
        /// row.
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            if (ResourcePriceInfo == null)
            {
                ResourcePriceInfo = Load_ResourceCaiLiaoPrice(BiaoDuanGuid);
            }
            DataTable dtError = BeginInsert(tableName, fieldList);//插入数据

            // On a cache hit the section-wide dictionary is used. Otherwise only this project's ZB
            // items are queried. The TB side below follows the same pattern with lstTBs.
            Dictionary<string, PingBiao_ZB_CaiLiaoZGMX> lstZB = null;
            if (lstZBs != null && lstZBs.ContainsKey(DanWeiGCNo))
                lstZB = lstZBs[DanWeiGCNo];
            else
                lstZB = new Entity.PingBiao_ZB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            Dictionary<string, PingBiao_TB_CaiLiaoZGMX> lstTB = null;
            if (lstTBs != null && lstTBs.ContainsKey(DanWeiGCNo))
                lstTB = lstTBs[DanWeiGCNo];
            else
                lstTB = new PingBiao_TB_CaiLiaoZGMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

            //1、清单项缺项
            if (QingBiaoCfgTD.ZgclQueXiang)
            {
                // Each ZB key that has no TB entry yields one row. XH holds the ZB Clbh,
                // RightContent holds the expected Mc, ErrorNum is 1, and RowID is 0 because no TB
                // row exists.
                foreach (KeyValuePair<string, Entity.PingBiao_ZB_CaiLiaoZGMX> kvpZB in lstZB)
                {
                    //在这里没有vpZB.Value.Isduplicate的判断，和“缺清单项”有点冲突，缺清单项可以有两个相同的，必须各填一遍，“多清单项”不能重复，必须只填一个
                    if (!lstTB.ContainsKey(kvpZB.Key))
                    {
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvpZB.Value.DanWeiGCNO, kvpZB.Value.DanWeiGCName, DanWeiGuid, DanWeiName,
                             kvpZB.Value.Clbh, kvpZB.Value.Mc, "", kvpZB.Value.Mc, 1, 0, "000", "暂估材料", "缺项目", 0);
                    }
                }
            }

            // Each TB item is compared with the ZB item under the same key. The field checks
            // append to three accumulators, so one item yields at most one combined mismatch row.
            foreach (KeyValuePair<string, PingBiao_TB_CaiLiaoZGMX> kvp in lstTB)
            {
                string xh = kvp.Value.Xh;
                string clbh = kvp.Value.Clbh;
                string ry = kvp.Value.RcjId;
                string mc = kvp.Value.Mc;
                string ggxh = kvp.Value.Ggxh;
                string dw = kvp.Value.Dw;
                decimal dj = kvp.Value.Dj;

                string strErrors = "";
                string rightContent = "";
                string errorContent = "";
                //2、清单项多项
                if (QingBiaoCfgTD.ZgclDuoXiang)
                {
                    // An extra item is reported and the loop continues, so the item is not also
                    // checked field by field.
                    if (!lstZB.ContainsKey(kvp.Key))
                    {
                        //多清单项 这个错误不需要选择修正类型
                        InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid, DanWeiName,
                             kvp.Value.Clbh, kvp.Value.Mc, "", "", 1, 0, "000", "暂估材料", "多项目", kvp.Value.Row_ID);
                        continue;
                    }
                }
                // This skip is needed even when the extra-item check is off. The field checks
                // index lstZB[kvp.Key], which throws KeyNotFoundException for a key that exists
                // only on the TB side.
                if (!lstZB.ContainsKey(kvp.Key))
                    continue;
                //3、清单项目有错项
                //3.1按照各个项目字段判断，如果信息填写错误，则判错。
                if (QingBiaoCfgTD.ZgclMcError)
                {
                    // Both texts pass through FormatSpecialStr before comparison. Each mismatch
                    // appends a label to strErrors and a '~'-terminated right and wrong pair to
                    // the content strings.
                    if (ComFunction.FormatSpecialStr(mc) != ComFunction.FormatSpecialStr(lstZB[kvp.Key].Mc))
                    {
                        strErrors += "名称,<br/>";

                        rightContent += "正确措施项目名称：" + lstZB[kvp.Key].Mc + "~";
                        errorContent += "错误措施项目名称：" + mc + "~";
                    }
                }
                if (QingBiaoCfgTD.ZgclGEXHError)
                {
                    if (ComFunction.FormatSpecialStr(ggxh) != ComFunction.FormatSpecialStr(lstZB[kvp.Key].Ggxh))
                    {
                        strErrors += "规格型号,<br/>";

                        rightContent += "正确规格型号：" + lstZB[kvp.Key].Ggxh + "~";
                        errorContent += "错误规格型号：" + ggxh + "~";
                    }
                }
                if (QingBiaoCfgTD.ZgclDWError)
                {
                    if (ComFunction.FormatSpecialStr(dw) != ComFunction.FormatSpecialStr(lstZB[kvp.Key].Dw))
                    {
                        strErrors += "单位,<br/>";

                        rightContent += "正确单位：" + lstZB[kvp.Key].Dw + "~";
                        errorContent += "错误单位：" + dw + "~";
                    }
                }
                //3.2单价是否不同，可以在设置中配置是否检查单价，精确到2位
                if (QingBiaoCfgTD.ZgclDJError)
                {
                    // Both prices are formatted to 2 decimals before comparison, and the stored
                    // contents use those formatted values too.
                    if (ComFunction.FormatXiaoShuCount(dj, 2) != ComFunction.FormatXiaoShuCount(lstZB[kvp.Key].Dj, 2))
                    {
                        strErrors += "单价,<br/>";


                        rightContent += "正确单价：" + ComFunction.FormatXiaoShuCount(lstZB[kvp.Key].Dj, 2) + "~";
                        errorContent += "错误单价：" + ComFunction.FormatXiaoShuCount(dj, 2) + "~";
                    }
                }


                // Removes the trailing ',<br/>', which is 6 characters. Example: a name and a unit
                // mismatch give '名称,<br/>单位,<br/>', which is trimmed to '名称,<br/>单位'. Split(',')
                // returns 2 parts, so ErrorNum is 2 and the trimmed text is stored as ErrorType.
                if (strErrors.EndsWith(",<br/>"))
                {
                    strErrors = strErrors.Substring(0, strErrors.Length - 6);

                }
                // An item whose checked fields all match adds no row.
                if (strErrors != "")
                {
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, kvp.Value.DanWeiGCNO, kvp.Value.DanWeiGCName, DanWeiGuid, DanWeiName, kvp.Value.Clbh, kvp.Value.Mc,
                      errorContent, rightContent, strErrors.Split(',').Length, 0, "000", "暂估材料", strErrors, kvp.Value.Row_ID);
                }
            }

            //4、清单项重复

            if (QingBiaoCfgTD.ZgclCFError)
            {
                // A fresh TB instance is filled for this project because GetRepeatQD works on the
                // items that instance loaded. The dictionary returned by GetItems is not kept.
                PingBiao_TB_CaiLiaoZGMX TbItem = new PingBiao_TB_CaiLiaoZGMX(this);
                TbItem.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                foreach (PingBiao_TB_CaiLiaoZGMX item in TbItem.GetRepeatQD())
                {
                    // Each repeated item gives one row with TiaoZhengType "100" and ErrorType
                    // "22". It takes DanWeiGuid and DanWeiName from the item rather than from the
                    // parameters.
                    InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.DanWeiGCNO, item.DanWeiGCName, item.DanWeiGuid, item.DanWeiName, item.Clbh, item.Mc,
                         "", "", 1, 0, "100", "暂估材料", "22", item.Row_ID);
                }
            }

            // Rows collected in dtError are written only here, in batches of 500. If an exception
            // is thrown earlier, none of this project's rows are written by this call.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }
        /// <summary>
        /// Builds one row from a new Guid as RowGuid followed by the values in fieldList order.
        /// ISTiaoZheng is fixed to "0" and TiaoZhengRemark is empty.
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
