/*
 * Checks how QingBiaoFactory hands out check objects. A project type's variant class is cached per
 * factory and carries the section, database, factory, config and region it was built with. A type
 * without a variant gets a new QingBiaoBase on each read, and that object writes nothing. The
 * ExternCheck object is the same cached class for every project type tried.
 */
using Alvorio.PingBiao.QingBiao;
using Xunit;

namespace Alvorio.Tests
{
    public class QingBiaoFactoryTest
    {
        [Fact]
        public void VariantsAreCachedAndInitialisedWhilePlainModulesAreMadeAnewAndWriteNothing()
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            QingBiaoFactory factory = section.Factory("5");
            // The null here shows that no outside type is involved, so for project type 5 the
            // DorvaTo class asserted next is expected.
            Assert.Null(factory.GetOutDllType("QDPDFWriterDlg.QingBiao.DorvaTo.DB_PingBiao_Eval_OKCsxm1Mx"));

            QingBiaoBase variant = factory.DB_PingBiao_Eval_OKCsxm1Mx;
            Assert.IsType<PingBiao.QingBiao.DorvaTo.DB_PingBiao_Eval_OKCsxm1Mx>(variant);
            Assert.Same(variant, factory.DB_PingBiao_Eval_OKCsxm1Mx);
            // The variant holds what QingBiaoDb.Factory passed in: the section guid, the Database,
            // the factory itself, its QingBiaoCfgTL, and region "JS" as DQInfo.
            Assert.Equal(new object[] { section.BiaoDuanGuid, section.Db, factory, factory.QingBiaoCfgTL, "JS" },
                new object[] { variant.BiaoDuanGuid, variant.Db, variant.QingBiaoFactory, variant.QingBiaoCfgTL, variant.DQInfo });

            // Project type 2 gets the base class for this check, and a new one on each read.
            QingBiaoFactory withoutVariant = section.Factory("2");
            QingBiaoBase plain = withoutVariant.DB_PingBiao_Eval_OKCsxm1Mx;
            Assert.Equal(typeof(QingBiaoBase), plain.GetType());
            Assert.NotSame(plain, withoutVariant.DB_PingBiao_Eval_OKCsxm1Mx);
            Assert.Equal(section.BiaoDuanGuid, plain.BiaoDuanGuid);
            // Running reset and then check on the plain base must leave the section's
            // MeasureAccordCheck table empty.
            plain.QingBiao_Reset();
            plain.CheckItem(section.BiaoDuanGuid);
            Assert.Empty(section.Rows("PingBiao_Eval_MeasureAccordCheck", "RowGuid"));
        }

        [Fact]
        public void ExternCheckIsTheSameInitialisedClassForEveryProjectType()
        {
            QingBiaoDb section = new QingBiaoDb("T1");
            // Each type gets its own factory, and the loop passes only if reset and check run
            // without throwing.
            foreach (string projectType in new[] { "1", "4", "6", "9" })
            {
                QingBiaoFactory factory = section.Factory(projectType);
                PingBiao.QingBiao.Eco.DB_PingBiao_Eval_ExternCheck check = factory.DB_PingBiao_Eval_ExternCheck;
                Assert.Equal(typeof(PingBiao.QingBiao.Eco.DB_PingBiao_Eval_ExternCheck), check.GetType());
                Assert.Same(check, factory.DB_PingBiao_Eval_ExternCheck);
                Assert.Same(factory, check.QingBiaoFactory);
                check.Reset();
                check.CheckItem(section.BiaoDuanGuid);
            }
        }
    }
}
