/*
 * Provides the business logic behind the operator-settings screen, reading and maintaining rows of
 * the PTERMTM table through PTERMTMEntity and returning results in a UID02140AE screen entity.
 * Initialize must run first: it passes the inherited transaction, live block and logon id to the
 * helper components that every later method uses. Each public operation first checks the user's
 * function right, adds LogisticException entries to the entity's Exceptions list instead of
 * throwing, and hands the same entity back to the caller. Search builds a paged grid with encoded
 * primary keys, Retrieves moves through records one at a time, and AddNew, Update and Delete run
 * Verify or a key check before writing through Trans.
 */
using System;
using System.IO;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Net;
using Ixlelin.Framework.Cascade.UI;
using Ixlelin.Framework.Cascade.UI.Web;
using Ixlelin.Framework.Cascade.UI.Web.Csgex;
using Ixlelin.Framework.Business;
using Dot.StreamObject;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// UID02140A : Logic  類別
	/// - Component Model  :UVU_LOGIC
	/// - Component Class  :UID02140AM
	/// - Component Caption:F02-操作人員設定
	/// - Java Script      :J.F02-操作人員設定-UID02140A.js
	/// - Verify(Single)   :Y
	/// - Default(Single)  :Y
	/// - Read             :Y
	/// - Add              :Y
	/// - Update           :Y
	/// - Delete           :Y
	/// </summary>
	public class UID02140AM : BLogic
	{
      	// 常數
      	private const string ZFILE_NAME	= "UID02140AM";
      	private const string IXLELIN_EDITION	= "MIN"; // MIN 若需要執行自訂程式碼之功能

      	// 設定要使用的 XPool
      	private CriteriaRetrieve		objRetrieveEntity;
      	/// <summary>
      	/// These instance fields are overwritten at the start of each Update and Delete call, and
      	/// Retrieves overwrites objCondition, so their values from an earlier call carry nothing
      	/// into the next.
      	/// </summary>
      	private List<EntityObject>		objEntityContainer;
      	private Condition				objCondition;

		private ZZDefault				objDefault			= new ZZDefault();			// API元件 -- 資料庫欄位預設值
		private ZZDataPermission		_DataPermission		= new ZZDataPermission();	// API元件 -- 資料存取權限
		private ZZDocsPermission		_DocsPermission		= new ZZDocsPermission();	// API元件 -- 作業功能權限
		private ZZSetting				_Setting			= new ZZSetting();			// API元件 -- 作業個人化設定
		/// <summary>
		/// Turns the DateTime audit columns into the strings that the screen entity holds.
		/// </summary>
		private XConvert				_Convert			= new XConvert();

		public UID02140AM()
      	{
         	// Gives the default-value helper this program's code, so getDefault in Default looks
         	// up values set for this screen.
         	objDefault.UID_CODE = "UID02140A";
      	}

		public void Initialize()
		{
			// The helpers get the inherited ZZLiveBlock, Trans and ZZLOGON_ID only here, so this
			// has to run after those are set and before any other method in this class.
			objDefault.ZZLiveBlock	= ZZLiveBlock;
			objDefault.Trans		= Trans;
			objDefault.ZZLOGON_ID	= ZZLOGON_ID;
			_Convert.ZZLiveBlock	= ZZLiveBlock;
			_Convert.Trans			= Trans;
			_DataPermission.ZZLiveBlock	= ZZLiveBlock;
			_DataPermission.Trans		= Trans;
			_DataPermission.TABLE_NAME	= "PTERMTM";
			_DataPermission.ZZLOGON_ID	= ZZLOGON_ID;
			// Loads the current user's access data for PTERMTM up front, so AccessCondition in
			// Retrieves and the security codes in AddNew can use it.
			_DataPermission.DataAccessRight();

			_DocsPermission.ZZLiveBlock	= ZZLiveBlock;
			_DocsPermission.Trans		= Trans;
			_Setting.ZZLOGON_ID			= ZZLOGON_ID;
			_Setting.Trans				= Trans;
		}
		#region 單筆檢核
		/// <summary>方法:Verify : 單筆資料檢核</summary>
		/// <param name="_Entity">實體物件</param>
		/// <returns>實體物件</returns>
      	public UID02140AE Verify(UID02140AE _Entity)
      	{
      		// Trimming comes before the check, so a code made only of spaces, such as "   ",
      		// becomes "" and is reported as missing; the trimmed value also stays on the entity
      		// for the later save or lookup.
      		_Entity.PTERM_CODE = _Entity.PTERM_CODE.Trim();
            if(Util.IsNullOrEmpty(_Entity.PTERM_CODE))
            {
                  _Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataMiss")); // (?)欄位必須輸入
            }
            // The checks don't stop at the first error: if both fields are blank the entity
            // carries two DataMiss exceptions, and callers look only at whether the count is above
            // zero.
            if(Util.IsNullOrEmpty(_Entity.PTERM_NAME01))
            {
                  _Entity.Exceptions.Add(new LogisticException("PTERM_NAME01","DataMiss")); // (?)欄位必須輸入
            }
            return _Entity;
      	}

		/// <summary>方法:Verify : 多筆資料檢核</summary>
		/// <param name="_Entitys">實體物件清單</param>
		/// <returns>實體物件清單</returns>
      	public List<UID02140AE> Verify(List<UID02140AE> _Entitys)
      	{
        	// The single-entity Verify changes and returns the entity it was given, so the new
        	// list holds the same objects as the input, and an empty input gives an empty list.
        	List<UID02140AE> objEntitys = new List<UID02140AE>();
        	foreach(UID02140AE objEntity in _Entitys)
        	{
            	objEntitys.Add(Verify(objEntity));
        	}
        	return objEntitys;
      	}
		#endregion
		#region 單筆預設值
		/// <summary>方法:Default : 單筆資料預設值</summary>
		/// <param name="_Entity">實體物件</param>
		/// <returns>實體物件</returns>
      	public UID02140AE Default(UID02140AE _Entity)
      	{
            // Each field is replaced by whatever getDefault returns for that column name when
            // given the field's current value.
            _Entity.PTERM_CODE = objDefault.getDefault("PTERM_CODE",_Entity.PTERM_CODE);           
            _Entity.PTERM_NAME01 = objDefault.getDefault("PTERM_NAME01",_Entity.PTERM_NAME01);           
            return _Entity;
      	}

		/// <summary>方法:Default : 多筆資料預設值</summary>
		/// <param name="_Entitys">實體物件清單</param>
		/// <returns>實體物件清單</returns>
      	public List<UID02140AE> Default(List<UID02140AE> _Entitys)
      	{
        	// Works like the list version of Verify: the same entity objects in the same order,
        	// each passed through the single-entity Default.
        	List<UID02140AE> objEntitys = new List<UID02140AE>();
        	foreach(UID02140AE objEntity in _Entitys)
        	{
            	objEntitys.Add(Default(objEntity));
        	}
        	return objEntitys;
      	}
		#endregion
		#region 搜尋清單
		/// <summary>[無觸發畫面傳送單號]進入作業程式頁面時觸發事件(可選)</summary>
		/// <param name="objEventArgs">filter arguments</param>
		/// <param name="_Entity">實體物件</param>
		/// <returns>實體物件</returns>
		public UID02140AE Search(XEventArgs objEventArgs, UID02140AE _Entity)
		{
			// Without the ACCESS right, the entity comes back with NotAccessRight and no Wxf grid.
			if(!_DocsPermission.AccessRight("UID02140A", ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02140A","NotAccessRight"));
				return _Entity;
			}
			
			ZZSQLStatement cZKSQL		= new ZZSQLStatement();
			cZKSQL.Trans				= Trans;
			cZKSQL.UID_CODE				= "UID02140A";
			cZKSQL.ZZLiveBlock			= ZZLiveBlock;
			// For example, with Top of 20 the query reads at most 21 rows, and xQueryRows.Top
			// below uses the same limit.
			cZKSQL.Restrict 			= objEventArgs.Top + 1;	// 讀取筆數 = Top + 1 為預備讀取下頁時使用(不顯示至填單子頁面上)
			cZKSQL.Process("QID02140A");
			ZZQLite cZKQLite			= cZKSQL.oZZQLite;

			// Each of the three pairs from the event data adds one filter to the QID02140A
			// statement, and Make then builds the final SQL text.
			cZKQLite.AddXWhereClause(""	, objEventArgs.Data["T1"]	, objEventArgs.Data["V1"]);
			cZKQLite.AddXWhereClause(""	, objEventArgs.Data["T2"]	, objEventArgs.Data["V2"]);
			cZKQLite.AddXWhereClause(""	, objEventArgs.Data["T3"]	, objEventArgs.Data["V3"]);
			cZKQLite.Make();
			QueryRows xQueryRows			= new QueryRows(Trans);
			xQueryRows.CommandText			= cZKQLite.SQLStatement;
			xQueryRows.Top					= cZKSQL.Restrict;
			xQueryRows.Open();

			// The grid's columns are declared in AttributeMappings order, and the row loop below
			// reads query columns by position i in that same order, so the mapping order has to
			// match the column order of the generated SELECT.
			Wxf wxf							= new Wxf();
			wxf.XDeclareStart();
			foreach(AttributeMapping oAttributeMapping in cZKQLite.AttributeMappings)
			{
			    wxf.XDeclare(oAttributeMapping);
			}
			wxf.XDeclareFinal();
			string ZPK_DATA					= "";
			ZZCOLUMN objColumnInfo			= new ZZCOLUMN();
			objColumnInfo.Trans				= Trans;
			while(!xQueryRows.EOF)
			{
				// The key string is reset for each row, so every grid row carries only its own
				// primary-key data.
				ZPK_DATA					= "";
				wxf.AddNew();
				int i						= 0;
				foreach(AttributeMapping oAttributeMapping in cZKQLite.AttributeMappings)
				{
					object objXData			= xQueryRows[i];
					wxf[oAttributeMapping.Name]	= objXData;
					// Looks up the column's metadata to learn whether it belongs to the table's
					// primary key; only such columns add to ZPK_DATA.
					objColumnInfo.getDefault(oAttributeMapping.TableName, oAttributeMapping.ColumnName);
					if(objColumnInfo.PK_COLUMN_BIT)
					{
						if(ZPK_DATA!="")
						{
							ZPK_DATA	+= "|";
						}
						// Each key column adds a Base64 encoding of "COLUMN=value", and parts are
						// joined with "|": a row whose key is PTERM_CODE "A1" gets one encoded
						// part, and a two-column key gets "part1|part2".
						ZPK_DATA	+= ZZGeneral.Base64Encoder(oAttributeMapping.ColumnName+"="+objXData);
					}
					i++;
				}
				wxf.PK_DATA = ZPK_DATA;
				wxf.Update();
				xQueryRows.MoveNext();
			}
			xQueryRows.Close();
			_Entity.Wxf = wxf;
			return _Entity;
    }
		#endregion
		#region 顯示資料
		/// <summary>方法:Retrieves<br />當觸發訊息Action=ACTIVETAB,顯示TAB頁</summary>
		/// <param name="objEventArgs">filter arguments</param>
		/// <param name="_Entity">實體物件</param>
		/// <returns>實體物件</returns>
      	public UID02140AE Retrieves(XEventArgs objEventArgs, UID02140AE _Entity)
      	{
          	if(!_DocsPermission.AccessRight("UID02140A", ZZLOGON_ID, "ACCESS"))
          	{
              	_Entity.Exceptions.Add(new LogisticException("UID02140A","NotAccessRight"));
              	return _Entity;
          	}

          	List<UID02140AE> objResultEntitys		= new List<UID02140AE>();	// 宣告回傳用的實體陣列，以備回傳使用
			// This local objRetrieveEntity hides the field of the same name, while objCondition
			// below is the field itself.
			CriteriaRetrieve objRetrieveEntity		= new CriteriaRetrieve(typeof(PTERMTMEntity));
			objRetrieveEntity.Top					= objEventArgs.Top;
			objCondition							= objRetrieveEntity.NewCondition();
			//----作業個人化設定----
			bool YES_ZZOrderByAsc					= _Setting.getBoolean("ZZOrderByAsc","YES"); // YES升冪/NO降冪
			

			// UDEF_CODE chooses the navigation: each case sets a PTERM_CODE filter and sort order,
			// and only the first row returned is shown later, so the sort decides which record
			// counts as nearest.
			switch (objEventArgs.UDEF_CODE)
			{
				case "FIRST":
					objRetrieveEntity.OrderBy("PTERM_CODE", YES_ZZOrderByAsc);
					break;
					
				// Sorting against the user's direction makes the first row returned the last
				// record in display order.
				case "LAST":
					objRetrieveEntity.OrderBy("PTERM_CODE", !YES_ZZOrderByAsc);
					break;

				case "NEXT":
					// An empty P_DATA means the step starts from the entity's own PTERM_CODE;
					// otherwise P_DATA is the starting point.
					if(_Entity.P_DATA=="")
					{
						if(YES_ZZOrderByAsc)
						{
							// In ascending order with a current code of "B", this keeps codes
							// above "B", and sorting ascending makes "C" the first row; in
							// descending order the comparison and the sort both flip, so "A" comes
							// next.
							objCondition.GreaterThan("PTERM_CODE", _Entity.PTERM_CODE);
						}
						else
						{
							objCondition.LessThan("PTERM_CODE", _Entity.PTERM_CODE);
						}
					}
					else
					{
						if(YES_ZZOrderByAsc)
						{
							objCondition.GreaterThan("PTERM_CODE", _Entity.P_DATA);
						}
						else
						{
							objCondition.LessThan("PTERM_CODE", _Entity.P_DATA);
						}
          			}
					objRetrieveEntity.OrderBy("PTERM_CODE",YES_ZZOrderByAsc);
					break;

				case "PREV":
					if(YES_ZZOrderByAsc)
					{
						// PREV filters on the side before the current code and sorts in reverse,
						// so the first row returned is the record just before it; from "C" in
						// ascending order that is "B", not the first code in the table.
						objCondition.LessThan("PTERM_CODE", _Entity.PTERM_CODE);
					}
					else
					{
						objCondition.GreaterThan("PTERM_CODE", _Entity.PTERM_CODE);
					}
					objRetrieveEntity.OrderBy("PTERM_CODE", !YES_ZZOrderByAsc);
					break;
				case "CANCEL":
					objRetrieveEntity.OrderBy("PTERM_CODE", YES_ZZOrderByAsc);
					break;					
				case "LOOKUP":
					#region 查閱搜尋畫面
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...["+objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...["+objEventArgs.Data["LOOKUP_DATA"]);
					string LOOKUP_COLUMN_NAME		= objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					string LOOKUP_DATA				= objEventArgs.Data["LOOKUP_DATA"];
					// Adding ";" before Split means a value like "A;B" becomes "A;B;" and splits
					// into "A", "B" and a final empty entry, each passed to Expression with the
					// same LOOKUP_DATA.
					LOOKUP_COLUMN_NAME				+= ";";
					foreach(string LOOKUP_COLUMN in LOOKUP_COLUMN_NAME.Split(';'))
					{
						// When the event data holds more than one entry, each column gets its own
						// nested condition under objCondition; otherwise the expressions go
						// straight onto objCondition.
						if(objEventArgs.Data.Count>1)
						{
							Condition objColumnCondition	= objCondition.NewCondition();
							objColumnCondition.Expression(LOOKUP_COLUMN, LOOKUP_DATA);
						}
						else
						{
							objCondition.Expression(LOOKUP_COLUMN, LOOKUP_DATA);
						}
					}
					objRetrieveEntity.OrderBy("PTERM_CODE", YES_ZZOrderByAsc);
					break;
					#endregion
				case "ACTIVETAB":
					// An empty code adds no filter, so the first record in the user's sort order
					// is returned.
					if(_Entity.PTERM_CODE!="")
					{
					    objCondition.Equals("PTERM_CODE",_Entity.PTERM_CODE);
					}
					objRetrieveEntity.OrderBy("PTERM_CODE", YES_ZZOrderByAsc);
					break;
				default:
					if(_Entity.PTERM_CODE!="")
					{
						objCondition.Equals("PTERM_CODE", _Entity.PTERM_CODE);
					}
					objRetrieveEntity.OrderBy("PTERM_CODE", YES_ZZOrderByAsc);
					break;
			}
					
			// The data-permission filter is added to the condition after any navigation filters,
			// so each case only finds records the user may access.
			_DataPermission.AccessCondition(objCondition); // 限制資料存取權限
			List<PTERMTMEntity> objEntityContainer	= Trans.RetrieveEntitys<PTERMTMEntity>(objRetrieveEntity);
			ZZTrace.Debug(ZFILE_NAME, "...123456..."+"["+objEntityContainer.Count);
			// An empty result is treated differently for each action: NEXT reports DataEOF, PREV
			// reports DataBOF, and FIRST or LAST report DataBlank, each returning at once and
			// leaving the entity's fields as they were.
			if(objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE=="NEXT")
			{
				_Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataEOF","DataEOF"));	// 在結尾 EOF(End Of File)
				return _Entity;
			}
			if(objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE=="PREV")
			{
				_Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataBOF","DataBOF"));	// 在開頭 BOF(Begin Of File)
				return _Entity;
			}
			if(objEntityContainer.Count == 0 && (objEventArgs.UDEF_CODE=="FIRST" || objEventArgs.UDEF_CODE=="LAST"))
			{
				_Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataBlank","DataBlank"));	// 沒有符合條件的資料
				return _Entity;
			}
			// For LOOKUP, ACTIVETAB and the default case, an empty result returns the entity with
			// no exception and its status unchanged; only CANCEL marks it Verified.
			if(objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE=="LOOKUP")
			{
			}
			else if(objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE=="ACTIVETAB")
			{
				//不做任何檢核
			}
			else if(objEntityContainer.Count == 0)
			{
				if(objEventArgs.UDEF_CODE=="CANCEL")
				{
					_Entity.DATA_STATUS_CODE = "Verified";
				}
			}
			else
			{
				// Only the first row is copied to the screen entity, which is why the sort and
				// filter set above decide which record is shown.
				PTERMTMEntity objEntity = objEntityContainer[0];
				ZZTrace.IXLELIN_DEBUG_LOG = true;
				_Entity.PTERM_CODE = objEntity.PTERM_CODE;
				_Entity.PTERM_NAME01 = objEntity.PTERM_NAME01;           
           
				_Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
				_Entity.UZADD_USER = objEntity.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
				_Entity.UZCHG_USER = objEntity.ZCHG_USER;
				_Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
				_Entity.DATA_STATUS_CODE = "Verified";
			}
          	return _Entity;    	
      	}
		#endregion
		#region 新增資料
		/// <summary>方法:AddNew : 根據參數檢查後,新增單筆資料</summary>
		/// <param name="_Entity">實體物件清單</param>
		/// <returns>實體物件清單</returns>
      	public UID02140AE AddNew(UID02140AE _Entity)
      	{
			// Without the ADDNEW right the entity is returned with only NotAddnewRight, and no
			// validation or database work takes place.
			if(!_DocsPermission.AccessRight("UID02140A", ZZLOGON_ID, "ADDNEW"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02140A","NotAddnewRight"));
				return _Entity;
			}
			_Entity.ATVT_CODE		        = "ADDNEW";

			// Any Verify error ends the call before the database is read, so the caller sees only
			// validation errors in that case.
			_Entity = Verify(_Entity);
			if(_Entity.Exceptions.Count>0)
			{
				return _Entity;
			}
			
			PTERMTMEntity objEntity	        = new PTERMTMEntity();
			ZZHDKeyLib objHDKeyLib	        = new ZZHDKeyLib();
			objHDKeyLib.Trans		        = Trans;
			objEntity.PTERM_CODE	        = _Entity.PTERM_CODE;
			// The lookup loads by the key set on objEntity; if Verified comes back true, a row
			// with that code already exists and the insert is refused with DataExist.
			Trans.RetrieveEntity(objEntity);
			if(objEntity.Verified)
			{
				_Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataExist", _Entity.PTERM_CODE));  // (?)已存在,不可以新增或變更
				return _Entity;
			}
     		objEntity.ZADD_DATE		= System.DateTime.Now;
     		objEntity.ZADD_USER		= ZZLOGON_ID;

			//把權限資料填到新增資料
     		_DataPermission.TABLE_NAME = "PTERMTM";
     		// Reloading the access data right before reading ACCESS_AUTH means the new row gets
     		// the current user's six security codes and security right.
     		_DataPermission.DataAccessRight();
     		objEntity.ZSECURITY_CODE1	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
     		objEntity.ZSECURITY_CODE2	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
     		objEntity.ZSECURITY_CODE3	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
     		objEntity.ZSECURITY_CODE4	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
     		objEntity.ZSECURITY_CODE5	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
     		objEntity.ZSECURITY_CODE6	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
     		objEntity.ZSECURITY_RIGHT	= _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			
			//Return欄位
			_Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
			_Entity.UZADD_USER = objEntity.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
			_Entity.UZCHG_USER = objEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
			
			objEntity.PTERM_CODE = _Entity.PTERM_CODE;
			objEntity.PTERM_NAME01 = _Entity.PTERM_NAME01;

			// The key and name are set just before the save because objEntity was last loaded only
			// by key; DATA_STATUS_CODE becomes Verified only after SaveChanges returns.
			Trans.SaveChanges(objEntity);
			_Entity.DATA_STATUS_CODE   = "Verified";
      		return _Entity;
      	}
		#endregion
		
		#region 修改資料
		/// <summary>方法:Update : 根據參數檢查後,修改單筆資料</summary>
		/// <param name="_Entity">實體物件</param>
		/// <returns>實體物件</returns>
      	public UID02140AE Update(UID02140AE _Entity)
      	{
          	// Without the UPDATE right the entity comes back with only NotUpdateRight and the
          	// record is not read or changed.
          	if(!_DocsPermission.AccessRight("UID02140A", ZZLOGON_ID, "UPDATE"))
          	{
              	_Entity.Exceptions.Add(new LogisticException("UID02140A","NotUpdateRight"));
              	return _Entity;
          	}
			_Entity.ATVT_CODE = "UPDATE";
			
			//必填、格式的檢查
			if(_Entity.PTERM_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataMiss"));//(?)欄位必須輸入
			}
			
			// Verify trims the code and checks both required fields; if either step above or
			// Verify adds an exception, the call ends before any record is read.
			_Entity = Verify(_Entity);
			if(_Entity.Exceptions.Count>0)
			{
				return _Entity;
			}
       	
			objRetrieveEntity				= new CriteriaRetrieve(typeof(PTERMTMEntity));
			objCondition					= objRetrieveEntity.NewCondition();
			objCondition.Equals("PTERM_CODE",_Entity.PTERM_CODE);
			// The update-permission helper gets the condition before the query runs, so a record
			// it excludes is looked up as if it did not exist.
			_DataPermission.UpdateCondition(objCondition);
			// A null result and a result with Verified false both end with DataNotFd, so the
			// caller can't tell these two cases apart.
			EntityObject objTempEntity		= Trans.RetrieveEntity(objRetrieveEntity);
			if(objTempEntity!=null)
			{
				PTERMTMEntity objEntity	= (PTERMTMEntity)objTempEntity;
				if(objEntity.Verified)
				{
					objEntity.ZCHG_DATE = System.DateTime.Now;
					objEntity.ZCHG_USER = ZZLOGON_ID;
					// The code written back is the one just matched by Equals, so the key does not
					// change; only the name and the change-audit fields differ from the stored
					// row.
					objEntity.PTERM_CODE = _Entity.PTERM_CODE;
					objEntity.PTERM_NAME01 = _Entity.PTERM_NAME01;
					Trans.SaveChanges(objEntity);
					_Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
					_Entity.UZADD_USER = objEntity.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
					_Entity.UZCHG_USER = objEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
					_Entity.DATA_STATUS_CODE   = "Verified";
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataNotFd"));  //(?)不存在,無法變更 
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataNotFd"));  //(?)不存在,無法變更 
			}
       		return _Entity;
      	}
		#endregion

		#region 刪除資料
		/// <summary>方法:Delete : 根據參數檢查後,刪除單筆資料</summary>
		/// <param name="_Entity">實體物件</param>
		/// <returns>實體物件</returns>
      	public UID02140AE Delete(UID02140AE _Entity)
      	{
			// Without the DELETE right the entity comes back with only NotDeleteRight and nothing
			// is read or removed.
			if(!_DocsPermission.AccessRight("UID02140A", ZZLOGON_ID, "DELETE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02140A","NotDeleteRight"));
				return _Entity;
			}
			_Entity.ATVT_CODE		        = "DELETE";
					
				
			//必填、格式的檢查
			if(_Entity.PTERM_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataMiss"));//(?)欄位必須輸入
				return _Entity;
			}
			objRetrieveEntity				= new CriteriaRetrieve(typeof(PTERMTMEntity));
			objCondition					= objRetrieveEntity.NewCondition();
			objCondition.Equals("PTERM_CODE",_Entity.PTERM_CODE);
			// The delete-permission helper gets the condition before the lookup, so a record it
			// excludes gives DataNotFd rather than being removed.
			_DataPermission.DeleteCondition(objCondition);
			EntityObject objTempEntity		= Trans.RetrieveEntity(objRetrieveEntity);
			if(objTempEntity!=null)
			{
				if(objTempEntity.Verified)
				{
					// A successful delete adds no exception and leaves DATA_STATUS_CODE unchanged,
					// so callers detect success by an empty Exceptions list.
					Trans.DeleteEntity(objTempEntity);
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataNotFd"));  // (?)不存在,無法刪除
					return _Entity;
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("PTERM_CODE","DataNotFd"));  // (?)不存在,無法刪除
			}
			return _Entity;
      	}
		#endregion

		#region UserDefine -- 個人使用的程式碼一律撰寫於此, 註明自己的工號、日期與緣由
		//---------------------------------------------------------------------------
		/// <summary>方法:UserDefine<br />功能:規劃者自行設計程式使用<br />存取:☆-公開＃-私有＋-保護＄-內部</summary>
		/// <param name="cMethod">工作事件-但不含理會處理邏輯觸發</param>
		/// <param name="_Entity">實體物件</param>
		/// <returns>實體物件</returns>
      	public UID02140AE UserDefine(XEventArgs cMethod, UID02140AE _Entity)
      	{
      		// Returns the entity unchanged, with no exceptions added and no database access.
      		return _Entity;
      	}
		#endregion
	}
}
