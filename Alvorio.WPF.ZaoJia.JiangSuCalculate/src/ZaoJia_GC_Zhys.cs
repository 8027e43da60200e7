namespace Alvorio.WPF.ZaoJia.Model
{
    /// <summary>
    /// 工程综合预算（清单）行
    /// </summary>
    public class ZaoJia_GC_Zhys
    {
    }
}
