/*
 * Drives the UID02140A screen by passing a UID02140AE entity between the view UID02140AV and the
 * business object UID02140AM. OnInit copies the database name, event arguments, view status and
 * logon id from the view, and Process uses that name to open a writeable StreamContext, which it
 * shares with the business object before running base.Process. OnDefault, OnUpdate and OnAddNew
 * commit and take the result into the view only when its Exceptions list is empty; OnUserDef uses
 * the same test without committing, OnDelete commits and then retrieves the next record, and
 * OnRetrieve takes only a "Verified" result. Each handler ends by giving the result's exceptions
 * to the view, and a thrown exception in Process rolls the context back before it is closed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Net.Mail;
using System.IO.Compression;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;


namespace Ixlelin.UserPanel
{
	public class UID02140AUI : Ixlelin.Framework.Business.BaseAction
	{
		private const string ZFILE_NAME = "UID02140AC";
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// One argument object serves the whole instance: OnRetrieve and OnUserDef set fields on it
		/// and nothing here clears Data, so LOOKUP entries stay in place for later calls on the
		/// same instance.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		private UID02140AM _UID02140AM = new UID02140AM();
		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();
		private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		private Ixlelin.Framework.ZZCaptions _Captions = new Ixlelin.Framework.ZZCaptions();
		private UID02140AV _UID02140AV = new UID02140AV();

		public UID02140AUI()
		{
			// The grid whose state ACTIVETAB restores is the one the view renders.
			oWebWxfPanel = _UID02140AV.ZZWxfPanel;
		}

		/// <summary>
		/// Prepares the view's entity or the argument data according to cDefined_Code, then calls
		/// Retrieves, and replaces the view entity only with a "Verified" result; the exceptions go
		/// to the view whatever the status.
		/// </summary>
		public override void OnRetrieve(string cDefined_Code)
		{
			string LWEB_OPT;
			Spliter LSPLITER;
			_XEventArgs.UDEF_CODE = cDefined_Code;
			UID02140AE objEntity = _UID02140AV.Entity;
			if (cDefined_Code == "LOOKUP")
			{
				// For example, a ZZWebOption of "PTERM_NAME01" is sent as the column as it stands,
				// "ZZLOOKUP_ANY_COLUMN" is expanded below, and an empty option falls back to
				// "PTERM_CODE"; the panel slots keep the lookup text and the chosen option for
				// ACTIVETAB to read back.
				if (_UID02140AV.ZZWebOption != "")
				{
					if (_UID02140AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
					{
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02140AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02140AV.ZZWebOption;
						_UID02140AV.ZZPanels["UID02140A", "lookup"] = _UID02140AV.ZZLookup;
						_UID02140AV.ZZPanels["UID02140A", "column"] = _UID02140AV.ZZWebOption;
					}
					else
					{
						// Builds ";PTERMTM.PTERM_CODE;PTERMTM.PTERM_NAME01", with its leading
						// separator, for the business call, while the panel keeps the marker so
						// that a restored tab expands it again on the next LOOKUP.
						LWEB_OPT = "";
						LWEB_OPT = LWEB_OPT + ";PTERMTM.PTERM_CODE";
						LWEB_OPT = LWEB_OPT + ";" + "PTERMTM.PTERM_NAME01";
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02140AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = LWEB_OPT;
						_UID02140AV.ZZPanels["UID02140A", "lookup"] = _UID02140AV.ZZLookup;
						_UID02140AV.ZZPanels["UID02140A", "column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else
				{
					// With no column chosen the search runs on PTERM_CODE; the panel's column slot
					// keeps the chosen (empty) column, as the other branches do.
					_XEventArgs.Data["LOOKUP_DATA"] = _UID02140AV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "PTERM_CODE";
					_UID02140AV.ZZPanels["UID02140A", "lookup"] = _UID02140AV.ZZLookup;
					_UID02140AV.ZZPanels["UID02140A", "column"] = _UID02140AV.ZZWebOption;
				}
			}
			else if (cDefined_Code == "PICKUP")
			{
				// ZZEventOpts is split into pairs on '|' and each pair on '=' with DecodeBase64
				// set; only the PTERM_CODE key is read, the same name that PK_DATA puts into its
				// encoded key.
				LSPLITER = new Spliter(_UID02140AV.ZZEventOpts);
				LSPLITER.Separator = '|';
				LSPLITER.Separatorb = '=';
				LSPLITER.DecodeBase64 = true;
				LSPLITER.Split();
				objEntity.PTERM_CODE = LSPLITER["PTERM_CODE"];
			}
			else if (cDefined_Code == "ACTIVETAB")
			{
				// Restores the search text, column, stage, grid view status and key from the
				// "UID02140A" panel slots, so the retrieve below runs with them.
				_UID02140AV.ZZLookup = _UID02140AV.ZZPanels["UID02140A", "lookup"];
				_UID02140AV.ZZWebOption = _UID02140AV.ZZPanels["UID02140A", "column"];
				_UID02140AV.ZZEventStage = _UID02140AV.ZZPanels["UID02140A", "stage"];
				oWebWxfPanel.VIEW_STATUS = _UID02140AV.ZZPanels.getVContexts("UID02140A", "view_status");
				objEntity.PTERM_CODE = _UID02140AV.ZZPanels["UID02140A", "XPTERM_CODE"];
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
			// For codes outside the three branches, such as "NEXT" from OnDelete, the view's
			// entity goes to Retrieves unchanged, with only UDEF_CODE set on the arguments.
			UID02140AE objResultEntity = _UID02140AM.Retrieves(_XEventArgs, objEntity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objResultEntity.DATA_STATUS_CODE);
			foreach (LogisticException LC in objResultEntity.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + LC.Name + " - " + LC.Logistic + " - " + LC.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objResultEntity.Exceptions.Count);
			ZZTrace.Debug(ZFILE_NAME, objResultEntity.PTERM_CODE);
			if (cDefined_Code == "LOOKUP")
			{
				if (objResultEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02140AV.Entity = objResultEntity;
					_UID02140AV.ZZVIEW_STATUS_CODE = _UID02140AV.ZZEventStatus;
					_UID02140AV.ZZVIEW_STAGEU_CODE = _UID02140AV.ZZEventStage;
				}
			}
			else
			{
				if (objResultEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02140AV.Entity = objResultEntity;
					_UID02140AV.ZZVIEW_STATUS_CODE = _UID02140AV.ZZEventStatus;
					_UID02140AV.ZZVIEW_STAGEU_CODE = _UID02140AV.ZZEventStage;
				}
			}
			_UID02140AV.Exceptions = objResultEntity.Exceptions;
		}

		public override void OnDefault()
		{
			UID02140AE objResultEntity = _UID02140AM.Default(_UID02140AV.Entity);
			if (objResultEntity.Exceptions.Count == 0)
			{
				// The commit comes before the result is taken; with any exception the transaction
				// is left uncommitted for Process to close, and the view keeps its entity.
				Trans.Commit();
				_UID02140AV.Entity = objResultEntity;
				_UID02140AV.ZZVIEW_STATUS_CODE = _UID02140AV.ZZEventStatus;
				_UID02140AV.ZZVIEW_STAGEU_CODE = _UID02140AV.ZZEventStage;
			}
			_UID02140AV.Exceptions = objResultEntity.Exceptions;
		}

		public override void OnUpdate()
		{
			UID02140AE objResultEntity = _UID02140AM.Update(_UID02140AV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objResultEntity.DATA_STATUS_CODE);
			foreach (LogisticException LC in objResultEntity.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + LC.Name + " - " + LC.Logistic + " - " + LC.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objResultEntity.Exceptions.Count);
			// Follows the same rule as OnDefault: an empty Exceptions list both commits the update
			// and lets the view show the returned entity.
			if (objResultEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02140AV.Entity = objResultEntity;
				_UID02140AV.ZZVIEW_STATUS_CODE = _UID02140AV.ZZEventStatus;
				_UID02140AV.ZZVIEW_STAGEU_CODE = _UID02140AV.ZZEventStage;
			}
			_UID02140AV.Exceptions = objResultEntity.Exceptions;
		}

		public override void OnAddNew()
		{
			UID02140AE objResultEntity = _UID02140AM.AddNew(_UID02140AV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objResultEntity.DATA_STATUS_CODE);
			foreach (LogisticException LC in objResultEntity.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + LC.Name + " - " + LC.Logistic + " - " + LC.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objResultEntity.Exceptions.Count);
			if (objResultEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02140AV.Entity = objResultEntity;
				_UID02140AV.ZZVIEW_STATUS_CODE = _UID02140AV.ZZEventStatus;
				_UID02140AV.ZZVIEW_STAGEU_CODE = _UID02140AV.ZZEventStage;
			}
			_UID02140AV.Exceptions = objResultEntity.Exceptions;
		}

		public override void OnDelete()
		{
			UID02140AE objResultEntity = _UID02140AM.Delete(_UID02140AV.Entity);
			if (objResultEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				// Loads another record through OnRetrieve, which sets the view entity and
				// exceptions itself; the assignment below then leaves the view holding the
				// delete's empty list.
				OnRetrieve("NEXT");
				_UID02140AV.ZZVIEW_STATUS_CODE = _UID02140AV.ZZEventStatus;
				_UID02140AV.ZZVIEW_STAGEU_CODE = _UID02140AV.ZZEventStage;
			}
			_UID02140AV.Exceptions = objResultEntity.Exceptions;
		}

		/// <summary>
		/// Fills the shared arguments with the action, the defined code, the current view status
		/// and the sender name before UserDefine; the result is taken on an empty list, but nothing
		/// is committed here.
		/// </summary>
		public override void OnUserDef(string cAction_Code, string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02140AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02140A";
			UID02140AE objResultEntity = _UID02140AM.UserDefine(_XEventArgs, _UID02140AV.Entity);
			if (objResultEntity.Exceptions.Count == 0)
			{
				_UID02140AV.Entity = objResultEntity;
				_UID02140AV.ZZVIEW_STATUS_CODE = _UID02140AV.ZZEventStatus;
				_UID02140AV.ZZVIEW_STAGEU_CODE = _UID02140AV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			_UID02140AV.Exceptions = objResultEntity.Exceptions;
		}

		public override void Process()
		{
			try
			{
				// Each Process call opens a fresh writeable context, and the same instance goes to
				// the business object, so its work and the handlers' Commit share one transaction;
				// ZZLiveBlock is copied before Initialize.
				Trans = new StreamContext(DbName);
				Trans.Writeable = true;
				_UID02140AM.Trans = Trans;
				_UID02140AM.ZZLiveBlock = _UID02140AV.ZZLiveBlock;
				_UID02140AM.Initialize();
				base.Process();
				ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch (LogisticException elfc)
			{
				// Business exceptions are added to the view so the user sees them; other
				// exceptions are added below under the screen's name.
				_UID02140AV.Exceptions.Add(elfc);
				ZZTrace.Error(ZFILE_NAME, elfc);
				// A failing rollback is only logged, so the business exception stays the one shown
				// and finally still closes the context.
				try
				{
					Trans.RollBack();
				}
				catch (Exception exn)
				{
					ZZTrace.Error(ZFILE_NAME, exn);
				}
			}
			catch (Exception exc)
			{
				_UID02140AV.Exceptions.Add(new LogisticException("UID02140A", exc.Message));
				ZZTrace.Error(ZFILE_NAME, exc);
				try
				{
					// Here a failing rollback is swallowed without being logged.
					Trans.RollBack();
				}
				catch
				{
				}
			}
			finally
			{
				// Runs on every path, whether after a commit, a rollback or a caught error.
				Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}

		/// <summary>
		/// The view is initialized first because the database name, event arguments, status and
		/// logon id are read from it, and Process depends on the DbName set here.
		/// </summary>
		public override void OnInit(HttpContext objHttpContext)
		{
			_UID02140AV.OnInit(objHttpContext);
			DbName = _UID02140AV.DbName;
			ZZEventArgs = _UID02140AV.ZZEventArgs;
			ZZVIEW_STATUS_CODE = _UID02140AV.ZZVIEW_STATUS_CODE;
			_UID02140AM.ZZLOGON_ID = _UID02140AV.ZZLOGON_ID;
			_UID02140AV.setValue();
		}

		public override void Render(HtmlTextWriter objTextWriter)
		{
			// Calls the view's getValue before its Render, much as OnInit ends with setValue.
			_UID02140AV.getValue();
			_UID02140AV.Render(objTextWriter);
		}
	}
}
