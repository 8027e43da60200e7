/*
 * Runs the arithmetic check behind QingBiaoFactory.DB_PingBiao_Eval_MathErrors on small sections
 * built in QingBiaoDb and compares what it writes to PingBiao_Eval_MathErrors. Each test inserts
 * bill lines, fee-file rows and stated totals, takes a factory for one project type and passes
 * both to MathErrors. MathErrors resets the check, runs it and flattens each row to
 * bidder:ErrorType:Name:stated:calculated:adjustment, where the adjustment is calculated minus
 * stated. Bid and Line build the common fixture, which several project types are expected to judge
 * alike.
 */
using System.Linq;
using Alvorio.PingBiao.QingBiao;
using Xunit;

namespace Alvorio.Tests
{
    public class MathErrorsTest
    {
        [Theory]
        [InlineData("1")]
        [InlineData("2")]
        [InlineData("9")]
        public void EcoFindsWrongLineTotalFeeSummaryAndBidTotal(string projectType)
        {
            QingBiaoDb section = Bid();
            Assert.Equal(new[] { "T1:1:挖土方:45:40:-5", "T1:28::150:146:-4", "T1:4::90:95:5" }, MathErrors(section, section.Factory(projectType)));
        }

        /// <summary>
        /// Project type 3 writes no type-28 row. It holds the bill to QingDanTotal 90 plus zdjef 5
        /// = 95, which equals the line sum, so it writes no type-10 row either.
        /// </summary>
        [Fact]
        public void Eco_SLFindsWrongLineTotalAndFeeSummaryAndCountsZdjefInTheBillTotal()
        {
            QingBiaoDb section = Bid();
            Assert.Equal(new[] { "T1:1:挖土方:45:40:-5", "T1:4::90:95:5" }, MathErrors(section, section.Factory("3")));
        }

        /// <summary>
        /// Project type 5 finds the wrong line and the bill summary but not the whole bid against
        /// its single project.
        /// </summary>
        [Fact]
        public void DorvaToFindsWrongLineTotalAndFeeSummary()
        {
            QingBiaoDb section = Bid();
            Assert.Equal(new[] { "T1:1:挖土方:45:40:-5", "T1:4::90:95:5" }, MathErrors(section, section.Factory("5")));
        }

        /// <summary>
        /// Project type 6 judges this fixture as type 5 does.
        /// </summary>
        [Fact]
        public void Eco_TLFindsWrongLineTotalAndFeeSummaryPerUnitProject()
        {
            QingBiaoDb section = Bid();
            Assert.Equal(new[] { "T1:1:挖土方:45:40:-5", "T1:4::90:95:5" }, MathErrors(section, section.Factory("6")));
        }

        [Theory]
        [InlineData("1")]
        [InlineData("2")]
        [InlineData("3")]
        [InlineData("5")]
        [InlineData("6")]
        public void TheBidTotalIsHeldToTheSumOfItsSingleProjects(string projectType)
        {
            // Single projects 1 and 2 (units 01 and 02) cost 1000 and 500 in both bids; T1 states
            // them so and its whole bid at 1500, T2 states project 2 at 600 and its bid at 1600.
            QingBiaoDb section = new QingBiaoDb("T1", "T2");
            // The tender (QingBiaoDb.ZB) and both bidders get single project "2" (GCType 1), and
            // under it, through Parent_No, unit project "02" (GCType 2).
            foreach (string danWeiGuid in new[] { QingBiaoDb.ZB, "T1", "T2" })
            {
                section.Insert("PingBiao_DanWeiGC", "DanWeiGuid", danWeiGuid, "DanWeiGCNo", "2", "DanWeiGCName", "单项工程二", "GCType", "1");
                section.Insert("PingBiao_DanWeiGC", "DanWeiGuid", danWeiGuid, "DanWeiGCNo", "02", "DanWeiGCName", "安装", "Parent_No", "2", "GCType", "2");
            }
            foreach (string danWeiGuid in new[] { "T1", "T2" })
            {
                foreach (object[] unit in new[] { new object[] { "01", "1", 1000m }, new object[] { "02", "2", 500m } })
                {
                    section.Insert("PingBiao_TB_QingDanItem", "DanWeiGuid", danWeiGuid, "DanWeiGCNo", unit[0], "QingDanName", "项目", "Quantity_OK", 1m, "ZongHeUnitPrice_OK", unit[2],
                        "ZongHeTotalPrice_OK", unit[2], "ZongHeTotalPrice", unit[2], "LaborUnitPrice_OK", unit[2], "MaterialUnitPrice_OK", 0m, "MachineUnitPrice_OK", 0m,
                        "OverheadUnitPrice_OK", 0m, "Profit_OK", 0m);
                    foreach (string fee in new[] { "分部分项工程费", "单位工程造价" })
                        section.Insert("PingBiao_TB_FywjMx", "DanWeiGuid", danWeiGuid, "DanWeiGCNo", unit[0], "Parent_No", unit[1], "fyxlb", fee, "Je_OK", unit[2]);
                }
                // T1 states single project 2 at its cost of 500 and T2 at 600; the OrderNum 0 row
                // without a unit is the whole bid, 1500 or 1600.
                decimal second = danWeiGuid == "T1" ? 500m : 600m;
                foreach (object[] price in new[] { new object[] { "1", 1, 1000m }, new object[] { "2", 1, second }, new object[] { null, 0, 1000m + second } })
                    section.Insert("PingBiao_TouBiao_DetailBaoJia", "DanWeiGuid", danWeiGuid, "DanWeiGCNo", price[0], "OrderNum", price[1], "TouBiaoTotal", price[2],
                        "QingDanTotal", price[2], "zdjef", 0m);
            }
            // Only type-10 rows are kept. T2's 1600 is held to 1500, what units 01 and 02 cost,
            // not to the 1000 + 600 it states, giving −100; T1's 1500 matches.
            Assert.Equal(new[] { "T2:10::1600:1500:-100" }, MathErrors(section, section.Factory(projectType)).Where(r => r.StartsWith("T1:10:") || r.StartsWith("T2:10:")));
        }

