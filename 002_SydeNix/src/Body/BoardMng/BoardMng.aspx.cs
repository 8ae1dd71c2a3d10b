/*
 * Serves the admin console page for boards, groups and members, and sends visitors who are not
 * logged in as admins back to the site root. The first load shows the date, runs the app/DB
 * version check and shows the admin's name. Every load then does the rest in a fixed order.
 * MenuPosSave records the requested `pgc` sub-page into one of three hidden fields.
 * DisplayBoardMenu builds the group/board menu from the database, and its links read those hidden
 * fields. UserControlLoad places the user control named by `pgc` in the content placeholder. Any
 * exception is shown to the user as an alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;	
using BoardLib ;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;
using SydeNix.VerCheck;

namespace SydeNix.Body.BoardMng
{
	/// <summary>
	/// BoardMng의 요약 설명입니다.
	/// </summary>
	public class BoardMng : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_admin_id;
		protected System.Web.UI.WebControls.Label lbl_admin_level;		
		protected System.Web.UI.WebControls.Label lbl_page_name;
		protected System.Web.UI.WebControls.PlaceHolder plc_page_cont;
		protected System.Web.UI.WebControls.LinkButton btnSignOut;
		protected System.Web.UI.WebControls.Literal ltr_now_date;
		protected System.Web.UI.WebControls.Table tbl_board_list;
		protected System.Web.UI.WebControls.Literal ltr_appversion_info;
		protected System.Web.UI.WebControls.Literal ltr_dbversion_info;
		protected System.Web.UI.WebControls.HyperLink hyp_db_backup;
		protected System.Web.UI.WebControls.HyperLink hyp_db_state;		
		protected System.Web.UI.WebControls.HyperLink hyp_file_arrange;
		protected System.Web.UI.WebControls.HyperLink hyp_find_all;
		protected System.Web.UI.WebControls.HyperLink hyp_board_manual;
		protected System.Web.UI.WebControls.HyperLink hyp_mem_mng;
		protected System.Web.UI.WebControls.HyperLink hyp_board_create;
		protected System.Web.UI.WebControls.Panel pnl_auth_deny;
		protected System.Web.UI.WebControls.HyperLink hyp_level_mng;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_mem_url;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_group_url;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_board_url;
		protected System.Web.UI.WebControls.HyperLink hyp_group_add;
		protected System.Web.UI.WebControls.HyperLink hyp_pelmelor_cfg;
		protected System.Web.UI.WebControls.HyperLink hyp_report;
		/// <summary>
		/// Read by the page markup for the help link; SetManualPageUrl fills it on every admin
		/// request.
		/// </summary>
		public string ManualPageUrl = string.Empty;		
		/// <summary>
		/// Emitted into markup; stays null unless the query string has vm=S, which turns it into an
		/// inline display:none style.
		/// </summary>
		public string pbVisibleStyle;
		
		private void Page_Load(object sender, System.EventArgs e) {
           try {
				if(NBAdminUtil.isAdminLogin()) 
				{	
					if(!IsPostBack) 
					{
						// The `ddd` pattern gives the abbreviated day name in the current culture,
						// followed by the quoted literal text.
						ltr_now_date.Text = DateTime.Now.ToString("yyyy.MM.dd ddd'요일'");

						DoVersionCheck();
						DisplayAdminInfo();
					}
					// Must run before DisplayBoardMenu, because the GetCurrNav_* helpers that
					// build the menu links read the hidden fields set here.
					MenuPosSave();
					DisplayBoardMenu() ;
					UserControlLoad();
					SetManualPageUrl();
					SetBoardDisp();
				}
				else
				{
					// endResponse is false, so no ThreadAbortException is raised; Page_Load simply
					// returns after the redirect.
					Response.Redirect("../../Default.aspx", false);
				}
			} catch (Exception exc) {
				NBCmnUtil.ViewAlertMsg(this.Page, exc.Message);
			}	
		}


		private void SetBoardDisp() {
			string v = NBCmnUtil.QStrLoad("vm"); 
			if(! NBUtil.StrEmptyChk(v)) { 
				// The match ignores case and surrounding spaces, so " s " also hides the marked
				// part; any other value leaves pbVisibleStyle unset.
				if(v.ToUpper().Trim().Equals("S")) { 
					pbVisibleStyle = "style=\"display : none;\"";
				}
			} 
		}


		private void SetManualPageUrl() {
			string strPgc = NBCmnUtil.QStrLoad("pgc");
			if(!NBUtil.StrEmptyChk(strPgc))
			{
				// The first path segment picks the manual file, and the full `pgc` becomes the
				// anchor. For example, "MemberPage/MemMng.ascx" gives
				// "Manual/SydeNixManual_Mem.html#MemberPage/MemMng.ascx". Unknown folders fall
				// back to the group manual.
				string[] sRetPage = strPgc.Split('/');
				switch(sRetPage[0].ToUpper())
				{
					case "MEMBERPAGE" : 
						ManualPageUrl = "Manual/SydeNixManual_Mem.html#" + strPgc;
						break;
					case "GROUPPAGE" :
					case "BOARDPAGE" :
						ManualPageUrl = "Manual/SydeNixManual_Group.html#" + strPgc;
						break;
					case "BOARDUTIL" :
						ManualPageUrl = "Manual/SydeNixManual_Etc.html#" + strPgc;
						break;
					default :
						ManualPageUrl = "Manual/SydeNixManual_Group.html#" + strPgc;
						break;
				}
			}
			else
			{
				// With no `pgc`, the group manual opens without an anchor.
				ManualPageUrl = "Manual/SydeNixManual_Group.html";
			}

		}

		private void MenuPosSave()
		{
			string sCurrPageName = NBCmnUtil.QStrLoad("pgc");

			// Each section's hidden field changes only when the current page lies in that
			// section's folder, so the other sections keep their last page across postbacks.
			if(! NBUtil.StrEmptyChk(sCurrPageName) && sCurrPageName.ToUpper().StartsWith("MEMBERPAGE")) {
				hid_mem_url.Value = sCurrPageName; 
			}

			// "GroupPage/GroupMng.ascx" is never stored, so the group menu links never return to
			// that page.
			if(! NBUtil.StrEmptyChk(sCurrPageName) && sCurrPageName.ToUpper().StartsWith("GROUPPAGE") &&
				! sCurrPageName.ToUpper().StartsWith("GROUPPAGE/GROUPMNG.ASCX")) {
				hid_group_url.Value = sCurrPageName; 
			}

			if(! NBUtil.StrEmptyChk(sCurrPageName) && sCurrPageName.ToUpper().StartsWith("BOARDPAGE")) {
				hid_board_url.Value = sCurrPageName; 
			}
		}
		
		/// <summary>
		/// 회원관리 화면
		/// </summary>
		/// <returns></returns>
		private string GetCurrNav_MEM() {
			string sRetUrl = string.Empty;

			string sPath = hid_mem_url.Value; 
			if(NBUtil.StrEmptyChk(sPath)) {
				sRetUrl = "MemberPage/MemMng.ascx";
			} 
			else 
			{
				sRetUrl = sPath;
			}
			return sRetUrl;
		}

		/// <summary>
		/// 그룹화면
		/// </summary>
		/// <returns></returns>
		private string GetCurrNav_GROUP() {
			string sRetUrl = string.Empty;

			string sPath = hid_group_url.Value; 
			if(NBUtil.StrEmptyChk(sPath)) {
				sRetUrl = "GroupPage/GroupBoardCfg.ascx";
			} 
			else 
			{
				sRetUrl = sPath;
			}
			return sRetUrl;
		}

		/// <summary>
		/// 게시판 화면
		/// </summary>
		/// <returns></returns>
		private string GetCurrNav_BOARD() {
			string sRetUrl = string.Empty;

			string sPath = hid_board_url.Value; 
			if(NBUtil.StrEmptyChk(sPath)) {
				sRetUrl = "BoardPage/BoardSet.ascx";
			} 
			else 
			{
				sRetUrl = sPath;
			}
			return sRetUrl;
		}


		#region "버전 정보 확인"
		private void DoVersionCheck() {
			//
			// DB 버전을 체크 할 수 있는 처리가 추가되는 경우 
			// DB 버전이 앱서비스의 버전보다 낮으면 DB 버전을 체크할 수 있는 페이지를 실행 하도록 한다.
			// IsVersionCheck는 버전 체크를 할지 여부를 체크 하는 변수.
			//
			if (!NBUtil.StrEmptyChk(System.Configuration.ConfigurationSettings.AppSettings["DB_Ver_Check"]) && !System.Configuration.ConfigurationSettings.AppSettings["DB_Ver_Check"].Equals("1")) {
				return;	
			}			

			string sAppVer = VersionInfo.GetAppVersion();
			string sDbVer = VersionInfo.GetDbVersion();				

			// When the DB version cannot be read, a message is shown and the user is sent to
			// Default.aspx; the version literals stay empty.
			if (NBUtil.StrEmptyChk(sDbVer)) {
				NBCmnUtil.ViewMsgGoUrl(this.Page, "Default.aspx", "DB 버전 정보를 읽어 올 수 없습니다.");
			} else {
				SydeNix.VerCheck.VerCheck oVerCheck = null;
				string strRet;
				string[] sRetVal;
				// If constructing the checker throws, the error is swallowed, the comparison is
				// skipped, and both versions are still displayed.
				try {
					oVerCheck = new SydeNix.VerCheck.VerCheck();
				} catch {
				}
				if (oVerCheck != null) {
					strRet = oVerCheck.VersionCheck(sAppVer, sDbVer);

					// The checker's result is read as "STATUS:DETAIL". "OK:DBUPGRADE" sends the
					// user to the upgrade page, any other OK detail passes, and a non-OK status
					// throws to Page_Load's alert.
					sRetVal = strRet.Split((char)':');
					switch (sRetVal[0].Trim().ToUpper()) {
						case "OK" :
							switch (sRetVal[1].Trim().ToUpper()) {
								case "DBUPGRADE" :
									NBCmnUtil.ViewMsgGoUrl(this.Page, "../../PelmeLorUpgrade/SysUpgrade.aspx", "PelmeLor의 DB가 업그레이드 되었습니다.\\n\\nDB 업그레이드 작업을 진행 합니다.");
									break;
							}
							break;
						default :
							throw new Exception("버전 체크 도중 오류가 발생하였습니다.");
					}
				}
				
				ltr_appversion_info.Text = sAppVer;
				ltr_dbversion_info.Text = sDbVer;
			}			
		}
		#endregion		

		#region "게시판 메뉴 만들기"
		public void DisplayBoardMenu() {

			// The member link reuses the last member page; the report and config links always
			// point to fixed controls.
			hyp_mem_mng.NavigateUrl = "BoardMng.aspx?pgc=" + GetCurrNav_MEM();
			hyp_report.NavigateUrl = "BoardMng.aspx?pgc=Report/MemberReport.ascx";
			hyp_pelmelor_cfg.NavigateUrl = "BoardMng.aspx?pgc=AppCfg/BoardSetEdit.ascx";
				

			SqlConnection dbSqlConn = null;

			try {
				DBUtil.DBConnection(ref dbSqlConn);

				DataTable oGroupDt = GetGroupList(dbSqlConn);
				DataTable oBoardDt = GetBoardList(dbSqlConn);
				
				// The connection is closed as soon as both tables are loaded, before any
				// rendering; the finally block still disposes it.
				dbSqlConn.Close();

				// 게시판 그룹 목록
				if (oGroupDt.Rows.Count > 0) {
					tbl_board_list.Rows.Clear();

					TableRow oRow = null;
					TableCell oCell = null;

					foreach (DataRow oRowGrp in oGroupDt.Rows) {
						// 그룹 등록
						oRow = new TableRow();
						oCell = new TableCell();
						oCell.Controls.Add(new LiteralControl("<img src='img/folder_open.gif' align='absmiddle'> "));
						
						// 그룹 정보와 연관된 게시판/회원/그룹 메뉴를 선택할 경우
						string sMenuCss = string.Empty;
						// The selected group comes from `gno`, or else from the first three
						// characters of `bno`, so opening a board also highlights its group.
						if (oRowGrp["group_code"].ToString().Equals(GetSelGroupCode())) {
							sMenuCss = "left_me1_S";
						} else {
							sMenuCss = "left_me1";
						}

						oCell.Controls.Add(new LiteralControl("<a class=\"" + sMenuCss + "\" href=\"BoardMng.aspx?pgc=" + Server.HtmlEncode(GetCurrNav_GROUP()) + "&gno=" + oRowGrp["group_code"].ToString() + "\">" + oRowGrp["group_name"].ToString() + "</a>"));
						oRow.Cells.Add(oCell);
						tbl_board_list.Rows.Add(oRow);

						// 게시판 등록
						DataRow[] arrBoard = oBoardDt.Select("board_no LIKE '" + oRowGrp["group_code"].ToString() + "%'", "board_no asc");
						if (arrBoard.Length > 0) {
							foreach (DataRow oRowBoard in arrBoard) {
								oRow = new TableRow();
								oCell = new TableCell();

									oCell.Controls.Add(new LiteralControl("&nbsp;&nbsp;<img src='img/folder_close.gif' align='absmiddle'> "));
									// 게시판 그룹 정보와 연관된 게시판/회원/그룹 메뉴를 선택할 경우

									string sBoardCss = string.Empty;
									// Three styles are used: the selected board, any board in the
									// selected group, and all other boards.
									if (oRowBoard["board_no"].ToString().Equals(GetSelBoardNo())) {
										sBoardCss = "left_me2_S";
									} else if (oRowGrp["group_code"].ToString().Equals(GetSelGroupCode())) {
										sBoardCss = "left_me2_GS";
									} else {
										sBoardCss = "left_me2";
									}

                                    // The link carries the board number and the URL-encoded board
                                    // name, and targets the last-visited board-section page.
                                    string strLinkString = "<a class=\"" + sBoardCss + "\" href=\"BoardMng.aspx?pgc=" + Server.HtmlEncode(GetCurrNav_BOARD()) + "&bno=" + oRowBoard["board_no"].ToString() + "&bnm=" + Server.UrlEncode(oRowBoard["board_name"].ToString()) + "\">";  
									strLinkString += oRowBoard["board_name"].ToString() + "</a>";                                    
								    oCell.Controls.Add(new LiteralControl(strLinkString));
                                                                               

									// The extra icon opens the board's public LIST view in a new
									// window.
									oCell.Controls.Add(new LiteralControl(" <a href='" + NBUtil.GetBoardTransLink(oRowBoard["board_no"].ToString(), "LIST") + "' target='_blank'><img src='Images/icon_view_01.gif' align='absmiddle' border='0'></a>"));
										oRow.Cells.Add(oCell);
										tbl_board_list.Rows.Add(oRow);
								
							}
						}

						// 게시판 목록 끝 선 및 줄바꿈
						oRow = new TableRow();
						oCell = new TableCell();
						oCell.Height= 2;						
						oRow.Cells.Add(oCell);
						tbl_board_list.Rows.Add(oRow);

						oRow = new TableRow();
						oCell = new TableCell();
						oCell.Height= 1;
						oCell.BackColor = System.Drawing.Color.FromName("#f3f3f3"); 
						oRow.Cells.Add(oCell);
						tbl_board_list.Rows.Add(oRow);

						oRow = new TableRow();
						oCell = new TableCell();
						oCell.Height= 5;
						oRow.Cells.Add(oCell);
						tbl_board_list.Rows.Add(oRow);
					}
				}
			} catch (Exception exc) {
				NBCmnUtil.ViewAlertMsg(this.Page, exc.Message);
			} finally {
				DBUtil.DBConnDispose(ref dbSqlConn);
			}
		}
		
		private string GetSelGroupCode()
		{
			string sRetGroupCode = string.Empty;

			string sGroupCode = NBCmnUtil.QStrLoad("gno");

			if(!NBUtil.StrEmptyChk(sGroupCode))
			{
				sRetGroupCode = sGroupCode;
			}
			else
			{
				string sBoardNo = NBCmnUtil.QStrLoad("bno");
				if(!NBUtil.StrEmptyChk(sBoardNo))
				{
					// Assumes board numbers begin with a three-character group code.
					sRetGroupCode = sBoardNo.Substring(0,3);
				}
			}

			return sRetGroupCode;
		}

		private string GetSelBoardNo()
		{
			string sRetBoardNo = string.Empty;
			string sBoardNo = NBCmnUtil.QStrLoad("bno");

			if(!NBUtil.StrEmptyChk(sBoardNo))
			{
				sRetBoardNo = sBoardNo;
			}

			return sRetBoardNo;
		}

		public DataTable GetGroupList(SqlConnection dbSqlConn) {
			DataSet ds = null;

				// The caller owns the open connection; only the first result table of the group
				// query is returned.
				ds = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, AdminQryLib.GroupList());
			return ds.Tables[0];
		}

		
		public DataTable GetBoardList(SqlConnection dbSqlConn) {
			DataSet ds = null;

				// Same contract as GetGroupList, using the simple board list query.
				ds = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, AdminQryLib.BoardListSimple());
			return ds.Tables[0];
		}
		#endregion

		#region "페이지 가져오기"
		public void UserControlLoad() {
			try {
				string sPath = string.Empty;
				if (NBUtil.StrEmptyChk(Request.QueryString["pgc"])) {
					// Without `pgc`, the content area shows the TotalState control from
					// CommonPage.
					sPath = ConfigurationSettings.AppSettings["SydeNixPath"] + "/Body/MngPages/CommonPage/TotalState.ascx";
				} else {
					// A `pgc` with any ".." segment is refused, so the loaded path stays under
					// Body/MngPages.
					if (!IsMngPagesSubPath(Request.QueryString["pgc"])) {
						throw new Exception("잘못된 페이지 경로입니다.");
					}
					sPath = ConfigurationSettings.AppSettings["SydeNixPath"] + "/Body/MngPages/" + Request.QueryString["pgc"];
				}
				
				//*** Control 인스턴스 가져오기
				if (sPath.Length > 0) {
					Control oControl  = this.LoadControl(sPath);
					// A fixed ID gives the loaded control the same ID on every request, which
					// keeps its postback and view-state handling working.
					oControl.ID = "UserPageControl";

					if (oControl != null) {
						// 지정된 콘트롤이 없는 경우에는 새롭게 생성하고, 있는 경우에는 
						// 기존 콘트롤을 제거하고 오류가 발생하더라도 원본이 손상되는 경우를 
						// 피하기 위해서하나의 오브젝트를 복사하여 콘트롤 영역의 가장 위에 표시
						if (!plc_page_cont.Controls.Contains(oControl)) {
							if (plc_page_cont.Controls.IndexOf(oControl) > -1) {
								plc_page_cont.Controls.RemoveAt(plc_page_cont.Controls.IndexOf(oControl));
							}
							plc_page_cont.Controls.Add(oControl);
						}
					
					}
				}
			} catch (Exception exc) {
				NBCmnUtil.ViewAlertMsg(this.Page, exc.Message);
			}
		}

		private static bool IsMngPagesSubPath(string sPage) {
			// Splits on both slash kinds and checks every trimmed segment. "MemberPage/../x.ascx"
			// returns false, while "MemberPage/MemMng.ascx" returns true.
			foreach (string sPart in sPage.Split('/', '\\')) {
				if (sPart.Trim().StartsWith("..")) {
					return false;
				}
			}
			return true;
		}
		#endregion

		#region "Web Method"
		#region 웹 폼 디자이너에서 생성한 코드
		/// <summary>
		/// Wires the sign-out click and Page_Load before base.OnInit.
		/// </summary>
		override protected void OnInit(EventArgs e) {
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
			this.btnSignOut.Click += new System.EventHandler(this.btnSignOut_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void DisplayAdminInfo() {
			// The super admin is recognised by comparing the member-number cookie with
			// NBLib.SuperAdmin. Only that admin's name links to the AdminInfoWinOpen script.
			if(NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin)) 
			{
				lbl_admin_id.Text = "<a href='javascript:AdminInfoWinOpen();'>" + GetAdminMemInfo() + "</a>";
				lbl_admin_level.Text = "최고 관리자";
			} 
			else 
			{
				lbl_admin_id.Text = GetAdminMemInfo();
				lbl_admin_level.Text = "일반 관리자";
			}
		}


		private string GetAdminMemInfo ()
		{
			string sRetAdminInfo = string.Empty;
			SqlConnection dbSqlConn = null;

			try
			{
				DBUtil.DBConnection(ref dbSqlConn);

				StringWriter sSQLString = new StringWriter();
				// Returns a single "id(name)" string for the member whose guest_no matches the
				// cookie.
				sSQLString.WriteLine("SELECT mem_id + '(' + mem_name + ')' FROM NB_MemberData WHERE guest_no = @guest_no");

				SqlCommand oCmd = new SqlCommand(sSQLString.ToString(), dbSqlConn);
				string sMemberNo = NBCmnUtil.GetCookieValue("SYDENIX_MBNO");
				// A missing cookie is sent as DBNull, so the query finds no row.
				oCmd.Parameters.Add(new SqlParameter("@guest_no", sMemberNo == null ? (object)DBNull.Value : sMemberNo));

				// When no row matches, the scalar is null; the resulting exception is caught
				// below, an alert is shown, and an empty string is returned.
				string sAdminInfo = (oCmd.ExecuteScalar()).ToString();

				if(!NBUtil.StrEmptyChk(sAdminInfo))
				{
					sRetAdminInfo = sAdminInfo;
				}
			}
			catch (Exception exc)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, exc.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref dbSqlConn);
			}

			return sRetAdminInfo;
		}

		private void btnSignOut_Click(object sender, EventArgs e) {	
			// Both admin cookies are overwritten with empty values before the redirect to the site
			// root, which shows no message.
			NBCmnUtil.SaveCookiValue("SYDENIX_MBNO", string.Empty, 10.0D);
			NBCmnUtil.SaveCookiValue("SYDENIX_ADMINGROUP", string.Empty, 10.0D);
			NBCmnUtil.ViewMsgGoUrl(this.Page, "../../Default.aspx", string.Empty);
		}
		#endregion
	}
}
