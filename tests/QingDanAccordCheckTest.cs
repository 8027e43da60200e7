using System.Data;
using System.Linq;
using Xunit;

namespace Alvorio.Tests
{
    public class QingDanAccordCheckTest
    {
        [Fact]
        public void EcoFindsWrongQuantityMissingAndExtraItems()
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            foreach (object[] item in new[] { new object[] { "010101001001", "平整场地", 100m }, new object[] { "010101002001", "挖土方", 50m } })
                section.Insert("PingBiao_ZB_QingDanItem", "DanWeiGCNo", "01", "DanWeiGCName", "土建", "QingDanNO", item[0], "QingDanName", item[1], "Unit", "m3", "Quantity", item[2]);
            foreach (object[] item in new[] { new object[] { "010101001001", "平整场地", 90m, 5m }, new object[] { "010101009001", "多余项", 1m, 30m } })
                section.Insert("PingBiao_TB_QingDanItem", "DanWeiGuid", "T1", "DanWeiName", "甲", "DanWeiGCNo", "01", "DanWeiGCName", "土建",
                    "QingDanNO", item[0], "QingDanName", item[1], "Unit", "m3", "Quantity", item[2], "ZongHeUnitPrice", item[3]);

            var check = section.Factory("1").DB_PingBiao_Eval_QingDanAccordCheck;
            check.QingBiao_Reset();
            check.CheckItem(section.BiaoDuanGuid);

            DataRow[] rows = section.Rows("PingBiao_Eval_QingDanAccordCheck", "QingDanNO");
            Assert.Equal(new[] { "010101001001:100:7:50", "010101002001:801:8:0", "010101009001:901:9:-30" },
                rows.Select(r => r["QingDanNO"] + ":" + r["TiaoZhengType"] + ":" + r["ErrorType"] + ":" + ((decimal)r["TiaoZhengTotal"]).ToString("0.##")));
        }
    }
}
