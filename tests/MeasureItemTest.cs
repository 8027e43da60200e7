/*
 * Runs each measure-item check from QingBiaoFactory on a shared fixture and checks the rows it
 * writes. Section builds a tender of three items per list, which T2 and T3 quote exactly while T1
 * repeats, misnames and omits items. Run resets one check, runs it and flattens the rows of one
 * ErrorDescription, which are then matched against Csxm1Rows or MeasureItemRows for several
 * project types. Two further tests call GetTiaoZhengJE by reflection for the price of a missing or
 * extra item, and show that an unnumbered bid row does not stop either check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Alvorio.PingBiao.QingBiao;
using Xunit;

namespace Alvorio.Tests
{
    /// <summary>
    /// The measure-item checks: 措施项目一 (OKCsxm1Mx, PingBiao_TB_Csxm1Mx against PingBiao_ZB_MeasureItem_Main)
    /// and 措施项目二 (OKMeasureItem, PingBiao_TB_MeasureItem against PingBiao_ZB_MeasureItem), both
    /// writing to PingBiao_Eval_MeasureAccordCheck.
    /// </summary>
    public class MeasureItemTest
    {
        // Bidder T1 repeats item 1 (both rows numbered 100: which of the two a variant reports
        // depends on the order they are read in), misnames item 2 (row 102; 措施项目二 also its unit
        // and quantity) and leaves out item 3, which T2 prices at 30/650 and T3 at 45/800.
        static readonly string[] Csxm1Rows = { "1:19:1:100:0::100", "2:5:1:100:0:错误措施项目名称：夜间施工增加~:102", "3:8:1:801:45::0" };
        /// <summary>
        /// 措施项目二 also compares unit and quantity, so item 2 carries three faults, quoted with the
        /// bidder's m3 and 40, and missing item 3 costs T3's 800 rather than T2's 650. Each string
        /// is XH:ErrorType:ErrorNum:TiaoZhengType:TiaoZhengTotal:ErrorContent:RowID_QingDanItem.
        /// </summary>
        static readonly string[] MeasureItemRows = { "1:20:1:100:0::100", "2:1:3:100:0:错误名称：模板工程~错误单位：m3~错误数量：40:102", "3:8:1:801:800::0" };

        [Fact]
        public void EcoCsxm1MxFindsRepeatedMisnamedAndMissingItems()
        {
            // Project types 1 and 9 must give the same rows; Run builds a fresh Section each time.
            foreach (string projectType in new[] { "1", "9" })
                Assert.Equal(Csxm1Rows, Run(projectType, f => f.DB_PingBiao_Eval_OKCsxm1Mx, "措施项目一"));
        }

        [Fact]
        public void DorvaToCsxm1MxFindsRepeatedMisnamedAndMissingItems()
        {
            Assert.Equal(Csxm1Rows, Run("5", f => f.DB_PingBiao_Eval_OKCsxm1Mx, "措施项目一"));
        }

        [Fact]
        public void EcoTLCsxm1MxFindsRepeatedMisnamedAndMissingItems()
        {
            Assert.Equal(Csxm1Rows, Run("6", f => f.DB_PingBiao_Eval_OKCsxm1Mx, "措施项目一"));
        }

        [Fact]
        public void EcoMeasureItemFindsRepeatedWrongAndMissingItems()
        {
            foreach (string projectType in new[] { "1", "9" })
                Assert.Equal(MeasureItemRows, Run(projectType, f => f.DB_PingBiao_Eval_OKMeasureItem, "措施项目二"));
        }

        [Fact]
        public void DorvaToMeasureItemFindsRepeatedWrongAndMissingItems()
        {
            Assert.Equal(MeasureItemRows, Run("5", f => f.DB_PingBiao_Eval_OKMeasureItem, "措施项目二"));
        }

        [Fact]
        public void EcoTLMeasureItemFindsRepeatedWrongAndMissingItems()
        {
            Assert.Equal(MeasureItemRows, Run("6", f => f.DB_PingBiao_Eval_OKMeasureItem, "措施项目二"));
        }

        [Fact]
        public void AMissingItemCostsTheHighestPriceOfAnyBidderAnExtraOneTheBiddersOwn()
        {
            // Asked for T2 (30 / 650 on item 3): 801 still gives the highest of all bidders, 901 T2's own, negated.
            QingBiaoDb section = Section();
            foreach (string projectType in new[] { "1", "5", "6" })
            {
                QingBiaoFactory factory = section.Factory(projectType);
                // For each check, the expected values are the highest price of item 3 among
                // bidders (T3's 45 or 800) and T2's own price (30 or 650) negated.
                foreach (var (check, highest, own) in new[] { (factory.DB_PingBiao_Eval_OKCsxm1Mx, 45m, -30m), (factory.DB_PingBiao_Eval_OKMeasureItem, 800m, -650m) })
                {
                    // The binding flags find the method whether it is public or not. It is called
                    // with item "3", unit project "01", bidder "T2", an adjustment type and an
                    // empty last argument.
                    MethodInfo je = check.GetType().GetMethod("GetTiaoZhengJE", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    Assert.Equal(new[] { highest, own }, new[] { "801", "901" }.Select(type => (decimal)je.Invoke(check, new object[] { "3", "01", "T2", type, "" })));
                }
            }
        }

        [Fact]
        public void ABidItemWithoutANumberIsSetAsideAndTheCheckGoesOn()
        {
            List<string> all = new List<string>();
            foreach (string projectType in new[] { "1", "5", "6" })
            {
                // Each project type gets a fresh section whose tender holds one item in each list.
                QingBiaoDb section = new QingBiaoDb("T1");
                section.Insert("PingBiao_ZB_MeasureItem_Main", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "Xh", "1", "Mc", "夜间施工");
                section.Insert("PingBiao_ZB_MeasureItem", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "OrderNum", "1", "MeasureItemName", "模板", "Unit", "m2", "Quantity", 50m);
                // Each list gets two otherwise identical bid rows, one numbered 1 and one without
                // a number; the numbered one matches the tender's single item.
                foreach (string xh in new[] { "1", null })
                {
                    section.Insert("PingBiao_TB_Csxm1Mx", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "Xh", xh, "Mc", "夜间施工", "Je", 10m);
                    section.Insert("PingBiao_TB_MeasureItem", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "OrderNum", xh, "MeasureItemName", "模板", "Unit", "m2", "Quantity", 50m);
                }
                QingBiaoFactory factory = section.Factory(projectType);
                // Both checks write the same table in turn, and the second one's reset leaves the
                // first one's rows in place.
                foreach (QingBiaoBase check in new[] { factory.DB_PingBiao_Eval_OKCsxm1Mx, factory.DB_PingBiao_Eval_OKMeasureItem })
                {
                    check.QingBiao_Reset();
                    check.CheckItem(section.BiaoDuanGuid);
                }
                // Prefixing the project type shows that types 1 and 5 wrote nothing and type 6
                // wrote one row per list with an empty XH.
                all.AddRange(section.Rows("PingBiao_Eval_MeasureAccordCheck", "ErrorDescription, XH").Select(r => projectType + "/" + r["XH"] + ":" + r["ErrorDescription"] + ":" + r["ErrorType"]));
            }
            // Set aside with the repeats: Eco_TL, which reports the repeat lists, shows it.
            Assert.Equal(new[] { "6/:措施项目一:19", "6/:措施项目二:20" }, all);
        }

        /// <summary>
        /// The tender's items 1–3 of both lists; T2 and T3 quote them right, T1 as above. A finding
        /// of an earlier run is left in the table for the reset to clear.
        /// </summary>
        private static QingBiaoDb Section()
        {
            QingBiaoDb section = new QingBiaoDb("T1", "T2", "T3");
            string[] csxm1 = { "安全文明施工费", "夜间施工", "二次搬运" }, measure = { "脚手架", "模板", "垂直运输" };
            for (int i = 0; i < 3; i++)
            {
                string xh = (i + 1).ToString();
                section.Insert("PingBiao_ZB_MeasureItem_Main", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "Xh", xh, "Mc", csxm1[i]);
                section.Insert("PingBiao_ZB_MeasureItem", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "OrderNum", xh, "MeasureItemName", measure[i], "Unit", "m2", "Quantity", 50m);
                foreach (string bidder in new[] { "T2", "T3" })
                {
                    // T2 and T3 quote every item as the tender does, T2 at 30 and 650 and T3 at 45
                    // and 800, so only T1 has findings.
                    section.Insert("PingBiao_TB_Csxm1Mx", "DanWeiGuid", bidder, "DanWeiGCNo", "01", "Xh", xh, "Mc", csxm1[i], "Je", bidder == "T2" ? 30m : 45m);
                    section.Insert("PingBiao_TB_MeasureItem", "DanWeiGuid", bidder, "DanWeiGCNo", "01", "OrderNum", xh, "MeasureItemName", measure[i], "Unit", "m2", "Quantity", 50m,
                        "ZongHeTotalPrice", bidder == "T2" ? 650m : 800m);
                }
            }
            // T1's rows are item 1 twice, both with Row_ID 100 and both correct, and item 2 with
            // Row_ID 102, named 夜间施工增加 and 模板工程, with unit m3 and quantity 40. There is no item 3.
            foreach (object[] item in new[] { new object[] { "1", "安全文明施工费", "脚手架", "m2", 50m, 100 }, new object[] { "1", "安全文明施工费", "脚手架", "m2", 50m, 100 },
                new object[] { "2", "夜间施工增加", "模板工程", "m3", 40m, 102 } })
            {
                section.Insert("PingBiao_TB_Csxm1Mx", "Row_ID", item[5], "DanWeiGuid", "T1", "DanWeiName", "甲", "DanWeiGCNo", "01", "Xh", item[0], "Mc", item[1], "Je", 10m);
                section.Insert("PingBiao_TB_MeasureItem", "Row_ID", item[5], "DanWeiGuid", "T1", "DanWeiName", "甲", "DanWeiGCNo", "01", "OrderNum", item[0], "MeasureItemName", item[2],
                    "Unit", item[3], "Quantity", item[4], "ZongHeTotalPrice", 10m);
            }
            section.Insert("PingBiao_Eval_MeasureAccordCheck", "XH", "0", "ErrorDescription", "措施项目一");
            return section;
        }

        /// <summary>
        /// Resets and runs one check as the program does, and returns the rows it wrote (only T1's:
        /// the other bidders have nothing to find).
        /// </summary>
        private static string[] Run(string projectType, Func<QingBiaoFactory, QingBiaoBase> pick, string description)
        {
            QingBiaoDb section = Section();
            QingBiaoBase check = pick(section.Factory(projectType));
            check.QingBiao_Reset();
            check.CheckItem(section.BiaoDuanGuid);
            // Both checks share the table, so rows are kept by ErrorDescription and sorted by
            // bidder and XH; "0.##" drops trailing zeros.
            return section.Rows("PingBiao_Eval_MeasureAccordCheck", "DanWeiGuid, XH").Where(r => r["ErrorDescription"].ToString() == description)
                .Select(r => r["XH"] + ":" + r["ErrorType"] + ":" + r["ErrorNum"] + ":" + r["TiaoZhengType"] + ":" + ((decimal)r["TiaoZhengTotal"]).ToString("0.##") + ":" + r["ErrorContent"] + ":" + r["RowID_QingDanItem"])
                .ToArray();
        }
    }
}
