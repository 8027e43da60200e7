/*
 * Compares TB bill items against ZB bill items within one BiaoDuanGuid and writes one row per
 * discrepancy into a result table, using dictionaries grouped by DanWeiGCNo and keyed by the item
 * code. Init must run first, because it sets the table name and column list that every insert,
 * bulk save and delete uses. The public CheckItem overloads fill the shared ZB and TB dictionary
 * fields and then call the base implementation. The protected five-argument override reads those
 * fields for a single DanWeiGCNo, falls back to a database load when its slice is missing,
 * collects error rows in a DataTable and bulk-saves them in batches of 500. Depending on
 * QingBiaoCfg flags, it then runs the title and project-structure checks, and the ischecked
 * collection limits the structure checks to once per DanWeiGuid per instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Alvorio.PingBiao.QingBiao.Entity;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace Alvorio.PingBiao.QingBiao.Eco
{
    /// <summary>
    /// 符合性检查-清单比对/清单比对标题
    /// </summary>
    public class DB_PingBiao_Eval_QingDanAccordCheck : QingBiaoBase
    {
        /// <summary>
        /// Stays empty until Init picks a name by database kind, so no insert, save or reset works
        /// before Init.
        /// </summary>
        protected string tableName = string.Empty;
        protected string fieldList = string.Empty;
        /// <summary>
        /// 算法：是否检查清单名称：1是，0否
        /// </summary>
        protected string IsCheckQingDanMC = "1";
        /// <summary>
        /// 算法：是否检查清单特征：1是，0否
        /// </summary>
        protected string IsCheckQingDanTZ = "1";
        /// <summary>
        /// 清单配置
        /// </summary>
        /// <remarks>
        /// 前提是检查该标段编码-投标单位：
        /// 缺清单
        /// 清单名称错误
        /// 清单特征错误
        /// 清单单位错误
        /// 清单数量错误
        ///  
        /// 判定依据：以清单编码做键来检查
        /// 
        /// 初始化文件：从数据库中读取
        /// </remarks>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanItem>> lstZBs = null;
        /// <summary>
        /// Outer key is DanWeiGCNo, inner key is the item code. The three-argument CheckItem
        /// replaces this field on every call, so it only ever holds the items of the DanWeiGuid
        /// being checked.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_QingDanItem>> lstTBs = null;
        /// <summary>
        /// 项目标题配置
        /// </summary>
        private Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanBTItem>> lstZBBTs = null;
        /// <summary>
        /// Filled only when QingBiaoCfg.QingDanBTValidCheck is on. CheckItemBT treats a missing
        /// slice as an empty dictionary instead of loading it.
        /// </summary>
        private Dictionary<string, Dictionary<string, PingBiao_TB_QingDanBTItem>> lstTBBTs = null;

        /// <summary>
        /// 已检查过的单位
        /// </summary>
        protected Collection<string> ischecked = new Collection<string>();

        /// <summary>
        /// All setup happens in Init, not here.
        /// </summary>
        public DB_PingBiao_Eval_QingDanAccordCheck()
        {
        }

        /// <summary>
        /// base.Init must run before IsOracle is asked, since the database kind comes from the base
        /// state it receives.
        /// </summary>
        public override void Init(string BiaoDuanGuid, Database db, DbConnection conn)
        {
            base.Init(BiaoDuanGuid, db, conn);
            // The same choice is used by the reset methods, so results are written to and deleted
            // from the same table.
            if (IsOracle())
                tableName = "PB_Eval_QingDanAccordCheck";
            else
                tableName = "PingBiao_Eval_QingDanAccordCheck";

            // Column order here must match the positional object array in InsertError_QingDanItem:
            // 17 names for 17 values, because DataRowCollection.Add(object[]) assigns by position.
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,QingDanNO,QingDanName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,ISTiaoZheng,TiaoZhengType,TiaoZhengRemark,ErrorType,RowID_QingDanItem";
        }

        /// <summary>
        /// 清单符合性检查
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        public override void CheckItem(string BiaoDuanGuid)
        {
            // ZB items are loaded for the whole BiaoDuanGuid once, so every later per-unit check
            // reuses this cache instead of querying again.
            lstZBs = new PingBiao_ZB_QingDanItem(this).GetItems(BiaoDuanGuid);
            // Title data is loaded only when title checking is enabled, which matches the gate on
            // CheckItemBT.
            if (QingBiaoCfg.QingDanBTValidCheck)
            {
                lstZBBTs = new PingBiao_ZB_QingDanBTItem(this).GetItems(BiaoDuanGuid);
            }
            // Hands over to the base implementation only after the ZB caches are filled.
            base.CheckItem(BiaoDuanGuid);
        }
        /// <summary>
        /// 清单符合性检查
        /// </summary>
        /// <param name="BiaoDuanGuid"></param>
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Start tick for timing three phases: ZB and title loading, TB item loading, and the
            // base check.
            long start = GetStartTick();
            // The ZB cache is filled here only if the one-argument overload has not already done
            // it, so this overload also works when called directly.
            if (lstZBs == null)
                lstZBs = new PingBiao_ZB_QingDanItem(this).GetItems(BiaoDuanGuid);
            if (QingBiaoCfg.QingDanBTValidCheck)
            {
                if (lstZBBTs == null)
                    lstZBBTs = new PingBiao_ZB_QingDanBTItem(this).GetItems(BiaoDuanGuid);
                // TB titles belong to one DanWeiGuid, so they are reloaded on every call rather
                // than cached across calls.
                lstTBBTs = new PingBiao_TB_QingDanBTItem(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            }

            string t1 = GetSpanSecond(start);
            start = GetStartTick();

            // Replacing lstTBs here means the protected overload never sees items of a previously
            // checked DanWeiGuid.
            lstTBs = new PingBiao_TB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGuid);

            string t2 = GetSpanSecond(start);
            start = GetStartTick();

            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);

            string t3 = GetSpanSecond(start);


        }

        /// <summary>
        /// Checks one unit project (DanWeiGCNo) of one DanWeiGuid. All item-level errors go into
        /// one DataTable that is saved once after the loops.
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);
            Dictionary<string, PingBiao_ZB_QingDanItem> dicZBItems = null;
            // Uses the cached slice when present. Otherwise it loads the ZB items for just this
            // DanWeiGCNo, even when the cache exists but lacks the key.
            if (lstZBs != null && lstZBs.ContainsKey(DanWeiGCNo))
                dicZBItems = lstZBs[DanWeiGCNo];
            else
                dicZBItems = new PingBiao_ZB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            Dictionary<string, PingBiao_TB_QingDanItem> dicTBItems = null;
            // Same fallback for TB items, filtered additionally by DanWeiGuid.
            if (lstTBs != null && lstTBs.ContainsKey(DanWeiGCNo))
                dicTBItems = lstTBs[DanWeiGCNo];
            else
                dicTBItems = new PingBiao_TB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

            // Each ZB code absent on the TB side gives a row of type "801"/"8" with ErrorNum 1,
            // the ZB name as RightContent, empty ErrorContent, and RowID 0 because there is no TB
            // row to point to.
            if (QingBiaoCfg.QueQingDan)
            {
                //缺清单
                foreach (var itemZB in dicZBItems)
                {
                    if (!dicTBItems.ContainsKey(itemZB.Key))
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, itemZB.Value.DANWEIGCNO
                            , itemZB.Value.DanWeiGCName, DanWeiGuid, DanWeiName
                            , itemZB.Value.QingDanNO, itemZB.Value.QingDanName, string.Empty
                            , itemZB.Value.QingDanName, 1
                            , GetTiaoZhengJE(itemZB.Value.QingDanNO, DanWeiGCNo, DanWeiGuid, "801", "8", BiaoDuanGuid, dicZBItems, dicTBItems)
                            , "801", "8", 0);
                    }
                }
            }
           

            // Each TB item is either extra (no ZB key) or compared field by field with the ZB item
            // of the same key.
            foreach (var itemTB in dicTBItems)
            {
                //按投标方，找到对应招标方的表格
                string itemTB_QingDanNO = itemTB.Value.QingDanNO;//清单编码
                string itemTB_QingDanName = itemTB.Value.QingDanName;
                string itemTB_XiangMuTZ = itemTB.Value.XiangMuTZ;//项目特征
                string itemTB_Unit = itemTB.Value.Unit;
                // Normalised through ComFunction.GetQuantity so both sides are compared as strings
                // of the same format.
                string itemTB_Quantity = ComFunction.GetQuantity(itemTB.Value.Quantity.ToString());

                // ErrorKeys collects codes "1," to "4," (name, feature, unit, quantity). The two
                // content strings collect "~"-terminated fragments, so one row reports every
                // mismatch of an item.
                string ErrorKeys = string.Empty;//存放错误类型的变量
                string RightContent = string.Empty, ErrorContent = string.Empty;
                // A TB key with no ZB counterpart is an extra item, type "901"/"9". Its amount is
                // -price*TBSl; for example, unit price 50 and TB quantity 3 give -150.
                if (!dicZBItems.ContainsKey(itemTB.Key))
                {
                    if (QingBiaoCfg.DuoQingDan)
                    {
                        //多清单
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, itemTB.Value.DanWeiGCNO
                            , itemTB.Value.DanWeiGCName, DanWeiGuid, DanWeiName
                            , itemTB_QingDanNO, itemTB_QingDanName
                            , itemTB_QingDanName, ""
                            , 1
                            , GetTiaoZhengJE(itemTB_QingDanNO, DanWeiGCNo, DanWeiGuid, "901", "9", BiaoDuanGuid, dicZBItems, dicTBItems)
                            , "901", "9", itemTB.Value.Row_ID);
                    }
                }
                else
                {
                    // An instance-level switch on top of the configuration flag, so both must
                    // allow the name check; any value other than "1" disables it.
                    if (IsCheckQingDanMC == "1")
                    {
                        if (QingBiaoCfg.QingDanMcError)
                        {
                            //清单名称错误
                            if (ComFunction.FormatSpecialStr(itemTB_QingDanName) != ComFunction.FormatSpecialStr(dicZBItems[itemTB.Key].QingDanName))
                            {
                                ErrorKeys += "1,";
                                RightContent += "正确清单名称：" + dicZBItems[itemTB.Key].QingDanName + "~";
                                ErrorContent += "错误清单名称：" + itemTB_QingDanName + "~";
                            }
                        }
                    }
                    // Same double gate as the name check, here for the item feature text.
                    if (IsCheckQingDanTZ == "1")
                    {
                        if (QingBiaoCfg.QingDanXMTZError)
                        {
                            //清单特征错误
                            if (ComFunction.FormatSpecialStr(itemTB_XiangMuTZ) != ComFunction.FormatSpecialStr(dicZBItems[itemTB.Key].XiangMuTZ))
                            {
                                ErrorKeys += "2,";
                                RightContent += "正确项目特征：" + dicZBItems[itemTB.Key].XiangMuTZ + "~";
                                ErrorContent += "错误项目特征：" + itemTB_XiangMuTZ + "~";
                            }
                        }
                    }
                    // The unit check has only the configuration gate; there is no instance switch
                    // for it.
                    if (QingBiaoCfg.QingDanDwError)
                    {
                        //清单单位错误
                        if (ComFunction.FormatSpecialStr(itemTB_Unit) != ComFunction.FormatSpecialStr(dicZBItems[itemTB.Key].Unit))
                        {
                            ErrorKeys += "3,";
                            RightContent += "正确清单单位：" + dicZBItems[itemTB.Key].Unit + "~";
                            ErrorContent += "错误清单单位：" + itemTB_Unit + "~";
                        }
                    }
                    if (QingBiaoCfg.QingDanSlError)
                    {
                        //清单数量错误
                        if (itemTB_Quantity != ComFunction.GetQuantity(dicZBItems[itemTB.Key].Quantity.ToString()))
                        {
                            ErrorKeys += "4,";
                            RightContent += "正确清单数量：" + ComFunction.GetQuantity(dicZBItems[itemTB.Key].Quantity.ToString()) + "~";
                            ErrorContent += "错误清单数量：" + itemTB_Quantity + "~";
                        }
                    }
                    // ComFunction.GetErrorType(ErrorKeys) must return text with a '~'. Part 0
                    // becomes ErrorType and selects the amount rule; part 1 must parse as an
                    // integer for ErrorNum, or Convert.ToInt32 throws. Under type "100", listed
                    // error types give price*(ZBSl-TBSl); for example, price 20, ZB 10 and TB 8
                    // give 40.
                    if (ErrorKeys != string.Empty)
                    {
                        //插入错误记录
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, DanWeiGCNo
                            , itemTB.Value.DanWeiGCName, DanWeiGuid, DanWeiName, itemTB_QingDanNO, itemTB_QingDanName
                            , ErrorContent, RightContent, System.Convert.ToInt32(ComFunction.GetErrorType(ErrorKeys).Split('~')[1])
                            , this.GetTiaoZhengJE(itemTB_QingDanNO, DanWeiGCNo, DanWeiGuid, "100", ComFunction.GetErrorType(ErrorKeys).Split('~')[0], BiaoDuanGuid, dicZBItems, dicTBItems)
                            , "100", ComFunction.GetErrorType(ErrorKeys).Split('~')[0]
                            , itemTB.Value.Row_ID);
                    }
                }
            }
            // Duplicates are reported from the TB item's own flag, with amount 0. This row takes
            // DanWeiGuid and DanWeiName from the item rather than from the parameters.
            if (QingBiaoCfg.QingDanCFError)
            {
                //清单重复
                foreach (var itemTB in dicTBItems.Values)
                {
                    if (itemTB.Isduplicate)
                    {
                        //重复清单
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid
                            , itemTB.DanWeiGCNO, itemTB.DanWeiGCName, itemTB.DanWeiGuid, itemTB.DanWeiName
                            , itemTB.QingDanNO, itemTB.QingDanName,
                            string.Empty, string.Empty, 1, new decimal(0), "100"
                            , ComFunction.GetErrorType("18").Split('~')[0]
                            , itemTB.Row_ID);
                    }
                }
            }

            // Item errors are saved before the optional checks below, each of which builds and
            // saves its own table.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
            // These run after every unit project check, but the ischecked keys inside them let
            // each DanWeiGuid be processed only once.
            if (QingBiaoCfg.CheckDanWeiGC)
                CheckDanWeiGC(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
            if (QingBiaoCfg.CheckDanWeiGC_ParentNo)
                CheckDanWeiGC_ParentNo(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
            if (QingBiaoCfg.CheckDanXiangGC)
                CheckDanXiangGC(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
            if (QingBiaoCfg.QingDanBTValidCheck)
                CheckItemBT(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
        }

        /// <summary>
        /// Checks title rows of one unit project with the same missing / extra / field-mismatch
        /// pattern as item rows. Every amount here is 0, and ErrorType is stored as literal text
        /// instead of a code.
        /// </summary>
        protected virtual void CheckItemBT(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);
            Dictionary<string, PingBiao_ZB_QingDanBTItem> dicZBItems = null;
            // No database fallback here: a missing slice becomes an empty dictionary, so that side
            // then reports nothing missing or nothing extra.
            if (lstZBBTs != null && lstZBBTs.ContainsKey(DanWeiGCNo))
                dicZBItems = lstZBBTs[DanWeiGCNo];
            else
                dicZBItems = new Dictionary<string, PingBiao_ZB_QingDanBTItem>();
            Dictionary<string, PingBiao_TB_QingDanBTItem> dicTBItems = null;
            if (lstTBBTs != null && lstTBBTs.ContainsKey(DanWeiGCNo))
                dicTBItems = lstTBBTs[DanWeiGCNo];
            else
                dicTBItems = new Dictionary<string, PingBiao_TB_QingDanBTItem>();
            // Each ZB title key absent on the TB side gives a "801" row with RowID 0.
            if (QingBiaoCfg.QueQingDanBT)
            {
                //缺清单标题
                foreach (var itemZB in dicZBItems)
                {
                    if (!dicTBItems.ContainsKey(itemZB.Key))
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, itemZB.Value.DanWeiGCNO
                            , itemZB.Value.DanWeiGCName, DanWeiGuid, DanWeiName, itemZB.Value.QingDanNo, itemZB.Value.Mc
                            , string.Empty, itemZB.Value.Mc, 1, new decimal(0)
                            , "801"
                            , "清单标题缺项目", 0);
                    }
                }
            }
            foreach (var itemTB in dicTBItems)
            {
                //按投标方，找到对应招标方的表格
                string itemTB_xh = itemTB.Value.Xh;//清单编码
                string itemTB_Mc = itemTB.Value.Mc;
                string itemTB_Unit = itemTB.Value.Unit;
                // Trims trailing zeros and then the dot, so "12.500" becomes "12.5" and "12.000"
                // becomes "12". The ZB side is trimmed the same way before comparing.
                string itemTB_Quantity = itemTB.Value.Quantity.ToString().TrimEnd('0').TrimEnd('.');

                string ErrorKeys = string.Empty;//存放错误类型的变量
                string RightContent = string.Empty, ErrorContent = string.Empty;
                // A TB title key with no ZB counterpart is reported as "901" with its own Row_ID.
                if (!dicZBItems.ContainsKey(itemTB.Key))
                {
                    if (QingBiaoCfg.DuoQingDanBT)
                    {
                        //多清单标题
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, itemTB.Value.DanWeiGCNO
                            , itemTB.Value.DanWeiGCName, DanWeiGuid, DanWeiName
                            , itemTB_xh, itemTB_Mc
                            , itemTB_Mc
                            , "", 1, new decimal(0), "901", "清单标题多项目", itemTB.Value.Row_ID);
                    }
                }
                else
                {
                    if (QingBiaoCfg.QingDanBTMcError)
                    {
                        //清单标题名称错误
                        if (ComFunction.FormatSpecialStr(itemTB_Mc) != ComFunction.FormatSpecialStr(dicZBItems[itemTB.Key].Mc))
                        {
                            ErrorKeys += "名称错误,";
                            RightContent += "正确清单名称：" + dicZBItems[itemTB.Key].Mc + "~";
                            ErrorContent += "错误清单名称：" + itemTB_Mc + "~";
                        }
                    }
                    if (QingBiaoCfg.QingDanBTDwError)
                    {
                        //清单标题单位错误
                        if (ComFunction.FormatSpecialStr(itemTB_Unit) != ComFunction.FormatSpecialStr(dicZBItems[itemTB.Key].Unit))
                        {
                            ErrorKeys += "单位错误,";
                            RightContent += "正确清单单位：" + dicZBItems[itemTB.Key].Unit + "~";
                            ErrorContent += "错误清单单位：" + itemTB_Unit + "~";
                        }
                    }
                    if (QingBiaoCfg.QingDanBTSlError)
                    {
                        //清单标题数量错误
                        if (itemTB_Quantity!=dicZBItems[itemTB.Key].Quantity.ToString().TrimEnd('0').TrimEnd('.'))
                        {
                            ErrorKeys += "数量错误,";
                            RightContent += "正确清单数量：" + dicZBItems[itemTB.Key].Quantity.ToString().TrimEnd('0').TrimEnd('.') + "~";
                            ErrorContent += "错误清单数量：" + itemTB_Quantity + "~";
                        }
                    }
                    // Prefixes the combined keys, so "名称错误,单位错误," becomes "清单标题名称错误,单位错误". That
                    // text is both passed to ComFunction.GetErrorType and stored as ErrorType.
                    if (!string.IsNullOrEmpty(ErrorKeys.TrimEnd(',')))
                        ErrorKeys = "清单标题" + ErrorKeys.TrimEnd(',');
                    if (ErrorKeys != string.Empty)
                    {
                        //插入错误记录
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, DanWeiGCNo
                            , itemTB.Value.DanWeiGCName, DanWeiGuid, DanWeiName, itemTB_xh, itemTB_Mc
                            , ErrorContent, RightContent, System.Convert.ToInt32(ComFunction.GetErrorType(ErrorKeys).Split('~')[1])
                            , new decimal(0), "100", ErrorKeys, itemTB.Value.Row_ID);
                    }
                }
            }
            // Duplicate titles come from a separate instance. GetItems is called on it first, then
            // GetRepeatQD is read from that same instance; the return value of GetItems is not
            // kept.
            if (QingBiaoCfg.QingDanBTCFError)
            {
                //清单重复
                PingBiao_TB_QingDanBTItem bll = new PingBiao_TB_QingDanBTItem(this);
                bll.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                foreach (PingBiao_TB_QingDanBTItem model in bll.GetRepeatQD())
                {
                    //重复清单
                    InsertError_QingDanItem(ref dtError, BiaoDuanGuid
                        , model.DanWeiGCNO, model.DanWeiGCName, model.DanWeiGuid, model.DanWeiName
                        , model.Xh, model.Mc,
                        string.Empty, string.Empty, 1, new decimal(0), "100", "清单标题重复", model.Row_ID);
                }
            }

            // Title errors are saved in their own batch, apart from the item errors saved earlier.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }
        /// <summary>
        /// Compares the whole list of unit projects of this DanWeiGuid with the ZB list fetched
        /// under ZhaoBiaoDanWeiGuid. It runs in three passes: name mismatches, missing ZB numbers,
        /// and leftover TB rows.
        /// </summary>
        protected virtual void CheckDanWeiGC(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // The protected CheckItem calls this once per unit project, but the comparison covers
            // all unit projects, so the DanWeiGuid key stops it from repeating.
            if (ischecked.Contains(DanWeiGuid))
                return;
            ischecked.Add(DanWeiGuid);
            DataView dv_ZB = SelectDWGC(BiaoDuanGuid, ZhaoBiaoDanWeiGuid);
            DataView dv_TB = SelectDWGC(BiaoDuanGuid, DanWeiGuid);
            DataTable dt = BeginInsert(tableName, fieldList);
            foreach (DataRowView item in dv_TB)
            {
                // The number is placed between quotes in a DataView filter expression. A match
                // must have exactly the same DanweiGCNo text.
                dv_ZB.RowFilter = "DanweiGCNo='" + item["DanweiGCNo"] + "'";
                if (dv_ZB.Count == 0)
                {
                    continue;
                }

                // Only the first ZB row with that number is compared. On a mismatch, ErrorContent
                // holds the TB name, RightContent holds the ZB name, and TiaoZhengType is left
                // empty.
                if (dv_ZB[0]["DanWeiGCName"].ToString() != item["DanWeiGCName"].ToString())
                    InsertError_QingDanItem(ref dt, BiaoDuanGuid, dv_ZB[0]["DanWeiGCNO"].ToString(), dv_ZB[0]["DanWeiGCName"].ToString()
                            , DanWeiGuid, DanWeiName
                            , "", "", item["DanWeiGCName"].ToString(), dv_ZB[0]["DanWeiGCName"].ToString(), 1, new decimal(0), "", "单位工程名称错误", 0);
            }
            // The filter must be cleared so the next loop walks every ZB row, not just the last
            // match.
            dv_ZB.RowFilter = "";
            //缺单位工程检查
            foreach (DataRowView item in dv_ZB)
            {
                dv_TB.RowFilter = "DanweiGCNo='" + item["DanweiGCNo"] + "'";
                if (dv_TB.Count == 0)
                {
                    //缺单位工程
                    InsertError_QingDanItem(ref dt, BiaoDuanGuid, item["DanweiGCNo"].ToString(), item["DanWeiGCName"].ToString()
                            , DanWeiGuid, DanWeiName
                            , "", "", string.Empty, item["DanWeiGCName"].ToString(), 1, new decimal(0), "801", "缺单位工程", 0);
                }
                else
                {
                    // Each ZB row removes at most one matching TB row from the underlying table,
                    // so whatever remains is extra. For example, ZB "01" once and TB "01" twice
                    // leaves one TB "01" to be reported as 多单位工程.
                    dv_TB.Table.Rows.Remove(dv_TB[0].Row);
                }
            }
            // The table is committed and the filter cleared before the last loop, so that loop
            // sees exactly the TB rows that were not consumed.
            dv_TB.Table.AcceptChanges();
            dv_TB.RowFilter = "";
            foreach (DataRowView item in dv_TB)
            {
                InsertError_QingDanItem(ref dt, BiaoDuanGuid, item["DanWeiGCNO"].ToString(), item["DanWeiGCName"].ToString()
                            , DanWeiGuid, DanWeiName
                            , "", "", item["DanWeiGCName"].ToString(), string.Empty, 1, new decimal(0), "901", "多单位工程", 0);
            }
            ExecDBSaveTable_SqlBulkCopy(dt, tableName, 500, fieldList);
        }
        /// <summary>
        /// Same missing / extra pass for single-item projects, keyed by DanWeiGuid plus "DXGC" in
        /// ischecked so it does not clash with the unit project key. There is no name comparison
        /// here.
        /// </summary>
        protected virtual void CheckDanXiangGC(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            if (ischecked.Contains(DanWeiGuid + "DXGC"))
                return;
            ischecked.Add(DanWeiGuid + "DXGC");
            // ZB rows come from SelectZhaoBiaoDWGC with "1", while TB rows come from SelectDXGC
            // for this DanWeiGuid.
            DataView dv_ZB = SelectZhaoBiaoDWGC(BiaoDuanGuid,"1");
            DataView dv_TB = SelectDXGC(BiaoDuanGuid, DanWeiGuid);

            DataTable dt = BeginInsert(tableName, fieldList);
            //缺单项工程检查
            foreach (DataRowView item in dv_ZB)
            {
                dv_TB.RowFilter = "DanweiGCNo='" + item["DanweiGCNo"] + "'";
                if (dv_TB.Count == 0)
                {
                    //缺单项工程
                    InsertError_QingDanItem(ref dt, BiaoDuanGuid, item["DanweiGCNo"].ToString(), item["DanWeiGCName"].ToString()
                            , DanWeiGuid, DanWeiName
                            , "", "", string.Empty, item["DanWeiGCName"].ToString(), 1, new decimal(0), "801", "缺单项工程", 0);
                }
                else
                {
                    // As in CheckDanWeiGC, each ZB match removes one TB row, so only unmatched TB
                    // rows remain afterwards.
                    dv_TB.Table.Rows.Remove(dv_TB[0].Row);
                }
            }
            dv_TB.Table.AcceptChanges();
            dv_TB.RowFilter = "";
            foreach (DataRowView item in dv_TB)
            {
                InsertError_QingDanItem(ref dt, BiaoDuanGuid, item["DanWeiGCNO"].ToString(), item["DanWeiGCName"].ToString()
                            , DanWeiGuid, DanWeiName
                            , "", "", item["DanWeiGCName"].ToString(), string.Empty, 1, new decimal(0), "901", "多单项工程", 0);
            }
            ExecDBSaveTable_SqlBulkCopy(dt, tableName, 500, fieldList);
        }
        /// <summary>
        /// Checks that each TB unit project has the same Parent_No as the ZB unit project with the
        /// same DanWeiGCNO, once per DanWeiGuid.
        /// </summary>
        protected virtual void CheckDanWeiGC_ParentNo(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            if (ischecked.Contains(DanWeiGuid + "DanWeiGC_ParentNo"))
                return;
            ischecked.Add(DanWeiGuid + "DanWeiGC_ParentNo");
            DataView dv_ZB = SelectDWGC(BiaoDuanGuid, ZhaoBiaoDanWeiGuid);
            DataView dv_TB = SelectDWGC(BiaoDuanGuid, DanWeiGuid);
            DataTable dt = BeginInsert(tableName, fieldList);
            foreach (DataRowView item in dv_TB)
            {
                // When no ZB row matches, GetDvValue returns an empty string. Then only a TB row
                // with a non-empty Parent_No is reported.
                string zbParentNo = GetDvValue(dv_ZB, "DanWeiGCNO='" + item["DanWeiGCNO"].ToString() + "'", "Parent_No");
                if (item["Parent_No"].ToString() != zbParentNo)
                {
                    //单位工程没在对应的单项工程下
                    InsertError_QingDanItem(ref dt, BiaoDuanGuid, item["DanWeiGCNO"].ToString(), item["DanWeiGCName"].ToString()
                            , DanWeiGuid, DanWeiName
                            , "", "", item["DanWeiGCName"].ToString(), string.Empty, 1, new decimal(0), "901", item["DanWeiGCName"].ToString() + "的单项工程不正确", 0);
                }
            }
            // Parent errors use type "901", and ErrorType is built from the TB unit project name.
            ExecDBSaveTable_SqlBulkCopy(dt, tableName, 500, fieldList);
        }

        /// <summary>
        /// Leaves the given filter applied to the view, so a caller reusing the view must reset
        /// RowFilter itself. Returns the field of the first matching row, or an empty string when
        /// nothing matches.
        /// </summary>
        protected string GetDvValue(DataView dv, string RowFilter, string Field)
        {
            dv.RowFilter = RowFilter;
            if (dv.Count == 0)
                return string.Empty;
            else
                return dv[0][Field].ToString();
        }

        #region 获得各个调整类型的金额
        /// <summary>
        /// 720	核对招标人和投标人均有的工程量清单组成
        /// </summary>
        /// <param name="QingDanNo"></param>
        /// <param name="DanWeiGCNo"></param>
        /// <param name="DanWeiGuid"></param>
        /// <param name="TiaoZhengType"></param>
        /// <param name="lstZB"></param>
        /// <param name="lstTB"></param>
        /// <param name="BiaoDuanGuid"></param>
        /// <returns></returns>
        protected virtual decimal GetTiaoZhengJE(string QingDanNo, string DanWeiGCNo, string DanWeiGuid, string TiaoZhengType, string ErrorType, string BiaoDuanGuid
            , Dictionary<string, PingBiao_ZB_QingDanItem> lstZB, Dictionary<string, PingBiao_TB_QingDanItem> lstTB)
        {
            // All three values default to 0. The unit price and TB quantity come only from the TB
            // dictionary and the ZB quantity only from the ZB dictionary, so a code missing on one
            // side contributes 0 there.
            decimal price = new decimal(0);
            decimal ZBSl = new decimal(0);
            decimal TBSl = new decimal(0);
            if (lstTB.ContainsKey(QingDanNo))
                price = lstTB[QingDanNo].ZongHeUnitPrice;
            if (lstZB.ContainsKey(QingDanNo))
                ZBSl = lstZB[QingDanNo].Quantity;
            if (lstTB.ContainsKey(QingDanNo))
                TBSl = lstTB[QingDanNo].Quantity;
            

            // Picks the formula by TiaoZhengType: "801" is price times ZB quantity, "901" is minus
            // price times TB quantity, "100" is the price times the quantity difference for listed
            // error types, and every other type gives 0.
            if (TiaoZhengType == "801")
            {
                //801：缺清单项目
                return price * ZBSl;
            }
            else if (TiaoZhengType == "802")
            {
                //802：缺暂估价
                return new decimal(0);
            }
            else if (TiaoZhengType == "803")
            {
                //803：缺其他项目
                return new decimal(0);
            }
            else if (TiaoZhengType == "901")
            {
                //901：多清单项目
                return -price * TBSl;
            }
            else if (TiaoZhengType == "902")
            {
                //902：多其他项目
                return new decimal(0);
            }
            else if (TiaoZhengType == "100")
            {
                // ErrorType here is the first part of ComFunction.GetErrorType's result. Error
                // types not in this list get no price difference even under type "100".
                if (ErrorType == "1" || ErrorType == "3" || ErrorType == "4" || ErrorType == "7" || ErrorType == "10" || ErrorType == "12" || ErrorType == "13" || ErrorType == "16")
                {
                    //直接差价=综合单价*（招标数量-投标数量）
                    return price * (ZBSl - TBSl);
                }
                else
                {
                    return new decimal(0);
                }
            }
            else
            {
                // Any unknown TiaoZhengType, including an empty one, yields 0.
                return new decimal(0);
            }
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 清除工程量清单的结果集
        /// </summary>
        public virtual void PingBiao_QingDanItemAccordCheck_Reset()
        {
            // Deletes every result row of the current BiaoDuanGuid from the table chosen in Init,
            // with the value escaped by SqlValue.
            ExecuteNonQuery("delete from " + tableName + " where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "'");
        }


        /// <summary>
        /// Runs the same delete as PingBiao_QingDanItemAccordCheck_Reset, scoped to the current
        /// BiaoDuanGuid.
        /// </summary>
        public override void QingBiao_Reset()
        {
            //当前清理该标段清单结果
            string strsql = "delete from " + tableName + " where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "'";
            this.ExecuteNonQuery(strsql);
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string SqlValue(string value)
        {
            // Null becomes an empty string and every single quote is doubled, so "a'b" becomes
            // "a''b" and stays inside the SQL literal.
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        public void InsertError_QingDanItem(ref DataTable dtError, string BiaoDuanGuid
            , string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName
            , string QingDanNo, string QingDanName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal
            , string TiaoZhengType, string ErrorType, int RowID_QingDanItem)
        {
            // Every row gets a new RowGuid, ISTiaoZheng fixed to "1" and an empty TiaoZhengRemark.
            // The order must follow fieldList because the row is filled by position.
            object[] objs = { 
                                Guid.NewGuid().ToString()
                                , BiaoDuanGuid
                                , DanWeiGCNo
                                , DanWeiGCName
                                , DanWeiGuid
                                , DanWeiName
                                , QingDanNo
                                , QingDanName
                                , ErrorContent
                                , RightContent
                                , ErrorNum
                                , TiaoZhengTotal
                                , "1"
                                , TiaoZhengType
                                , ""
                                , ErrorType
                                , RowID_QingDanItem
                            };

            dtError.Rows.Add(objs);
        }
        /// <summary>
        /// 返回错误类型
        /// </summary>
        /// <param name="ErrorType"></param>
        /// <returns></returns>
        public DataView GetErrorType(string ErrorType)
        {
            // Converts the argument with Convert.ToInt16, so non-numeric text throws
            // FormatException and values outside the Int16 range throw OverflowException.
            DataView dv = null;
            switch (System.Convert.ToInt16(ErrorType))
            {
                // Selects the adjustment code items whose ItemValue starts with '9', '8' or, by
                // default, '1'. The Oracle and non-Oracle queries differ only in substr versus
                // substring.
                case (int)ComFunction.QingDanErrType.多清单:
                    if (IsOracle())
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substr(ItemValue,1,1)='9'");
                    }
                    else
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='9'");
                    }
                    break;
                case (int)ComFunction.QingDanErrType.缺清单:
                    if (IsOracle())
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substr(ItemValue,1,1)='8'");
                    }
                    else
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='8'");
                    }
                    break;
                default:
                    if (IsOracle())
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substr(ItemValue,1,1)='1'");
                    }
                    else
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='1'");
                    }
                    break;
            }
            // Returns whatever ExecuteDataView produced for the chosen query.
            return dv;
        }
    }
}
