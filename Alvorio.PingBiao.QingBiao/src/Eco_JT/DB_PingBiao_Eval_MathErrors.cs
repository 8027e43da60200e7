namespace Alvorio.PingBiao.QingBiao.Eco_JT
{
    /// <summary>
    /// 交通工程的计算错误检查：按通用检查进行
    /// </summary>
    public class DB_PingBiao_Eval_MathErrors : Eco.DB_PingBiao_Eval_MathErrors
    {
    }
}
