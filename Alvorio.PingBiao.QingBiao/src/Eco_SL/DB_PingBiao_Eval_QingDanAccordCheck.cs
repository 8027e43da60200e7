/*
 * Compares one bidder's bill items for one unit project against the tender's bill items and stores
 * each discrepancy as a row through InsertError_QingDanItem. Both item sets are dictionaries with
 * matching keys, taken from the lstZBs and lstTBs caches when they hold the project and loaded
 * otherwise. Depending on QingBiaoCfg switches, it records tender items the bidder left out,
 * bidder items the tender lacks, differences in name, feature, unit and quantity on matched items,
 * and duplicated bidder items. Rows collect in a table created per call and are bulk-copied once
 * at the end.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Alvorio.PingBiao.QingBiao.Entity;

namespace Alvorio.PingBiao.QingBiao.Eco_SL
{
    public class DB_PingBiao_Eval_QingDanAccordCheck : Eco.DB_PingBiao_Eval_QingDanAccordCheck
    {
        /// <summary>
        /// 清单校对
        /// </summary>
        protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
        {
            DataTable dt_QD_WT = BeginInsert(tableName, fieldList);
            Dictionary<string, PingBiao_ZB_QingDanItem> qdzbDS = null;
            // The cache is used only when it already holds this unit project; otherwise the items
            // are fetched for this section and project.
            if (lstZBs != null && lstZBs.ContainsKey(DanWeiGCNo))
                qdzbDS = lstZBs[DanWeiGCNo];
            else
                qdzbDS = new PingBiao_ZB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo);

            Dictionary<string, PingBiao_TB_QingDanItem> qdTBDS = null;
            if (lstTBs != null && lstTBs.ContainsKey(DanWeiGCNo))
                qdTBDS = lstTBs[DanWeiGCNo];
            else
                qdTBDS = new PingBiao_TB_QingDanItem(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);

            if (QingBiaoCfg.QueQingDan)
            {
                foreach (KeyValuePair<string, PingBiao_ZB_QingDanItem> rs in qdzbDS)
                {
                    // A missing item is saved with code 801 and type 8, with the tender's name as
                    // the correct text and Row_ID 0, since the bidder has no row for it.
                    if (!qdTBDS.ContainsKey(rs.Key))
                    {
                        InsertError_QingDanItem(ref dt_QD_WT, BiaoDuanGuid, rs.Value.DANWEIGCNO, rs.Value.DanWeiGCName,
                           DanWeiGuid, DanWeiName, rs.Value.QingDanNO, rs.Value.QingDanName, "", rs.Value.QingDanName,
                           1, GetTiaoZhengJE(rs.Value.QingDanNO, DanWeiGCNo, DanWeiGuid, "801", "8", BiaoDuanGuid, qdzbDS, qdTBDS), "801", "8", 0);
                    }
                }
            }

            foreach (KeyValuePair<string, PingBiao_TB_QingDanItem> rs_t in qdTBDS)
            {
                string QingDanNO = rs_t.Value.QingDanNO;
                string QingDanName = rs_t.Value.QingDanName;
                string XiangMuTZ = rs_t.Value.XiangMuTZ;
                string Unit = rs_t.Value.Unit;
                string Quantity = QingBiao.ComFunction.GetQuantity(rs_t.Value.Quantity.ToString());

                string ErrorType = "";
                string CorrectStr = "";
                string ErrorStr = "";

                // An extra item gets code 901 and type 9 and keeps the bidder's Row_ID; an item
                // found in both sets goes on to the field comparisons instead.
                if (!qdzbDS.ContainsKey(rs_t.Key))
                {
                    if (QingBiaoCfg.DuoQingDan)
                    {
                        InsertError_QingDanItem(ref dt_QD_WT, BiaoDuanGuid, rs_t.Value.DanWeiGCNO, rs_t.Value.DanWeiGCName, DanWeiGuid,
                            DanWeiName, QingDanNO, QingDanName, QingDanName, "",
                            1, GetTiaoZhengJE(QingDanNO, DanWeiGCNo, DanWeiGuid, "901", "9", BiaoDuanGuid, qdzbDS, qdTBDS), "901", "9", rs_t.Value.Row_ID);
                    }
                }
                else
                {
                    // The name and feature checks need both the instance setting equal to "1" and
                    // the config switch, while the unit and quantity checks depend on the config
                    // switch alone.
                    if (IsCheckQingDanMC == "1")
                    {
                        if (QingBiaoCfg.QingDanMcError)
                        {
                            // Both sides pass through FormatSpecialStr before comparison, so
                            // differences it normalises away are not reported.
                            if (ComFunction.FormatSpecialStr(QingDanName) != ComFunction.FormatSpecialStr(qdzbDS[rs_t.Key].QingDanName))
                            {
                                // Each failing field appends its digit and a comma to ErrorType
                                // and a '~'-terminated message to both texts, so one row can carry
                                // several faults, e.g. "1,3," with two messages in each text.
                                ErrorType += "1,";
                                CorrectStr += "正确清单名称：" + qdzbDS[rs_t.Key].QingDanName + "~";
                                ErrorStr += "错误清单名称：" + QingDanName + "~";
                            }
                        }
                    }

                    if (IsCheckQingDanTZ == "1")
                    {
                        if (QingBiaoCfg.QingDanXMTZError)
                        {
                            if (ComFunction.FormatSpecialStr(XiangMuTZ) != ComFunction.FormatSpecialStr(qdzbDS[rs_t.Key].XiangMuTZ))
                            {
                                ErrorType += "2,";
                                CorrectStr += "正确项目特征：" + qdzbDS[rs_t.Key].XiangMuTZ + "~";
                                ErrorStr += "错误项目特征：" + XiangMuTZ + "~";
                            }
                        }
                    }


                    if (QingBiaoCfg.QingDanDwError)
                    {
                        if (ComFunction.FormatSpecialStr(Unit) != ComFunction.FormatSpecialStr(qdzbDS[rs_t.Key].Unit))
                        {
                            ErrorType += "3,";
                            CorrectStr += "正确清单单位：" + qdzbDS[rs_t.Key].Unit + "~";
                            ErrorStr += "错误清单单位：" + Unit + "~";
                        }
                    }

                    if (QingBiaoCfg.QingDanSlError)
                    {
                        // Quantities are compared as the strings GetQuantity produces, not as
                        // numbers.
                        if (Quantity != QingBiao.ComFunction.GetQuantity(qdzbDS[rs_t.Key].Quantity.ToString()))
                        {
                            ErrorType += "4,";
                            CorrectStr += "正确清单数量：" + QingBiao.ComFunction.GetQuantity(qdzbDS[rs_t.Key].Quantity.ToString()) + "~";
                            ErrorStr += "错误清单数量：" + Quantity + "~";
                        }
                    }
                    // GetErrorType turns the collected digits into a string split on '~'. The
                    // first part becomes the row's type code under code 100. The second part is
                    // parsed as the integer passed in the slot where missing and extra items pass
                    // 1.
                    if (ErrorType != "")
                    {
                        InsertError_QingDanItem(ref dt_QD_WT, BiaoDuanGuid, DanWeiGCNo, rs_t.Value.DanWeiGCName,
                            DanWeiGuid, DanWeiName, QingDanNO, QingDanName, ErrorStr, CorrectStr,
                            Convert.ToInt32(QingBiao.ComFunction.GetErrorType(ErrorType).Split('~')[1]),
                            GetTiaoZhengJE(QingDanNO, DanWeiGCNo, DanWeiGuid, "100", QingBiao.ComFunction.GetErrorType(ErrorType).Split('~')[0], BiaoDuanGuid, qdzbDS, qdTBDS),
                            "100", QingBiao.ComFunction.GetErrorType(ErrorType).Split('~')[0], rs_t.Value.Row_ID); 
                    }
                }
            }

            if (QingBiaoCfg.QingDanCFError)
            {
                // Duplicates are found on a freshly loaded instance rather than the cached
                // dictionary; each one is saved with code 100, the type for "18" and an adjustment
                // of 0.
                PingBiao_TB_QingDanItem tb = new PingBiao_TB_QingDanItem(this);
                tb.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
                foreach (PingBiao_TB_QingDanItem rs_t in tb.GetRepeatQD())
                {
                    InsertError_QingDanItem(ref dt_QD_WT, BiaoDuanGuid, rs_t.DanWeiGCNO, rs_t.DanWeiGCName, rs_t.DanWeiGuid,
                        rs_t.DanWeiName, rs_t.QingDanNO, rs_t.QingDanName, "", "",
                        1, 0, "100", QingBiao.ComFunction.GetErrorType("18").Split('~')[0], rs_t.Row_ID);
                }
            }
            // Saves this call's rows in batches of 500.
            ExecDBSaveTable_SqlBulkCopy(dt_QD_WT, tableName, 500, fieldList);
        }
    }
}
