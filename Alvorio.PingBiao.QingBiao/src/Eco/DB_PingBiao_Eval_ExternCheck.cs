/*
 * A QingBiaoBase subclass whose constructor and Reset both do nothing.
 */
namespace Alvorio.PingBiao.QingBiao.Eco
{
    public class DB_PingBiao_Eval_ExternCheck : QingBiaoBase
    {
        public DB_PingBiao_Eval_ExternCheck()
        {
        }

        public virtual void Reset()
        {
        }
    }
}
