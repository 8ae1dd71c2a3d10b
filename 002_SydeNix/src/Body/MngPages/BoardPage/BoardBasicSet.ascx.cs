/*
 * Edits one board's basic configuration row in NB_BoardCfg. Page_Load reads the board name and
 * number from the request and sets the page title. Only on the first request does it load the
 * current values: the music player skin list from the skin folders, the stored row mapped onto the
 * controls, and the upload limit from web.config. The save button collects the changed control
 * values, turns them into an UPDATE for that board number and reports the result. Both paths open
 * their own connection, release it in finally, and show errors as alerts.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Xml;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using BoardLib;
using SydeNix.Body.BoardMng;

namespace SydeNix.Body.MngPages.BoardPage {
	/// <summary>
	///		BoardBasicSet에 대한 요약 설명입니다.
	/// </summary>
	public class BoardBasicSet : System.Web.UI.UserControl {
		protected CheckBox chk_fileupdown_use, chk_homebtn_use, chk_replyview_use, chk_badword_use;
		protected TextBox txt_badword_word, txt_use_htmltag, txt_cut_ip;
		protected TextBox txt_homebtn_url;
		protected TextBox ntxt_fileup_size, ntxt_listrow_cnt, ntxt_pagingnum_cnt, ntxt_newicon_term;
		protected TextBox ntxt_subjectlen_cnt, ntxt_errlog_limitcnt, ntxt_goodfire_cnt, txt_fileup_ext;
		protected Literal xltr_max_request_length;
		protected CheckBox chk_fileup_ext_use, chk_cut_ip_use;
		protected RadioButtonList rdolst_html_use;
		protected ImageButton imgbtn_basicset_save;
		protected TextBox txt_writer_limit;
		protected CheckBox chk_cmmt_sort;
		protected TextBox txt_rss_encoding;
		protected CheckBox chk_list_imgview;
		protected TextBox ntxt_list_imgview_width;
		protected TextBox ntxt_list_imgview_height;
		protected TextBox ntxt_img_thumb_width;
		protected TextBox ntxt_img_thumb_height;
		protected TextBox ntxt_file_up_cnt;
		protected TextBox txt_default_cont;
		protected TextBox txt_afterlogin_url;
		protected RadioButtonList rdolst_memboard_use;
		protected CheckBox chk_musicboard_use;
		protected DropDownList ddl_musicplayer_skin;
		protected CheckBox chk_voteboard_use;
		protected TextBox ntxt_revote_limit;
		protected RadioButtonList rdolst_vote_disp_type;
		protected TextBox txt_vote_start; 
		protected TextBox txt_vote_end;
		protected TextBox txt_afterwrite_url;
		protected TextBox txt_afteredit_url;
		protected TextBox ntxt_updateicon_term;

		/// <summary>
		/// NBAdminUtil.GetReqStr fills these on every load, and gBoardNo scopes both the load query
		/// and the update.
		/// </summary>
		protected string gBoardName = string.Empty, gBoardNo = string.Empty;

		private void Page_Load(object sender, System.EventArgs e) {
			try {
				NBAdminUtil.GetReqStr(ref gBoardName, ref gBoardNo);
				BoardMng.BoardMng BoardMngPg = (BoardMng.BoardMng)Parent.Page;
				NBAdminUtil.view_pagetitle((Label)BoardMngPg.FindControl("lbl_page_name"), "[<font color='#FFC0C0'>"+gBoardName+"</font>] : 기본설정 변경", false);
				if(!Page.IsPostBack) CfgOldDataLoad();
				set_button_script();
				// The admin check below passes Substring(0, 3), so the board number needs at least
				// three characters; a shorter one throws, and the catch clears the response and
				// shows the message.
				Panel pnl_auth_deny = (Panel)BoardMngPg.FindControl("pnl_auth_deny");
				//관리권한체크
				NBAdminUtil.DisplayAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.BoardBasicCfgMod, imgbtn_basicset_save, pnl_auth_deny);
			} catch(Exception Err) {
				// Clears the buffered output before the alert is written.
				Response.Clear();
				NBCmnUtil.ViewAlertMsg(this.Page,Err.Message);
			}
		}

		private void set_button_script(){
			// These are set on every request, not just the first, and each script receives the
			// client IDs of its two related text boxes.
			chk_fileupdown_use.Attributes["onclick"] = "Do_FileUp_Default(this, '"+ntxt_file_up_cnt.ClientID+"', '"+ntxt_fileup_size.ClientID+"');";
			chk_list_imgview.Attributes["onclick"] = "Do_ListImg_Default(this, '"+ntxt_list_imgview_width.ClientID+"', '"+ntxt_list_imgview_height.ClientID+"');";
		}
		
		#region Web Form 디자이너에서 생성한 코드
		override protected void OnInit(EventArgs e)	{
			//
			// CODEGEN: 이 호출은 ASP.NET 웹 폼 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		디자이너 지원에 필요한 메서드입니다.
		///		이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent() {    
			imgbtn_basicset_save.Click += new ImageClickEventHandler(this.imgbtn_basicset_save_Click);
			Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void CfgOldDataLoad() {
			SqlConnection dbConn = null;
			try {
				DBUtil.DBConnection(ref dbConn);
				
				ddl_musicplayer_skin.Items.Clear();
				// An empty-valued first item stands for no skin, and each subdirectory name under
				// SkinTemplates/MPlayerSkin is then added as both text and value.
				ddl_musicplayer_skin.Items.Add(new ListItem("선택 안됨", ""));
				DirectoryInfo diskinfo = new DirectoryInfo(Server.MapPath(ConfigurationSettings.AppSettings["PelmeLorPath"]+"/SkinTemplates/MPlayerSkin/"));
				if(diskinfo.GetDirectories().Length > 0){
					foreach(DirectoryInfo di in diskinfo.GetDirectories()){
						ddl_musicplayer_skin.Items.Add(new ListItem(di.Name, di.Name));
					}
				}

				DataSet ds = SqlHelper.ExecuteDataset(dbConn, CommandType.Text, AdminQryLib.GetBoardCfgData(gBoardNo));
				if(ds != null){
					DataTable boardTable = ds.Tables[0];
					if(boardTable.Rows.Count > 0){
						// Only the first row is applied to the controls; with no rows the controls
						// keep their defaults.
						NBCmnUtil.DataTbl_to_Control(boardTable.Rows[0], this.Controls);
					}
				}
				XmlDocument webXmlSetting = new XmlDocument();
				webXmlSetting.XmlResolver = null;
				webXmlSetting.Load(Server.MapPath("../../web.config"));
				XmlNode webXmlNode = webXmlSetting.SelectSingleNode("/configuration/system.web/httpRuntime");
				// For a maxRequestLength of 4096 this shows "4,096KB 까지 업로드 가능", and an empty or
				// non-positive value shows "무제한". A missing node or attribute, or a non-numeric
				// value, throws and reaches the catch.
				if(!NBUtil.StrEmptyChk(((XmlAttribute)webXmlNode.Attributes.GetNamedItem("maxRequestLength")).Value) && int.Parse(((XmlAttribute)webXmlNode.Attributes.GetNamedItem("maxRequestLength")).Value) > 0){
					xltr_max_request_length.Text = int.Parse(((XmlAttribute)webXmlNode.Attributes.GetNamedItem("maxRequestLength")).Value).ToString("#,##0")+"KB 까지 업로드 가능";
				} else {
					xltr_max_request_length.Text = "무제한";
				}
			} catch(Exception Err) {
				NBCmnUtil.ViewAlertMsg(this.Page,Err.Message);
			} finally {
				DBUtil.DBConnDispose(ref dbConn);
			}
		}

		private void imgbtn_basicset_save_Click(object sender, ImageClickEventArgs e) {
			SqlConnection dbConn = null;
			try {
				DBUtil.DBConnection(ref dbConn);
				ArrayList GetInfoArrayList = NBCmnUtil.GetUpdateFields(this.Controls);
				if(GetInfoArrayList.Count > 0) {
					string qryStr = string.Empty;
					// Single quotes in the board number are doubled, so A'1 becomes A''1 inside
					// the WHERE clause.
					qryStr = DBUtil.CreateUpdateQry("NB_BoardCfg", GetInfoArrayList, "board_no = '"+gBoardNo.Replace("'", "''")+"'");
					if(qryStr.Trim().Length > 0) {
						int iAfter = SqlHelper.ExecuteNonQuery(dbConn, CommandType.Text, qryStr);
						// An alert appears only when at least one row changed; when zero rows are
						// affected, nothing is shown.
						if(iAfter > 0) {
							if(chk_musicboard_use.Checked){
								// The doubled backslash puts the two characters backslash and n
								// into the message text.
								string descMsg = "수정 완료\\n\\n";
								descMsg += "음악게시판을 사용하실 경우 디자인 설정에서 음악 게시판용 스킨을 선택해 주셔야 합니다.\\n";
								descMsg += "현재 스킨이 MusicCenter_e 또는 MusicCenter_k 인지 확인해주시기 바랍니다.";
								NBCmnUtil.ViewAlertMsg(this.Page, descMsg);
							}else{
								NBCmnUtil.ViewAlertMsg(this.Page,"수정 완료");
							}
						}
					}
				}
				
			} catch(Exception Err) {
				NBCmnUtil.ViewAlertMsg(this.Page,Err.Message);
			} finally {
				DBUtil.DBConnDispose(ref dbConn);
			}
		}
	}
}
