/*
 * Edits the per-group board settings stored in NB_GroupBoardCfg for the group named by the gno
 * query value. Each Page_Load sets the parent page title and inserts a row holding only the group
 * code when none exists yet. It fills the controls from that row on first load only, and binds
 * client scripts to two check boxes. Loading also lists the music player skin folders, shows the
 * upload limit read from web.config, and passes the save button and deny panel to
 * DisplayAdminAuth. Saving turns the fields GetUpdateFields gathers from the control tree into one
 * UPDATE restricted to the group's row.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using CMSLib = BoardLib;

namespace SydeNix.Body.MngPages.GroupPage
{
	/// <summary>
	///		GroupBoardCfg에 대한 요약 설명입니다.
	/// </summary>
	public class GroupBoardCfg : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.CheckBox chk_fileupdown_use;
		protected System.Web.UI.WebControls.CheckBox chk_homebtn_use;
		protected System.Web.UI.WebControls.CheckBox chk_replyview_use;
		protected System.Web.UI.WebControls.CheckBox chk_badword_use;
		protected System.Web.UI.WebControls.TextBox txt_badword_word;
		protected System.Web.UI.WebControls.TextBox txt_use_htmltag;
		protected System.Web.UI.WebControls.TextBox txt_cut_ip;
		protected System.Web.UI.WebControls.TextBox txt_homebtn_url;
		protected System.Web.UI.WebControls.TextBox ntxt_fileup_size;
		protected System.Web.UI.WebControls.TextBox ntxt_listrow_cnt;
		protected System.Web.UI.WebControls.TextBox ntxt_pagingnum_cnt;
		protected System.Web.UI.WebControls.TextBox ntxt_newicon_term;
		protected System.Web.UI.WebControls.TextBox ntxt_subjectlen_cnt;
		protected System.Web.UI.WebControls.TextBox ntxt_errlog_limitcnt;
		protected System.Web.UI.WebControls.TextBox ntxt_goodfire_cnt;
		protected System.Web.UI.WebControls.TextBox txt_fileup_ext;
		protected System.Web.UI.WebControls.Literal xltr_max_request_length;
		protected System.Web.UI.WebControls.CheckBox chk_fileup_ext_use;
		protected System.Web.UI.WebControls.CheckBox chk_cut_ip_use;
		protected System.Web.UI.WebControls.RadioButtonList rdolst_html_use;

		// 저장, 파일업 추가 필드 있음 주의.
		private string sGroupCode = string.Empty;
		protected System.Web.UI.WebControls.ImageButton imgbtn_basicset_save;
		protected System.Web.UI.WebControls.TextBox txt_writer_limit;
		protected System.Web.UI.WebControls.CheckBox chk_cmmt_sort;

		// 2004-03-24  RSS 형식
		protected System.Web.UI.WebControls.TextBox txt_rss_encoding;
				
		// 2004-06-17 리스트 버전 관련
		protected System.Web.UI.WebControls.CheckBox chk_list_imgview;
		protected System.Web.UI.WebControls.TextBox ntxt_list_imgview_width;
		protected System.Web.UI.WebControls.TextBox ntxt_list_imgview_height;
		protected System.Web.UI.WebControls.TextBox ntxt_img_thumb_width;
		protected System.Web.UI.WebControls.TextBox ntxt_img_thumb_height;
		protected System.Web.UI.WebControls.TextBox ntxt_file_up_cnt;

		// 2005-03-02 스팸 게시물 관련
		protected System.Web.UI.WebControls.TextBox txt_default_cont;

		// 2005-04-29 로그인 후 리턴 url 추가
		protected System.Web.UI.WebControls.TextBox txt_afterlogin_url;
		protected System.Web.UI.WebControls.RadioButtonList rdolst_memboard_use;
		protected System.Web.UI.WebControls.CheckBox chk_musicboard_use;
		protected System.Web.UI.WebControls.DropDownList ddl_musicplayer_skin;
		protected System.Web.UI.WebControls.CheckBox chk_voteboard_use;
		protected System.Web.UI.WebControls.TextBox ntxt_revote_limit;
		protected System.Web.UI.WebControls.RadioButtonList rdolst_vote_disp_type;
		protected System.Web.UI.WebControls.TextBox txt_vote_start;
		protected System.Web.UI.WebControls.TextBox txt_vote_end;
		/// <summary>
		/// Parent BoardMng page, cached in Page_Load and reused by CfgOldDataLoad to find
		/// pnl_auth_deny, so CfgOldDataLoad depends on Page_Load having set it.
		/// </summary>
		private SydeNix.Body.BoardMng.BoardMng objParentPage;
		protected System.Web.UI.WebControls.TextBox txt_afterwrite_url;
		protected System.Web.UI.WebControls.TextBox txt_afteredit_url;
		protected System.Web.UI.WebControls.TextBox ntxt_updateicon_term;
		
		#region 페이지 로드하기
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Read again on every request, including the save postback, where it forms the
				// UPDATE's WHERE clause.
				this.sGroupCode		= CMSLib.NBCmnUtil.QStrLoad("gno");

				this.objParentPage = (SydeNix.Body.BoardMng.BoardMng) this.Parent.Page;

				//액션 페이지 타이틀
				CMSLib.NBAdminUtil.view_pagetitle((Label) this.objParentPage.FindControl("lbl_page_name"),
					"그룹 관리 : <font color='#FFC0C0'>" + CMSLib.NBAdminUtil.GetGroupName(this.sGroupCode) + "</font> 게시판 기본설정 변경", false);
				
				//그룹별 게시판 설정이 DB에 입력되어 있지 않다면 insert
				DoGroupInitInsert();
				
				//최초 설정값을 컨트롤 트리에서 읽어옴.
				if(!this.IsPostBack)
				{
					// Only on first load. On a postback the controls keep the posted values that
					// the save handler reads, and reloading here would overwrite those edits
					// before the Click event runs.
					CfgOldDataLoad();
				}

				//버튼에 js 적용.
				this.set_button_script();
			}
			catch(Exception ex)
			{
				// Clears output written so far before the alert is shown.
				Response.Clear();
				CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
		}

		
		#region set_button_script 버튼 이벤트
		private void set_button_script()
		{
			// Bound on every request; ClientID passes the rendered IDs of the count and size boxes
			// so the client function can find them inside this user control.
			this.chk_fileupdown_use.Attributes["onclick"] = "Do_FileUp_Default(this, '" + this.ntxt_file_up_cnt.ClientID + "', '" + this.ntxt_fileup_size.ClientID + "');";
			this.chk_list_imgview.Attributes["onclick"]	  = "Do_ListImg_Default(this, '" + this.ntxt_list_imgview_width.ClientID + "', '" + this.ntxt_list_imgview_height.ClientID + "');";
		}
		#endregion

		#region DoGroupInitInsert 그룹별 게시판 설정이 없으면 기본 레코드 입력
		/// <summary>
		/// Makes sure the group has a settings row before anything reads or updates it. For a new
		/// group the count query returns 0 and an insert with only group_code follows. Without that
		/// row the save button's UPDATE would affect nothing and no completion alert would appear.
		/// </summary>
		private void DoGroupInitInsert()
		{
			SqlConnection sqlConn = null;
			try
			{
				CMSLib.DBUtil.DBConnection(ref sqlConn);

				string strQry = string.Empty;
				strQry = "SELECT COUNT(group_code) FROM NB_GroupBoardCfg WHERE group_code = " + CMSLib.DBUtil.QryConvStr(this.sGroupCode, false);
				// The scalar goes through ToString and int.Parse; any failure lands in the catch
				// and becomes an alert.
				if(int.Parse(CMSLib.SqlHelper.ExecuteScalar(sqlConn, CommandType.Text, strQry).ToString()) == 0)
				{
					strQry = "INSERT INTO NB_GroupBoardCfg (group_code) VALUES (" + CMSLib.DBUtil.QryConvStr(this.sGroupCode, false) + ")";
					CMSLib.SqlHelper.ExecuteNonQuery(sqlConn, CommandType.Text, strQry);
				}
			}
			catch(Exception ex)
			{
				CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				CMSLib.DBUtil.DBConnDispose(ref sqlConn);
			}
		}
		#endregion

		#region CfgOldDataLoad 최초 설정값을 컨트롤 트리에서 읽어오는 함수
		/// <summary>
		/// Any exception, such as a missing skin folder or an unreadable web.config, becomes an
		/// alert and skips the remaining steps, DisplayAdminAuth included.
		/// </summary>
		private void CfgOldDataLoad()
		{
			SqlConnection sqlConn = null;
			try
			{
				CMSLib.DBUtil.DBConnection(ref sqlConn);

				// 음악 게시판 스킨
				this.ddl_musicplayer_skin.Items.Clear();
				// The empty-value first item lets a group have no player skin. The list is rebuilt
				// before the stored row is applied, so the drop-down already holds the folder
				// names when the stored values reach the controls.
				this.ddl_musicplayer_skin.Items.Add(new ListItem("선택 안됨", ""));
				// Each subfolder of SkinTemplates/MPlayerSkin under the PelmeLorPath app setting
				// becomes one skin choice, with the folder name as both text and value.
				DirectoryInfo diBase = new DirectoryInfo(Server.MapPath(System.Configuration.ConfigurationSettings.AppSettings["PelmeLorPath"] + "/SkinTemplates/MPlayerSkin/"));
				if(diBase.GetDirectories().Length > 0)
				{
					foreach(DirectoryInfo di in diBase.GetDirectories())
					{
						this.ddl_musicplayer_skin.Items.Add(new ListItem(di.Name, di.Name));
					}
				}

				DataSet ds = CMSLib.SqlHelper.ExecuteDataset(sqlConn, CommandType.Text, CMSLib.AdminQryLib.GetGroupBoardCfgData(sGroupCode));
				if(ds != null)
				{
					DataTable dtRes = ds.Tables[0];
					if(dtRes.Rows.Count > 0)
					{
						// Only the first row is used; with no row, the controls keep their markup
						// defaults.
						CMSLib.NBCmnUtil.DataTbl_to_Control(dtRes.Rows[0], this.Controls);
					}
				}
				
				// web.config 리퀘스트양 표시
				System.Xml.XmlDocument xmlConfigDoc = new System.Xml.XmlDocument();
				// MapPath resolves the web.config path two levels up from this request's location.
				xmlConfigDoc.Load(Server.MapPath("../../web.config"));

				System.Xml.XmlNode xmlNodeConfig = xmlConfigDoc.SelectSingleNode("/configuration/system.web/httpRuntime");
				// The limit is shown only when the attribute exists, is non-empty and parses above
				// 0. For example, 4096 displays as 4,096KB 까지 업로드 가능, while a missing attribute or
				// 0 shows 무제한. A non-numeric value makes int.Parse throw into the catch.
				if(xmlNodeConfig != null && xmlNodeConfig.Attributes["maxRequestLength"] != null && !CMSLib.NBUtil.StrEmptyChk(xmlNodeConfig.Attributes["maxRequestLength"].Value) && int.Parse(xmlNodeConfig.Attributes["maxRequestLength"].Value) > 0)
				{
					this.xltr_max_request_length.Text = int.Parse(xmlNodeConfig.Attributes["maxRequestLength"].Value).ToString("#,##0") + "KB 까지 업로드 가능";
				}
				else
				{
					this.xltr_max_request_length.Text = "무제한";
				}

				// 2004-01-07 그룹 관리자 관련 해서 추가.
				Panel pnlAuthDeny	= (Panel) this.objParentPage.FindControl("pnl_auth_deny");
				// Receives the GrpInfoMod role with the save button and the parent's pnl_auth_deny
				// panel; because it sits in CfgOldDataLoad, it runs only on first load.
				CMSLib.NBAdminUtil.DisplayAdminAuth(sGroupCode, CMSLib.NBLib.MngAuthRole.GrpInfoMod, this.imgbtn_basicset_save, pnlAuthDeny);
			}
			catch(Exception ex)
			{
				CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				CMSLib.DBUtil.DBConnDispose(ref sqlConn);
			}
		}
		#endregion

		#region imgbtn_basicset_save_Click 게시판 설정 입력
		/// <summary>
		/// Nothing is written when GetUpdateFields returns no fields or the built query is blank.
		/// The success alert appears only when the UPDATE affects a row, which relies on the row
		/// DoGroupInitInsert guarantees.
		/// </summary>
		private void imgbtn_basicset_save_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			SqlConnection sqlConn = null;
			try
			{
				CMSLib.DBUtil.DBConnection(ref sqlConn);
				ArrayList aBasicCfg = CMSLib.NBCmnUtil.GetUpdateFields(this.Controls);
				
				if(aBasicCfg.Count > 0)
				{
					string strQry = string.Empty;
					strQry = CMSLib.DBUtil.CreateUpdateQry("NB_GroupBoardCfg", aBasicCfg, "group_code = " + CMSLib.DBUtil.QryConvStr(this.sGroupCode, false));

					if(strQry.Trim().Length > 0)
					{		
						int iRes = CMSLib.SqlHelper.ExecuteNonQuery(sqlConn, CommandType.Text, strQry);
						if(iRes > 0)
						{
							// With the music board enabled, the alert adds a reminder to pick a
							// music board skin in the design settings.
							if(this.chk_musicboard_use.Checked)
							{
								string sMsg = "수정 완료\\n\\n";
								sMsg += "음악게시판을 사용하실 경우 디자인 설정에서 음악 게시판용 스킨을 선택해 주셔야 합니다.\\n";
								sMsg += "현재 스킨이 MusicCenter_e 또는 MusicCenter_k 인지 확인해주시기 바랍니다.";
								CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, sMsg);
							}
							else
							{
								CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, "수정 완료");
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				CMSLib.DBUtil.DBConnDispose(ref sqlConn);
			}
		}
		#endregion

		#region 웹 양식 디자이너에서 생성한 코드입니다.
		
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the save Click and Load handlers are
		/// attached before those events fire.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET 웹 양식 디자이너에 필요합니다.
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
			this.imgbtn_basicset_save.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_basicset_save_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#endregion
	}
}
