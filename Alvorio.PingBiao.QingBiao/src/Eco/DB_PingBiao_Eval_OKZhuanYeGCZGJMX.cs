/*
 * Checks each bidder's professional-works provisional estimates (专业工程暂估价) against the tender items
 * of a bid section and records every finding in PingBiao_Eval_OtherAccordCheck. The public
 * CheckItem overloads cache lists and defer to the base class. The protected per-unit overload
 * compares one unit's bid and tender dictionaries for missing and extra items, name, work-content
 * and amount mismatches, and repeats, each behind a QingBiaoCfg switch. It then bulk-saves the
 * buffered rows. GetTiaoZhengJE reads the tender je column and the bid je_Ok column to price each
 * finding.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Alvorio.PingBiao.QingBiao.Entity;

namespace Alvorio.PingBiao.QingBiao.Eco
{
	public class DB_PingBiao_Eval_OKZhuanYeGCZGJMX:QingBiaoBase
	{
		/// <summary>
		/// Set in the constructor and used together by BeginInsert and the bulk save, so the field
		/// list has to match the table's columns.
		/// </summary>
		protected string tableName = "";//表名，不带表冠字符
		protected string fieldList = "";//字段列表

		/// <summary>
		/// 招标清单集合
		/// </summary>
		public Dictionary<string, Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ>> lstZBs = null;
		/// <summary>
		///投标单位的清单集合
		/// </summary>
		public Dictionary<string, Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX>> 
			lstTBs = null;

		public DB_PingBiao_Eval_OKZhuanYeGCZGJMX()
		{
			tableName = "PingBiao_Eval_OtherAccordCheck";//表名，不带表冠字符
			// Row values in InsertError_OtherItem follow this column order exactly.
			fieldList = "RowGuid,BiaoDuanGuid,DanWeiGCNo,DanWeiGCName,DanWeiGuid,DanWeiName,XH,ItemName,ErrorContent,RightContent,ErrorNum,TiaoZhengTotal,TiaoZhengType,ISTiaoZheng,TiaoZhengRemark,ErrorDescription,ErrorType";//字段列表


		}

		public override void CheckItem(string BiaoDuanGuid)//评标之前的检查，可以在这里将清单进行缓存处理一下
		{
			// Caches the section's tender list in lstZBs before the base class proceeds.
			lstZBs = new PingBiao_ZB_ZhuanYeGCZGJ(this).GetItems(BiaoDuanGuid);//获取招标清单信息
			base.CheckItem(BiaoDuanGuid);
		}

		public override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName)
		{
			// This reuses lstZBs if the section-level overload filled it; lstTBs is reloaded for
			// each bidder.
			if (lstZBs == null)
				lstZBs = new PingBiao_ZB_ZhuanYeGCZGJ(this).GetItems(BiaoDuanGuid);//获取招标清单信息
			lstTBs = new PingBiao_TB_ZhuanYeGCZGJMX(this).GetItems(BiaoDuanGuid, DanWeiGuid);
			base.CheckItem(BiaoDuanGuid, DanWeiGuid, DanWeiName);
		}

		protected override void CheckItem(string BiaoDuanGuid, string DanWeiGuid, string DanWeiName, string DanWeiGCNo, string DanWeiGCName)
		{
			// Findings stay in dtError until the single bulk save at the end of this method.
			DataTable dtError = BeginInsert(tableName, fieldList);//开始插入数据
			Dictionary<string, PingBiao_TB_ZhuanYeGCZGJMX> lstTB = new PingBiao_TB_ZhuanYeGCZGJMX(this).GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);//TB
			Dictionary<string, PingBiao_ZB_ZhuanYeGCZGJ> lstZB = new PingBiao_ZB_ZhuanYeGCZGJ(this).GetItems(BiaoDuanGuid, DanWeiGCNo);//ZB

			// Raw tender rows of the unit, ordered by xh, used to count how many rows share one
			// XH.
			DataView dvInfo = ExecuteDataView("select * from PingBiao_ZB_ZhuanYeGCZGJ where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlValue(DanWeiGCNo) + "' order by xh");//根据序号升序，保证顺序
			
			//缺项
			if (QingBiaoCfg.ZygczgjQueXiang)
			{
				foreach (var item in lstZB)
				{
					if (!lstTB.ContainsKey(item.Key))
					{
						// A missing item's adjustment is the tender je, looked up with the item's
						// own DanWeiGCNO.
						InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.Value.DanWeiGCNO, item.Value.DanWeiGCName, DanWeiGuid, DanWeiName, item.Value.Xh, item.Value.Mc, "", item.Value.Mc, 1, GetTiaoZhengJE(item.Value.Xh, item.Value.DanWeiGCNO, DanWeiGuid, "缺项目"), "100", "专业工程暂估价", "专业工程暂估价缺项目", 0);
					}
				}
			}
			//多项、错项、和数量单价金额的判断
			string Xh = "";
			string ItemName = "";
			string Gcnr = "";
			decimal Je = 0;
			string tempError = "";//错误信息待整理
			string ErrorContent = "";//错误内容
			string RightContent = "";//正确内容
			DataRow[] drs;
			foreach (var tbKV in lstTB)
			{
				Xh = tbKV.Value.Xh;
				ItemName = tbKV.Value.Mc;
				Gcnr = tbKV.Value.Gcnr;
				Je = tbKV.Value.Je;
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
				if (QingBiaoCfg.ZygczgjDuoXiang)
				{
					if (!lstZB.ContainsKey(tbKV.Key))
					{
						// An extra item is typed 901 and carries its bid name as error content and
						// the negated bid je_Ok as its adjustment.
						InsertError_OtherItem(ref dtError, BiaoDuanGuid, tbKV.Value.DanWeiGCNO, tbKV.Value.DanWeiGCName, DanWeiGuid, DanWeiName, Xh, ItemName, tbKV.Value.Mc, "", 1, GetTiaoZhengJE(Xh, tbKV.Value.DanWeiGCNO, DanWeiGuid, "多项目"), "901", "专业工程暂估价", "专业工程暂估价多项目", tbKV.Value.Row_ID);
						continue;//continue到下一行对比
					}
				}
				// Keeps the lstZB[tbKV.Key] lookups below from throwing when the extra-item switch
				// is off.
				if (!lstZB.ContainsKey(tbKV.Key))
					continue;

				///名称
				if (QingBiaoCfg.ZygczgjMCError)
				{
					if (ComFunction.FormatSpecialStr(ItemName) != ComFunction.FormatSpecialStr(lstZB[tbKV.Key].Mc))
					{
						tempError = tempError + "名称错误,<br/>";
						RightContent = RightContent + "正确名称：" + lstZB[tbKV.Key].Mc + "~";
						ErrorContent = ErrorContent + "错误名称：" + ItemName + "~";
					}
				}
				//工程内容
				if(QingBiaoCfg.ZygczgjGCMRError){
					// Work content is normalised with FormatSpecialStr on both sides before
					// comparison, like the name.
					if (ComFunction.FormatSpecialStr(Gcnr) != ComFunction.FormatSpecialStr(lstZB[tbKV.Key].Gcnr)) {
						tempError = tempError + "工程内容错误,<br/>";
						RightContent = RightContent + "正确工程内容：" + lstZB[tbKV.Key].Gcnr + "~";
						ErrorContent = ErrorContent + "错误工程内容：" + Gcnr + "~";
					}
				}
				///金额
				if (QingBiaoCfg.ZygczgjJEError)
				{
					// Je values are compared as their FormatXiaoShuCount renderings to 2 decimal
					// places.
					if (ComFunction.FormatXiaoShuCount(Je, 2) != ComFunction.FormatXiaoShuCount(lstZB[tbKV.Key].Je, 2))
					{
						tempError = tempError + "金额错误,<br/>";
						RightContent = RightContent + "正确金额：" + ComFunction.FormatXiaoShuCount(lstZB[tbKV.Key].Je, 2) + "~";
						ErrorContent = ErrorContent + "错误金额：" + ComFunction.FormatXiaoShuCount(Je, 2) + "~";
					}
				}
				// Removes the final 6-character ",<br/>" so that splitting on commas counts
				// markers: name plus content errors give 2.
				if (tempError.EndsWith(",<br/>"))
				{
					tempError = tempError.Substring(0, tempError.Length - 6);
				}
				if (!String.IsNullOrEmpty(tempError))
				{
					tempError = "专业工程暂估价" + tempError;
				}
				if (tempError != "")
				{
					// The 专业工程暂估价 prefix contains no 金额, so GetTiaoZhengJE returns a non-zero
					// amount only when the amount marker is present; name or content errors alone
					// give 0.
					InsertError_OtherItem(ref dtError, BiaoDuanGuid, tbKV.Value.DanWeiGCNO, tbKV.Value.DanWeiGCName, DanWeiGuid, DanWeiName, Xh, ItemName, ErrorContent, RightContent, tempError.Split(',').Length, GetTiaoZhengJE(Xh, tbKV.Value.DanWeiGCNO, DanWeiGuid, tempError), "100", "专业工程暂估价", tempError, tbKV.Value.Row_ID);
				}
			}


			//重复
			if (QingBiaoCfg.ZygczgjCFError)
			{
				// GetRepeatQD is read after GetItems has run on this same instance; repeats get a
				// zero adjustment.
				PingBiao_TB_ZhuanYeGCZGJMX info = new PingBiao_TB_ZhuanYeGCZGJMX(this);
				info.GetItems(BiaoDuanGuid, DanWeiGCNo, DanWeiGuid);
				foreach (var item in info.GetRepeatQD())
				{
					InsertError_OtherItem(ref dtError, BiaoDuanGuid, item.DanWeiGCNO, item.DanWeiGCName, item.DanWeiGuid, item.DanWeiName, item.Xh, item.Mc, "", "", 1, 0, "100", "专业工程暂估价", "专业工程暂估价重复", 0);
				}
			}
			//插入数据库
			ExecDBSaveTable_SqlBulkCopy(dtError, tableName, 500, fieldList);
		}


		/// <summary>
		/// 增加一条错项--通过复制对象
		/// </summary>
		public void  InsertError_OtherItem(ref DataTable dtError,string BiaoDuanGuid,string DanWeiGCNo,string DanWeiGCName,string DanWeiGuid
			,string DanWeiName,string XH,string ItemName,string ErrorContent,string RightContent,int ErrorNum,decimal TiaoZhengTotal
			,string TiaoZhengType,string ErrorDescription,string ErrorType,int RowID_QingDanItem)
		{
			// Values are assigned by position; ISTiaoZheng is "0" and TiaoZhengRemark is empty.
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

		//专业暂估价GF
		public decimal GetTiaoZhengJE(string XH, string DanWeiGCNo, string DanWeiGuid, string ErrorType)
		{
			decimal je = 0;
			decimal tbJe=0;
			string temp = "";
			// Exact texts 缺项目 and 多项目 are matched first, then any text containing 金额, and anything
			// else returns 0.
			if (ErrorType == "缺项目")
			{
				temp = ExecuteToString("select je from PingBiao_ZB_ZhuanYeGCZGJ where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlValue(DanWeiGCNo) + "' and XH='" + SqlValue(XH) + "'");
				if (temp != "")
				{
					je = Convert.ToDecimal(temp);
				}
				return je;
			}
			else if (ErrorType == "多项目")
			{
				// The bid side is read from je_Ok, not je, and negated: 2500 gives -2500.
				temp = ExecuteToString("select je_Ok from PingBiao_TB_ZhuanYeGCZGJMX where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlValue(DanWeiGCNo) + "' and DanWeiGuid='" + SqlValue(DanWeiGuid) + "' and XH='" + SqlValue(XH) + "'");
				if (temp != "")
				{
					tbJe= Convert.ToDecimal(temp);
				}
				return 0 - tbJe;
			}
			else if (ErrorType.IndexOf("金额") != -1)
			{
				// Both amounts default to 0 when a query returns an empty string.
				temp = ExecuteToString("select je_Ok from PingBiao_TB_ZhuanYeGCZGJMX where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlValue(DanWeiGCNo) + "' and XH='" + SqlValue(XH) + "' and DanWeiGuid='" + SqlValue(DanWeiGuid) + "'");
				if (temp != "")
				{
					tbJe = Convert.ToDecimal(temp);
				}
				temp= ExecuteToString("select je from PingBiao_ZB_ZhuanYeGCZGJ where BiaoDuanGuid='" + SqlValue(BiaoDuanGuid) + "' and DanWeiGCNo='" + SqlValue(DanWeiGCNo) + "' and XH='" + SqlValue(XH) + "'");
				if (temp != "")
				{
					je = Convert.ToDecimal(temp);
				}
				// Tender minus bid: a tender je of 8000 and a bid je_Ok of 7600 give 400.
				return je - tbJe;
			}
			return 0;
		}

		//SQL字符串值转义单引号
		private static string SqlValue(string value)
		{
			// Doubles single quotes for embedding in the SQL literal; null becomes an empty
			// string.
			return value == null ? "" : value.Replace("'", "''");
		}
	}
}
