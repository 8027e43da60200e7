using System.Data;
using System.Linq;
using Xunit;

namespace Alvorio.Tests
{
    /// <summary>
    /// The regulated-fee check over the fee list that ships with the schema: 工程排污费 (GuiFei1),
    /// 社会保险费 (GuiFei2), 住房公积金 (GuiFei3), all read from the bidder's fee file.
    /// </summary>
    public class QuFeiCheckTest
    {
        [Fact]
        public void EcoFlagsAFeeAtAnotherRateThanPrescribed()
        {
            // Eco recalculates with the bidder's own rate, so the fee at 2.9% instead of 3% fails on its rate alone.
            Assert.Equal(new[] { "住房公积金:1:0:0", "工程排污费:1:100:0", "社会保险费:0:2900:0" }, RunOnFeeFile("1"));
        }

        [Fact]
        public void DorvaToRecalculatesWithThePrescribedRate()
        {
            Assert.Equal(new[] { "住房公积金:1:0:0", "工程排污费:1:100:0", "社会保险费:0:3000:100" }, RunOnFeeFile("5"));
        }

        [Fact]
        public void EcoTLRecalculatesWithThePrescribedRate()
        {
            Assert.Equal(new[] { "住房公积金:1:0:0", "工程排污费:1:100:0", "社会保险费:0:3000:100" }, RunOnFeeFile("6"));
        }

        [Fact]
        public void AmountsAndRatesAreComparedToTheCentSoFloatNoiseFlagsNothing()
        {
            // 123456.5 × 1% = 1234.565 rounds away from zero to 1234.57; 33333 × 1.1% = 366.663 rounds
            // to 366.66, and 1.1 / 100 = 0.011000000000000001 still meets the prescribed 0.011;
            // a quote a cent short is still flagged.
            QingBiaoDb section = new QingBiaoDb("T1", "T2");
            section.Insert("PingBiao_Eval_GuiFeiProjectSet", "DanWeiGcNO", "01", "Guifei1", 0.01m, "Guifei2", 0.011m);
            foreach (object[] fee in new[] { new object[] { "T1", 1234.57m }, new object[] { "T2", 1234.56m } })
            {
                section.Insert("PingBiao_TB_FeiYongWJ", "DanWeiGuid", fee[0], "DanWeiGCNo", "01", "FeiYongXType", "工程排污费", "QuFeiJS", 123456.5m, "FeiLv", 1m, "TotalPrice", fee[1]);
                section.Insert("PingBiao_TB_FeiYongWJ", "DanWeiGuid", fee[0], "DanWeiGCNo", "01", "FeiYongXType", "社会保险费", "QuFeiJS", 33333m, "FeiLv", 1.1m, "TotalPrice", 366.66m);
            }

            Assert.Equal(new[] { "T1:工程排污费:1:1234.57:0", "T1:社会保险费:1:366.66:0", "T2:工程排污费:0:1234.57:0.01", "T2:社会保险费:1:366.66:0" },
                Run(section, "1").Where(r => r["QuFeiName"].ToString() != "住房公积金").Select(r => r["DanWeiGuid"] + ":" + Row(r)));
        }

        /// <summary>
        /// Bidder T1's fee file against prescribed rates 0.1% and 3%, with no rate set for 住房公积金:
        /// 工程排污费 right, 社会保险费 at 2.9% (2900 on 100000), 住房公积金 with neither rate nor amount.
        /// </summary>
        private static string[] RunOnFeeFile(string projectType)
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            section.Insert("PingBiao_Eval_GuiFeiProjectSet", "DanWeiGcNO", "01", "Guifei1", 0.001m, "Guifei2", 0.03m);
            foreach (object[] fee in new[] { new object[] { "工程排污费", 0.1m, 100m }, new object[] { "社会保险费", 2.9m, 2900m }, new object[] { "住房公积金", null, null } })
                section.Insert("PingBiao_TB_FeiYongWJ", "DanWeiGuid", "T1", "DanWeiGCNo", "01", "FeiYongXType", fee[0], "QuFeiJS", 100000m, "FeiLv", fee[1], "TotalPrice", fee[2]);
            return Run(section, projectType).Select(Row).ToArray();
        }

        /// <summary>
        /// Runs the check twice as the program does (reset, then check), so a reset that clears
        /// nothing shows as doubled rows.
        /// </summary>
        private static DataRow[] Run(QingBiaoDb section, string projectType)
        {
            var check = section.Factory(projectType).DB_PingBiao_Eval_QuFeiCheck;
            for (int run = 0; run < 2; run++)
            {
                check.QingBiao_Reset();
                check.CheckItem(section.BiaoDuanGuid);
            }
            return section.Rows("PingBiao_Eval_QuFeiCheck", "DanWeiGuid, QuFeiName");
        }

        private static string Row(DataRow r)
        {
            return r["QuFeiName"] + ":" + r["IsOK"] + ":" + ((decimal)r["CalPrice"]).ToString("0.##") + ":" + ((decimal)r["TiaoZhengPrice"]).ToString("0.##");
        }
    }
}
