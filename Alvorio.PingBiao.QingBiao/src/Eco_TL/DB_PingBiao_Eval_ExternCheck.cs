/*
 * Declares an external-check evaluator on QingBiaoBase whose constructor and overridable Reset do
 * nothing.
 */
namespace Alvorio.PingBiao.QingBiao.Eco_TL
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