        [Fact]
        public void EcoRecordsAWrongBidTotalBesideAWrongSingleProject()
        {
            // Single project 1 is stated at 146 for fees of 140, the whole bid at 150.
            QingBiaoDb section = new QingBiaoDb("T1");
            foreach (string fee in new[] { "分部分项工程费", "单位工程造价" })
                section.Insert("PingBiao_TB_FywjMx", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "Parent_No", "1", "fyxlb", fee, "Je_OK", 140m);
            foreach (object[] price in new[] { new object[] { "1", 1, 146m }, new object[] { null, 0, 150m } })
                section.Insert("PingBiao_TouBiao_DetailBaoJia", "DanWeiGuid", "T1", "DanWeiGCNo", price[0], "OrderNum", price[1], "TouBiaoTotal", price[2]);
            // The whole bid is held to the single project's stated 146, not the 140 beneath it. So
            // 146 against 140 gives −6 (type 27) and 150 against 146 gives −4 (type 28); the
            // filter keeps types starting with 2.
            Assert.Equal(new[] { "T1:27::146:140:-6", "T1:28::150:146:-4" }, MathErrors(section, section.Factory("1")).Where(r => r.StartsWith("T1:2")));
        }

        [Fact]
        public void Eco_SLRecordsTheBillTotalWithZdjefItWasHeldTo()
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            Line(section, "挖土方", 1m, 90m, 90m);
            section.Insert("PingBiao_TouBiao_DetailBaoJia", "DanWeiGuid", "T1", "OrderNum", 0, "QingDanTotal", 90m, "zdjef", 5m);
            // The stated bill is QingDanTotal 90 plus zdjef 5 = 95, against the single line's 90,
            // giving −5.
            Assert.Equal(new[] { "T1:10::95:90:-5" }, MathErrors(section, section.Factory("3")).Where(r => r.StartsWith("T1:10:")));
        }

        [Fact]
        public void ChaEAllowsAnAmountOtherwiseAFractionOfANonZeroExpectedTotal()
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            Line(section, "A", 1m, 100m, 100.01m);   // off by the allowed 0.01
            Line(section, "B", 1m, 100m, 100.02m);   // off by 0.02, 0.02%
            Line(section, "C", 1m, 100m, 102m);      // off by 2, 2%
            Line(section, "D", 1m, 10m, 0m);         // zero expected total
            Line(section, "E", 1m, 0.5m, 0.51m);     // off by 0.01, 2%
            // By default a line may be off by 0.01, so A and E pass and B, C and D are reported.
            // The summary row adds the stated totals 100.01 + 100.02 + 102 + 0 + 0.51 = 302.54.
            QingBiaoFactory factory = section.Factory("1");

            // no fee file: the bill's sum is held to a zero fee summary too (type 4)
            Assert.Equal(new[] { "T1:1:B:100.02:100:-0.02", "T1:1:C:102:100:-2", "T1:1:D:0:10:10", "T1:4::0:302.54:302.54" }, MathErrors(section, factory));

