/*
 * Runs the bill-of-quantities accord check of each project type on small sections and compares the
 * rows it writes, flattened to strings, with expected lists. Types 1, 2 and 9 check items, unit
 * projects and headings, and name heading errors in words. Types 3 and 6 check items only. Type 5
 * gives headings the number codes used for items. Further tests cover one item with several
 * mismatches, bid rows without a number, and what reset clears.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace Alvorio.Tests
{
    public class QingDanAccordCheckTest
    {
        [Theory]
        [InlineData("1")]
        [InlineData("2")]
        [InlineData("9")]
        public void EcoChecksItemsUnitProjectsAndHeadings(string projectType)
        {
            // Heading 1 is misnamed, and heading 3 is reported twice, as extra (901) and as
            // repeated (100), both at title row 22. C is misnamed (5) and repeated (18), B and
            // heading 2 are missing, D is extra, and unit project 02 is missing. A's amount is
            // (100 − 90) × 5 = 50, and D's is −2 × 30 = −60.
            Assert.Equal(new[] { "01/1:100:清单标题名称错误:0:21", "01/3:901:清单标题多项目:0:22", "01/3:100:清单标题重复:0:22",
                "01/A:100:7:50:0", "01/B:801:8:0:0", "01/C:100:18:0:0", "01/C:100:5:0:0", "01/D:901:9:-60:0",
                "01/:801:清单标题缺项目:0:0", "02/:801:缺单位工程:0:0" }, Check(projectType));
        }

        [Theory]
        [InlineData("3")]
        [InlineData("6")]
        public void EcoSLAndEcoTLCheckItemsOnly(string projectType)
        {
            // These are the same item rows as Eco's, but with no heading or unit-project rows, and
            // the C repeat row carries bid Row_ID 12.
            Assert.Equal(new[] { "01/A:100:7:50:0", "01/B:801:8:0:0", "01/C:100:18:0:12", "01/C:100:5:0:0", "01/D:901:9:-60:0" }, Check(projectType));
        }

        [Fact]
        public void DorvaToChecksItemsUnitProjectsAndHeadingsWithNumberCodes()
        {
            // Heading rows reuse the item codes. Misnamed heading 1 gets 5 like C, repeated
            // heading 3 gets 18, extra heading 3 gets 9 like D, and missing heading 2 gets 8 like
            // B. Only the missing unit project 02 keeps its text.
            Assert.Equal(new[] { "01/1:100:5:0:21", "01/3:100:18:0:22", "01/3:901:9:0:22",
                "01/A:100:7:50:0", "01/B:801:8:0:0", "01/C:100:18:0:0", "01/C:100:5:0:0", "01/D:901:9:-60:0",
                "01/:801:8:0:0", "02/:801:缺单位工程:0:0" }, Check("5"));
        }

        [Fact]
        public void MismatchesOfOneItemMakeOneRowWithTheirTypeCountAndAmount()
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            // Bidder: E1 name+quantity, E2 feature+unit+quantity, E3 all four, E4 feature+unit, E5 only
            // blanks in the name and trailing zeros in the quantity; unit price 10 each.
            foreach (object[] item in new[] { new object[] { "E1", "名称X", "特征", "m3", 8m }, new object[] { "E2", "名称", "特征X", "m2", 12m },
                new object[] { "E3", "名称X", "特征X", "m2", 9m }, new object[] { "E4", "名称", "特征X", "m2", 10m }, new object[] { "E5", "名 称\r\n", "特征", "m3", 10.000m } })
            {
                // Every tender item has the same name, feature, m3 unit and quantity 10, so each
                // bid item differs only where the list above says.
                section.Insert("PingBiao_ZB_QingDanItem", "DanWeiGCNo", "01", "QingDanNO", item[0], "QingDanName", "名称", "XiangMuTZ", "特征", "Unit", "m3", "Quantity", 10m);
                section.Insert("PingBiao_TB_QingDanItem", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "QingDanNO", item[0], "QingDanName", item[1],
                    "XiangMuTZ", item[2], "Unit", item[3], "Quantity", item[4], "ZongHeUnitPrice", 10m);
            }

            var check = section.Factory("1").DB_PingBiao_Eval_QingDanAccordCheck;
            check.QingBiao_Reset();
            check.CheckItem(section.BiaoDuanGuid);

            // The amount is (10 − bid quantity) × 10: E1 gives (10 − 8) × 10 = 20, E2 gives −20,
            // E3 gives 10 and E4 gives 0. ErrorNum counts the mismatched fields (2, 3, 4, 2), and
            // E5 writes no row.
            Assert.Equal(new[] { "E1:4:2:20", "E2:12:3:-20", "E3:10:4:10", "E4:15:2:0" }, section.Rows("PingBiao_Eval_QingDanAccordCheck", "QingDanNO")
                .Select(r => r["QingDanNO"] + ":" + r["ErrorType"] + ":" + r["ErrorNum"] + ":" + ((decimal)r["TiaoZhengTotal"]).ToString("0.##")));
        }

        [Fact]
        public void ABidItemOrHeadingWithoutANumberIsSetAsideAndTheCheckGoesOn()
        {
            List<string> all = new List<string>();
            foreach (string projectType in new[] { "1", "3", "5", "6" })
            {
                QingBiaoDb section = new QingBiaoDb("T1");
                section.Insert("PingBiao_ZB_QingDanItem", "DanWeiGCNo", "01", "QingDanNO", "A", "QingDanName", "平整场地", "Unit", "m3", "Quantity", 10m);
                section.Insert("PingBiao_ZB_QingDanItem_BiaoTi", "DanWeiGCNo", "01", "Xh", "1", "Mc", "标题一");
                // Each bid item and heading comes once numbered and once with a null number,
                // beside the numbered tender item A and heading 1.
                foreach (string no in new[] { "A", null })
                {
                    section.Insert("PingBiao_TB_QingDanItem", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "QingDanNO", no, "QingDanName", "平整场地", "Unit", "m3", "Quantity", 10m);
                    section.Insert("PingBiao_TB_QdFb", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "Xh", no == null ? null : "1", "Mc", "标题一");
                }
                var check = section.Factory(projectType).DB_PingBiao_Eval_QingDanAccordCheck;
                check.QingBiao_Reset();
                check.CheckItem(section.BiaoDuanGuid);
                // The type prefix shows which runs write rows. The expected list holds one row per
                // type, so the unnumbered copies add no row of their own.
                all.AddRange(section.Rows("PingBiao_Eval_QingDanAccordCheck", "QingDanNO,ErrorType").Select(r => projectType + "/" + r["QingDanNO"] + r["QingDanName"] + ":" + r["TiaoZhengType"] + ":" + r["ErrorType"]));
            }
            // Set aside with the repeats: the variants that report the repeat list (headings in 1 and 5, items in 3 and 6) show it.
            Assert.Equal(new[] { "1/标题一:100:清单标题重复", "3/平整场地:100:18", "5/标题一:100:18", "6/平整场地:100:18" }, all);
        }

        [Fact]
        public void ResetClearsOnlyItsSectionAndEcoHRestoresTheBidItems()
        {
            // A section with no bidders, whose result row must outlive the other sections' resets.
            QingBiaoDb other = new QingBiaoDb();
            other.Insert("PingBiao_Eval_QingDanAccordCheck", "QingDanNO", "X");
            foreach (string projectType in new[] { "1", "5", "6" })
            {
                QingBiaoDb section = new QingBiaoDb();
                section.Insert("PingBiao_Eval_QingDanAccordCheck", "QingDanNO", "X");
                // Reset alone, with no check run, empties this section's result table for types 1,
                // 5 and 6.
                section.Factory(projectType).DB_PingBiao_Eval_QingDanAccordCheck.QingBiao_Reset();
                Assert.Empty(section.Rows("PingBiao_Eval_QingDanAccordCheck", "QingDanNO"));
            }
            Assert.Single(other.Rows("PingBiao_Eval_QingDanAccordCheck", "QingDanNO"));

            // Eco_H's reset also drops the bid items the check added (DuoQueX=1) and copies the bid
            // values back into the _OK columns of the adjusted ones (IS_Accord_TZ=1).
            QingBiaoDb h = new QingBiaoDb("T1");
            // These bid items have no bidder or unit project, since only their flags matter to
            // this reset.
            h.Insert("PingBiao_Eval_QingDanAccordCheck", "QingDanNO", "X");
            // A was added by the check and is deleted.
            h.Insert("PingBiao_TB_QingDanItem", "QingDanNO", "A", "Quantity", 10m, "Quantity_OK", 8m, "IS_Accord_TZ", 1, "DuoQueX", 1);
            // B was never adjusted, so it keeps Quantity_OK 8.
            h.Insert("PingBiao_TB_QingDanItem", "QingDanNO", "B", "Quantity", 10m, "Quantity_OK", 8m, "IS_Accord_TZ", 0);
            // C was adjusted but not added, so Quantity_OK goes back to its bid Quantity of 10.
            h.Insert("PingBiao_TB_QingDanItem", "QingDanNO", "C", "Quantity", 10m, "Quantity_OK", 8m, "IS_Accord_TZ", 1, "DuoQueX", 0);
            ((Alvorio.PingBiao.QingBiao.Eco_H.DB_PingBiao_Eval_QingDanAccordCheck)h.Factory("4").DB_PingBiao_Eval_QingDanAccordCheck).PingBiao_QingDanItemAccordCheck_Reset(h.BiaoDuanGuid);
            Assert.Empty(h.Rows("PingBiao_Eval_QingDanAccordCheck", "QingDanNO"));
            // B's DuoQueX was never set and prints empty. Quantities print with four decimals, as
            // they are read back.
            Assert.Equal(new[] { "B:8.0000:", "C:10.0000:0" }, h.Rows("PingBiao_TB_QingDanItem", "QingDanNO").Select(r => r["QingDanNO"] + ":" + r["Quantity_OK"] + ":" + r["DuoQueX"]));
        }

        /// <summary>
        /// Runs the check of a project type on a tender with items A, B, C and headings 1, 2 in unit
        /// project 01 and a unit project 02; the bidder quotes A at a wrong quantity, names C wrongly
        /// and repeats it, adds D (2 at 30), lacks B and 02, names heading 1 wrongly, lacks heading 2 and repeats
        /// an extra heading 3. Item rows are 11, 12, 14 and title rows 21, 22, a repeat numbered as its
        /// first, since either may be read first; the grouped item loader leaves Row_ID 0, the per-unit
        /// one that finds repeats in types 3 and 6 reads it. Returns the rows written, in order.
        /// </summary>
        private static string[] Check(string projectType)
        {
            // Unlike in the other tests, the tender here also gets unit project 02, which the
            // bidder lacks.
            QingBiaoDb section = new QingBiaoDb("T1");
            section.Insert("PingBiao_DanWeiGC", "DanWeiGuid", QingBiaoDb.ZB, "DanWeiGCNo", "02", "DanWeiGCName", "安装", "Parent_No", "1", "GCType", "2");
            foreach (object[] item in new[] { new object[] { "A", "平整场地", 100m }, new object[] { "B", "挖土方", 50m }, new object[] { "C", "回填", 10m } })
                section.Insert("PingBiao_ZB_QingDanItem", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "QingDanNO", item[0], "QingDanName", item[1], "Unit", "m3", "Quantity", item[2]);
            // The second row 12 is the repeat of C.
            foreach (object[] item in new[] { new object[] { 11, "A", "平整场地", 90m, 5m }, new object[] { 12, "C", "回填土", 10m, 2m },
                new object[] { 12, "C", "回填土", 10m, 2m }, new object[] { 14, "D", "多余项", 2m, 30m } })
                section.Insert("PingBiao_TB_QingDanItem", "Row_ID", item[0], "DanWeiGuid", "T1", "DanWeiName", "甲", "DanWeiGCNo", "01", "DanWeiGCName", "土建",
                    "QingDanNO", item[1], "QingDanName", item[2], "Unit", "m3", "Quantity", item[3], "ZongHeUnitPrice", item[4]);
            foreach (string[] title in new[] { new[] { "1", "标题一" }, new[] { "2", "标题二" } })
                section.Insert("PingBiao_ZB_QingDanItem_BiaoTi", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "Xh", title[0], "Mc", title[1]);
            foreach (object[] title in new[] { new object[] { 21, "1", "标题1" }, new object[] { 22, "3", "标题三" }, new object[] { 22, "3", "标题三" } })
                section.Insert("PingBiao_TB_QdFb", "Row_ID", title[0], "DanWeiGuid", "T1", "DanWeiName", "甲", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "Xh", title[1], "Mc", title[2]);

            // Reset runs first so the check writes onto an empty result table.
            var check = section.Factory(projectType).DB_PingBiao_Eval_QingDanAccordCheck;
            check.QingBiao_Reset();
            check.CheckItem(section.BiaoDuanGuid);

            // The rows are ordered by unit project, item number and error type, so two rows of one
            // item, such as C's, come in a fixed order.
            return section.Rows("PingBiao_Eval_QingDanAccordCheck", "DanWeiGCNo,QingDanNO,ErrorType").Select(r => r["DanWeiGCNo"] + "/" + r["QingDanNO"] + ":"
                + r["TiaoZhengType"] + ":" + r["ErrorType"] + ":" + ((decimal)r["TiaoZhengTotal"]).ToString("0.##") + ":" + r["RowID_QingDanItem"]).ToArray();
        }
    }
}
