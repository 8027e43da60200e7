/*
 * Tests the checks that compare bidder T1's lists of unit project "01" with the tender's:
 * OKOtherItem, OKZanLieJEMX, OKZhuanYeGCZGJMX and OKJiRiGMX, plus the extra-item settings of two
 * material checks. Helpers insert the tender and bidder rows of each list into a QingBiaoDb. Run
 * resets one check, runs it and flattens the rows of PingBiao_Eval_OtherAccordCheck, a table all
 * these checks write to. The tests cover wrong amounts, names and units, repeats, missing and
 * extra items, tolerance of whitespace and of differences below two decimals, and which reset
 * clears which rows.
 */
using System.Linq;
using Alvorio.PingBiao.QingBiao;
using Xunit;

namespace Alvorio.Tests
{
    /// <summary>
    /// Other items, provisional sums, specialist-work estimates and day work: each check compares
    /// bidder T1's list of unit project "01" with the tender's and writes PingBiao_Eval_OtherAccordCheck.
    /// Rows are given as XH:ErrorType:ErrorNum:TiaoZhengType:TiaoZhengTotal.
    /// </summary>
    public class OtherItemTest
    {
        [Theory]
        [InlineData("1", "1:暂列金额不同:1:100:100", "2:专业工程暂估价不同:1:100:2000")]
        [InlineData("5", "1:暂列金额:1:100:100", "2:专业工程暂估价:1:100:2000")]
        [InlineData("6", "1:暂列金额:1:100:100", "2:专业工程暂估价:1:100:2000")]
        public void OtherItemFindsDifferingProvisionalSumAndSpecialistEstimate(string projectType, params string[] expected)
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            // 计日工 differs too, but neither filter selects it; the empty estimate counts as 0.
            OtherItems(section, new object[] { 1000m, 2000m, 300m }, new object[] { 900m, null, 999m });
            // The first item's 1000 against 900 gives 100, and the second item's 2000 against an
            // empty amount gives 2000; types 5 and 6 name the finding without the 不同 ending.
            Assert.Equal(expected, Run(section, section.Factory(projectType).DB_PingBiao_Eval_OKOtherItem));
        }

        [Theory]
        [InlineData("1", "1:暂列金额金额错误:1:100:200", "2:暂列金额名称错误,<br/>单位错误:2:100:0", "2:暂列金额重复:1:100:0",
            "3:暂列金额缺项目:1:100:300", "4:暂列金额多项目:1:801:-70")]
        [InlineData("5", "1:金额:1:100:200", "2:21:1:100:0", "2:名称,<br/>单位:2:100:0", "3:缺项目:1:100:300", "4:多项目:1:801:-70")]
        [InlineData("6", "1:金额:1:100:200", "2:21:1:100:0", "2:名称,<br/>单位:2:100:0", "3:缺项目:1:100:300", "4:多项目:1:801:-70")]
        [InlineData("2")]
        [InlineData("3")]
        [InlineData("4")]
        public void ZanLieJEMXFindsWrongMissingExtraAndRepeatedItems(string projectType, params string[] expected)
        {
            // Project types 2, 3 and 4 write nothing for this check.
            QingBiaoDb section = new QingBiaoDb("T1");
            ZanLieJEMX(section, new[] { new object[] { "1", "预留金", "项", 1000m }, new object[] { "2", "设计变更", "项", 500m }, new object[] { "3", "材料涨价", "项", 300m } },
                new[] { new object[] { "1", "预留金", "项", 800m }, new object[] { "2", "设计变更X", "元", 500m }, new object[] { "2", "设计变更", "项", null }, new object[] { "4", "其他", "项", 70m } });
            // Item 1 is off by 1000 − 800 = 200. Item 2's mismatched row has two faults, name and
            // unit, at no cost, and the other Xh 2 row counts as a repeat. Missing item 3 costs
            // its 300 and extra item 4 takes −70 under type 801; types 5 and 6 record the repeat
            // as ErrorType 21.
            Assert.Equal(expected, Run(section, section.Factory(projectType).DB_PingBiao_Eval_OKZanLieJEMX));
        }

