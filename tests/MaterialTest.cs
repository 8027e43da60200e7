/*
 * Tests the two material checks, DB_PingBiao_Eval_OKCaiLiaoZGMX and DB_PingBiao_Eval_OKFbrgyclMx.
 * Each test seeds a QingBiaoDb section with tender and bidder rows through Add and takes a check
 * from QingBiaoFactory for a project type. Run then resets the check, runs it and reads back
 * PingBiao_Eval_OtherAccordCheck. Type "1" expects full messages and types "5" and "6" shorter
 * ones. Type "9" expects the Eco classes, and types "2" to "4" a plain QingBiaoBase that writes
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Alvorio.PingBiao.QingBiao;
using Xunit;

namespace Alvorio.Tests
{
    public class MaterialTest
    {
        [Fact]
        public void EcoCaiLiaoZGMXFindsWrongMissingExtraAndRepeatedMaterials()
        {
            // Fields are XH:ErrorType:TiaoZhengType:ErrorContent:RightContent. The wrong price
            // shows both prices at two decimals, and the repeated C02 is flagged with 100 and no
            // price error, since 120.50 equals 120.5. The missing C03 names the tender's material,
            // and the extra C09 names the bidder's.
            Assert.Equal(new[] { "C01:暂估材料单价错误:000:错误单价：4100.00~:正确单价：4000.00~", "C02:暂估材料重复:100::", "C03:暂估材料缺项目:000::砂", "C09:暂估材料多项目:000:石子:" },
                CaiLiaoZGMX("1"));
        }

        [Fact]
        public void DorvaToCaiLiaoZGMXFindsWrongMissingExtraAndRepeatedMaterials()
        {
            // The same findings are expected in shorter form: the duplicate's ErrorType is 22, and
            // the extra item carries no name.
            Assert.Equal(new[] { "C01:单价:000:错误单价：4100.00~:正确单价：4000.00~", "C02:22:100::", "C03:缺项目:000::砂", "C09:多项目:000::" },
                CaiLiaoZGMX("5"));
        }

        [Fact]
        public void EcoTLCaiLiaoZGMXFindsWrongMissingExtraAndRepeatedMaterials()
        {
            Assert.Equal(new[] { "C01:单价:000:错误单价：4100.00~:正确单价：4000.00~", "C02:22:100::", "C03:缺项目:000::砂", "C09:多项目:000::" },
                CaiLiaoZGMX("6"));
        }

        [Fact]
        public void EcoFbrgyclMxFindsWrongMissingExtraAndRepeatedMaterials()
        {
            // J01 has a wrong specification and is given twice, so it yields two rows. J02's empty
            // unit shows as 错误单位：~, while 8.50 against 8.5 gives no price row.
            Assert.Equal(new[] { "J01:甲供材料规格型号错误:000:错误规格型号：12mm~:正确规格型号：10mm~", "J01:甲供材料重复:100::", "J02:甲供材料单位错误:000:错误单位：~:正确单位：m~",
                "J03:甲供材料缺项目:000::螺栓", "J05:甲供材料多项目:000:管材:" }, FbrgyclMx("1"));
        }

        [Fact]
        public void DorvaToFbrgyclMxFindsWrongMissingExtraAndRepeatedMaterials()
        {
            // Run also sorts by ErrorType, so here the duplicate row 25 comes before the
            // specification row, the reverse of the type 1 order.
            Assert.Equal(new[] { "J01:25:100::", "J01:规格型号:000:错误规格型号：12mm~:正确规格型号：10mm~", "J02:单位:000:错误单位：~:正确单位：m~",
                "J03:缺项目:000::螺栓", "J05:多项目:000:管材:" }, FbrgyclMx("5"));
        }

        [Fact]
        public void EcoTLFbrgyclMxFindsWrongMissingExtraAndRepeatedMaterials()
        {
            Assert.Equal(new[] { "J01:25:100::", "J01:规格型号:000:错误规格型号：12mm~:正确规格型号：10mm~", "J02:单位:000:错误单位：~:正确单位：m~",
                "J03:缺项目:000::螺栓", "J05:多项目:000:管材:" }, FbrgyclMx("6"));
        }

        [Fact]
        public void NamesSpecsAndUnitsCompareWithoutBlanksPricesAtTwoDecimalsAndEveryWrongFieldCounts()
        {
            Func<DataRow, string> project = r => r["XH"] + ":" + r["ErrorNum"] + ":" + r["ErrorType"];
            foreach (var check in new[] { new { ZB = "PingBiao_ZB_CaiLiaoZGMX", TB = "PingBiao_TB_CaiLiaoZGMX", Row = "C02:4:暂估材料名称错误,<br/>规格型号错误,<br/>单位错误,<br/>单价错误" },
                new { ZB = "PingBiao_ZB_JiaGongCL", TB = "PingBiao_TB_FbrgyclMx", Row = "C02:4:甲供材料名称错误,\r\n规格型号错误,\r\n单位错误,\r\n单价错误" } })
            {
                QingBiaoDb section = new QingBiaoDb("T1");
                Add(section, check.ZB, null, "01", "C01|钢筋|HRB400|t|4000", "C02|水泥|P.O42.5|t|500");
                // C01 differs only by blanks and by 0.004 in price, so it must give no row. C02
                // differs in name, specification, unit and price, so it must give one row with
                // ErrorNum 4. That row's four messages are joined by <br/> for estimated materials
                // and by a line break for employer-supplied ones.
                Add(section, check.TB, "T1", "01", "C01|钢 筋|HRB400 |t|4000.004", "C02|水泥浆|P.O52.5|kg|510");
                QingBiaoFactory factory = section.Factory("1");
                Assert.Equal(new[] { check.Row }, Run(section, check.ZB == "PingBiao_ZB_CaiLiaoZGMX" ? factory.DB_PingBiao_Eval_OKCaiLiaoZGMX : factory.DB_PingBiao_Eval_OKFbrgyclMx, project));
            }
        }

        [Fact]
        public void EachBidderAndUnitProjectIsCheckedApart()
        {
            Func<DataRow, string> project = r => r["DanWeiGuid"] + "/" + r["DanWeiGCNo"] + "/" + r["XH"] + ":" + r["ErrorType"];
            foreach (var check in new[] { new { ZB = "PingBiao_ZB_CaiLiaoZGMX", TB = "PingBiao_TB_CaiLiaoZGMX", Missing = "暂估材料缺项目", Extra = "暂估材料多项目" },
                new { ZB = "PingBiao_ZB_JiaGongCL", TB = "PingBiao_TB_FbrgyclMx", Missing = "甲供材料缺项目", Extra = "甲供材料多项目" } })
            {
                QingBiaoDb section = new QingBiaoDb("T1", "T2");
                // Gives the tender and T1 a second unit project 02; T2 gets none.
                foreach (string danWeiGuid in new[] { QingBiaoDb.ZB, "T1" })
                    section.Insert("PingBiao_DanWeiGC", "DanWeiGuid", danWeiGuid, "DanWeiGCNo", "02", "DanWeiGCName", "安装", "Parent_No", "1", "GCType", "2");
                Add(section, check.ZB, null, "01", "C01|钢筋|HRB400|t|4000");
                Add(section, check.TB, "T1", "01", "C01|钢筋|HRB400|t|4000");
                Add(section, check.TB, "T1", "02", "C01|钢筋|HRB400|t|4000");
                QingBiaoFactory factory = section.Factory("1");
                // T1's 01 matches the tender and yields nothing. T1's 02 lists C01 where the
                // tender's 02 lists nothing, so it is extra. T2 lists no materials under 01, so
                // the tender's C01 is missing there.
                Assert.Equal(new[] { "T1/02/C01:" + check.Extra, "T2/01/C01:" + check.Missing },
                    Run(section, check.ZB == "PingBiao_ZB_CaiLiaoZGMX" ? factory.DB_PingBiao_Eval_OKCaiLiaoZGMX : factory.DB_PingBiao_Eval_OKFbrgyclMx, project));
            }
        }

        [Fact]
        public void UnknownTypesGetEcoAndTypesTwoToFourAPlainBaseThatWritesNothing()
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            Add(section, "PingBiao_ZB_CaiLiaoZGMX", null, "01", "C01|钢筋|HRB400|t|4000");
            Add(section, "PingBiao_ZB_JiaGongCL", null, "01", "J01|钢板|10mm|t|5000");
            // An unrecognised project type such as "9" still gets the Eco checks.
            Assert.IsType<Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKCaiLiaoZGMX>(section.Factory("9").DB_PingBiao_Eval_OKCaiLiaoZGMX);
            Assert.IsType<Alvorio.PingBiao.QingBiao.Eco.DB_PingBiao_Eval_OKFbrgyclMx>(section.Factory("9").DB_PingBiao_Eval_OKFbrgyclMx);
            foreach (string projectType in new[] { "2", "3", "4" })
            {
                QingBiaoFactory factory = section.Factory(projectType);
                foreach (QingBiaoBase check in new[] { factory.DB_PingBiao_Eval_OKCaiLiaoZGMX, factory.DB_PingBiao_Eval_OKFbrgyclMx })
                {
                    Assert.IsType<QingBiaoBase>(check);
                    // Even with tender materials in place the plain base writes nothing, since its
                    // five-argument CheckItem is empty.
                    Assert.Empty(Run(section, check));
                }
            }
        }

        /// <summary>
        /// Estimated material prices of bidder T1: C01 at a wrong price, C02 given twice (at 120.50 for the
        /// tender's 120.5, the same price), C03 left out, C09 added.
        /// </summary>
        private static string[] CaiLiaoZGMX(string projectType)
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            // A regional price of 3950 for C01; the expected right price still stays the tender's
            // 4000.00.
            section.Insert("PingBiao_ZB_CaiLiaoPrice", "DanWeiGCNo", "01", "Clbh", "C01", "Mc", "钢筋", "Dw", "t", "Dj", 3950m);
            Add(section, "PingBiao_ZB_CaiLiaoZGMX", null, "01", "C01|钢筋|HRB400|t|4000", "C02|水泥|P.O42.5|t|120.5", "C03|砂|中砂|m3|100");
            Add(section, "PingBiao_TB_CaiLiaoZGMX", "T1", "01", "C01|钢筋|HRB400|t|4100", "C02|水泥|P.O42.5|t|120.50", "C02|水泥|P.O42.5|t|120.50", "C09|石子|碎石|m3|80");
            return Run(section, section.Factory(projectType).DB_PingBiao_Eval_OKCaiLiaoZGMX);
        }

        /// <summary>
        /// Employer-supplied materials of bidder T1: J01 with a wrong specification and given twice, J02 with an empty unit
        /// (at 8.50 for the tender's 8.5, the same price), J03 left out, J05 added.
        /// </summary>
        private static string[] FbrgyclMx(string projectType)
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            Add(section, "PingBiao_ZB_JiaGongCL", null, "01", "J01|钢板|10mm|t|5000", "J02|电缆|YJV|m|8.5", "J03|螺栓|M20|套|2");
            Add(section, "PingBiao_TB_FbrgyclMx", "T1", "01", "J01|钢板|12mm|t|5000", "J01|钢板|12mm|t|5000", "J02|电缆|YJV||8.50", "J05|管材|DN100|m|30");
            return Run(section, section.Factory(projectType).DB_PingBiao_Eval_OKFbrgyclMx);
        }

        /// <summary>
        /// Inserts materials "Clbh|Mc|Ggxh|Dw|Dj" of unit project gcNo: the tender's when bidder is null, else the bidder's.
        /// </summary>
        internal static void Add(QingBiaoDb section, string table, string bidder, string gcNo, params string[] items)
        {
            // Each item needs five |-separated fields. Dj is parsed with the invariant culture so
            // that "4000.004" keeps its dot, and every row gets DanWeiGCName 土建.
            foreach (string[] f in items.Select(i => i.Split('|')))
            {
                List<object> columnValues = new List<object> { "DanWeiGCNo", gcNo, "DanWeiGCName", "土建", "Clbh", f[0], "Mc", f[1], "Ggxh", f[2], "Dw", f[3], "Dj", decimal.Parse(f[4], System.Globalization.CultureInfo.InvariantCulture) };
                // Tender rows get no DanWeiGuid or DanWeiName, and a bidder's rows get DanWeiName
                // "单位" followed by its Guid.
                if (bidder != null)
                    columnValues.AddRange(new object[] { "DanWeiGuid", bidder, "DanWeiName", "单位" + bidder });
                section.Insert(table, columnValues.ToArray());
            }
        }

        private static string[] Run(QingBiaoDb section, QingBiaoBase check, Func<DataRow, string> project = null)
        {
            // Reset comes first so that rows from an earlier run do not count; then the whole
            // section is checked.
            check.QingBiao_Reset();
            check.CheckItem(section.BiaoDuanGuid);
            // Rows are sorted by DanWeiGuid, DanWeiGCNo, XH and ErrorType, so the expectations do
            // not depend on the order the check writes them. The default projection joins five
            // fields with colons.
            return section.Rows("PingBiao_Eval_OtherAccordCheck", "DanWeiGuid, DanWeiGCNo, XH, ErrorType")
                .Select(project ?? (r => r["XH"] + ":" + r["ErrorType"] + ":" + r["TiaoZhengType"] + ":" + r["ErrorContent"] + ":" + r["RightContent"])).ToArray();
        }
    }
}
