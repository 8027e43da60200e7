/*
 * Compares a bidder's bill-of-quantities items against the tender's items for one unit project and
 * writes one row per finding to PingBiao_Eval_QingDanAccordCheck. The public CheckItem overloads
 * fill the shared caches, lstZBs for tender items and lstTBs for one bidder's items, then hand
 * over to the base CheckItem. The protected five-argument overload picks the unit's two
 * dictionaries from those caches, or queries them when a cache lacks the unit code. It then
 * records missing items, extra items, field mismatches and duplicates, each gated by a
 * QingBiaoCfgTL flag. GetTiaoZhengJE prices each finding, and InsertError_QingDanItem buffers it
 * in a DataTable until a single bulk save per unit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Alvorio.PingBiao.QingBiao.Entity;


namespace Alvorio.PingBiao.QingBiao.Eco_TL
{
    public class DB_PingBiao_Eval_QingDanAccordCheck : QingBiaoBase
    {
        protected string tableName = "";

        protected string fieldList = "";

        /// <summary>
        /// Subclasses can set these to anything other than "1" to skip the name or feature
        /// comparison. Unit and quantity checks have only their config flags.
        /// </summary>
        protected string IsCheckQingDanMC = "1";
        protected string IsCheckQingDanTZ = "1";

        /// <summary>
        /// Outer key is the unit project code (DanWeiGCNo), as looked up in the per-unit check.
        /// Inner keys are matched directly against the bidder dictionary's keys.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_ZB_QingDanItem>> lstZBs = null;
        /// <summary>
        /// Same shape as lstZBs, but for one bidder only. It is replaced on every call of the
        /// three-argument CheckItem.
        /// </summary>
        public Dictionary<string, Dictionary<string, PingBiao_TB_QingDanItem>> lstTBs = null;
        public DB_PingBiao_Eval_QingDanAccordCheck()
        {
            tableName = "PingBiao_Eval_QingDanAccordCheck";
            fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,QingDanNO,QingDanName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,ISTiaoZheng,TiaoZhengType,TiaoZhengRemark,ErrorType,RowID_QingDanItem";
        }

        /// <summary>
        /// Null becomes an empty string and each apostrophe is doubled, so a value such as "a'b" is
        /// embedded in SQL text as 'a''b'.
        /// </summary>
        private static string QuoteValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Loads every tender item of the section before the base run, so the per-unit check can
        /// read from lstZBs instead of querying once per unit.
        /// </summary>
        public override void CheckItem(string BiaoDuanGuid)
        {
            lstZBs = new PingBiao_ZB_QingDanItem(this).GetItems(BiaoDuanGuid);
            base.CheckItem(BiaoDuanGuid);
        }

        public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
        {
            // Tender items do not depend on the bidder, so a cache from an earlier call is kept.
            // Bidder items depend on DanWeiGuid and are reloaded every time.
            if (lstZBs == null)
                lstZBs = new PingBiao_ZB_QingDanItem(this).GetItems(BiaoDuanGuid);
            lstTBs = new PingBiao_TB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGuid);

            base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
        }
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            // All findings for this unit gather in dtError and are passed to the bulk save at the
            // end of the method.
            DataTable dtError = BeginInsert(tableName, fieldList);

            Dictionary<string, PingBiao_ZB_QingDanItem> lstZB = null;
            if (lstZBs != null && lstZBs.ContainsKey(DanWeiGCNo))
                lstZB = lstZBs[DanWeiGCNo];
            else
                lstZB = new PingBiao_ZB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo);

            Dictionary<string, PingBiao_TB_QingDanItem> lstTB = null;
            if (lstTBs != null && lstTBs.ContainsKey(DanWeiGCNo))
                lstTB = lstTBs[DanWeiGCNo];
            else
                lstTB = new PingBiao_TB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

            //找出缺项 
            if (QingBiaoCfgTL.QueQingDan)
            {
                // A tender item with no bidder entry under the same key is a missing item.
                // RightContent carries the tender name, ErrorContent stays empty, and the row ID
                // is 0 because there is no bidder row to point to.
                foreach (var item in lstZB)
                {
                    if (!lstTB.ContainsKey(item.Key))
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, item.Value.DANWEIGCNO, item.Value.DanWeiGCName, DanWeiGuid, DanWeiName, item.Value.QingDanNO, item.Value.QingDanName, "", item.Value.QingDanName, 1, GetTiaoZhengJE(item.Value.QingDanNO, DanWeiGCNo, DanWeiGuid, "801", "8", BiaoDuanGuid, lstZB, lstTB), "801", "8", 0);
                    }
                }
            }

            //找出错误项 
            foreach (var item in lstTB)
            {
                string QingDanNo = item.Value.QingDanNO;
                string QingDanName = item.Value.QingDanName;
                string XiangMuTZ = item.Value.XiangMuTZ;
                string Unit = item.Value.Unit;
                // Both sides pass through GetQuantity before the string comparison at the quantity
                // check, so the bid and tender quantities are compared in the same text form.
                string Quantity = ComFunction.GetQuantity(item.Value.Quantity.ToString());
                string ErrorType = "";
                string ErrorContent = "";
                string RightContent = "";

                // A bidder item with no tender entry under the same key is an extra item, with
                // type "901"/"9".
                if (!lstZB.ContainsKey(item.Key))//固定工程量不存在 
                {
                    if (QingBiaoCfgTL.DuoQingDan)
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid, DanWeiName, QingDanNo, QingDanName, QingDanName, "", 1, GetTiaoZhengJE(QingDanNo, DanWeiGCNo, DanWeiGuid, "901", "9", BiaoDuanGuid, lstZB, lstTB), "901", "9", item.Value.Row_ID);
                    }
                }
                else
                {
                    // The checks append to the same three strings. If the name and the unit both
                    // differ, ErrorType becomes "1,3," and each content string gets two segments,
                    // each ending in '~'.
                    if (IsCheckQingDanMC == "1")
                    {
                        if (QingBiaoCfgTL.QingDanMcError)
                        {
                            if (ComFunction.FormatSpecialStr(QingDanName) != ComFunction.FormatSpecialStr(lstZB[item.Key].QingDanName))
                            {
                                ErrorType += "1,";
                                RightContent += "正确清单名称：" + lstZB[item.Key].QingDanName + "~";
                                ErrorContent += "错误清单名称：" + QingDanName + "~";
                            }
                        }
                    }
                    if (IsCheckQingDanTZ == "1")
                    {
                        if (QingBiaoCfgTL.QingDanXMTZError)
                        {
                            if (ComFunction.FormatSpecialStr(XiangMuTZ) != ComFunction.FormatSpecialStr(lstZB[item.Key].XiangMuTZ))
                            {
                                ErrorType += "2,";
                                RightContent += "正确项目特征：" + lstZB[item.Key].XiangMuTZ + "~";
                                ErrorContent += "错误项目特征：" + XiangMuTZ + "~";
                            }
                        }
                    }
                    if (QingBiaoCfgTL.QingDanDwError)
                    {
                        if (ComFunction.FormatSpecialStr(Unit) != ComFunction.FormatSpecialStr(lstZB[item.Key].Unit))
                        {
                            ErrorType += "3,";
                            RightContent += "正确清单单位：" + lstZB[item.Key].Unit + "~";
                            ErrorContent += "错误清单单位：" + Unit + "~";
                        }
                    }
                    if (QingBiaoCfgTL.QingDanSlError)
                    {
                        // Quantities compare after formatting, so values that GetQuantity renders
                        // identically count as equal.
                        if (Quantity != ComFunction.GetQuantity(lstZB[item.Key].Quantity.ToString()))
                        {
                            ErrorType += "4,";
                            RightContent += "正确清单数量：" + ComFunction.GetQuantity(lstZB[item.Key].Quantity.ToString()) + "~";
                            ErrorContent += "错误清单数量：" + Quantity + "~";
                        }
                    }

                    // One row per item covers all of its mismatches.
                    // ComFunction.GetErrorType(ErrorType) is split on '~': the part before the '~'
                    // becomes the ErrorType column and the adjustment's error type, and the part
                    // after becomes ErrorNum.
                    if (ErrorType != "")
                    {
                        InsertError_QingDanItem(ref dtError, BiaoDuanGuid, DanWeiGCNo, item.Value.DanWeiGCName, DanWeiGuid, DanWeiName, QingDanNo, QingDanName, ErrorContent, RightContent, Convert.ToInt32(ComFunction.GetErrorType(ErrorType).Split('~')[1]), GetTiaoZhengJE(QingDanNo, DanWeiGCNo, DanWeiGuid, "100", ComFunction.GetErrorType(ErrorType).Split('~')[0], BiaoDuanGuid, lstZB, lstTB), "100", ComFunction.GetErrorType(ErrorType).Split('~')[0], item.Value.Row_ID);
                    }
                }
            }

            if (QingBiaoCfgTL.QingDanCFError)
            {
                // A separate loader instance is filled by GetItems, and GetRepeatQD then reads
                // from that instance. The dictionary GetItems returns is not used here.
                PingBiao_TB_QingDanItem TB_QingDanItem = new PingBiao_TB_QingDanItem(this);
                TB_QingDanItem.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                foreach (PingBiao_TB_QingDanItem item in TB_QingDanItem.GetRepeatQD())
                {
                    // Repeated items carry the bidder fields from the item itself and a
                    // TiaoZhengTotal of 0. The error type comes from code "18" through
                    // ComFunction.GetErrorType.
                    InsertError_QingDanItem(ref dtError, BiaoDuanGuid, item.DanWeiGCNO, item.DanWeiGCName, item.DanWeiGuid, item.DanWeiName, item.QingDanNO, item.QingDanName, "", "", 1, 0, "100", ComFunction.GetErrorType("18").Split('~')[0], item.Row_ID);
                }
            }

            // Writes the buffered rows for this unit in one bulk copy, passing 500 and the same
            // field list that shaped dtError.
            ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
        }

        /// <summary>
        /// Works out the price adjustment for a finding from the bidder's unit price and the two
        /// quantities. Missing items (801) add bid price times tender quantity, e.g. 12.5 × 40 =
        /// 500; extra items (901) subtract bid price times bid quantity; mismatches (100) of the listed
        /// error types give price × (tender qty − bid qty), e.g. 12.5 × (40 − 36) = 50. Any other
        /// combination gives 0.
        /// </summary>
        protected virtual decimal GetTiaoZhengJE(string QingDanNo, string DanWeiGCNo, string DanWeiGuid, string TiaoZhengType, string ErrorType, string BiaoDuanGuid, Dictionary<string, Entity.PingBiao_ZB_QingDanItem> lstZB, Dictionary<string, Entity.PingBiao_TB_QingDanItem> lstTB)
        {
            // Any quantity or price whose key is absent stays 0. For example, an item missing from
            // lstTB leaves TBDJ and TBSL at 0.
            decimal ZBSL = 0;
            decimal TBDJ = 0;
            decimal TBSL = 0;

            if (lstTB.ContainsKey(QingDanNo))
                TBDJ = lstTB[QingDanNo].ZongHeUnitPrice;
            if (lstZB.ContainsKey(QingDanNo))
                ZBSL = lstZB[QingDanNo].Quantity;
            if (lstTB.ContainsKey(QingDanNo))
                TBSL = lstTB[QingDanNo].Quantity;

            // The types "802", "803" and "902" are listed explicitly but give 0, the same as any
            // unlisted type.
            if (TiaoZhengType == "801")
                return TBDJ * ZBSL;
            else if (TiaoZhengType == "802")
                return 0;
            else if (TiaoZhengType == "803")
                return 0;
            else if (TiaoZhengType == "901")
                return -TBDJ * TBSL;
            else if (TiaoZhengType == "902")
                return 0;
            else if (TiaoZhengType == "100")
            {
                if (ErrorType == "1"
                       || ErrorType == "3"
                       || ErrorType == "4"
                       || ErrorType == "7"
                       || ErrorType == "10"
                       || ErrorType == "12"
                       || ErrorType == "13"
                       || ErrorType == "16")
                {
                    return TBDJ * (ZBSL - TBSL);
                }
                else
                    return 0;
            }
            else
                return 0;
        }

        /// <summary>
        /// Deletes every finding for the instance's current BiaoDuanGuid member, not for a
        /// parameter. It runs the same statement as QingBiao_Reset.
        /// </summary>
        public virtual void PingBiao_QingDanItemAccordCheck_Reset()
        {
            ExecuteNonQuery("delete from PingBiao_Eval_QingDanAccordCheck where BiaoDuanGuid='" + QuoteValue(BiaoDuanGuid) + "'");
        }
        public override void QingBiao_Reset()
        {
            ExecuteNonQuery("delete from PingBiao_Eval_QingDanAccordCheck where BiaoDuanGuid='" + QuoteValue(BiaoDuanGuid) + "'");
        }

        /// <summary>
        /// Values are positional and must follow fieldList exactly: 17 values for 17 columns. Each
        /// row gets a new GUID as RowGuid, ISTiaoZheng is always "1", and TiaoZhengRemark is always
        /// empty.
        /// </summary>
        protected void InsertError_QingDanItem(ref DataTable dtError,
                                       string BiaoDuanGuid,
                                       string DanWeiGCNo,
                                       string DanWeiGCName,
                                       string DanWeiGuid,
                                       string DanWeiName,
                                       string QingDanNo,
                                       string QingDanName,
                                       string ErrorContent,
                                       string RightContent,
                                       int ErrorNum,
                                       decimal TiaoZhengTotal,
                                       string TiaoZhengType,
                                       string ErrorType,
                                       int RowID_QingDanItem)
        {
            object[] objRow = { System.Guid.NewGuid().ToString(),
                                BiaoDuanGuid,
                                DanWeiGCNo,
                                DanWeiGCName,
                                DanWeiGuid,
                                DanWeiName ,
                                QingDanNo ,
                                QingDanName,
                                ErrorContent,
                                RightContent,  
                                ErrorNum,
                                TiaoZhengTotal,
                                "1",
                                TiaoZhengType,
                                "",
                                ErrorType,
                                RowID_QingDanItem,
            };
            dtError.Rows.Add(objRow);
        }


        /// <summary>
        /// Returns the adjustment-method code items whose ItemValue starts with "9" for input 9,
        /// with "8" for input 8, and with "1" for any other number. Convert.ToInt16 throws on
        /// non-numeric text.
        /// </summary>
        public DataView GetErrorType(string ErrorType)
        {
            DataView dv;
            switch (Convert.ToInt16(ErrorType))
            {
                case 9:
                    // SQL Server uses substring and Oracle uses substr. Otherwise the two queries
                    // in each case are identical.
                    if (!IsOracle())
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='9'");
                    }
                    else
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substr(ItemValue,1,1)='9'");
                    }
                    break;
                case 8:
                    if (!IsOracle())
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='8'");
                    }
                    else
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substr(ItemValue,1,1)='8'");
                    }
                    break;
                default:
                    if (!IsOracle())
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substring(ItemValue,1,1)='1'");
                    }
                    else
                    {
                        dv = ExecuteDataView("select * from VIEW_CodeMain_CodeItems where codename='符合性检查_调整方式' and substr(ItemValue,1,1)='1'");
                    }
                    break;
            }
            return dv;

        }
    }
}