        [Theory]
        [InlineData("1", "1:专业工程暂估价金额错误:1:100:1000", "2:专业工程暂估价名称错误,<br/>工程内容错误:2:100:0", "2:专业工程暂估价重复:1:100:0",
            "3:专业工程暂估价缺项目:1:100:800", "4:专业工程暂估价多项目:1:901:-60")]
        [InlineData("5", "1:金额:1:100:1000", "2:23:1:100:0", "2:名称,<br/>工程内容:2:100:0", "3:缺项目:1:100:800", "4:多项目:1:901:-60")]
        [InlineData("6", "1:金额:1:100:1000", "2:23:1:100:0", "2:名称,<br/>工程内容:2:100:0", "3:缺项目:1:100:800", "4:多项目:1:901:-60")]
        public void ZhuanYeGCZGJMXFindsWrongMissingExtraAndRepeatedItems(string projectType, params string[] expected)
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            ZhuanYeGCZGJ(section, new[] { new object[] { "1", "幕墙", "玻璃幕墙", 5000m }, new object[] { "2", "电梯", "安装", 3000m }, new object[] { "3", "智能化", "弱电", 800m } },
                new[] { new object[] { "1", "幕墙", "玻璃幕墙", 4000m }, new object[] { "2", "扶梯", "安装调试", 3000m }, new object[] { "2", "电梯", "安装", null }, new object[] { "4", "钢结构", "钢构", 60m } });
            // Item 1 gives 5000 − 4000 = 1000, item 2 has a wrong name and content, and missing
            // item 3 costs 800. Extra item 4 comes under type 901 at −60, and types 5 and 6 record
            // the repeat as 23.
            Assert.Equal(expected, Run(section, section.Factory(projectType).DB_PingBiao_Eval_OKZhuanYeGCZGJMX));
        }

        [Theory]
        [InlineData("1", "1:计日工数量错误:1:100:100", "2:计日工名称错误,\r\n单位错误:2:100:0", "2:计日工重复:1:100:0",
            "3:计日工缺项目:1:100:0", "4:计日工多项目:1:901:0")]
        [InlineData("5", "1:数量:1:100:100", "2:24:1:100:0", "2:名称:1:100:0", "3:缺项目:1:100:0", "4:多项目:1:901:0")]
        [InlineData("6", "1:数量:1:100:100", "2:24:1:100:0", "2:名称:1:100:0", "3:缺项目:1:100:0", "4:多项目:1:901:0")]
        public void JiRiGMXFindsWrongMissingExtraAndRepeatedItems(string projectType, params string[] expected)
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            JiRiGMX(section, new[] { new object[] { "1", "普工", "工日", 10m }, new object[] { "2", "水泥", "t", 5m }, new object[] { "3", "中砂", "m3", 2m } },
                new[] { new object[] { "1", "普工", "工日", 8m, 50m }, new object[] { "2", "砂", "kg", 5m, 300m }, new object[] { "2", "水泥", "t", null, null }, new object[] { "4", "吊车", "台班", 1m, 900m } });
            // Item 1 is 2 short at a bidder price of 50, so (10 − 8) × 50 = 100. Type 1 joins
            // faults with \r\n, not <br/>, and missing and extra items cost 0 here; types 5 and 6
            // report item 2's name alone and record the repeat as 24.
            Assert.Equal(expected, Run(section, section.Factory(projectType).DB_PingBiao_Eval_OKJiRiGMX));
        }

        [Fact]
        public void OtherItemComparesOnlyItemsBothSidesHaveAndCountsAnEmptyAmountAsZero()
        {
            foreach (string projectType in new[] { "1", "5", "6" })
            {
                QingBiaoDb section = new QingBiaoDb("T1");
                section.Insert("PingBiao_ZB_OtherItem", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "OrderNum", "1", "OtherItemName", "暂列金额", "TotalPrice", 0m);
                foreach (object[] item in new[] { new object[] { "1", "暂列金额", null }, new object[] { "2", "专业工程暂估价", 500m } })
                    section.Insert("PingBiao_TB_OtherItem", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "OrderNum", item[0], "OtherItemName", item[1], "TotalPrice", item[2]);
                // The empty bid amount equals the tender's 0, and bid item 2, which the tender
                // lacks, is not reported by this check.
                Assert.Empty(Run(section, section.Factory(projectType).DB_PingBiao_Eval_OKOtherItem));
            }
        }

        [Fact]
        public void OtherItemResetClearsTheSharedTableForItsSectionOnly()
        {
            QingBiaoDb other = new QingBiaoDb("T1");
            JiRiGMX(other, new[] { new object[] { "1", "普工", "工日", 10m } }, new object[0][]);
            // A second section keeps one finding, since bidder T1 has no day work for the tender's
            // item 1.
            Assert.Single(Run(other, other.Factory("1").DB_PingBiao_Eval_OKJiRiGMX));
            foreach (string projectType in new[] { "1", "5", "6" })
            {
                QingBiaoDb section = new QingBiaoDb("T1");
                JiRiGMX(section, new[] { new object[] { "1", "普工", "工日", 10m } }, new object[0][]);
                QingBiaoFactory factory = section.Factory(projectType);
                Assert.Single(Run(section, factory.DB_PingBiao_Eval_OKJiRiGMX));
                factory.DB_PingBiao_Eval_OKOtherItem.QingBiao_Reset();
                // Resetting OKOtherItem clears this section's rows, including the one the day-work
                // check wrote, while the other section keeps its row.
                Assert.Equal(new[] { 0, 1 }, new[] { section, other }.Select(s => s.Rows("PingBiao_Eval_OtherAccordCheck", "XH").Length));
            }
        }

        [Fact]
        public void ATenderRepeatingASequenceNumberPassesOverOnlyThatItem()
        {
            foreach (string projectType in new[] { "1", "5", "6" })
            {
                // Xh 1 is in the tender twice and passed over; Xh 2, which the bidder lacks, is reported in both lists.
                QingBiaoDb section = new QingBiaoDb("T1");
                // Tender item 1 appears twice, so the bidder's 800 against 1000 goes unreported,
                // while item 2 is reported missing.
                ZanLieJEMX(section, new[] { new object[] { "1", "预留金", "项", 1000m }, new object[] { "1", "预留金", "项", 1000m }, new object[] { "2", "设计变更", "项", 500m } },
                    new[] { new object[] { "1", "预留金", "项", 800m } });
                ZhuanYeGCZGJ(section, new[] { new object[] { "1", "幕墙", "玻璃幕墙", 5000m }, new object[] { "1", "幕墙", "玻璃幕墙", 5000m }, new object[] { "2", "电梯", "安装", 3000m } },
                    new[] { new object[] { "1", "幕墙", "玻璃幕墙", 4000m } });
                QingBiaoFactory factory = section.Factory(projectType);
                Run(section, factory.DB_PingBiao_Eval_OKZanLieJEMX);
                // The specialist-work check's reset leaves the first check's row in the table, so
                // both missing-item rows, XH 2 in each list, are read back.
                string[] rows = Run(section, factory.DB_PingBiao_Eval_OKZhuanYeGCZGJMX);
                Assert.Equal(2, rows.Length);
                Assert.All(rows, row => Assert.Matches("^2:[^:]*缺项目:", row));
            }
        }

        [Fact]
        public void WithItsExtraItemReportOffACheckPassesOverAnExtraItemAndReportsTheRest()
        {
            foreach (string projectType in new[] { "1", "5", "6" })
            {
                // In each list the bidder gives item 1 (C01) at another amount and adds item 9 (C09).
                QingBiaoDb section = new QingBiaoDb("T1");
                ZanLieJEMX(section, new[] { new object[] { "1", "预留金", "项", 1000m } }, new[] { new object[] { "1", "预留金", "项", 800m }, new object[] { "9", "其他", "项", 70m } });
                ZhuanYeGCZGJ(section, new[] { new object[] { "1", "幕墙", "玻璃幕墙", 5000m } }, new[] { new object[] { "1", "幕墙", "玻璃幕墙", 4000m }, new object[] { "9", "钢结构", "钢构", 60m } });
                foreach (string[] list in new[] { new[] { "PingBiao_ZB_CaiLiaoZGMX", "PingBiao_TB_CaiLiaoZGMX" }, new[] { "PingBiao_ZB_JiaGongCL", "PingBiao_TB_FbrgyclMx" } })
                {
                    MaterialTest.Add(section, list[0], null, "01", "C01|钢筋|HRB400|t|4000");
                    MaterialTest.Add(section, list[1], "T1", "01", "C01|钢筋|HRB400|t|4100", "C09|钢筋|HRB400|t|80");
                }
                QingBiaoFactory factory = section.Factory(projectType);
                // For each check, the tuple gives the setting that turns off its extra-item report
                // and the one XH it still reports, the changed amount of item 1 or C01.
                foreach (var (setting, check, found) in new[] { ("ZljeDXError", factory.DB_PingBiao_Eval_OKZanLieJEMX, "1"), ("ZygczgjDuoXiang", factory.DB_PingBiao_Eval_OKZhuanYeGCZGJMX, "1"),
                    ("ZgclDuoXiang", factory.DB_PingBiao_Eval_OKCaiLiaoZGMX, "C01"), ("JgclDuoXiang", factory.DB_PingBiao_Eval_OKFbrgyclMx, "C01") })
                {
                    // The setting is turned off in all three configs the factory holds, and it
                    // stays off for the later passes of the loop.
                    foreach (QingBiaoConfig config in new QingBiaoConfig[] { factory.QingBiaoCfg, factory.QingBiaoCfgTD, factory.QingBiaoCfgTL })
                        typeof(QingBiaoConfig).GetProperty(setting).SetValue(config, false);
                    // Clears the shared table so that rows from the previous check do not mix with
                    // this one's.
                    factory.DB_PingBiao_Eval_OKOtherItem.QingBiao_Reset();
                    // Only each row's first field, the XH, is compared.
                    Assert.Equal(new[] { found }, Run(section, check).Select(row => row.Split(':')[0]));
                }
            }
        }

        [Fact]
        public void ChecksIgnoreWhitespaceAndDifferencesBelowTwoDecimals()
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            // Whitespace at the ends of names and units and inside them, tabs and line breaks
            // included, is ignored, as are differences of 0.004 in amounts and quantities.
            ZanLieJEMX(section, new[] { new object[] { "1", "预留金", "项", 1000m } }, new[] { new object[] { "1", " 预留 金", "项 ", 1000.004m } });
            ZhuanYeGCZGJ(section, new[] { new object[] { "1", "幕墙", "玻璃幕墙", 5000m } }, new[] { new object[] { "1", "幕墙\t", "玻璃 幕墙", 4999.996m } });
            JiRiGMX(section, new[] { new object[] { "1", "普工", "工日", 10m } }, new[] { new object[] { "1", "普工\r\n", " 工日", 10.004m, 50m } });
            QingBiaoFactory factory = section.Factory("1");
            foreach (QingBiaoBase check in new[] { factory.DB_PingBiao_Eval_OKZanLieJEMX, factory.DB_PingBiao_Eval_OKZhuanYeGCZGJMX, factory.DB_PingBiao_Eval_OKJiRiGMX })
                Assert.Empty(Run(section, check));
        }

        /// <summary>
        /// Resets and runs the check as the example does and gives the section's rows.
        /// </summary>
        private static string[] Run(QingBiaoDb section, QingBiaoBase check)
        {
            check.QingBiao_Reset();
            check.CheckItem(section.BiaoDuanGuid);
            // Rows are sorted by XH, then by ErrorType as text, so a numbered repeat type comes
            // before the named findings of the same XH.
            return section.Rows("PingBiao_Eval_OtherAccordCheck", "XH, ErrorType")
                .Select(r => r["XH"] + ":" + r["ErrorType"] + ":" + r["ErrorNum"] + ":" + r["TiaoZhengType"] + ":" + ((decimal)r["TiaoZhengTotal"]).ToString("0.##")).ToArray();
        }

        /// <summary>
        /// Provisional sum 1, specialist-work estimate 2 and day work 3, with these amounts for tender and bidder.
        /// </summary>
        private static void OtherItems(QingBiaoDb section, object[] zb, object[] tb)
        {
            string[] names = { "暂列金额", "专业工程暂估价", "计日工" };
            for (int i = 0; i < names.Length; i++)
            {
                // Tender and bidder get the same three names in the same order; only the amounts
                // differ.
                section.Insert("PingBiao_ZB_OtherItem", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "OrderNum", (i + 1).ToString(), "OtherItemName", names[i], "TotalPrice", zb[i]);
                section.Insert("PingBiao_TB_OtherItem", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "OrderNum", (i + 1).ToString(), "OtherItemName", names[i], "TotalPrice", tb[i]);
            }
        }

        /// <summary>
        /// Items Xh, Mc, Dw, ZdJe of the tender and of bidder T1.
        /// </summary>
        private static void ZanLieJEMX(QingBiaoDb section, object[][] zb, object[][] tb)
        {
            foreach (object[] item in zb)
                section.Insert("PingBiao_ZB_ZanLieJEMX", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "Xh", item[0], "Mc", item[1], "Dw", item[2], "ZdJe", item[3]);
            foreach (object[] item in tb)
                section.Insert("PingBiao_TB_ZanLieJEMX", "DanWeiGuid", "T1", "DanWeiName", "甲", "DanWeiGCNo", "01", "DanWeiGCName", "土建",
                    "Xh", item[0], "Mc", item[1], "Dw", item[2], "ZdJe", item[3]);
        }

        /// <summary>
        /// Items Xh, Mc, Gcnr, Je of the tender and of bidder T1 (whose checked amount Je_OK is its Je).
        /// </summary>
        private static void ZhuanYeGCZGJ(QingBiaoDb section, object[][] zb, object[][] tb)
        {
            foreach (object[] item in zb)
                section.Insert("PingBiao_ZB_ZhuanYeGCZGJ", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "Xh", item[0], "Mc", item[1], "Gcnr", item[2], "Je", item[3]);
            foreach (object[] item in tb)
                section.Insert("PingBiao_TB_ZhuanYeGCZGJMX", "DanWeiGuid", "T1", "DanWeiName", "甲", "DanWeiGCNo", "01", "DanWeiGCName", "土建",
                    "Xh", item[0], "Mc", item[1], "Gcnr", item[2], "Je", item[3], "Je_OK", item[3]);
        }

        /// <summary>
        /// Items Xh, Mc, Dw, ZdSl of the tender and Xh, Mc, Dw, ZdSl, Zhdj of bidder T1.
        /// </summary>
        private static void JiRiGMX(QingBiaoDb section, object[][] zb, object[][] tb)
        {
            foreach (object[] item in zb)
                section.Insert("PingBiao_ZB_JiRiGMX", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "Xh", item[0], "Mc", item[1], "Dw", item[2], "ZdSl", item[3]);
            foreach (object[] item in tb)
                section.Insert("PingBiao_TB_JiRiGMX", "DanWeiGuid", "T1", "DanWeiName", "甲", "DanWeiGCNo", "01", "DanWeiGCName", "土建",
                    "Xh", item[0], "Mc", item[1], "Dw", item[2], "ZdSl", item[3], "Zhdj", item[4]);
        }
    }
}
