/*
 * Declares a class deriving from QingBiaoBase that adds no fields; beyond an empty constructor it
 * has one member, an overridable Reset with an empty body.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.PingBiao.QingBiao.DorvaTo
{
	/// <summary>
	/// DB_PingBiao_Eval_ExternCheck
	/// </summary>
	public class DB_PingBiao_Eval_ExternCheck : QingBiaoBase
	{
	  /// <summary>
	  ///构造方法
	  /// </summary>
	  public DB_PingBiao_Eval_ExternCheck() 
	  {
	  }


	  /// <summary>
	  /// Calling this changes no state unless a derived class overrides it.
	  /// </summary>
	  public virtual void Reset()
	  {
	  }

	}
}
