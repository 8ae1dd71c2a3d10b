/*
 * Implements a member signup form as an ASP.NET user control. On load it fetches the board
 * context, then reads one row of signup item settings from the nbsp_get_joinitem_cfg procedure.
 * That row decides per item whether its table row is hidden or its label bold, fills the
 * password-question list and the cancel button script, and stores the ID restriction patterns and
 * the after-join URL in fields. The save postback runs after Load, so those fields are already set
 * when it checks blocked IDs and required extra items, rejects a taken ID, uploads files, inserts
 * the member with its extra items, applies level and points, and redirects. The ID check link
 * reuses the same restriction and duplicate checks.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

using BoardLib;

namespace PelmeLor
{
	public abstract class Signup : System.Web.UI.UserControl
	{
		/// <summary>
		/// Labels beside optional items; FieldCheck passes the *Use ones to FieldControlSetting,
		/// which bolds them when the item's use code is "2" or "4".
		/// </summary>
		protected System.Web.UI.WebControls.Label WNLblPwdReq;
		protected System.Web.UI.WebControls.Label WNLblPwdCfmReq;
		protected System.Web.UI.WebControls.Label WNLblMbNameReq;
		protected System.Web.UI.WebControls.Label WNLblEmailReq;
		protected System.Web.UI.WebControls.Label WNLblNicknameUse;
		protected System.Web.UI.WebControls.Label WNLblHomepgUse;
		protected System.Web.UI.WebControls.Label WNLblJuminUse;
		protected System.Web.UI.WebControls.Label WNLblSexUse;
		protected System.Web.UI.WebControls.Label WNLblBirthdayUse;
		protected System.Web.UI.WebControls.Label WNLblMobileTelUse;
		protected System.Web.UI.WebControls.Label WNLblHomeTelUse;
		protected System.Web.UI.WebControls.Label WNLblWorkTelUse;
		protected System.Web.UI.WebControls.Label WNLblHomeZipUse;
		protected System.Web.UI.WebControls.Label WNLblHomeAddrUse;
		protected System.Web.UI.WebControls.Label WNLblWorkZipUse;
		protected System.Web.UI.WebControls.Label WNLblWorkAddrUse;
		protected System.Web.UI.WebControls.Label WNLblEmailAcceptUse;
		protected System.Web.UI.WebControls.Label WNLblMemPicUse;
		protected System.Web.UI.WebControls.Label WNLblMessengerUse;

		protected System.Web.UI.WebControls.TextBox WNTxtLoginId;
		protected System.Web.UI.WebControls.TextBox WNTxtLoginPwd;
		protected System.Web.UI.WebControls.TextBox WNTxtPwdConfirm;
		protected System.Web.UI.WebControls.TextBox WNTxtMbName;
		protected System.Web.UI.WebControls.TextBox WNTxtEmail;
		protected System.Web.UI.WebControls.TextBox WNTxtNickname;
		protected System.Web.UI.WebControls.TextBox WNTxtHomepg;
		protected System.Web.UI.WebControls.TextBox WNTxtJumnNo1;
		protected System.Web.UI.WebControls.TextBox WNTxtJumnNo2;
		protected System.Web.UI.WebControls.TextBox WNTxtBirthDate_Year;
		protected System.Web.UI.WebControls.TextBox WNTxtBirthDate_Month;
		protected System.Web.UI.WebControls.TextBox WNTxtBirthDate_Day;
		protected System.Web.UI.WebControls.TextBox WNTxtMobileTel;
		protected System.Web.UI.WebControls.TextBox WNTxtHomeTel;
		protected System.Web.UI.WebControls.TextBox WNTxtWorkTel;
		protected System.Web.UI.WebControls.TextBox WNTxtHomeZipNo1;
		protected System.Web.UI.WebControls.TextBox WNTxtHomeZipNo2;
		protected System.Web.UI.WebControls.TextBox WNTxtHomeAddrDong;
		protected System.Web.UI.WebControls.TextBox WNTxtHomeAddrDesc;
		protected System.Web.UI.WebControls.TextBox WNTxtWorkZipNo1;
		protected System.Web.UI.WebControls.TextBox WNTxtWorkZipNo2;
		protected System.Web.UI.WebControls.TextBox WNTxtWorkAddrDong;
		protected System.Web.UI.WebControls.TextBox WNTxtWorkAddrDesc;
		protected System.Web.UI.HtmlControls.HtmlInputFile WNFileMemPic;
		protected System.Web.UI.HtmlControls.HtmlInputFile WNFileMemSign;
		protected System.Web.UI.WebControls.DropDownList WNDdlPassFind_Q;
		protected System.Web.UI.WebControls.TextBox WNTxtPassFind_A;
		protected System.Web.UI.WebControls.DropDownList WNDdlMessengerType;
		protected System.Web.UI.WebControls.TextBox WNTxtMessengerId;
		protected System.Web.UI.WebControls.RadioButtonList WLRdoSexGubn;
		protected System.Web.UI.WebControls.RadioButtonList WLRdoLunarGubn;
		protected System.Web.UI.WebControls.RadioButtonList WLRdoEmailAccept;
		protected System.Web.UI.WebControls.CheckBox chk_mem_name_open,chk_mem_email_open,chk_nick_name_open,
			chk_messenger_id_open,chk_homepage_open,chk_sex_open,chk_birthday_open,chk_mobilephone_open,
			chk_homephone_open,chk_workphone_open,chk_homeaddr_open,chk_workaddr_open;
		protected System.Web.UI.WebControls.ImageButton WBBtnSave;
		protected System.Web.UI.WebControls.ImageButton WBBtnClose;

		/// <summary>
		/// Table rows for optional items; FieldControlSetting hides a row when its use code is "9"
		/// or "0", and HTTrPassFind is also hidden when the password question is off or has no
		/// entries.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrNickname;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrHomepage;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrJumnNo;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrSexGubn;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrBirthDate;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrMobileTel;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrHomeTel;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrWorkTel;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrHomeZip;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrHomeAddr;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrWorkZip;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrWorkAddr;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrEmaliAccept;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrMemPic;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrPassFind;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrMessenger;

		/// <summary>
		/// The *Use hidden fields receive the raw use code of each item in FieldCheck, so the codes
		/// are rendered into the page alongside the form.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidMbNo;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidNicknameUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidHomepgUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidJuminUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidBirthdayUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidSexUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidMobileTelUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidHomeTelUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidWorkTelUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidHomeZipUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidWorkZipUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidHomeAddrUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidWorkAddrUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidEmailAcceptUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidMemPicUse;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidMessengerUse;

		/// <summary>
		/// Set to "1" by LnkCheckUserId_Click once a duplicate check finds the ID free.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidIDValidChk;
		/// <summary>
		/// The save handler uploads the member picture only when this holds "1" and a file was
		/// chosen.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidMemPicValidChk;

		/// <summary>
		/// Pipe-separated list of control IDs for extra member items; it is filled via
		/// AddMemberInfoBind, split in DoInputValidChk for required checks, and passed to
		/// AddItemSaveQry when saving.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_add_ctrl;

		protected System.Web.UI.WebControls.LinkButton LnkCheckUserId;
		protected System.Web.UI.HtmlControls.HtmlTable tbl_join_main;

		/// <summary>
		/// Semicolon-separated ID patterns from the joinid_limit column, set in FieldCheck and read
		/// by DoJoinIDLimitChk.
		/// </summary>
		private string mJoinIdLimit;
		/// <summary>
		/// After-join redirect URL from the afterjoin_url column; when empty, the save handler
		/// redirects to the board list instead.
		/// </summary>
		private string mJoinAfterUrl;
		/// <summary>
		/// Filled by reference in GetGlobalValue during Page_Load; the cancel script and both
		/// redirects take sBoardNo from it.
		/// </summary>
		private NBLib.PageQryStr mPageQryInfo;
		/// <summary>
		/// Also filled by GetGlobalValue; it supplies the join title settings, the join point
		/// amount, the auto-login switch and the session timeout.
		/// </summary>
		private NBLib.CurBoardCfg mBoardCfg;

		/// <summary>
		/// Wraps the public field gBoardNo, which Page_Load passes to GetGlobalValue to choose the
		/// board context.
		/// </summary>
		public string BoardNo
		{
			get { return gBoardNo; }
			set { gBoardNo = value; }
		}
		public string ViewMode
		{
			get { return gViewMode; }
			set { gViewMode = value; }
		}
		/// <summary>
		/// Receives the join title display produced by SetDisplayType from the board config.
		/// </summary>
		public string BoardTitleContent;

		public string gBoardNo;
		public string gViewMode;

		/// <summary>
		/// Runs on every request, postbacks included, so the settings row is re-read and the
		/// restriction and redirect fields are fresh before the save or check handlers run; any
		/// exception from the steps below is shown as an alert instead of an error page.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
                // When GetGlobalValue returns false the method stops here, leaving the button
                // script, FieldCheck and the extra item binding undone for this request.
                if (!nb_utils.GetGlobalValue(ref mPageQryInfo, ref mBoardCfg, gBoardNo, gViewMode)) { return; }

				ButtonScript();
                BoardLib.NBUtil.SetDisplayType(ref BoardTitleContent, mBoardCfg.bjd_jointitle_view, mBoardCfg.bjd_jointitle_cont);

				// Must run after GetGlobalValue, because the cancel script it builds reads
				// mPageQryInfo.sBoardNo.
				FieldCheck();
                // Binds the extra member item controls into tbl_join_main and records their IDs in
                // hid_add_ctrl, which the save handler later reads.
                BoardLib.NBUtil.AddMemberInfoBind("", hid_add_ctrl, tbl_join_main, false);

			}
			catch(Exception E)
			{
                BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, E.Message);
			}
		}

		#region 자동 생성 코드
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Click and Load handlers are attached
		/// before the Load event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.WBBtnSave.Click += new System.Web.UI.ImageClickEventHandler(this.WBBtnSave_Click);
			this.LnkCheckUserId.Click += new System.EventHandler(this.LnkCheckUserId_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 버튼 제어 스크립트 의뢰
		/// <summary>
		/// 버튼에 필요한 스크립트 첨부
		/// </summary>
		private void ButtonScript()
		{
			// Client-side check before submit; when NB_Join_Validation returns false the browser
			// cancels the image button's postback and no server code runs.
			WBBtnSave.Attributes.Add("onclick", "return NB_Join_Validation()");
		}
		#endregion

		#region 바인드된 Field를 읽어들여 입력을 Control하고 Title을 변경
		/// <summary>
		/// 바인드된 Field를 읽어들여 입력을 Control하고 Title을 변경
		/// </summary>
		private void FieldCheck()
		{
			// The connection is opened through DBUtil and always released in the finally block,
			// even when the settings row is missing.
			SqlConnection cn = null;

			try
			{
				DBUtil.DBConnection(ref cn);

				// The procedure takes no parameters; only its first row is used.
				SqlDataReader SQdr = SqlHelper.ExecuteReader(cn, CommandType.StoredProcedure, "nbsp_get_joinitem_cfg", (SqlParameter[])null);

				// With no row, the throw below aborts loading and Page_Load shows its message as
				// an alert.
				if(SQdr.Read())
				{
					HNHidNicknameUse.Value = SQdr["nickname_use"].ToString();
					HNHidMessengerUse.Value = SQdr["messenger_use"].ToString();
					HNHidHomepgUse.Value = SQdr["homepage_use"].ToString();
					HNHidJuminUse.Value = SQdr["citizennum_use"].ToString();
					HNHidBirthdayUse.Value = SQdr["birthday_use"].ToString();
					HNHidSexUse.Value = SQdr["sex_use"].ToString();
					HNHidMobileTelUse.Value = SQdr["mobilephone_use"].ToString();
					HNHidHomeTelUse.Value = SQdr["homephone_use"].ToString();
					HNHidWorkTelUse.Value = SQdr["workphone_use"].ToString();
					HNHidHomeZipUse.Value = SQdr["homezip_use"].ToString();
					HNHidWorkZipUse.Value = SQdr["workzip_use"].ToString();
					HNHidHomeAddrUse.Value = SQdr["homeaddr_use"].ToString();
					HNHidWorkAddrUse.Value = SQdr["workaddr_use"].ToString();
					HNHidEmailAcceptUse.Value = SQdr["mailling_use"].ToString();
					HNHidMemPicUse.Value = SQdr["mempic_use"].ToString();

					// Kept in fields because the save handler and DoJoinIDLimitChk read them in
					// the same request, after Load.
					mJoinAfterUrl = SQdr["afterjoin_url"].ToString();
					mJoinIdLimit = SQdr["joinid_limit"].ToString();				

					// Each row and label pair gets the same use code that was copied into its
					// hidden field above.
					FieldControlSetting(HTTrNickname,WNLblNicknameUse,SQdr["nickname_use"].ToString());
					FieldControlSetting(HTTrMessenger,WNLblMessengerUse,SQdr["messenger_use"].ToString());
					FieldControlSetting(HTTrHomepage,WNLblHomepgUse,SQdr["homepage_use"].ToString());
					FieldControlSetting(HTTrJumnNo,WNLblJuminUse,SQdr["citizennum_use"].ToString());
					FieldControlSetting(HTTrBirthDate,WNLblBirthdayUse,SQdr["birthday_use"].ToString());
					FieldControlSetting(HTTrSexGubn,WNLblSexUse,SQdr["sex_use"].ToString());
					FieldControlSetting(HTTrMobileTel,WNLblMobileTelUse,SQdr["mobilephone_use"].ToString());
					FieldControlSetting(HTTrHomeTel,WNLblHomeTelUse,SQdr["homephone_use"].ToString());
					FieldControlSetting(HTTrWorkTel,WNLblWorkTelUse,SQdr["workphone_use"].ToString());
					FieldControlSetting(HTTrHomeZip,WNLblHomeZipUse,SQdr["homezip_use"].ToString());
					FieldControlSetting(HTTrHomeAddr,WNLblHomeAddrUse,SQdr["homeaddr_use"].ToString());
					FieldControlSetting(HTTrWorkZip,WNLblWorkZipUse,SQdr["workzip_use"].ToString());
					FieldControlSetting(HTTrWorkAddr,WNLblWorkAddrUse,SQdr["workaddr_use"].ToString());
					FieldControlSetting(HTTrEmaliAccept,WNLblEmailAcceptUse,SQdr["mailling_use"].ToString());
					FieldControlSetting(HTTrMemPic,WNLblMemPicUse,SQdr["mempic_use"].ToString());

					//취소시 스크립트 내용
					if(SQdr["cancel_script"].ToString().Trim()=="")		//내용이 없을경우
					{
						// With no cancel script configured, Close navigates to the board list; the
						// trailing return false stops the image button from posting back.
						WBBtnClose.Attributes.Add("onclick","location.href='"+BoardLib.NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo,"LIST")+"'; return false;");
					}
					else
					{
						// A configured script is trimmed and followed by return false, so it runs
						// in place of the postback.
						WBBtnClose.Attributes.Add("onclick",SQdr["cancel_script"].ToString().Trim()+"; return false;");
					}

					// The question row stays visible only when password find is enabled and at
					// least one question was bound from passfind_desc.
					if(BoardLib.NBUtil.isUseChk(SQdr["passfind_use"].ToString()))
					{
						DoPassFindBind(SQdr["passfind_desc"].ToString());
						if(WNDdlPassFind_Q.Items.Count==0)
						{
							HTTrPassFind.Visible = false;
						}
					}
					else
					{
						HTTrPassFind.Visible = false;
					}
				}
				else
				{
					throw new Exception("회원 가입 항목 설정을 읽어올 수 없습니다.");
				}
			}
			catch(Exception E)
			{
				// Rethrows to Page_Load, whose catch turns the message into an alert; the finally
				// block still releases the connection first.
				throw E;
			}
			finally
			{
				DBUtil.DBConnDispose(ref cn);
			}			
		}
		#endregion

		#region 비밀번호 찾기 질문 바인드
		/// <summary>
		/// 비밀번호 찾기 질문 바인드
		/// </summary>
		/// <param name="sPassFindDesc"></param>
		private void DoPassFindBind(string sPassFindDesc)
		{
			// An empty description binds nothing, which leaves the list empty so FieldCheck hides
			// the row.
			if(!BoardLib.NBUtil.StrEmptyChk(sPassFindDesc))
			{
				// One question per CRLF-separated line; blank lines are skipped and do not advance
				// i, so i always matches the index of the next item added.
				string[] items = Regex.Split(sPassFindDesc , "\r\n");			
				
				int i=0;
				int iSel=-1;

				// Clears any selection before adding; the list keeps no selection unless some line
				// is marked.
				WNDdlPassFind_Q.SelectedIndex=iSel; 

				foreach(string item in items)
				{
					if(!BoardLib.NBUtil.StrEmptyChk(item))
					{
						string vlaue=item;
				
						// A trailing '*' marks the default question and is stripped from the text;
						// if several lines are marked, the last one wins.
						if(vlaue.EndsWith("*"))
						{
							iSel = i;
							vlaue = vlaue.Remove(vlaue.Length-1, 1);
						}
				
						// Text is cut to 100 characters after the '*' is removed, so a
						// 101-character line ending in '*' keeps its first 100 characters
						// unchanged.
						if(vlaue.Length>100)
						{
							vlaue = vlaue.Substring(0,100);
						}

						// Text and value are the same string, so the save handler stores the
						// question text itself through SelectedValue.
						WNDdlPassFind_Q.Items.Add(new ListItem(vlaue, vlaue));
						i++;
					}
				}
				if(iSel>-1)
				{
					WNDdlPassFind_Q.SelectedIndex=iSel;
				}
			}
		}
		#endregion

		#region 사용 항목별 Control 
		/// <summary>
		/// 사용 항목별 Control 
		/// </summary>
		/// <param name="HTTrField"></param>
		/// <param name="lblCheckLabel"></param>
		/// <param name="sCheckValue"></param>
		private void FieldControlSetting(HtmlTableRow HTTrField,Label lblCheckLabel,string sCheckValue)
		{
			// Codes outside "2", "4", "9" and "0" leave both row and label as they are; the label
			// may be null, but the row is assumed present for "9" and "0".
			switch (sCheckValue)
			{
				case "2" :  // 이용
					if(lblCheckLabel != null)
					{
						lblCheckLabel.Font.Bold = true;
					}
					break;
				case "4" :	// 필수
					if(lblCheckLabel != null)
					{
						lblCheckLabel.Font.Bold = true;
					}
					break;
				case "9" :
					HTTrField.Visible = false;
					break;
				case "0" :
					HTTrField.Visible = false;
					break;
			}
		}
		#endregion

		#region 회원 가입 ID 제한 Check
		/// <summary>
		/// 회원 가입 ID 제한 Check
		/// </summary>
		/// <returns></returns>
		private bool DoJoinIDLimitChk()
		{
			// Returns true when the ID is blocked, after showing the alert itself; an empty
			// pattern list or an empty ID returns false.
			bool isLimit=false;

			string sCheckValue = WNTxtLoginId.Text.Trim();
			
			if(!BoardLib.NBUtil.StrEmptyChk(mJoinIdLimit) && !BoardLib.NBUtil.StrEmptyChk(sCheckValue))
			{
				string[] ItemValues;
				ItemValues = mJoinIdLimit.Split(';');

				foreach(string ItemValue in ItemValues)
				{
					if(!BoardLib.NBUtil.StrEmptyChk(ItemValue))
					{
						// Pattern forms: "*abc*" blocks IDs containing abc, "*abc" IDs ending in
						// abc, "abc*" IDs starting with abc, and anything else an exact match;
						// e.g. with "admin*;root" the ID "administrator" is blocked by the first
						// pattern.
						if(ItemValue.StartsWith("*")&&ItemValue.EndsWith("*"))
						{
							if(sCheckValue.IndexOf(ItemValue.Remove(ItemValue.Length-1,1).Remove(0,1).Trim())>-1)
							{
								isLimit=true;
							}
						}
						else if(ItemValue.StartsWith("*"))
						{
							// The prefix and suffix forms do not trim the pattern, so a space
							// after a ';' stays part of it, while the contains and exact forms are
							// trimmed.
							if(sCheckValue.EndsWith(ItemValue.Remove(0,1)))
							{
								isLimit=true;
							}
						}
						else if(ItemValue.EndsWith("*"))
						{
							if(sCheckValue.StartsWith(ItemValue.Remove(ItemValue.Length-1,1)))
							{
								isLimit=true;
							}
						}
						else
						{
							if(sCheckValue.Equals(ItemValue.Trim()))
							{
								isLimit=true;
							}
						}

						// Stops at the first matching pattern so only one alert is shown.
						if(isLimit)
						{
                            BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, "입력하신 아이디 \"" + sCheckValue + "\"는(은) 사용할 수 없습니다.");
							break;
						}
					}
				}			
			}

			return isLimit;
		}
		#endregion

		#region 입력 항목 Validation
		/// <summary>
		/// 입력 항목 Validation
		/// </summary>
		/// <returns></returns>
		private bool DoInputValidChk()
		{
			// Returns true to mean the input is invalid; the ID restriction is checked first, and
			// its alert is already shown.
			if(DoJoinIDLimitChk())
			{
				return true;
			}

			string sTmpValue = string.Empty;
			string sItemUse = string.Empty;
			string sItemName = string.Empty;

			string sItemList = hid_add_ctrl.Value;

			if(!BoardLib.NBUtil.StrEmptyChk( sItemList ))
			{
				string[] aItem;
				aItem = sItemList.Split('|');

				foreach( string sItem in aItem )
				{
					System.Web.UI.Control oCtrl = null;

					if(!BoardLib.NBUtil.StrEmptyChk(sItem))
					{
						oCtrl = this.FindControl(sItem);
					}

					if(oCtrl != null && oCtrl.ID != null)
					{
						// The control's type code is the last '_' segment of its ID; e.g. an ID
						// like "add_hobby_03" gives "03", a RadioButtonList.
						string[] aID = oCtrl.ID.Split('_');

						BoardLib.DBUtil.QryConvStr(aID[aID.Length-2], false);

						switch(aID[aID.Length-1].Trim() )
						{
							case "01" : 
								TextBox oTbox = (TextBox)oCtrl;

								sItemUse = oTbox.Attributes["ItemUse"];
								sItemName = oTbox.Attributes["ItemName"];

								// An extra item is required when its ItemUse attribute is "2" or
								// "4"; the first empty required item raises an alert and ends
								// validation.
								if( (sItemUse.Equals("2") || sItemUse.Equals("4")) && BoardLib.NBUtil.StrEmptyChk( oTbox.Text ) )
								{
                                    BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, sItemName + " 을/를 입력해 주세요.");
									return true;
								}
								
								break;

							case "02" : 
								DropDownList oDD = (DropDownList)oCtrl;

								sItemUse = oDD.Attributes["ItemUse"];
								sItemName = oDD.Attributes["ItemName"];

								// SelectedIndex is -1 when nothing is selected, which is what the
								// "02", "03" and "04" cases test.
								if( (sItemUse.Equals("2") || sItemUse.Equals("4")) && oDD.SelectedIndex < 0 )
								{
                                    BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, sItemName + " 을/를 선택해 주세요.");
									return true;
								}
								break;

							case "03" : 
								RadioButtonList oRdo = (RadioButtonList)oCtrl;

								sItemUse = oRdo.Attributes["ItemUse"];
								sItemName = oRdo.Attributes["ItemName"];

								if( (sItemUse.Equals("2") || sItemUse.Equals("4")) && oRdo.SelectedIndex < 0 )
								{
                                    BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, sItemName + " 을/를 선택해 주세요.");
									return true;
								}
								break;

							case "04" : 
								CheckBoxList oChk = (CheckBoxList)oCtrl;

								sItemUse = oChk.Attributes["ItemUse"];
								sItemName = oChk.Attributes["ItemName"];

								// For a CheckBoxList SelectedIndex is the lowest checked index, so
								// it is -1 only when no box is checked.
								if( (sItemUse.Equals("2") || sItemUse.Equals("4")) && oChk.SelectedIndex < 0 )
								{
                                    BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, sItemName + " 을/를 하나 이상 선택해 주세요.");
									return true;
								}
								break;

							// "05" and "06" are validated exactly like "01", as text boxes that
							// must not be empty.
							case "05" : 
								TextBox oTxt05 = (TextBox)oCtrl;

								sItemUse = oTxt05.Attributes["ItemUse"];
								sItemName = oTxt05.Attributes["ItemName"];

								if( (sItemUse.Equals("2") || sItemUse.Equals("4")) && BoardLib.NBUtil.StrEmptyChk( oTxt05.Text ) )
								{
                                    BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, sItemName + " 을/를 입력해 주세요.");
									return true;
								}
								break;

							case "06" : 
								TextBox oTxt06 = (TextBox)oCtrl;

								sItemUse = oTxt06.Attributes["ItemUse"];
								sItemName = oTxt06.Attributes["ItemName"];

								if( (sItemUse.Equals("2") || sItemUse.Equals("4")) && BoardLib.NBUtil.StrEmptyChk( oTxt06.Text ) )
								{
                                    BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, sItemName + " 을/를 입력해 주세요.");
									return true;
								}
								break;
						}
					}
				}
			}
			return false;
		}
		#endregion

		#region 회원 가입 처리 - Save
		/// <summary>
		/// 회원 가입 처리 - Save
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WBBtnSave_Click(object sender,ImageClickEventArgs e)
		{
			SqlConnection cn = null;
			string sGuestNo = string.Empty;
			string sZipCode = string.Empty;
			string sWorkZip = string.Empty;
			string sPassFindQ =string.Empty;
			string sPassFindA = string.Empty;
			string sMemPicFile = string.Empty;
			string sMemPicFilePath = string.Empty;
			string sMemSignFile = string.Empty;
			string sMemSignFilePath = string.Empty;

			try
			{
				//Input Value Validation
				if(DoInputValidChk())
				{
					// The validation routine has already shown its alert, so the save simply stops
					// without touching the database.
					return;
				}

				DBUtil.DBConnection(ref cn);

				// Any result other than "0" rejects the ID; the exception goes to the catch, where
				// sGuestNo is still empty, so no rows are deleted.
				if(!SqlHelper.ExecuteScalar(cn, CommandType.StoredProcedure, "nbsp_dup_chk_mem_id"
					,new SqlParameter("@mem_id", WNTxtLoginId.Text)).ToString().Equals("0"))
				{
					throw new Exception("이미 등록된 아이디 입니다.");
				}

				string sSavePath = BoardLib.NBUtil.GetUploadRootPath()+"\\NB_MemPic";

				// The picture needs both a chosen file and the "1" flag; the signature below needs
				// only a chosen file, and both go to the NB_MemPic folder.
				if(!BoardLib.NBUtil.StrEmptyChk(WNFileMemPic.Value) && HNHidMemPicValidChk.Value.Equals("1"))
				{
					//본문 Content File 업로드
					sMemPicFile = BoardLib.NBUtil.FileUpload(WNFileMemPic.PostedFile, sSavePath);
				}
				if(!BoardLib.NBUtil.StrEmptyChk(WNFileMemSign.Value))
				{
					//본문 Content File 업로드
					sMemSignFile = BoardLib.NBUtil.FileUpload(WNFileMemSign.PostedFile, sSavePath);
				}

				// Question and answer are saved only while the question row is shown and a
				// question is selected; otherwise both go in as empty strings.
				if(HTTrPassFind.Visible && WNDdlPassFind_Q.SelectedIndex>-1)
				{
					sPassFindQ = WNDdlPassFind_Q.SelectedValue;
					sPassFindA = WNTxtPassFind_A.Text;
				}

				// Zip parts are joined with a dash only when the second part is present: "123" and
				// "456" give "123-456", while "123" and "" give "123".
				sZipCode = WNTxtHomeZipNo1.Text.Trim();
				if(!BoardLib.NBUtil.StrEmptyChk(WNTxtHomeZipNo2.Text))
				{
					sZipCode = sZipCode + "-" + WNTxtHomeZipNo2.Text.Trim();
				}

				sWorkZip = WNTxtWorkZipNo1.Text.Trim();
				if(!BoardLib.NBUtil.StrEmptyChk(WNTxtWorkZipNo2.Text))
				{
					sWorkZip = sWorkZip + "-" + WNTxtWorkZipNo2.Text.Trim();
				}

				if(!BoardLib.NBUtil.StrEmptyChk(sMemPicFile))
				{
					// Only the file name, not the folder, is stored for the uploaded picture and
					// signature.
					sMemPicFilePath = System.IO.Path.GetFileName(sMemPicFile);
				}

				if(!BoardLib.NBUtil.StrEmptyChk(sMemSignFile))
				{
					sMemSignFilePath = System.IO.Path.GetFileName(sMemSignFile);
				}

				// From here on a guest number exists, so any later failure makes the catch block
				// delete the partial member rows.
				sGuestNo = BoardLib.NBUtil.GetJoinNewGuestNo();

				// Birthday parts are joined with dots as typed, e.g. 1990, 5, 3 gives "1990.5.3";
				// when no sex option is selected SelectedItem is null and the exception path runs.
				BoardLib.SqlHelper.ExecuteNonQuery(cn, CommandType.StoredProcedure, "nbsp_join_member",
					new SqlParameter("@edit_mode", "1"),
					new SqlParameter("@guest_no", sGuestNo),
					new SqlParameter("@mem_id", WNTxtLoginId.Text),
					new SqlParameter("@mem_pwd", WNTxtLoginPwd.Text),
					new SqlParameter("@mem_name", WNTxtMbName.Text),
					new SqlParameter("@mem_email", WNTxtEmail.Text),
					new SqlParameter("@nick_name", WNTxtNickname.Text),
					new SqlParameter("@messenger_type", WNDdlMessengerType.SelectedValue),
					new SqlParameter("@messenger_id", WNTxtMessengerId.Text),
					new SqlParameter("@homepage", WNTxtHomepg.Text),
					new SqlParameter("@citizennum", WNTxtJumnNo1.Text + "-" + WNTxtJumnNo2.Text),
					new SqlParameter("@birthday", WNTxtBirthDate_Year.Text + "." + WNTxtBirthDate_Month.Text + "." + WNTxtBirthDate_Day.Text),
					new SqlParameter("@lunar_use", WLRdoLunarGubn.SelectedValue),
					new SqlParameter("@sex", WLRdoSexGubn.SelectedItem.Value),
					new SqlParameter("@mobilephone", WNTxtMobileTel.Text),
					new SqlParameter("@homephone", WNTxtHomeTel.Text),
					new SqlParameter("@workphone", WNTxtWorkTel.Text),
					new SqlParameter("@homezip", sZipCode),
					new SqlParameter("@homeaddr", WNTxtHomeAddrDong.Text + " " + WNTxtHomeAddrDesc.Text),
					new SqlParameter("@workzip", sWorkZip),
					new SqlParameter("@workaddr", WNTxtWorkAddrDong.Text + " " + WNTxtWorkAddrDesc.Text),
					new SqlParameter("@passfind_q", sPassFindQ),
					new SqlParameter("@passfind_a", sPassFindA),
					new SqlParameter("@point_num", SqlDbType.BigInt),
					new SqlParameter("@mailling_chk", WLRdoEmailAccept.SelectedValue),
					new SqlParameter("@mempic_name", sMemPicFilePath),
					new SqlParameter("@memsign_name", sMemSignFilePath),
					new SqlParameter("@mem_name_open",BoardLib.NBUtil.ConvBoolToStr(chk_mem_name_open.Checked)),
					new SqlParameter("@mem_email_open",BoardLib.NBUtil.ConvBoolToStr(chk_mem_email_open.Checked)),
					new SqlParameter("@nick_name_open",BoardLib.NBUtil.ConvBoolToStr(chk_nick_name_open.Checked)),
					new SqlParameter("@messenger_id_open",BoardLib.NBUtil.ConvBoolToStr(chk_messenger_id_open.Checked)),
					new SqlParameter("@homepage_open",BoardLib.NBUtil.ConvBoolToStr(chk_homepage_open.Checked)),
					new SqlParameter("@birthday_open",BoardLib.NBUtil.ConvBoolToStr(chk_birthday_open.Checked)),
					new SqlParameter("@sex_open",BoardLib.NBUtil.ConvBoolToStr(chk_sex_open.Checked)),
					new SqlParameter("@mobilephone_open",BoardLib.NBUtil.ConvBoolToStr(chk_mobilephone_open.Checked)),
					new SqlParameter("@homephone_open",BoardLib.NBUtil.ConvBoolToStr(chk_homephone_open.Checked)),
					new SqlParameter("@workphone_open",BoardLib.NBUtil.ConvBoolToStr(chk_workphone_open.Checked)),
					new SqlParameter("@homeaddr_open",BoardLib.NBUtil.ConvBoolToStr(chk_homeaddr_open.Checked)),
					new SqlParameter("@workaddr_open",BoardLib.NBUtil.ConvBoolToStr(chk_workaddr_open.Checked))
				);

				// Builds the SQL text that stores the extra items listed in hid_add_ctrl for the
				// new guest number; an empty result means there is nothing to save.
				string jqSql = BoardLib.NBUtil.AddItemSaveQry(sGuestNo,hid_add_ctrl, this);

				if(!BoardLib.NBUtil.StrEmptyChk(jqSql))
				{
					BoardLib.SqlHelper.ExecuteNonQuery(cn, CommandType.Text, jqSql.ToString());
				}

				BoardLib.NBUtil.SetUserLevel(sGuestNo);

				//가입 포인트 발생
				BoardLib.NBUtil.DoPointApply(mBoardCfg.bgc_join_point,sGuestNo);

				// When the board's join base-use flag is on, the new member is logged in with the
				// typed ID and password.
				if(BoardLib.NBUtil.ConvStrToBool(mBoardCfg.bgc_join_baseuse))
				{
					BoardLib.NBUtil.do_login(mBoardCfg.bgc_sess_timeout, WNTxtLoginId.Text, WNTxtLoginPwd.Text);
				}

				string sPageUrl = string.Empty;
				string sFrameTarget = string.Empty;

				// Without a configured URL the script redirects the current frame to the board
				// list; with one it redirects the top window.
				if(BoardLib.NBUtil.StrEmptyChk(mJoinAfterUrl))
				{
					sPageUrl = BoardLib.NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LIST");
					sFrameTarget = "self";
				}
				else
				{
					sPageUrl = mJoinAfterUrl;
					sFrameTarget = "top";
				}
				
				// Redirect is done by client script written into the response, not by a server
				// redirect.
				Response.Write("<script language='javascript'>"+sFrameTarget+".location.href='" + sPageUrl + "';</script>");

			}
			catch( Exception ex )
			{
				// 등록시 실패할 경우 기 등록분 삭제
				if(!BoardLib.NBUtil.StrEmptyChk(sGuestNo))
				{
					// Deletes the member rows from both tables by guest number, each guarded by IF
					// EXISTS, so the cleanup works whether the failure came before or after either
					// insert.
					StringWriter sw = new StringWriter();

					sw.WriteLine("IF EXISTS(SELECT * FROM NB_MemberData WHERE guest_no = " + sGuestNo + ")");
					sw.WriteLine("	DELETE NB_MemberData WHERE guest_no = " + sGuestNo + "");					
					sw.WriteLine("IF EXISTS(SELECT * FROM NB_AddMemberData WHERE guest_no = " + sGuestNo + ")");
					sw.WriteLine("	DELETE NB_AddMemberData WHERE guest_no = " + sGuestNo + "");	

					BoardLib.SqlHelper.ExecuteNonQuery(cn, CommandType.Text, sw.ToString());
				}			
				// Every failure, including the duplicate ID message thrown above, ends as a
				// browser alert.
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page,ex.Message);
			}
			finally
			{
				// Runs after the catch, so the cleanup delete above still has the open connection.
				DBUtil.DBConnDispose(ref cn);
			}
		}
		#endregion

		#region ID 중복 체크
		/// <summary>
		/// ID 중복 체크
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LnkCheckUserId_Click(object sender, EventArgs e)
		{
			// A blank or whitespace-only ID is refused before any database work.
			if(WNTxtLoginId.Text.Trim().Length==0)
			{
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page,"체크할 ID를 입력해 주세요.");
				return;
			}

			// A blocked ID stops here; DoJoinIDLimitChk has already shown its alert.
			if(DoJoinIDLimitChk())
			{
				return;
			}

			SqlConnection cn = null;

			try
			{
				DBUtil.DBConnection(ref cn);

				// The procedure's count is parsed as an integer, and any count above zero means
				// the ID is taken.
				if( int.Parse(SqlHelper.ExecuteScalar(cn, CommandType.StoredProcedure, "nbsp_dup_chk_mem_id"
					,new SqlParameter("@mem_id", WNTxtLoginId.Text)).ToString()) > 0)
				{
					throw new Exception(WNTxtLoginId.Text.Trim() + "는 이미 사용하는 ID 입니다.");
				}
				else
				{
					// Both outcomes are reported through the catch block's alert; the available
					// case sets the flag first, then throws only to carry its message there.
					HNHidIDValidChk.Value="1";
					throw new Exception(WNTxtLoginId.Text.Trim() + "는 사용 가능한 ID 입니다.");
				}
			}
			catch(Exception E)
			{
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page,E.Message);
			}
			finally
			{
				// Releases the connection on both outcomes, since each one leaves the try by an
				// exception.
				DBUtil.DBConnDispose(ref cn);
			}
		}
		#endregion
	}
}
