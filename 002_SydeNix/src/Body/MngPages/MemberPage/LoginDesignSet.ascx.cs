/*
 * Edits and previews the one stored row of login-screen design settings. The first request fills
 * the skin dropdown from the LoginSkin template folders, copies the stored row into the form
 * (inserting row 1 when none exists), and sets each content box's input mode from its type
 * dropdown. Saving writes form fields to row 1 of NB_LoginDesignCfg. Preview instead writes them
 * to a fresh copy of that table and opens the lowest-numbered board's preview in LOGIN mode. Users
 * who are not the super-administrator lose the save button.
 */
namespace SydeNix.Body.MngPages.MemberPage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Collections;
	using System.Configuration;
	using BoardLib;

	using SydeNix.Body.BoardMng;
		
	/// <summary>
	///		LoginDesignSet에 대한 요약 설명입니다.
	/// </summary>
	public class LoginDesignSet : System.Web.UI.UserControl
	{
		/// <summary>
		/// Skin folder choice, rebuilt from the folder listing each time the stored settings are
		/// loaded.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddl_loginskin_path;
		protected System.Web.UI.WebControls.DropDownList ddl_logintitle_view;
		protected System.Web.UI.WebControls.TextBox txt_logintitle_cont;
		protected System.Web.UI.WebControls.TextBox txt_loginbg_color;
		protected System.Web.UI.WebControls.TextBox txt_loginbg_img;
		protected System.Web.UI.WebControls.DropDownList ddl_loginheader_type;
		protected System.Web.UI.WebControls.Literal xltr_header_type;
		protected System.Web.UI.WebControls.TextBox txt_loginheader_cont;
		protected System.Web.UI.WebControls.DropDownList ddl_logincopyright_type;
		protected System.Web.UI.WebControls.Literal xltr_copyright_type;
		protected System.Web.UI.WebControls.TextBox txt_logincopyright_cont;
		protected System.Web.UI.WebControls.DropDownList ddl_logintail_type;
		protected System.Web.UI.WebControls.Literal xltr_tail_type;
		protected System.Web.UI.WebControls.TextBox txt_logintail_cont;
		protected System.Web.UI.WebControls.TextBox txt_loginsbar_style;
		protected System.Web.UI.WebControls.ImageButton imgbtn_design_save;
		protected System.Web.UI.WebControls.Literal xltr_title_view;
		protected System.Web.UI.WebControls.ImageButton imbbtn_design_preview;
		//----------------------------------------------------

		BoardMng objParentPage;

		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// A cast or lookup failure falls to the catch below and shows only an alert.
				objParentPage = (BoardMng) this.Parent.Page;		//상속 받을 수 있는 유일한 방법
				
				// 메뉴 및 페이지 명 출력
				NBAdminUtil.view_pagetitle((Label) objParentPage.FindControl("lbl_page_name"), "게시판 관리 : 로그인 디자인 변경", false);

				// Postbacks skip the reload so values typed into the form survive until save or
				// preview.
				if (!IsPostBack)
					CfgOldDataLoad();				// 환경설정 원래값 설정

				// 권한 설정(최고 관리자가 아니면 입력폼 감춤)
				if (!NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin)) 
				{
					// The check compares the SYDENIX_MBNO cookie with NBLib.SuperAdmin; a mismatch
					// reveals the host's denial panel and hides saving.
					System.Web.UI.WebControls.Panel pnl_auth_deny;
					pnl_auth_deny = (Panel) objParentPage.FindControl("pnl_auth_deny");
					pnl_auth_deny.Visible = true;
					imgbtn_design_save.Visible = false;
				}
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
		}

		#region 웹 폼 디자이너에서 생성한 코드
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
			//
			InitializeComponent();
			// Handlers are attached in InitializeComponent before base.OnInit so the Load event
			// reaches Page_Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ddl_logintitle_view.SelectedIndexChanged += new System.EventHandler(this.ddl_logintitle_view_SelectedIndexChanged);
			this.ddl_loginheader_type.SelectedIndexChanged += new System.EventHandler(this.ddl_loginheader_type_SelectedIndexChanged);
			this.ddl_logincopyright_type.SelectedIndexChanged += new System.EventHandler(this.ddl_logincopyright_type_SelectedIndexChanged);
			this.ddl_logintail_type.SelectedIndexChanged += new System.EventHandler(this.ddl_logintail_type_SelectedIndexChanged);
			this.imgbtn_design_save.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_design_save_Click);
			this.imbbtn_design_preview.Click += new System.Web.UI.ImageClickEventHandler(this.imbbtn_design_preview_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//----[  데이터 조회  ]------
		private void CfgOldDataLoad()
		{
			SqlConnection objConn = null;
			try {
				//===== 스킨 폴더 선택 공간 ============
				ddl_loginskin_path.Items.Clear();
				// An empty-value placeholder lets "no skin" be stored.
				ddl_loginskin_path.Items.Add(new ListItem("선택 안됨", ""));

				// Lists only subdirectories of the configured path plus SkinTemplates/LoginSkin.
				// An absent folder throws into the catch, so stored values are not loaded on that
				// request.
				System.IO.DirectoryInfo MyDirHelper = new System.IO.DirectoryInfo(Server.MapPath(ConfigurationSettings.AppSettings["PelmeLorPath"]+"/SkinTemplates/LoginSkin/"));
				if(MyDirHelper.GetDirectories().Length > 0) {
					
					foreach(System.IO.DirectoryInfo HArray in MyDirHelper.GetDirectories()){
						ddl_loginskin_path.Items.Add(new ListItem(HArray.Name, HArray.Name));
					}
				}
				//====================================

				
				DBUtil.DBConnection(ref objConn);					
				// Filling the skin list first lets a saved folder name find its item when the row
				// is copied into the controls.
				DataSet dsCfg = SqlHelper.ExecuteDataset(objConn, CommandType.Text, AdminQryLib.GetLoginDesignCfgData());	// 데이터 가져옴
				if (dsCfg != null)
				{
					DataTable dt = dsCfg.Tables[0];
					if (dt.Rows.Count > 0)
					{
						NBCmnUtil.DataTbl_to_Control(dt.Rows[0], this.Controls);			// 원래값 설정
					}
					else
					{						
						//초기 디자인 설정 값이 없을 때 초기화함.
						String sAddSql = "INSERT NB_LoginDesignCfg (ld_idx) VALUES (1)";
						// With no settings row, inserts ld_idx = 1 so the save and preview
						// updates, which target that key, affect a row; this request shows the
						// markup defaults.
						SqlHelper.ExecuteNonQuery(objConn, CommandType.Text, sAddSql);									// 쿼리 실행
					}
				}

				// Applies each type's input mode to match the values just loaded.
				SetTextModeChg(ddl_loginheader_type, xltr_header_type, txt_loginheader_cont, "표시할 파일의 절대 경로를 입력해 주세요. (예: c:\\Inetpub\\wwwroot\\pelmelor\\header.htm)");
				SetTextModeChg(ddl_logincopyright_type, xltr_copyright_type, txt_logincopyright_cont, "표시할 파일의 절대 경로를 입력해 주세요. (예: c:\\Inetpub\\wwwroot\\pelmelor\\copyright.htm)");
				SetTextModeChg(ddl_logintail_type, xltr_tail_type, txt_logintail_cont, "표시할 파일의 절대 경로를 입력해 주세요. (예: c:\\Inetpub\\wwwroot\\pelmelor\\tail.htm)");
				SetTextModeChg(ddl_logintitle_view, xltr_title_view, txt_logintitle_cont, "표시할 파일의 절대 경로를 입력해 주세요. (예: c:\\Inetpub\\wwwroot\\pelmelor\\tail.htm)");
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally 
			{
				DBUtil.DBConnDispose(ref objConn);
			}
		}

		/// <summary>
		/// Value "3" means the content is a file path: help text is shown and the box is a
		/// single-line "box". Other values, such as "1", mean inline text: help is cleared and the
		/// box is a multi-line "box_txtarea". An empty selection (index -1) leaves the box alone.
		/// </summary>
		private void SetTextModeChg(DropDownList objDdl, Literal ltrHelp, TextBox txtInputBox, String sHelpTxt)
		{
			if (objDdl.SelectedIndex > -1) 
			{
				if (objDdl.SelectedValue.CompareTo("3") == 0)			// 0,1,2 는 text, 3 은 파일
				{
					ltrHelp.Text = sHelpTxt;
					txtInputBox.CssClass = "box";
					txtInputBox.TextMode = TextBoxMode.SingleLine;
				}
				else
				{
					ltrHelp.Text = String.Empty;
					txtInputBox.CssClass = "box_txtarea";
					txtInputBox.TextMode = TextBoxMode.MultiLine;
				}
			}
		}

		//------[  데이타 저장 ]------
		private void imgbtn_design_save_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			SqlConnection objConn = null;

			try
			{
				DBUtil.DBConnection(ref objConn);
				// With no field values collected, nothing is written and no message shows.
				ArrayList rsArr = NBCmnUtil.GetUpdateFields(this.Controls);

				if (rsArr.Count > 0)
				{
					String sUptSql = DBUtil.CreateUpdateQry("NB_LoginDesignCfg", rsArr, "ld_idx = 1");
			
					if (sUptSql.Trim().Length > 0)		
					{				
						int nResult = SqlHelper.ExecuteNonQuery(objConn, CommandType.Text, sUptSql);	

						// The confirmation appears only if the update changed at least one row.
						if (nResult > 0)
							NBCmnUtil.ViewAlertMsg(this.Page, "수정 완료");
					}
				}
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally 
			{
				DBUtil.DBConnDispose(ref objConn);
			}
		}

		private void xddl_group_code_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CfgOldDataLoad();
		}

		//------[ 스크립트 제어 ]------
		private void ddl_loginheader_type_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The four dropdown handlers each re-apply the input mode for their own box when the
			// type changes on postback.
			SetTextModeChg(ddl_loginheader_type, xltr_header_type, txt_loginheader_cont, "표시할 파일의 절대 경로를 입력해 주세요. (예: c:\\Inetpub\\wwwroot\\pelmelor\\header.htm)");
		}

		private void ddl_logincopyright_type_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetTextModeChg(ddl_logincopyright_type, xltr_copyright_type, txt_logincopyright_cont, "표시할 파일의 절대 경로를 입력해 주세요. (예: c:\\Inetpub\\wwwroot\\pelmelor\\copyright.htm)");
		}

		private void ddl_logintail_type_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetTextModeChg(ddl_logintail_type, xltr_tail_type, txt_logintail_cont, "표시할 파일의 절대 경로를 입력해 주세요. (예: c:\\Inetpub\\wwwroot\\pelmelor\\tail.htm)");
		}

		private void ddl_logintitle_view_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetTextModeChg(ddl_logintitle_view, xltr_title_view, txt_logintitle_cont, "표시할 파일의 절대 경로를 입력해 주세요. (예: c:\\Inetpub\\wwwroot\\pelmelor\\tail.htm)");
		}

		// 첫 번 째 게시판 얻기
		private String GetLoadFirstBoard()
		{
			// Stays empty unless the query returns a non-empty value, so having no boards and a
			// failed query both yield "".
			String sBNo = String.Empty;
			SqlConnection objConn = null;

			try
			{									
				DBUtil.DBConnection(ref objConn);					

				// The lowest board number is used only as the board the preview page renders.
				String sQrySel = "select top 1 board_no from nb_boardset order by board_no asc";
				object obj = SqlHelper.ExecuteScalar(objConn, CommandType.Text, sQrySel);
				if(obj != null && !NBUtil.StrEmptyChk(obj.ToString()))
				{
					sBNo = obj.ToString();
				}
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally 
			{		
				DBUtil.DBConnDispose(ref objConn);
			}

			return sBNo;
		}

		//----[ 미리 보기 ]-----
		private void imbbtn_design_preview_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			SqlConnection objConn = null;

			try
			{
				DBUtil.DBConnection(ref objConn);
				ArrayList rsArr = NBCmnUtil.GetUpdateFields(this.Controls);

				if (rsArr.Count > 0)
				{
					// Rebuilds NB_LoginDesignCfg_PV from scratch each time: drops it if present as
					// a user table, copies the live table, then updates its row 1 with the form
					// values.
					String sAddSql = "IF EXISTS (SELECT * FROM sysobjects WHERE id = object_id(N'NB_LoginDesignCfg_PV') AND OBJECTPROPERTY(id, N'IsUserTable') = 1) \r\n"; 
					sAddSql += "DROP TABLE NB_LoginDesignCfg_PV \r\n"; 
					sAddSql += "SELECT * INTO NB_LoginDesignCfg_PV FROM NB_LoginDesignCfg \r\n"; 
					sAddSql += DBUtil.CreateUpdateQry("NB_LoginDesignCfg_PV", rsArr, "ld_idx = 1");
			
					if (sAddSql.Trim().Length > 0)		
					{				
						int nResult = SqlHelper.ExecuteNonQuery(objConn, CommandType.Text, sAddSql);	

						if (nResult > 0)
						{
							// Without any board the preview cannot open, so the user is told at
							// least one is needed.
							String sBNo = GetLoadFirstBoard();
							if (NBUtil.StrEmptyChk(sBNo)) 
							{								
								NBCmnUtil.ViewAlertMsg(this.Page, "게시판이 1개 이상 생성되어 있어야 합니다.");
							}
							else
							{
								System.IO.StringWriter scriptWriter = new System.IO.StringWriter();
								scriptWriter.WriteLine("<script language=\"javascript\">"); 
								scriptWriter.WriteLine("<!--"); 
								// Passes the board number with mode=LOGIN. The named window
								// NBPrevWin is reused if open, and a blocked popup triggers an
								// alert.
								scriptWriter.WriteLine("\tvar objPrevWin = window.open ('/PelmeLor/BoardPreview.aspx?bno=" + sBNo + "&mode=LOGIN', 'NBPrevWin', 'width=800,height=600,scrollbars=yes');");
								scriptWriter.WriteLine("\tif (objPrevWin == null)");
								scriptWriter.WriteLine("\t\talert ('새창 띄우기가 차단되어 있습니다.');");
								scriptWriter.WriteLine("\telse");
								scriptWriter.WriteLine("\t\tobjPrevWin.window.focus();"); 
								scriptWriter.WriteLine("//-->"); 
								scriptWriter.WriteLine("</script>");

								// The NBPrevWin key keeps the startup script from being registered
								// twice in one response.
								this.Page.RegisterStartupScript("NBPrevWin", scriptWriter.ToString());	
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally 
			{
				DBUtil.DBConnDispose(ref objConn);
			}
		}
	}
}
