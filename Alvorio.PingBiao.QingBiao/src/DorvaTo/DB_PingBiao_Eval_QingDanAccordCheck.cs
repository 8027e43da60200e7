/*
 * Compares a bidder's bill-of-quantities items with the tender's items for one bid section and
 * stores each discrepancy found by the enabled checks as a row in the accord-check table. The
 * public CheckItem overloads fill the shared dictionary fields: tender items once per section,
 * bidder items again for each bidder. The protected five-argument overload then handles one unit
 * project. It reports missing, extra, mismatched and duplicated items and bulk-saves them, then
 * compares unit projects and, when enabled, runs the same checks on the BT items. Rows are staged
 * in a DataTable through InsertError_QingDanItem and priced by GetTiaoZhengJE, so Init must run
 * first to set the table name and column list that every save and reset uses.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Alvorio.PingBiao.QingBiao.Entity;
using System.Collections.Generic;
using Alvorio.PingBiao.QingBiao;
using System.Collections.ObjectModel;

namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
    /// <summary>
    ///
    ///DB_PingBiao_Eval_QingDanAccordCheck：清单符合性检查业务逻辑类
    /// </summary>
    public class DB_PingBiao_Eval_QingDanAccordCheck : QingBiaoBase
    {
        #region 属性

        /// <summary>
        /// 业务实体表名
        /// </summary>
        protected string tableName = "";
        /// <summary>
        /// 业务实体字段集合 
        /// </summary>
        protected string fieldList = "";

        /// <summary>
        /// 是否校验清单名称
        /// </summary>
        protected string IsCheckQingDanMC = "1";
        /// <summary>
        /// 是否校验清单项目特征
        /// </summary>
        protected string IsCheckQingDanTZ = "1";

        #endregion 属性

        #region 构造函数

        public DB_PingBiao_Eval_QingDanAccordCheck()
        {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init(string BiaoDuanGuid, Database db, DbConnection conn)
        {
            // The base initialisation has to run first, because IsOracle below depends on the
            // database it sets up.
            base.Init(BiaoDuanGuid, db, conn);

            // The same table has a shorter name on Oracle, so tableName must be fixed here before
            // any BeginInsert, bulk save or delete uses it.
            if (IsOracle())
                tableName = "PB_Eval_QingDanAccordCheck";
            else
                tableName = "PingBiao_Eval_QingDanAccordCheck";

            // The column order here must match the value order built in InsertError_QingDanItem;
            // both have 17 entries.
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,"
                + "QingDanNO,QingDanName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,ISTiaoZheng,TiaoZhengType,TiaoZhengRemark,ErrorType,RowID_QingDanItem";
        }
        #endregion 构造函数

        #region 符合性检查

        /// <summary>
        /// 符合性检查（整个标段执行）
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid)
        {
            // Tender items for the whole section are loaded once here and kept in lstZBs, keyed by
            // unit project number. The per-bidder overload then reuses them instead of querying
            // again.
            lstZBs = new PingBiao_ZB_QingDanItem(this).GetItems(BiaoDuanGuid);
            // BT tender items are loaded only when the BT check is on; otherwise lstZBBTs stays
            // null and CheckItemBT never runs.
            if (QingBiaoCfgTD.QingDanBTValidCheck)
            {
                lstZBBTs = new PingBiao_ZB_QingDanBTItem(this).GetItems(BiaoDuanGuid);
            }

            // Control continues in the base implementation once the tender caches are filled.
            base.CheckItem(BiaoDuanGuid);
        }

        /// <summary>
        /// 符合性检查(单投标单位执行)
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // This overload can also be called on its own, so it loads the tender caches only when
            // the section-wide overload has not already filled them.
            if (lstZBs == null)
                lstZBs = new PingBiao_ZB_QingDanItem(this).GetItems(BiaoDuanGuid);
            if (QingBiaoCfgTD.QingDanBTValidCheck)
            {
                if (lstZBBTs == null)
                    lstZBBTs = new PingBiao_ZB_QingDanBTItem(this).GetItems(BiaoDuanGuid);
                // Bidder BT items are reloaded on every call, so lstTBBTs always holds the bidder
                // currently being checked.
                lstTBBTs = new PingBiao_TB_QingDanBTItem(this).GetItems(BiaoDuanGuid, DanWeiGuid);
            }

            // lstTBs is replaced for each bidder; the five-argument overload reads it to find that
            // bidder's items.
            lstTBs = new PingBiao_TB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGuid);

            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }
        /// <summary>
        /// 清单符合性检查(执行单项错误信息存库)
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // Each run stages its rows in its own DataTable and saves them in bulk at the end, so
            // nothing reaches the database until the save below.
            DataTable dtError = BeginInsert(tableName,fieldList);

            Dictionary<string, PingBiao_ZB_QingDanItem> lstZB = null;
            // The cached tender items are used when they contain this unit project. Otherwise the
            // items are queried for this one unit project, so the method still works when no cache
            // was filled.
            if (lstZBs != null && lstZBs.ContainsKey(DanWeiGCNo))
                lstZB = lstZBs[DanWeiGCNo];
            else
                lstZB = new PingBiao_ZB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo);
            // Bidder items follow the same cache-or-query rule as the tender items above, with the
            // query narrowed to this bidder.
            Dictionary<string, PingBiao_TB_QingDanItem> lstTB = null;
            if (lstTBs != null && lstTBs.ContainsKey(DanWeiGCNo))
                lstTB = lstTBs[DanWeiGCNo];
            else
                lstTB = new PingBiao_TB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
            // Missing-item check: each tender item with no bidder item under the same key becomes
            // one "801"/"8" row. RightContent carries the expected name and the row id is 0
            // because no bidder row exists.
            if (QingBiaoCfgTD.QueQingDan)
            {
                foreach (KeyValuePair<string, PingBiao_ZB_QingDanItem> model in lstZB)
                {

                    if (!lstTB.ContainsKey(model.Key))
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, model.Value.DANWEIGCNO, model.Value.DanWeiGCName, DanWeiGuid, DanWeiName, model.Value.QingDanNO, model.Value.QingDanName, "", model.Value.QingDanName, 1, GetTiaoZhengJE(model.Value.QingDanNO, DanWeiGCNo, DanWeiGuid, "801", "8", BiaoDuanGuid, lstZB, lstTB), "801", "8", 0);
                    }
                }
            }
            // Each bidder item is either extra (its key is absent from the tender) or matched, and
            // a matched item is compared field by field.
            foreach (KeyValuePair<string, PingBiao_TB_QingDanItem> model in lstTB)
            {
                string QingDanNo = model.Value.QingDanNO;
                string QingDanName = model.Value.QingDanName;
                string XiangMuTZ = model.Value.XiangMuTZ;
                string Unit = model.Value.Unit;
                string Quantity = ComFunction.GetQuantity(model.Value.Quantity.ToString());

                string ErrorTypeStr = "";
                string ErrorContent = "";
                string RightContent = "";
                // An extra item gets adjustment type "901", which GetTiaoZhengJE turns into a
                // negative amount.
                if (!lstZB.ContainsKey(model.Key))
                {
                    if (QingBiaoCfgTD.DuoQingDan)
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, model.Value.DanWeiGCNO, model.Value.DanWeiGCName, DanWeiGuid, DanWeiName, QingDanNo, QingDanName, QingDanName, "", 1, GetTiaoZhengJE(QingDanNo, DanWeiGCNo, DanWeiGuid, "901", "9", BiaoDuanGuid, lstZB, lstTB), "901", "9", model.Value.Row_ID);

                    }
                }
                else
                {
                    // The name and feature comparisons need both the instance switch and the
                    // config flag; unit and quantity depend only on their config flags.
                    if (IsCheckQingDanMC == "1")
                    {
                        if (QingBiaoCfgTD.QingDanMcError)
                        {
                            // Both sides pass through FormatSpecialStr before comparing, so
                            // strings that differ only in what it normalises do not count as
                            // errors.
                            if( ComFunction.FormatSpecialStr(QingDanName) != ComFunction.FormatSpecialStr(lstZB[model.Key].QingDanName))
                            {
                                // Each failed comparison appends its code to ErrorTypeStr and a
                                // "~"-terminated text to both contents. For example, a wrong name
                                // and a wrong unit give "1,3," and two segments in each content.
                                ErrorTypeStr += "1,";
                                RightContent = RightContent + "正确清单名称：" + lstZB[model.Key].QingDanName + "~";
                                ErrorContent = ErrorContent + "错误清单名称：" + QingDanName + "~";
                            }
                        }
                    }
                    if (IsCheckQingDanTZ == "1")
                    {
                        if (QingBiaoCfgTD.QingDanXMTZError)
                        {
                            if (ComFunction.FormatSpecialStr(XiangMuTZ) != ComFunction.FormatSpecialStr(lstZB[model.Key].XiangMuTZ))
                            {
                                ErrorTypeStr = ErrorTypeStr + "2,";
                                RightContent = RightContent + "正确项目特征：" + lstZB[model.Key].XiangMuTZ + "~";
                                ErrorContent = ErrorContent + "错误项目特征：" + XiangMuTZ + "~";
                            }
                        }
                    }
                    if (QingBiaoCfgTD.QingDanDwError)
                    {
                        if (ComFunction.FormatSpecialStr(Unit) != ComFunction.FormatSpecialStr(lstZB[model.Key].Unit))
                        {
                            ErrorTypeStr += "3,";
                            RightContent = RightContent + "正确清单单位：" + lstZB[model.Key].Unit + "~";
                            ErrorContent = ErrorContent + "错误清单单位：" + Unit + "~";
                        }
                    }
                    if (QingBiaoCfgTD.QingDanSlError)
                    {
                        if (Quantity != ComFunction.GetQuantity(lstZB[model.Key].Quantity.ToString()))
                        {
                            ErrorTypeStr += "4,";
                            RightContent = RightContent + "正确清单数量：" + ComFunction.GetQuantity(lstZB[model.Key].Quantity.ToString()) + "~";
                            ErrorContent = ErrorContent + "错误清单数量：" + Quantity + "~";
                        }
                    }
                    // All mismatches of one item produce a single row. GetErrorType turns the code
                    // list into "type~count": part [0] becomes ErrorType and part [1] becomes
                    // ErrorNum.
                    if (ErrorTypeStr != "")
                    {
                        // The unit project number comes from the parameter here, while the missing
                        // and extra rows take it from the item itself.
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, DanWeiGCNo, model.Value.DanWeiGCName, DanWeiGuid, DanWeiName, QingDanNo, QingDanName, ErrorContent, RightContent, Convert.ToInt32(ComFunction.GetErrorType(ErrorTypeStr).Split('~')[1]), GetTiaoZhengJE(QingDanNo, DanWeiGCNo, DanWeiGuid, "100", ComFunction.GetErrorType(ErrorTypeStr).Split('~')[0], BiaoDuanGuid, lstZB, lstTB), "100", ComFunction.GetErrorType(ErrorTypeStr).Split('~')[0], model.Value.Row_ID);
                    }
                }
            }
            // Duplicate check: bidder items flagged Isduplicate are reported with error code "18",
            // an ErrorNum of 1 and no adjustment amount.
            if (QingBiaoCfgTD.QingDanCFError)
            {
                foreach (PingBiao_TB_QingDanItem model in lstTB.Values)
                {
                    if (model.Isduplicate)
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, model.DanWeiGCNO, model.DanWeiGCName, model.DanWeiGuid, model.DanWeiName, model.QingDanNO, model.QingDanName, "", "", 1, 0, "100", ComFunction.GetErrorType("18").Split('~')[0], model.Row_ID);
                    }
                }
            }
            // The rows of this item pass are saved in batches of 500 before the unit-project and
            // BT passes, which stage and save their own tables.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500,fieldList);

            // Pass 1 always compares unit projects; pass 2 runs only when the BT check is on,
            // giving one or two passes.
            int passCount = 1;
            if( QingBiaoCfgTD.QingDanBTValidCheck)
               passCount = 2;
            for (int pass = 1; pass <= passCount; pass++)
            {
                if (pass == 1)
                    CheckDanWeiGC(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
                else
                    CheckItemBT(BiaoDuanGuid, DanWeiGuid, DanWeiName, DanWeiGCNo, DanWeiGCName);
            }

        }

        /// <summary>
        /// Runs the same missing, extra, mismatch and duplicate checks on BT items, without a
        /// feature comparison and with every adjustment amount set to 0.
        /// </summary>
        protected virtual void CheckItemBT(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dtError = BeginInsert(tableName, fieldList);
            Dictionary<string, PingBiao_ZB_QingDanBTItem> lstZB =null;
            // Only the cached dictionaries are used here, with no query fallback. A unit project
            // absent from a cache is checked against an empty dictionary, so every item on the
            // other side counts as missing or extra.
            if(lstZBBTs!=null&&lstZBBTs.ContainsKey(DanWeiGCNo))
                lstZB=lstZBBTs[DanWeiGCNo];
            else
                lstZB=new Dictionary<string,PingBiao_ZB_QingDanBTItem>();

            Dictionary<string, PingBiao_TB_QingDanBTItem> lstTB = null;
            if (lstTBBTs != null && lstTBBTs.ContainsKey(DanWeiGCNo))
                lstTB = lstTBBTs[DanWeiGCNo];
            else
                lstTB=new Dictionary<string,PingBiao_TB_QingDanBTItem>();

            // Missing BT items use the same "801"/"8" codes as ordinary items, with Mc as the
            // name.
            if (QingBiaoCfgTD.QueQingDanBT)
            {
                foreach (KeyValuePair<string, PingBiao_ZB_QingDanBTItem> model in lstZB)
                {

                    if (!lstTB.ContainsKey(model.Key))
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, model.Value.DanWeiGCNO, model.Value.DanWeiGCName, DanWeiGuid, DanWeiName, model.Value.QingDanNo, model.Value.Mc, "", model.Value.Mc, 1, 0, "801", "8", 0);
                    }
                }
            }

            foreach (KeyValuePair<string, PingBiao_TB_QingDanBTItem> model in lstTB)
            {
                string Xh = model.Value.Xh;
                string Mc = model.Value.Mc;
                string Unit = model.Value.Unit;
                // Quantities are compared as strings through GetQuantity, which trims trailing zeros
                // and the dot only after a decimal point: "12.500" becomes "12.5", "10.000" becomes
                // "10" and "100" stays "100".
                string Quantity = ComFunction.GetQuantity(model.Value.Quantity.ToString());

                string ErrorTypeStr = "";
                string ErrorContent = "";
                string RightContent = "";

                // Extra and mismatched BT items follow the same coding as in the item pass; for
                // example, a wrong unit alone gives code list "3,".
                if (!lstZB.ContainsKey(model.Key))
                {
                    if (QingBiaoCfgTD.DuoQingDanBT)
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, model.Value.DanWeiGCNO, model.Value.DanWeiGCName, DanWeiGuid, DanWeiName, Xh, Mc, Mc, "", 1, 0, "901", "9", model.Value.Row_ID);

                    }
                }
                else
                {
                    if (QingBiaoCfgTD.QingDanBTMcError)
                    {
                        if (ComFunction.FormatSpecialStr(Mc) != ComFunction.FormatSpecialStr(lstZB[model.Key].Mc))
                        {
                            ErrorTypeStr += "1,";
                            RightContent = RightContent + "正确清单名称：" + lstZB[model.Key].Mc + "~";
                            ErrorContent = ErrorContent + "错误清单名称：" + Mc + "~";
                        }
                    }
                    if (QingBiaoCfgTD.QingDanBTDwError)
                    {
                        if (ComFunction.FormatSpecialStr(Unit) != ComFunction.FormatSpecialStr(lstZB[model.Key].Unit))
                        {
                            ErrorTypeStr += "3,";
                            RightContent = RightContent + "正确清单单位：" + lstZB[model.Key].Unit + "~";
                            ErrorContent = ErrorContent + "错误清单单位：" + Unit + "~";
                        }
                    }
                    if (QingBiaoCfgTD.QingDanBTSlError)
                    {
                        if (Quantity != ComFunction.GetQuantity(lstZB[model.Key].Quantity.ToString()))
                        {
                            ErrorTypeStr += "4,";
                            RightContent = RightContent + "正确清单数量：" + ComFunction.GetQuantity(lstZB[model.Key].Quantity.ToString()) + "~";
                            ErrorContent = ErrorContent + "错误清单数量：" + Quantity + "~";
                        }
                    }
                    if (ErrorTypeStr != "")
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, DanWeiGCNo, model.Value.DanWeiGCName, DanWeiGuid, DanWeiName, Xh, Mc, ErrorContent, RightContent,
                           Convert.ToInt32(ComFunction.GetErrorType(ErrorTypeStr).Split('~')[1]), 0, "100", ComFunction.GetErrorType(ErrorTypeStr).Split('~')[0], model.Value.Row_ID);
                    }
                }
            }

            // Duplicates are found by a fresh loader rather than the cache. GetItems must be
            // called before GetRepeatQD, because the repeats come from the state that call loads
            // into the loader.
            if (QingBiaoCfgTD.QingDanBTCFError)
            {
                PingBiao_TB_QingDanBTItem tbBTLoader = new PingBiao_TB_QingDanBTItem(this);
                tbBTLoader.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                foreach (PingBiao_TB_QingDanBTItem model in tbBTLoader.GetRepeatQD())
                {

                    InsertError_QingDanItem(ref dtError, BiaoDuanGuid, model.DanWeiGCNO, model.DanWeiGCName, model.DanWeiGuid, model.DanWeiName, model.Xh, model.Mc, "", "", 1, 0, "100", ComFunction.GetErrorType("18").Split('~')[0], model.Row_ID);
                    
                }
            }
            // The BT rows are saved separately from the item-pass rows, also in batches of 500.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }
        /// <summary>
        /// Compares the list of unit projects of the tender with the bidder's list and reports
        /// missing and extra unit projects.
        /// </summary>
        protected virtual void CheckDanWeiGC(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // This method is called once per unit project but checks the bidder's whole list, so
            // ischecked limits it to one run per bidder Guid.
            if (ischecked.Contains(DanWeiGuid))
                return;
            ischecked.Add(DanWeiGuid);
            // The tender side is read with ZhaoBiaoDanWeiGuid, and the bidder side with this
            // bidder's Guid.
            DataView dvZB = SelectDWGC(BiaoDuanGuid, ZhaoBiaoDanWeiGuid);
            DataView dvTB = SelectDWGC(BiaoDuanGuid, DanWeiGuid);
            DataTable dtError = BeginInsert(tableName, fieldList);

            foreach (DataRowView drv in dvZB)
            {
                // The filter narrows the bidder view to rows with the same unit project number; no
                // match yields an "801" row with the text "缺单位工程" as ErrorType.
                dvTB.RowFilter = "DanweiGCNo='" + drv["DanweiGCNo"] + "'";
                if (dvTB.Count == 0)
                {
                    InsertError_QingDanItem(ref dtError, BiaoDuanGuid, drv["DanweiGCNo"].ToString(), drv["DanWeiGCName"].ToString(), DanWeiGuid, DanWeiName, "", "", "", drv["DanWeiGCName"].ToString(), 1, 0, "801", "缺单位工程", 0);
                }
                else
                {
                    // Removing the matched bidder row consumes it, so each tender row matches at
                    // most one bidder row. Example: tender A, B and bidder A, A, C give B as
                    // missing and the second A plus C as extra.
                    dvTB.Table.Rows.Remove(dvTB[0].Row);
                }
            }
            // With the filter cleared, the view shows the bidder rows that no tender row consumed.
            dvTB.Table.AcceptChanges();
            dvTB.RowFilter = "";
            // Each unconsumed bidder row is reported as an extra unit project with type "901".
            foreach (DataRowView drv in dvTB)
            {
                InsertError_QingDanItem(ref dtError, BiaoDuanGuid, drv["DanWeiGCNO"].ToString(), drv["DanWeiGCName"].ToString(), DanWeiGuid, DanWeiName, "", "", drv["DanWeiGCName"].ToString(), "", 1, 0, "901", "多单位工程", 0);
            }
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        /// <summary>
        /// 纠正金额(自动计算计)
        /// </summary>
        protected virtual decimal GetTiaoZhengJE(string QingDanNo, string DanWeiGCNo, string DanWeiGuid, string TiaoZhengType, string ErrorType, string BiaoDuanGuid, Dictionary<string, PingBiao_ZB_QingDanItem> lstZB, Dictionary<string, PingBiao_TB_QingDanItem> lstTB)
        {
            // Price and quantities default to 0, so a key missing from either dictionary makes its
            // term 0.
            decimal DanJia = 0;
            decimal ZbSl = 0;
            decimal TbSl = 0;
            // The unit price always comes from the bidder item; lookups here use QingDanNo as the
            // key.
            if (lstTB.ContainsKey(QingDanNo))
                DanJia = lstTB[QingDanNo].ZongHeUnitPrice;
            if (lstZB.ContainsKey(QingDanNo))
                ZbSl = lstZB[QingDanNo].Quantity;
            if (lstTB.ContainsKey(QingDanNo))
                TbSl = lstTB[QingDanNo].Quantity;

            // "801" charges price times tender quantity, and "901" subtracts price times bidder
            // quantity. Example: price 50 and bidder quantity 4 give -200 for an extra item.
            if (TiaoZhengType == "801")
                return DanJia * ZbSl;
            else if (TiaoZhengType == "802")
                return 0;
            else if (TiaoZhengType == "803")
                return 0;
            else if (TiaoZhengType == "901")
                return -DanJia * TbSl;
            else if (TiaoZhengType == "902")
                return 0;
            else if (TiaoZhengType == "100")
            {
                // Only these error types carry an amount under "100"; any other type, and types
                // "802", "803" and "902", yield 0.
                if (ErrorType == "1" || ErrorType == "3" || ErrorType == "4" || ErrorType == "7" || ErrorType == "10" || ErrorType == "12"
                    || ErrorType == "13" || ErrorType == "16")
                {
                    // Example: price 20, tender quantity 10 and bidder quantity 8 give 20 × (10 −
                    // 8) = 40.
                    return DanJia * (ZbSl - TbSl);
                }
                else
                    return 0;
            }
            else
            {
                return 0;
            }
        }
        #endregion 符合性检查

        #region 缺陷处理

        /// <summary>
        /// 清标数据重置-符合性检查
        /// </summary>
        public virtual void PingBiao_QingDanItemAccordCheck_Reset()
        {
            // 清空数据
            ExecuteNonQuery("delete from " + tableName + " where BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + "'");
        }

        /// <summary>
        /// 符合性检查清空
        /// </summary>
        public override void QingBiao_Reset()
        {
            // Uses the section Guid held by the base class, not a parameter, and deletes all of
            // that section's check rows, exactly as the method above does.
            ExecuteNonQuery("delete from " + tableName + " where BiaoDuanGuid='" + EscapeSqlValue(BiaoDuanGuid) + "'");
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside the quoted SQL literal; null becomes an
        /// empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }


        /// <summary>
        /// Appends one error row to the staged table; nothing is written to the database until the
        /// bulk save.
        /// </summary>
        protected void InsertError_QingDanItem(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string QingDanNo,
       string QingDanName,  string ErrorContent, string RightContent, int ErrorNum,
       decimal TiaoZhengTotal, string TiaoZhengType, string ErrorType, int RowID_QingDanItem)
        {

            // Values follow fieldList order: a new RowGuid for each row, then ISTiaoZheng fixed at
            // "1" and TiaoZhengRemark left empty between TiaoZhengType and ErrorType.
            object[] ob=new Object[] { 
                Guid.NewGuid().ToString(),
				BiaoDuanGuid,	
				DanWeiGCNo,
				DanWeiGCName,
					
				DanWeiGuid,
				DanWeiName,
				QingDanNo,
				QingDanName,
				 
                ErrorContent,
                RightContent,
                ErrorNum,TiaoZhengTotal,
                "1",
                 TiaoZhengType,
                "" ,ErrorType, RowID_QingDanItem
				
					};
            dtError.Rows.Add(ob);
        }

        #endregion 缺陷处理

        /// <summary>
        /// Returns the adjustment-method code items for an error category.
        /// </summary>
        public DataView GetErrorType(string ErrorType)
        {
            DataView dv;
            // Convert.ToInt16 throws on text that is not numeric.
            switch (Convert.ToInt16(ErrorType))
            {
                // Multi-item errors get the code items whose ItemValue starts with '9', matching
                // the "901" type used for extra items.
                case (short)ComFunction.QingDanErrType.多清单:
                    if (IsOracle())
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substr(ItemValue,1,1)='9'");
                    }
                    else
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='9'");
                    }
                    break;
                // Missing-item errors get the code items starting with '8', matching "801".
                case (short)ComFunction.QingDanErrType.缺清单:
                    if (IsOracle())
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substr(ItemValue,1,1)='8'");
                    }
                    else
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='8'");
                    }
                    break;
                // Every other category gets the code items starting with '1', matching "100"; the
                // Oracle branches use substr where the others use substring.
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
            return dv;
        }

        /// <summary>
        /// Tender items of the current section, keyed by unit project number and then item key; the
        /// five-argument CheckItem reads it.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanItem>> lstZBs = null;
        /// <summary>
        /// Items of the bidder being checked, in the same two-level layout; they are replaced on
        /// each per-bidder CheckItem call.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_QingDanItem>> lstTBs = null;
        /// <summary>
        /// BT tender items per unit project; they are filled only when the BT check is on.
        /// </summary>
        private Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanBTItem>> lstZBBTs = null;
        /// <summary>
        /// BT items of the current bidder; they are reloaded on each per-bidder call when the BT
        /// check is on.
        /// </summary>
        private Dictionary<string, Dictionary<string, PingBiao_TB_QingDanBTItem>> lstTBBTs = null;
        /// <summary>
        /// Bidder Guids already handled by CheckDanWeiGC; Contains searches the list linearly.
        /// </summary>
        protected Collection<string> ischecked = new Collection<string>(); 
    }
}