            // Under BiLi 0.01 the tolerance is that fraction of the stated total. C (2 on 102) and
            // E (0.01 on 0.51) exceed it and B (0.02 on 100.02) does not; D and the summary, both
            // stated at 0, drop out.
            factory.QingBiaoCfg.MathCheckMothed = "BiLi";
            factory.QingBiaoCfg.MathCheckData = 0.01m;
            Assert.Equal(new[] { "T1:1:C:102:100:-2", "T1:1:E:0.51:0.5:-0.01" }, MathErrors(section, factory));
        }

        [Fact]
        public void BidLetterIsComparedOnlyWhereItStatesATotal()
        {
            QingBiaoDb section = new QingBiaoDb();
            foreach (string danWeiGuid in new[] { "T1", "T2" })
                section.Insert("PingBiao_KaiBiaoTouBiao", "DanWeiGuid", danWeiGuid, "DanWeiName", "单位" + danWeiGuid, "TouBiaoTotal", 146m);
            section.Insert("PingBiao_TBInfoMx", "DanWeiGuid", "T2", "BookMarkName", "投标总价", "Markvalue", "150");

            // T1's letter states no 投标总价 and is not compared; T2's "150" against its opening total
            // 146 gives one type-26 row of −4.
            Assert.Equal(new[] { "T2:26::150:146:-4" }, MathErrors(section, section.Factory("1")));
        }

        /// <summary>
        /// T1's bid: 挖土方 is priced 4 × 10 but totals 45, the fee file states the bill at 90 though
        /// its lines sum to 95, and the whole bid (150) is not its single project (146); measures,
        /// other items, day work (whose raw totals, unlike the checked ones, are off) and the fee
        /// file's own sums add up.
        /// </summary>
        private static QingBiaoDb Bid()
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            Line(section, "平整场地", 10m, 5m, 50m);
            Line(section, "挖土方", 4m, 10m, 45m);
            // 1000 at rate 2 makes 20 only with the rate read as a percentage.
            section.Insert("PingBiao_TB_Csxm1Mx", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "Mc", "安全文明施工费", "Js_OK", 1000m, "Fl_OK", 2m, "Je_OK", 20m);
            // The unit cost 146 is 90 + 20 + 36, so only the bill summary of 90 is wrong.
            foreach (object[] fee in new[] { new object[] { "分部分项工程费", 90m }, new object[] { "措施项目费", 20m }, new object[] { "其他项目费", 36m }, new object[] { "单位工程造价", 146m } })
                section.Insert("PingBiao_TB_FywjMx", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "Parent_No", "1", "fyxlb", fee[0], "Je_OK", fee[1]);
            foreach (object[] item in new[] { new object[] { "计日工", 26m }, new object[] { "总承包服务费", 10m } })
                section.Insert("PingBiao_TB_OtherItem", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "OtherItemName", item[0], "TotalPrice_OK", item[1]);
            section.Insert("PingBiao_TB_ZongChengBFWFMX", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "Je_OK", 10m);
            foreach (object[] work in new[] { new object[] { "人工", 2m, 10m, 20m }, new object[] { "材料", 3m, 2m, 6m } })
            {
                // Day work of 2 × 10 = 20 and 3 × 2 = 6 makes 26, and 总承包服务费 10 completes the 36;
                // raw Zhhj is 0 while Zhhj_OK is right.
                section.Insert("PingBiao_TB_JiRiGMX", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "Mc", work[0], "Lb", work[0], "ZdSl_OK", work[1], "Zhdj_OK", work[2], "Zhhj", 0m, "Zhhj_OK", work[3]);
                section.Insert("PingBiao_TB_JiRiGBT", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "Lb", work[0], "Je_OK", work[3]);
            }
            // single project "1" and the whole bid (OrderNum 0); Eco_SL holds the bill to QingDanTotal + zdjef
            foreach (object[] price in new[] { new object[] { "1", 1, 146m }, new object[] { null, 0, 150m } })
                section.Insert("PingBiao_TouBiao_DetailBaoJia", "DanWeiGuid", "T1", "DanWeiGCNo", price[0], "OrderNum", price[1], "TouBiaoTotal", price[2], "QingDanTotal", 90m, "zdjef", 5m);
            return section;
        }

        /// <summary>
        /// A bill line of T1 in unit project "01" whose unit price is all labour.
        /// </summary>
        private static void Line(QingBiaoDb section, string name, decimal quantity, decimal unitPrice, decimal total)
        {
            section.Insert("PingBiao_TB_QingDanItem", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "QingDanName", name,
                "Quantity_OK", quantity, "ZongHeUnitPrice_OK", unitPrice, "ZongHeTotalPrice_OK", total, "ZongHeTotalPrice", total,
                "LaborUnitPrice_OK", unitPrice, "MaterialUnitPrice_OK", 0m, "MachineUnitPrice_OK", 0m, "OverheadUnitPrice_OK", 0m, "Profit_OK", 0m);
        }

        /// <summary>
        /// Resets before running, so repeated calls on one factory, as in the tolerance test,
        /// report only the latest run.
        /// </summary>
        private static string[] MathErrors(QingBiaoDb section, QingBiaoFactory factory)
        {
            QingBiaoBase check = factory.DB_PingBiao_Eval_MathErrors;
            check.QingBiao_Reset();
            check.CheckItem(section.BiaoDuanGuid);
            // Rows are sorted by bidder, ErrorType and Name. "0.##" prints at most two decimals
            // and drops trailing zeros, so 100.00 shows as 100.
            return section.Rows("PingBiao_Eval_MathErrors", "DanWeiGuid,ErrorType,Name").Select(r => r["DanWeiGuid"] + ":" + r["ErrorType"] + ":" + r["Name"] + ":"
                + ((decimal)r["TotalPrice"]).ToString("0.##") + ":" + ((decimal)r["CalTotalPrice"]).ToString("0.##") + ":" + ((decimal)r["TiaoZhengPrice"]).ToString("0.##")).ToArray();
        }
    }
}
