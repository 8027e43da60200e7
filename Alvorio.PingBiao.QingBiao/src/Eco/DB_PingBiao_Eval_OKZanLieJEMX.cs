/*
 * Checks each bidder's provisional-sum (暂列金额) items against the tender items of a bid section and
 * records every finding as a row of PingBiao_Eval_OtherAccordCheck. The public CheckItem overloads
 * load lists and hand over to the base class. The protected per-unit overload loads the bid and
 * tender dictionaries for one unit. It then flags missing items, extra items, name, unit and
 * amount mismatches, and repeats, each behind its own QingBiaoCfg switch. Findings collect in one
 * DataTable, and a single bulk save writes them at the end. GetTiaoZhengJE re-queries amounts so
 * that each finding carries a signed adjustment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Alvorio.PingBiao.QingBiao.Entity;
namespace Alvorio.PingBiao.QingBiao.Eco
{
	/// <summary>
	/// 暂列金额表的检查
	/// </summary>
	public class DB_PingBiao_Eval_OKZanLieJEMX : QingBiaoBase
	{

		/// <summary>
		/// Both fields are set in the constructor and passed together to BeginInsert and to the
		/// bulk save, so fieldList has to name that table's columns.
		/// </summary>
		protected string tableName = "";//表名，不带表冠字符
		protected string fieldList = "";//字段列表


		/// <summary>
		/// 暂列金额清单
		/// </summary>
		public Dictionary<string, Dictionary<string, PingBiao_ZB_ZanLieJEMX>> lstZBs = null;
		/// <summary>
		///投标单位的暂列金额清单
		/// </summary>
		public Dictionary<string, Dictionary<string, PingBiao_TB_ZanLieJEMX>> lstTBs = null;

		public DB_PingBiao_Eval_OKZanLieJEMX()
		{
			tableName = "PingBiao_Eval_OtherAccordCheck";//表名，不带表冠字符
			// InsertError_OtherItem fills each row by position in exactly this column order.
			fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";//字段列表


		}


		/// <summary>
		/// Loads the whole section's tender list into lstZBs before the base class runs its checks.
		/// </summary>
		public override void CheckItem(string BiaoDuanGuid)//评标之前的检查，可以在这里将清单进行缓存处理一下
		{
			lstZBs = new PingBiao_ZB_ZanLieJEMX(this).GetItems(BiaoDuanGuid);//获取招标清单信息
			base.CheckItem(BiaoDuanGuid);
		}

		/// <summary>
		/// lstZBs is loaded here only if the section-level overload has not already filled it,
		/// while lstTBs is reloaded for every bidder.
		/// </summary>
		public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
		{
			if (lstZBs == null)
				lstZBs = new PingBiao_ZB_ZanLieJEMX(this).GetItems(BiaoDuanGuid);//获取招标清单信息
			lstTBs = new PingBiao_TB_ZanLieJEMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);
			base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
		}

		protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
		{
			// Rows are buffered in dtError and saved in one go at the end, so an exception before
			// then leaves nothing from this unit in the database.
			DataTable dtError = BeginInsert(tableName, fieldList);//开始插入数据
			// Both dictionaries use the same keys, so a key found in only one of them marks a
			// missing or an extra item.
			Dictionary<string, PingBiao_TB_ZanLieJEMX> lstTB = new PingBiao_TB_ZanLieJEMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);//TB
			Dictionary<string, PingBiao_ZB_ZanLieJEMX> lstZB = new PingBiao_ZB_ZanLieJEMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo);//ZB
			// These are the raw tender rows of this unit, read so that the loop can count how many
			// rows share one XH.
			DataView dvInfo = ExecuteDataView("select * from PingBiao_ZB_ZanLieJEMX where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlValue(DanWeiGCNo) + "' order by Xh");
			//缺项
			if (QingBiaoCfg.ZljeQXError)
			{
				foreach (var item in lstZB)
				{
					if (!lstTB.ContainsKey(item.Key))
					{
						// A missing item stores the tender name as the right content with empty
						// error content, and its adjustment is the tender amount.
						InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid, DanWeiName, item.Value.Xh, item.Value.Mc, "", item.Value.Mc, 1, GetTiaoZhengJE(item.Value.Xh, DanWeiGCNo, DanWeiGuid, "缺项目"), "100", "暂列金额", "暂列金额缺项目", 0);
					}
				}
			}
			//多项、错项、和数量单价金额的判断
			string Xh = "";
			string Mc = "";
			string Dw = "";
			decimal je = 0;
			string tempError = "";//错误信息待整理
			string ErrorContent = "";//错误内容
			string RightContent = "";//正确内容
			DataRow[] drs;
			foreach (var tbKV in lstTB)
			{
				Xh = tbKV.Value.Xh;
				Mc = tbKV.Value.Mc;
				Dw = tbKV.Value.Dw;
				je = tbKV.Value.ZdJe;
				tempError = "";
				ErrorContent = "";
				RightContent = "";
				drs = dvInfo.Table.Select("XH='" + Xh + "'");
				// A second tender row with this XH passes over this item; the rest of the unit is
				// still checked and saved.
				if (drs.Length > 1)
				{
					continue;
				}
				//添加项
				if (QingBiaoCfg.ZljeDXError)
				{
					if (!lstZB.ContainsKey(tbKV.Key))
					{
						// An extra item gets type 801 and a negative adjustment, then skips the
						// field checks because there is no tender item to compare.
						InsertError_OtherItem(ref dtError, BiaoDuanGuid, tbKV.Value.DanWeiGCNO, tbKV.Value.DanWeiGCName, DanWeiGuid, DanWeiName, tbKV.Value.Xh, tbKV.Value.Mc, tbKV.Value.Mc, "", 1, GetTiaoZhengJE(tbKV.Value.Xh, tbKV.Value.DanWeiGCNO, DanWeiGuid, "多项目"), "801", "暂列金额", "暂列金额多项目", tbKV.Value.Row_ID);
						continue;//continue到下一行对比
					}
				}
				// This guard is needed when the extra-item switch is off; without it the
				// lstZB[tbKV.Key] lookups below would throw KeyNotFoundException.
				if (!lstZB.ContainsKey(tbKV.Key))
					continue;
				///名称
				if (QingBiaoCfg.ZljeMcError)
				{
					// Both names pass through FormatSpecialStr before comparison; a mismatch
					// appends a marker to tempError and a ~-terminated text to each content
					// string.
					if (ComFunction.FormatSpecialStr(Mc) != ComFunction.FormatSpecialStr(lstZB[tbKV.Key].Mc))
					{
						tempError = tempError + "名称错误,<br/>";
						RightContent = RightContent + "正确名称：" + lstZB[tbKV.Key].Mc + "~";
						ErrorContent = ErrorContent + "错误名称：" + Mc + "~";
					}
				}
				///单位
				if (QingBiaoCfg.ZljeDWError)
				{
					if (ComFunction.FormatSpecialStr(Dw) != ComFunction.FormatSpecialStr(lstZB[tbKV.Key].Dw))
					{
						tempError = tempError + "单位错误,<br/>";
						RightContent = RightContent + "正确单位：" + lstZB[tbKV.Key].Dw + "~";
						ErrorContent = ErrorContent + "错误单位：" + Dw + "~";
					}
				}
				///金额
				if (QingBiaoCfg.ZljeJEError)
				{
					// Amounts are compared as the values FormatXiaoShuCount gives for 2 decimal
					// places.
					if (ComFunction.FormatXiaoShuCount(je, 2) != ComFunction.FormatXiaoShuCount(lstZB[tbKV.Key].ZdJe, 2))
					{
						tempError = tempError + "金额错误,<br/>";
						RightContent = RightContent + "正确金额：" + ComFunction.FormatXiaoShuCount(lstZB[tbKV.Key].ZdJe, 2) + "~";
						ErrorContent = ErrorContent + "错误金额：" + ComFunction.FormatXiaoShuCount(je, 2) + "~";
					}
				}
				// Cuts the trailing ",<br/>" (6 characters), so "名称错误,<br/>金额错误,<br/>" becomes
				// "名称错误,<br/>金额错误".
				if (tempError.EndsWith(",<br/>"))
				{
					tempError = tempError.Substring(0, tempError.Length - 6);
				}
				if (!String.IsNullOrEmpty(tempError))
				{
					tempError = "暂列金额" + tempError;
				}
				if (tempError != "")
				{
					// ErrorNum counts comma-separated markers, giving 2 for the example above. The
					// whole error text is passed to GetTiaoZhengJE, and because the 暂列金额 prefix
					// contains 金额 it reaches the amount branch even when only the name or unit
					// differs.
					InsertError_OtherItem(ref dtError, BiaoDuanGuid, tbKV.Value.DanWeiGCNO, tbKV.Value.DanWeiGCName, DanWeiGuid, DanWeiName, Xh, Mc, ErrorContent, RightContent, tempError.Split(',').Length, GetTiaoZhengJE(Xh, tbKV.Value.DanWeiGCNO, DanWeiGuid, tempError), "100", "暂列金额", tempError, tbKV.Value.Row_ID);
				}
			}

			//重复
			if (QingBiaoCfg.ZljeCFError)
			{
				// GetItems is called on this instance and its result discarded before GetRepeatQD
				// is read from the same instance. Repeats keep each item's own DanWeiGuid and
				// DanWeiName and get a zero adjustment.
				PingBiao_TB_ZanLieJEMX info = new PingBiao_TB_ZanLieJEMX(this);
				info.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
				foreach (var item in info.GetRepeatQD())
				{
					InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.DanWeiGCNO, item.DanWeiGCName, item.DanWeiGuid, item.DanWeiName, item.Xh, item.Mc, "", "", 1, 0, "100", "暂列金额", "暂列金额重复", 0);
				}
			}
			//插入数据库
			ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
		}



		/// <summary>
		/// 增加一条错项--通过复制对象
		/// </summary>
		public void InsertError_OtherItem(ref DataTable dtError, string BiaoDuanGuid, string DanWeiGCNo, string DanWeiGCName, string DanWeiGuid, string DanWeiName, string XH, string ItemName, string ErrorContent, string RightContent, int ErrorNum, decimal TiaoZhengTotal, string TiaoZhengType, string ErrorDescription, string ErrorType, int RowID_QingDanItem)
		{
			// DataRowCollection.Add places values by column position; ISTiaoZheng is written as
			// "0" and TiaoZhengRemark as empty.
			object[] objs = {   Guid.NewGuid().ToString()
								,BiaoDuanGuid
								,DanWeiGCNo
								,DanWeiGCName
								,DanWeiGuid
								,DanWeiName

								,XH
								,ItemName
								,ErrorContent
								,RightContent
								,ErrorNum

								,TiaoZhengTotal
								,TiaoZhengType
								,"0"
								,""
								,ErrorDescription

								,ErrorType
							};
			dtError.Rows.Add(objs);
		}

		//获取调整金额，再次计算金额，表示实际价格
		public decimal GetTiaoZhengJE(string XH, string DanWeiGCNo, string DanWeiGuid, string ErrorType)
		{
			// The exact texts 缺项目 and 多项目 are tested first, then any text containing 金额; any other
			// text returns 0.
			decimal je = 0;
			decimal tbJe = 0;
			string temp = "";
			if (ErrorType == "缺项目")
			{
				// The tender zdje is used; an empty query result leaves the amount at 0.
				temp = ExecuteToString("select zdje from PingBiao_ZB_ZanLieJEMX where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlValue(DanWeiGCNo) + "' and XH='" + SqlValue(XH) + "'");
				if (temp != "")
				{
					je = Convert.ToDecimal(temp);
				}
				return je;
			}
			else if (ErrorType == "多项目")
			{
				temp = ExecuteToString("select zdje from PingBiao_TB_ZanLieJEMX where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlValue(DanWeiGCNo) + "' and DanWeiGuid='" + SqlValue(DanWeiGuid) + "' and XH='" + SqlValue(XH) + "'");
				if (temp != "")
				{
					tbJe = Convert.ToDecimal(temp);
				}
				// Negated so that an extra item lowers the total: a bid zdje of 3000 gives -3000.
				return 0 - tbJe;
			}
			else if (ErrorType.IndexOf("金额") != -1)
			{
				temp = ExecuteToString("select zdje from PingBiao_ZB_ZanLieJEMX where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlValue(DanWeiGCNo) + "' and XH='" + SqlValue(XH) + "'");
				if (temp != "")
				{
					je = Convert.ToDecimal(temp);
				}
				temp = ExecuteToString("select zdje from PingBiao_TB_ZanLieJEMX where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlValue(DanWeiGCNo) + "' and DanWeiGuid='" + SqlValue(DanWeiGuid) + "' and XH='" + SqlValue(XH) + "'");
				if (temp != "")
				{
					tbJe = Convert.ToDecimal(temp);
				}
				// Tender minus bid: a tender amount of 5000 and a bid of 4800 give 200, and a bid
				// of 5200 gives -200.
				return je - tbJe;
			}
			return 0;
		}

		//SQL字符串值转义单引号
		private static string SqlValue(string value)
		{
			// Doubles each single quote, so a'b is embedded as 'a''b'; null becomes an empty
			// string.
			return value == null ? "" : value.Replace("'", "''");
		}
	}
}
