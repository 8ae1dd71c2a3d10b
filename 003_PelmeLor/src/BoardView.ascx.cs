/*
 * Renders one board post inside a user control. On load it resolves the board and query settings,
 * checks read permission and the per-post password, and then fills the navigation links, field
 * visibility, the post body, comments, the neighbouring-post links, an optional post list and the
 * attached files. Each database step calls a stored procedure whose name is the base name plus the
 * board number, and each step opens and disposes its own connection. mPageQryInfo and mBoardCfg
 * are filled first by do_init_set and read by every later method. The comment-submit and recommend
 * postback handlers run after that load sequence and rely on its results.
 */
namespace PelmeLor
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Data.SqlClient;
	using System.Text;
	using System.Web.UI;
    using System.Web.UI.HtmlControls;
	using System.Text.RegularExpressions;
	using System.IO;
	using System.Xml;
	using BoardLib;
		
	/// <summary>
	/// The protected control fields are bound by name to the server controls in the control's
	/// markup. Their Text and Visible values are set during the load sequence and are read again by
	/// the postback handlers.
	/// </summary>
	public abstract class BoardView : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.HyperLink lnk_HomeBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_AdminBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_LoginBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_LogoutBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_SignupBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_MyinfoBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_MemoBoxBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_WriteBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_GoListBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_Admutil;
		protected System.Web.UI.WebControls.HyperLink lnk_RssLnk;
		protected System.Web.UI.WebControls.HyperLink lnk_ReplyBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_ModifyBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_DeleteBtn;
		protected System.Web.UI.WebControls.Literal ltr_CmmtListBind;
		protected System.Web.UI.WebControls.Label WNLblReadCnt;
		protected System.Web.UI.WebControls.Label WNLblVoteCnt;
		protected System.Web.UI.WebControls.Label WNLblWriteday;
		protected System.Web.UI.WebControls.Label WNLblIpAddress;
		/// <summary>
		/// Starts false for each request. It is set true once chk_private passes, which prevents a
		/// repeat password check in the same request.
		/// </summary>
		protected bool chkPass = false;
		protected System.Web.UI.WebControls.ImageButton WBImgVote;
		protected System.Web.UI.HtmlControls.HtmlTable HTTblOuterTable;
		protected System.Web.UI.WebControls.Label WNLblSubject;
		protected System.Web.UI.WebControls.Label WNLblName;
		protected System.Web.UI.WebControls.Label WNLblEmail;
		protected System.Web.UI.WebControls.Label WNLblLink1;
		protected System.Web.UI.WebControls.Label WNLblLink2;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrFile;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrLink1;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrLink2;
		protected System.Web.UI.WebControls.Label WNLblHomepg;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrHomepg;
		protected System.Web.UI.WebControls.Label WNLblContent;
		protected System.Web.UI.HtmlControls.HtmlTable HTTblPrevCont;
		protected System.Web.UI.HtmlControls.HtmlTableCell HTTdPrevCont;
		protected System.Web.UI.HtmlControls.HtmlTable HTTblNextCont;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrNextCont;
		protected System.Web.UI.HtmlControls.HtmlTableCell HTTdNextCont;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrOuterBoardList;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrOuterCmtList;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrOuterCmtWrite;
		protected System.Web.UI.HtmlControls.HtmlTable HTTblBoardList;
		protected System.Web.UI.WebControls.Literal WNLtrPaging;
		protected System.Web.UI.HtmlControls.HtmlTable HTTblPaging;
		protected System.Web.UI.HtmlControls.HtmlTable HTTblCmtTable;
		protected System.Web.UI.HtmlControls.HtmlTableCell HTTdUpFile;
		protected System.Web.UI.WebControls.TextBox WNTxtCmtContent;
		protected System.Web.UI.WebControls.TextBox WNTxtCmtName;
		protected System.Web.UI.WebControls.TextBox WNTxtCmtPwd;
		protected System.Web.UI.HtmlControls.HtmlImage HTCmtPassImg;
		protected System.Web.UI.WebControls.ImageButton WBImgCmtOk;
		protected System.Web.UI.WebControls.Label WNLblCmtMbName;
		protected System.Web.UI.WebControls.Literal ltr_BoardListBind;


		#region ControlPropertySet
		/// <summary>
		/// Filled by reference in do_init_set through nb_utils.GetGlobalValue. It supplies the
		/// board number, post index, current page, search state and category to every link builder
		/// and stored procedure call in this control.
		/// </summary>
		public BoardLib.NBLib.PageQryStr mPageQryInfo;		// 페이지 링크조합 정보구조체
		public BoardLib.NBLib.CurBoardCfg mBoardCfg;		// 게시판 환경설정 구조체
		public String BoardTitleContent;					// 보드 타이틀 컨텐츠

		/// <summary>
		/// MemSignImg, MusicPlayFile and MusicPlayDesc are public strings that stay null unless
		/// BoardDataBind or DoUpFileBind find a signature image or a playable attachment.
		/// </summary>
		public String MemSignImg;
		public String MusicPlayFile;
		public String MusicPlayDesc;

		public BoardQryLib QryLib;

		/// <summary>
		/// gBoardNo and gViewMode are exposed through the BoardNo and ViewMode properties and
		/// handed to GetGlobalValue. gBoardNo is also used when checking whether this visit was
		/// already counted.
		/// </summary>
		public string gBoardNo;
		public string gViewMode;
		public string BoardNo
		{
			get	{return gBoardNo;}
			set	{gBoardNo = value;}
		}

		public string ViewMode
		{
			get	{return gViewMode;}
			set	{gViewMode = value;}
		}

		/// <summary>
		/// Created only after GetGlobalValue succeeds, so it can still be null when Page_Load's
		/// finally block runs. That is why the dispose call is guarded.
		/// </summary>
		private data_proc do_data_proc;
		#endregion


		//**************************************************************************
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Any exception raised during initialisation, including the missing-post message
			// thrown by BoardDataBind, ends up here and is shown to the user as an alert.
			try 
			{
				do_init_set();
			} 
			catch (System.Exception ex) 
			{
				// Discards the output buffered so far, so the page shows only the alert and not a
				// half-built post.
				Response.Clear();
				NBCmnUtil.ViewAlertMsg(Page, ex.Message);
			}
			finally
			{
				if(do_data_proc != null)
					do_data_proc.Dispose();
			}
		}

		/// <summary>
		/// 전체보기 초기 설정
		/// </summary>
		private void do_init_set()
		{
			try 
			{
				// All work depends on GetGlobalValue returning true. When it returns false, the
				// control renders its markup defaults and no error is raised.
				if(nb_utils.GetGlobalValue(ref mPageQryInfo, ref mBoardCfg, gBoardNo, gViewMode) == true)
				{
					// Both helpers are keyed by the resolved board number from the query info, not
					// by the raw BoardNo property.
					do_data_proc = new data_proc(mPageQryInfo.sBoardNo);
					QryLib = new BoardQryLib(mPageQryInfo.sBoardNo);

					// 보드 타이틀 컨텐츠 설정
					NBUtil.SetDisplayType(ref BoardTitleContent,
						mBoardCfg.bnd_boardtitle_view,
						mBoardCfg.bnd_boardtitle_cont.Replace("[BRD_NAME]", mBoardCfg.bnc_board_name));
				
					// 읽기권한 체크
					if(chk_contview_allow() == false)
					{
						// Sends the visitor back to the board list with a message, and the return
						// skips every later binding step.
						NBCmnUtil.ViewMsgGoUrl(Page
							, NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LIST")
							, "글보기 권한이 없거나 올바른 글 번호가 아닙니다.");
						return;
					}

					// 보기 비밀번호 설정
					if(NBUtil.isUseChk(mBoardCfg.bnc_private_use) == true && chkPass == false
						&& !(IsPostBack && (mPageQryInfo.sBoardNo + "_" + mPageQryInfo.sIdxNo).Equals(Session["PrivatePassIdx"])))
					{
						// Reached only when the board enables private posts, this request has not
						// yet passed the check, and this is not a postback for a post already
						// unlocked in the session. Without that postback exemption, comment and
						// recommend clicks on a locked post would be bounced back to the password
						// window.
						if(chk_private() == false)
						{
							string sCookieStr = Request.Url.Query;
							// Passes the original query string to the password window so it can
							// return to the same post. Redirect with false does not end the
							// request, so the explicit return is what stops further binding.
							Response.Redirect("Common/PrivateWin.aspx" + sCookieStr, false);
							return;
						}
						else
						{
							chkPass = true;
							// The session key is the board number and post index joined by an
							// underscore; for example, board free and post 42 give "free_42".
							// chk_private and the postback test above compare against this same
							// string.
							Session["PrivatePassIdx"] = mPageQryInfo.sBoardNo + "_" + mPageQryInfo.sIdxNo;
						}
					}

					// The order matters. set_page_display sets HTTrHomepg visible from the board
					// settings, and BoardDataBind later hides it when the post has no homepage.
					// Running these steps in the other order would show an empty homepage row. The
					// vote-count label text set here is also what WBImgVote_Click increments
					// later.
					set_pagebutton();					// 페이지 상의 각종 링크를 설정해 준다.
					set_page_display();					// 페이지 뷰의 출력 항목을 설정해 준다.
					BoardDataBind();					// 글내용 데이터 바인드

					// 코멘트 리스트 바인드
					if(NBUtil.chkLvlRole(
						mBoardCfg.bps_level_info
						, NBLib.UserLvlRole.ViewCmmt) == true)
					{
						// CmmtBind also checks that comments are enabled on the board, so both the
						// ViewCmmt role and that setting must allow it.
						CmmtBind();
					}

					// 게시판 목록 테이블을 설정한다.
					NBUtil.SetBoardListTblCfg(mBoardCfg, HTTblOuterTable);
				}
			} 
			catch (System.Exception ex) 
			{
				// Passes the exception up to Page_Load, which clears the response and alerts the
				// message.
				throw ex;
			}
		}

		/// <summary>
		/// 글보기 읽기 권한 체크
		/// </summary>
		private bool chk_contview_allow()
		{
			// Both the board number and the post index must be non-empty, because later steps
			// parse the index with int.Parse and build procedure names from the board number.
			bool contview_allow = false;

			// 읽기권한 체크
			if(	NBUtil.chkLvlRole(mBoardCfg.bps_level_info, NBLib.UserLvlRole.ViewContent)
				&& !NBUtil.StrEmptyChk(mPageQryInfo.sBoardNo)
				&& !NBUtil.StrEmptyChk(mPageQryInfo.sIdxNo))
			{
				contview_allow = true;
			}

			return contview_allow;
		}

		/// <summary>
		/// 보기 비밀번호
		/// </summary>
		private bool chk_private()
		{
			// The procedure returns the post's own private flag. If the post is not private, or
			// the viewer is an admin, the check passes without consulting the session.
			SqlConnection sqlConn = null;
			try
			{
				bool PrivateChk = false;

				DBUtil.DBConnection(ref sqlConn);
				string bpr_private_yn = SqlHelper.ExecuteScalar(sqlConn, CommandType.StoredProcedure
					, "nbsp_chk_private_"+mPageQryInfo.sBoardNo
					, new SqlParameter("@idx_no", mPageQryInfo.sIdxNo)).ToString();

				// 암호사용이 설정되어 있지 않은 경우
				if(NBUtil.isUseChk(bpr_private_yn) == false)
				{
					// NO Action
					PrivateChk = true;
				}
				else
				{
					
					// 사용자 레벨정보로 관리자 로그인 여부를 체크한다.
					if(NBUtil.isAdminLogin(mBoardCfg.bps_level_info) == true)
					{
						// 통과시킨다.
						PrivateChk = true;
					}
					else
					{
						// 비밀번호 창(PrivateWin)에서 비밀번호를 맞혔는지를 세션으로 확인한다.
						if((mPageQryInfo.sBoardNo + "_" + mPageQryInfo.sIdxNo).Equals(Session["PrivatePassIdx"]))
						{
							// Passes only when the session key matches this board and post,
							// meaning the password window accepted the password earlier. In every
							// other case PrivateChk stays false.
							return true;
						}
					}
				}

				return PrivateChk;
			}
			catch (System.Exception ee)
			{
				throw ee;
			}
			finally
			{
				// Runs on every path, including the early return above, so the connection is
				// always released.
				DBUtil.DBConnDispose(ref sqlConn);
			}
		}

		#region Web Form Designer generated code
		//****************************************************************************************
		//****************************************************************************************
		//****************************************************************************************
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Designer 지원에 필요한 메서드입니다.
		///		이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
			this.WBImgVote.Click += new System.Web.UI.ImageClickEventHandler(this.WBImgVote_Click);
			this.WBImgCmtOk.Click += new System.Web.UI.ImageClickEventHandler(this.WBImgCmtOk_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		//****************************************************************************************
		//****************************************************************************************
		//****************************************************************************************

		//**************************************************************************
		// Page Button
		/// <summary>
		/// 페이지 각종 버튼의 링크 및 보여주기를 설정한다.
		/// </summary>
		private void set_pagebutton()
		{
			// 관리자 링크가 특별하게 설정되어 있지 않은 경우  
			if(NBUtil.StrEmptyChk(lnk_AdminBtn.NavigateUrl))
			{
				// The admin button is driven by an onclick script, not by NavigateUrl. The script
				// receives the SydeNixPath application setting plus "/Default.aspx" and the board
				// number. Like every link below, it is filled only when the markup left it empty,
				// so a skin can supply its own link.
				lnk_AdminBtn.Attributes["onclick"] = "BoardList_Admin('"
					+ System.Configuration.ConfigurationSettings.AppSettings["SydeNixPath"]
					+ "/Default.aspx', '" + mPageQryInfo.sBoardNo + "');";
			}

			// 쪽지함 링크가 특별하게 설정되어 있지 않은 경우  
			if(lnk_MemoBoxBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				lnk_MemoBoxBtn.NavigateUrl = "javascript:BoardList_Memobox()";
			}

			// 홈으로 링크가 특별하게 설정되어 있지 않은 경우  
			if(lnk_HomeBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				lnk_HomeBtn.NavigateUrl = mBoardCfg.bnc_homebtn_url;
			}

			// 목록 버튼 설정
			if(lnk_GoListBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				// The list link keeps the category and the page and search state, so the visitor
				// returns to the same list view they came from.
				lnk_GoListBtn.NavigateUrl = NBUtil.GetBoardTransLink_WithCat(mPageQryInfo.sBoardNo, mPageQryInfo.sCatName, mPageQryInfo);
			}

			// 글쓰기 버튼 설정
			if(lnk_WriteBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				lnk_WriteBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "WRITE", mPageQryInfo, "");
			}

			// 로그인 버튼 설정
			if(lnk_LoginBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				lnk_LoginBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LOGIN", mPageQryInfo);
			}

			// 로그아웃 버튼 설정
			if(lnk_LogoutBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				lnk_LogoutBtn.NavigateUrl = "javascript:NBLogoutProc();";
			}

			// 회원정보 버튼 설정
			if(lnk_MyinfoBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				lnk_MyinfoBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "MYINFO", mPageQryInfo);
			}

			// 회원가입 버튼 설정
			if(lnk_SignupBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				lnk_SignupBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "JOIN", mPageQryInfo);
			}

			// 답변 버튼 설정 ------------------
			if(lnk_ReplyBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				// Uses a longer overload than the other buttons. It passes the current page, the
				// search flag, the search text, the search option, the current post index, the
				// literal "1" and the category.
				lnk_ReplyBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "WRITE"
					, mPageQryInfo.nGoPage.ToString(), NBUtil.ConvBoolToStr(mPageQryInfo.bSearchYN)
					, mPageQryInfo.sSearchTxt, mPageQryInfo.nSearchOpt.ToString(), mPageQryInfo.sIdxNo, "1"
					, mPageQryInfo.sCatName);
			}

			// 수정 버튼 설정 ------------------
			if(lnk_ModifyBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				lnk_ModifyBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo
					, "MODIFY", mPageQryInfo, mPageQryInfo.sIdxNo);
			}

			if(lnk_DeleteBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				// The delete URL is built normally and then wrapped as the argument of the
				// client-side BoardView_Delete function, so the script decides whether to navigate
				// to it.
				lnk_DeleteBtn.NavigateUrl = "javascript:BoardView_Delete('" 
					+ NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo
						,	"DELETE"
						,	mPageQryInfo, mPageQryInfo.sIdxNo) + "');";
			}

			// 버튼의 보여주기를 설정한다.
			NBLib.PageBtnView page_btn_view = NBUtil.GetBtnViewSet(mBoardCfg);	// 페이지에 표시할 버튼을 가져온다.

			// Visibility comes from the flags returned by GetBtnViewSet. The modify button has no
			// flag of its own and follows write_btn.
			lnk_HomeBtn.Visible = page_btn_view.home_btn;
			lnk_WriteBtn.Visible = page_btn_view.write_btn;
			lnk_ModifyBtn.Visible = page_btn_view.write_btn;
			lnk_AdminBtn.Visible = page_btn_view.admin_btn;
			lnk_LoginBtn.Visible = page_btn_view.login_btn;
			lnk_LogoutBtn.Visible = page_btn_view.logout_btn;
			lnk_SignupBtn.Visible = page_btn_view.signup_btn;
			lnk_MyinfoBtn.Visible = page_btn_view.myinfo_btn;
			lnk_MemoBoxBtn.Visible = page_btn_view.memo_box;
			lnk_ReplyBtn.Visible = page_btn_view.replay_btn;
			lnk_DeleteBtn.Visible = page_btn_view.delete_btn;
			
			// For a logged-in visitor, the URL-decoded MBNAME cookie becomes the bold member name.
			// cmmt_input_valid later treats an empty label as a sign that the login has lapsed.
			if(NBUtil.isLogin() == true)
			{
				WNLblCmtMbName.Visible = true;
				WNLblCmtMbName.Text = "<b>" + Server.UrlDecode(Request.Cookies["MBNAME"].Value) + "</b>";
			}

			// 리스트 그리기 전용 추가분
			WBImgCmtOk.Attributes.Add("onclick", "return NB_Cmt_Ok()");
		}
		//**************************************************************************

		//**************************************************************************
		/// <summary>
		/// 화면에 출력되는 항목을 설정
		/// </summary>
		private void set_page_display()
		{
			// 화면의 출력을 첨부한다.
			bool useemail = false
				,hituse = false
				,gooduse = false
				,wdatechk = false
				,ipuse = false
				,homepage = false;
		
			// One bit mask is chosen by viewer type, and every display setting below is tested
			// against that same mask. This lets a board show a field to admins but hide it from
			// ordinary visitors.
			int useview = 0;
			if(NBUtil.isAdminLogin(mBoardCfg.bps_level_info) == true)
			{
				// 관리자 화면 설정
				useview = NBLib.ViewModeBit.AdminViewUseFlag;
			}
			else
			{
				// 일반 사용자 화면 설정
				useview = NBLib.ViewModeBit.NormViewUseFlag;
			}

			if(NBCmnUtil.ChkBitFlag(mBoardCfg.bnc_email_use, useview) == true)
				useemail = true;

			if(NBCmnUtil.ChkBitFlag(mBoardCfg.bnc_hit_use, useview) == true)
				hituse = true;

			// 레벨 설정 제한 -----------------
			if(NBCmnUtil.ChkBitFlag(mBoardCfg.bnc_good_use, useview)
				&& NBUtil.chkLvlRole(
					mBoardCfg.bps_level_info
					, NBLib.UserLvlRole.GoodUse)
				&& NBUtil.isVoted(mPageQryInfo.sIdxNo) == false)
			{
				// The recommend button needs three things: the board setting, the GoodUse role,
				// and no earlier recommendation of this post according to isVoted. The vote-count
				// label shares this flag, so the count is hidden as well once the visitor has
				// voted.
				gooduse = true;
			}
			// --------------------------------

			if(NBCmnUtil.ChkBitFlag(mBoardCfg.bnc_wdate_use, useview) == true)
				wdatechk = true;

			if(NBCmnUtil.ChkBitFlag(mBoardCfg.bnc_ip_use, useview) == true)
				ipuse = true;

			if(NBCmnUtil.ChkBitFlag(mBoardCfg.bnc_homepage_use, useview) == true)
				homepage = true;

			if(NBCmnUtil.ChkBitFlag(mBoardCfg.bnc_homepage_use, useview) == true)
				homepage = true;
			
			// 완성된 체크분을 대입해 준다.
			WBImgVote.Visible	= gooduse;	// 추천하기
			HTTrHomepg.Visible	= homepage;
			WNLblEmail.Visible	= useemail;
			WNLblReadCnt.Visible = hituse;
			WNLblVoteCnt.Visible = gooduse;	// visible값은 개별적 조건 체크가 있음
			WNLblWriteday.Visible = wdatechk;
			WNLblIpAddress.Visible = ipuse;

			// 코멘트 입력 --------------------
			if(NBUtil.chkLvlRole(mBoardCfg.bps_level_info
					, NBLib.UserLvlRole.CmmtWrite)
				&& NBUtil.isUseChk(mBoardCfg.bnc_cmmt_use) == true)
			{
				// Logged-in members comment under their member name. Guests get name and password
				// boxes instead, which is the visibility that cmmt_input_valid checks on submit.
				HTTrOuterCmtWrite.Visible = true;

				if(NBUtil.isLogin() == true)
				{
					WNLblCmtMbName.Visible = true;
					WNTxtCmtName.Visible	= false;
					WNTxtCmtPwd.Visible	= false;
					HTCmtPassImg.Visible	= false;
				}
				else
				{
					WNLblCmtMbName.Visible = false;
					WNTxtCmtName.Visible	= true;
					WNTxtCmtPwd.Visible	= true;
					HTCmtPassImg.Visible	= true;
				}
			}
			else
			{
				HTTrOuterCmtWrite.Visible = false;
			}
			// 코멘트 입력 --------------------
		}
		//**************************************************************************

		//**************************************************************************
		/// <summary>
		/// 데이터 바인드
		/// </summary>
		private void BoardDataBind()
		{
			SqlConnection sqlConn = null;

			try
			{
				DBUtil.DBConnection(ref sqlConn);

				// 조회수 카운트 할 것인가?
				string hit_update = string.Empty;
				// The hit count is raised only when the role allows counting and isVisitCounted
				// reports no earlier count for this board and post. Otherwise an empty string goes
				// to the one-character @hit_update parameter.
				if(NBUtil.chkLvlRole(mBoardCfg.bps_level_info
						, NBLib.UserLvlRole.ReadCntUse)
					&& NBUtil.isVisitCounted(gBoardNo, mPageQryInfo.sIdxNo) == false)
				{
					hit_update = "1";
				}

				SqlParameter[] objSqlParam_cont = {
					new SqlParameter("@idx_no", SqlDbType.Int)
					, new SqlParameter("@hit_update" , SqlDbType.Char, 1)
				};
				
				// A non-numeric post index makes int.Parse throw, and the user sees that
				// exception's message as an alert.
				objSqlParam_cont[0].Value = int.Parse(mPageQryInfo.sIdxNo);
				objSqlParam_cont[1].Value = hit_update;

				SqlDataReader dr = SqlHelper.ExecuteReader(sqlConn
					, CommandType.StoredProcedure
					, "nbsp_view_boarddata_" + mPageQryInfo.sBoardNo
					, objSqlParam_cont);

				// The procedure returns at most one useful row. No row raises the
				// deleted-or-bad-link exception, which reaches Page_Load as an alert.
				if(dr.Read())
				{
					// 답변글에 대한 보기권한
					if(dr["level_no1"].ToString() != "0"
						&& NBUtil.chkLvlRole(
						mBoardCfg.bps_level_info
						, NBLib.UserLvlRole.ViewReply) == false)
					{
						// A post whose level_no1 is not "0" counts as a reply and needs the
						// ViewReply role. The return skips all remaining binding, while the
						// finally block still releases the connection.
						NBCmnUtil.ViewMsgGoBack(Page, "답변글을 읽을 권한이 없습니다.");
						return;
					}
					
					WNLblReadCnt.Text = "&nbsp;&nbsp;Read : " + dr["hit_cnt"].ToString();
					WNLblVoteCnt.Text = "&nbsp;&nbsp;Good : " + dr["good_cnt"].ToString();

					// Formatted as yyyy-MM-dd(ddd) HH:mm:ss. The ddd part is the abbreviated day
					// name in the server's current culture.
					DateTime dtZipDate = DateTime.Parse(dr["write_date"].ToString());
					WNLblWriteday.Text = "&nbsp;&nbsp;Date : " + dtZipDate.ToString("yyyy-MM-dd(ddd) HH:mm:ss");
					WNLblIpAddress.Text = "&nbsp;&nbsp;IP : " + get_ip_hid(dr["writer_ip"].ToString());

					// vote_yn tells DoEncDisplayText and the voting block below to treat the
					// stored content as XML, not plain text.
					bool vote_yn = NBUtil.ConvStrToBool(dr["vote_yn"].ToString());
					string subject = "";
					// The category prefix is added only when the category setting is exactly "1"
					// and the post has a category name. The name is HTML-encoded inside square
					// brackets.
					if(mBoardCfg.bnc_category_use.CompareTo("1") == 0
						&& NBUtil.StrEmptyChk(dr["cat_name"].ToString())==false
						)
					{
						subject = "[" + Server.HtmlEncode(dr["cat_name"].ToString()) + "] ";
					}

					// The subject is always treated as non-HTML and non-vote. It is encoded with
					// line breaks turned into br tags, and auto-linking and file-tag substitution
					// still apply.
					subject += this.DoEncDisplayText(
						dr["subject"].ToString()
						, false
						, false
						);
                    WNLblSubject.Text = subject;
					
					if(dr["email"].ToString() != "")
					{
						WNLblEmail.Text = "[<a href=\"mailto:" + Server.HtmlEncode(dr["email"].ToString()) + "\">"
							+ Server.HtmlEncode(dr["email"].ToString()) + "</a>]";
					}

					// 아이콘 컨텐츠 처리
					if(NBUtil.isUseChk(mBoardCfg.bgc_mempic_use)
						&& NBUtil.StrEmptyChk(dr["mempic_name"].ToString()) == false)
					{
						// When member pictures are enabled and the post has one, the picture image
						// replaces the written name entirely.
						WNLblName.Text = @"<img src=""Common/DrawImage.aspx?bno=1000000&img=" + Server.UrlEncode(dr["mempic_name"].ToString()) + @"&tf=0&iw=0&ih=0"" align=""absmiddle"" border=""0"">";
					}
					else
					{
						// 동일 정보 아이디를 보여주는가 체크
						bool iduseall = false;
						// The writer_with_id setting is parsed as an integer and ANDed with the
						// viewer's mask. The id is shown only when every bit of that mask is
						// present.
						if(NBUtil.isAdminLogin(mBoardCfg.bps_level_info) == true)
						{
							// 관리자 화면 설정
							iduseall = (NBUtil.ConvStrToInt(mBoardCfg.bnc_writer_with_id) & NBLib.ViewModeBit.AdminViewUseFlag)
								== NBLib.ViewModeBit.AdminViewUseFlag;
						}
						else
						{
							// 일반 사용자 화면 설정
							iduseall = (NBUtil.ConvStrToInt(mBoardCfg.bnc_writer_with_id) & NBLib.ViewModeBit.NormViewUseFlag)
								== NBLib.ViewModeBit.NormViewUseFlag;
						}

						// A non-empty guest_no marks a member post, which shows the nickname if
						// there is one and otherwise the member name. Posts without guest_no use
						// the writer column.
						if(!NBUtil.StrEmptyChk(dr["guest_no"].ToString()))
						{
							string viewname = string.Empty;
							if(!NBUtil.StrEmptyChk(dr["nick_name"].ToString()))
							{
								viewname = dr["nick_name"].ToString();
							}
							else
							{
								viewname = dr["mem_name"].ToString();
							}

							if(iduseall == true)
							{
								viewname += " [" + dr["mem_id"].ToString() + "]";
							}

							WNLblName.Text = this.DoEncDisplayText(viewname, false, false);
						}
						else
						{
							WNLblName.Text = this.DoEncDisplayText(dr["writer"].ToString(), false, false);
						}
					}

					if(WNLblName.Text.Length > 0)
					{
						// 글쓴이 클릭하면 상세정보 보여주기
						string pageparam = string.Empty;

						pageparam = @"'" +mPageQryInfo.sBoardNo + @"', ";
						if(!NBUtil.StrEmptyChk(dr["writer"].ToString()))
						{
							pageparam += @"'" + JsStringEncode(dr["writer"].ToString()) + @"', ";
						}
						else
						{
							pageparam += @"'', ";
						}

						if(NBUtil.isLogin() == true
							&& !NBUtil.StrEmptyChk(dr["guest_no"].ToString()))
						{
							pageparam += @"'" + JsStringEncode(dr["guest_no"].ToString()) + @"', ";
						}
						else
						{
							pageparam += @"'', ";
						}

						if(!NBUtil.StrEmptyChk(dr["email"].ToString()))
						{
							pageparam += @"'" + JsStringEncode(dr["email"].ToString()) + @"'";
						}
						else
						{
							pageparam += @"'' ";
						}

						WNLblName.Text = @"<a href=""javascript:void(0);"" onclick=""viewNamePopUp(" + pageparam + @");"">" + WNLblName.Text + @"</a>";
					}

					if(dr["homepage"].ToString() != "")
					{
						string temp_link = dr["homepage"].ToString().ToLower().Replace("http://","");

						temp_link = Server.HtmlEncode(temp_link);
						WNLblHomepg.Text = "<a href=\"http://" + temp_link + "\" target=\"_blank\">http://" + temp_link + "</a>";
					}
					else
					{
						// Hides the row even when set_page_display made it visible, because this
						// step runs later.
						HTTrHomepg.Visible = false;
					}

					//------------------------------------
					// 링크 처리
					string sSourceLink = string.Empty;
					if(dr["link1"].ToString() != "")
					{

						sSourceLink = dr["link1"].ToString();
						
						// http:// 시작하지 않으면 첨부한다.
						if(!sSourceLink.ToUpper().StartsWith("HTTP://") && !sSourceLink.ToUpper().StartsWith("HTTPS://"))
						{
							sSourceLink = "http://" + sSourceLink;
						}

						WNLblLink1.Text = "<a href=\"" + Server.HtmlEncode(sSourceLink)
							+ "\" target='_blank'>" + Server.HtmlEncode(dr["link1"].ToString())
							+ "</a>";
					}
					else
					{
						HTTrLink1.Visible = false;
					}

					// Handled the same way as the first link.
					if(dr["link2"].ToString() != "")
					{
						sSourceLink = dr["link2"].ToString();
						
						// http:// 시작하지 않으면 첨부한다.
						if(!sSourceLink.ToUpper().StartsWith("HTTP://") && !sSourceLink.ToUpper().StartsWith("HTTPS://"))
						{
							sSourceLink = "http://" + sSourceLink;
						}

						WNLblLink2.Text = "<a href=\"" + Server.HtmlEncode(sSourceLink)
							+ "\" target='_blank'>" + Server.HtmlEncode(dr["link2"].ToString())
							+ "</a>";
					}
					else
					{
						HTTrLink2.Visible = false;
					}
					// 링크 처리
					//------------------------------------
						
					// ------------------------------------
					// 내용 처리
					string contbuffer = dr["content"].ToString();

					// Empty content skips all processing. Otherwise the post's html_use flag
					// decides whether the body is encoded, and for vote posts only the content
					// element's text is kept.
					if(!NBUtil.StrEmptyChk(contbuffer))
					{
						// 보드 컨텐츠를 본다.
						contbuffer = DoEncDisplayText(
							contbuffer.Trim()
							, NBUtil.ConvStrToBool(dr["html_use"].ToString())
							, vote_yn
							);

            


						// ------------------------------------
						// 투표 처리
						if(NBUtil.isUseChk(mBoardCfg.bnc_voteboard_use))
						{
							// Vote posts are parsed a second time from the raw column to collect
							// every item element and its count attribute.
							if(vote_yn == true)
							{
								// 아이템 값을 가져온다.
								StringReader sr = new StringReader(dr["content"].ToString());
								// With no resolver, the reader does not fetch external DTDs or
								// entities that the stored XML might reference.
								XmlTextReader reader = new XmlTextReader(sr);
								reader.XmlResolver = null;
								reader.WhitespaceHandling = WhitespaceHandling.None;

								StringWriter strBuff = new StringWriter();
								// 투표결과를 출력할 템플릿을 가져온다.
								string sRadioHtmlTemplate = @"<input type=""radio"" name=""NBVoteItemSelect"" id=""NBVoteItemSelect_#ID#"" value=""#ID#"">";
								string sResultHtmlTemplate = @"<table width=""100%"" height=""10"" cellpadding=""0"" cellspacing=""0"" border=""0"">";
								sResultHtmlTemplate += @"<tr>";
								sResultHtmlTemplate += @"<td width=""15"">";
								sResultHtmlTemplate += @"</td>";
								sResultHtmlTemplate += @"<td>";
								// [GRAPH_WIDTH] appears twice, once as the bar's percentage width
								// and once in the text label. [GRAPH_COUNT] is replaced by the
								// item's raw count attribute.
								sResultHtmlTemplate += @"<table width=""[GRAPH_WIDTH]%"" height=""100%"" cellpadding=""0"" cellspacing=""0"" border=""0"">";
								sResultHtmlTemplate += @"<tr>";
								sResultHtmlTemplate += @"<td class=""nb_vote_graph""><img src=""Common/Images/spare.gif"" border=""0"" width=""1"" height=""1""></td>";
								sResultHtmlTemplate += @"</tr>";
								sResultHtmlTemplate += @"</table>";
								sResultHtmlTemplate += @"</td>";
								sResultHtmlTemplate += @"<td width=""100"" class=""nb_vote_text"">[GRAPH_WIDTH]% ([GRAPH_COUNT]명)</td>";
								sResultHtmlTemplate += @"</tr>";
								sResultHtmlTemplate += @"</table>";

								
								// 배열에 입력 값 및 카운트
								ArrayList ResultArray = new ArrayList();
								string[] aTemp = null;
								String sTemp = string.Empty;

								int nSumItemCount = 0;
								int nItemCount = 0;

								// ReadString reads the item's text and advances the reader. The
								// counts are summed as they are read so each percentage can be
								// computed in the second pass.
								while(reader.Read())
								{
									if(reader.LocalName.Equals("item")==true)
									{
										aTemp = new string[2];
		
										aTemp[1] = reader.GetAttribute("count");
										nSumItemCount += NBUtil.ConvStrToInt(reader.GetAttribute("count"));

										sTemp = Server.HtmlEncode(reader.ReadString());
											
										// 유효기간 체크
										dtZipDate = DateTime.Now;
										// The voting window is checked by comparing today's
										// yyyy-MM-dd string with the stored start and end values,
										// both inclusive. This ordering holds only when the
										// database returns those columns in the same format.
										if(dtZipDate.ToString("yyyy-MM-dd").CompareTo(dr["vote_start"].ToString()) >= 0)
										{
											dtZipDate = DateTime.Now;
											if(dtZipDate.ToString("yyyy-MM-dd").CompareTo(dr["vote_end"].ToString()) <= 0)
											{
												// 유효기간 이내의 시간이면
												aTemp[0] = sRadioHtmlTemplate.Replace("#ID#", nItemCount.ToString()) + " " + sTemp;
											}
											else
											{
												aTemp[0] = sTemp;
											}
										}
										else
										{
											aTemp[0] = sTemp;
										}
										// The counter advances for every item, whether or not its
										// radio button is shown, so the ids always match the item
										// positions.
										nItemCount++;
										
										ResultArray.Add(aTemp);
									}
								}

								// 결과를 투표 포맷에 맞춰 출력한다.
								if(nItemCount > 0)
								{
									foreach(string[] ResultText in ResultArray)
									{
										// ResultText[0] -> 아이템 이름
										// ResultText[1] -> 명수
										double dGraphWidth = 0;
										// The width is count divided by total, times 100. For
										// example, counts 3 and 1 give 75 and 25, and 2 of 3
										// rounds to 66.67. A result below 1, such as 1 of 300, is
										// shown as 0, and a zero total leaves every width at 0.
										if(nSumItemCount > 0)
										{
											dGraphWidth = (((Convert.ToDouble(ResultText[1])) / nSumItemCount) * 100);
										}

										if(dGraphWidth < 1)
										{
											dGraphWidth = 0;
										}
										else
										{
											dGraphWidth = Math.Round(dGraphWidth, 2);
										}

										strBuff.WriteLine(ResultText[0] + "<br>");
										strBuff.WriteLine(sResultHtmlTemplate.Replace("[GRAPH_COUNT]", ResultText[1])
											.Replace("[GRAPH_WIDTH]", dGraphWidth.ToString())
											+ "<br><br>");
									}
								}
								reader.Close();
								sr.Close();

								// 결과값을 첨부
								if(NBUtil.StrEmptyChk(strBuff.ToString())==false)
								{
									// The results follow the body after three line breaks. The
									// NB_DoVote link, which passes the board, the post index and
									// the revote limit, is added only when the same date window
									// check passes again.
									contbuffer = contbuffer + "<br><br><br>" + strBuff.ToString();
									
									// 투표기간내이면
									dtZipDate = DateTime.Now;
									if(dtZipDate.ToString("yyyy-MM-dd").CompareTo(dr["vote_start"].ToString()) >= 0)
									{
										dtZipDate = DateTime.Now;
										if(dtZipDate.ToString("yyyy-MM-dd").CompareTo(dr["vote_end"].ToString()) <= 0)
										{
											// 유효기간 이내의 시간이면
											contbuffer = contbuffer 
												+ "<br><br><a href=\"javascript:NB_DoVote('" 
												+ mPageQryInfo.sBoardNo
												+ "', '"
												+ dr["idx_no"].ToString() 
												+ "', '"
												+ mBoardCfg.bnc_revote_limit 
												+ "');\">[투표하기]</a>";
										}
									}
								}
							}
						}
						// ------------------------------------
					}
						
					// Assigned whether or not processing ran, so an empty body still yields a
					// trimmed empty label.
					WNLblContent.Text = contbuffer.Trim();

					// ------------------------------------
					// 서명 이미지 보여주기
					if(NBUtil.isUseChk(mBoardCfg.bgc_mempic_use)
						&& NBUtil.StrEmptyChk(dr["memsign_name"].ToString()) == false)
					{
						// Uses the same member-picture setting that controls the writer picture.
						MemSignImg = @"<img src=""Common/DrawImage.aspx?bno=1000000&img=" + Server.UrlEncode(dr["memsign_name"].ToString()) + @"&tf=0&iw=0&ih=0"" align=""absmiddle"" border=""0"">";
					}
					// ------------------------------------


					// ------------------------------------
					// 검색영역자의 다음글과 이전글을 출력하는 것은
					// 의미가 없다. 따라서 검색모드에서는 출력하지 않도록 한다.
					if(mPageQryInfo.bSearchYN == false)
					{
						// 이전, 다음글 링크를 처리
						string sRefNum = dr["ref_no"].ToString();
						// The post's ref_no is the reference point for the previous and next
						// lookup. Search mode skips this step, as the existing comment explains.
						PrevNextContBind(sRefNum);
					}
					else
					{
						HTTblPrevCont.Visible = false;
						HTTblNextCont.Visible = false;
					}
					// ------------------------------------



					// ------------------------------------
					// 리스트 바인드
                    if(mBoardCfg.bnc_listview_use.CompareTo("1") == 0)
					{
						// 목록 서브 페이지가 1이면 출력한다.
						BoardListBind();
					}
					else // 서브 페이지가 0이면 출력하지 않는다.
					{
						// The post list and paging are shown only when the list-view setting is
						// exactly "1".
						HTTrOuterBoardList.Visible = false;
						HTTblPaging.Visible = false;
					}
					// ------------------------------------



					// ------------------------------------
					// 업로드 파일의 정보를 바인드 하는 부분
					if(NBUtil.isUseChk(mBoardCfg.bnc_fileupdown_use)
						&& NBUtil.isUseChk(mBoardCfg.bnc_musicboard_use))
					{
						// 파일업다운 사용 음악재생 사용
						DoUpFileBind(true);
						// With music playback on, DoUpFileBind still runs so it can set
						// MusicPlayFile and MusicPlayDesc, but the file listing row is hidden
						// afterwards.
						HTTrFile.Visible = false;
					}
					else if(NBUtil.isUseChk(mBoardCfg.bnc_fileupdown_use)
						&& !NBUtil.isUseChk(mBoardCfg.bnc_musicboard_use))
					{
						// 파일업다운 사용, 음악재생 사용 않함
						DoUpFileBind(false);
					}
					else
					{
						// 파일업다운 사용 않함
						HTTrFile.Visible = false;
					}
					// ------------------------------------
				}
				else
				{
					// Page_Load shows this message as an alert.
					throw new Exception("글이 삭제되었거나, 링크가 잘못되었습니다.");
				}
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Disposes the connection even on the early return for reply permission.
				DBUtil.DBConnDispose(ref sqlConn);
			}
		}
		
		/// <summary>
		/// 업로드 파일의 정보를 바인드 하는 부분
		/// </summary>
		private void DoUpFileBind(bool bMusic)
		{
			SqlConnection sqlConn = null;
			try
			{
				DBUtil.DBConnection(ref sqlConn);

				int nCnt = 0;
				string strDownLink = string.Empty;
				string strFileDesc = string.Empty;
				string strPageLink = string.Empty;

				SqlDataReader dr = SqlHelper.ExecuteReader(sqlConn
					, CommandType.StoredProcedure
					, "nbsp_sel_filedata_" + mPageQryInfo.sBoardNo
					, new SqlParameter("@idx_no", int.Parse(mPageQryInfo.sIdxNo)));

				// The cell is emptied first and then receives one block of HTML per file row with
				// a non-empty file name.
				this.HTTdUpFile.InnerHtml = string.Empty;
				
				StringBuilder sb = null;
				while(dr.Read())
				{
					if(NBUtil.StrEmptyChk(dr["file_name"].ToString())==false)
					{
						// The stored name and extension are concatenated to form the display name
						// and the download file name.
						string sTempName = dr["file_name"].ToString() + dr["file_ext"].ToString();
						// 다운로드 링크
						strPageLink = "Common/NB_FileDown.aspx?bno=" + mPageQryInfo.sBoardNo
							+ "&bidx=" + mPageQryInfo.sIdxNo
							+ "&fidx=" + dr["fidx_no"].ToString()
							+ "&fname=" + Server.UrlEncode(sTempName);

						// Only the first listed file is remembered, and it is the one offered for
						// music playback.
						if(nCnt.Equals(0))
						{
							strDownLink = strPageLink;
							strFileDesc = dr["file_desc"].ToString();
						}

						sb = new StringBuilder();

						// Visitors without the FileDownload role see the name as plain text with a
						// tooltip, not as a link.
						if(NBUtil.chkLvlRole(mBoardCfg.bps_level_info, NBLib.UserLvlRole.FileDownload))
						{
							// 다운로드 권한이 다운로드가 가능한 경우
							sb.Append("<a class=\"NB_FileDown\" href=\"" + strPageLink + "\" target=\"_self\">");
							sb.Append(Server.HtmlEncode(sTempName));
							sb.Append("</a>");
						}
						else
						{
							// 다운로드 권한이 없는 경우
							sb.Append("<span title='다운로드 권한이 없습니다.'>");
							sb.Append(Server.HtmlEncode(sTempName));
							sb.Append("</span>");
						}

						// A non-numeric file_size makes int.Parse throw, which this method
						// rethrows. The download count is shown with group separators, so 12345
						// appears as 12,345.
						sb.Append(" <span class=\"NB_FileDown_Info\">(size:" + NBCmnUtil.ByteToKB_Format(int.Parse(dr["file_size"].ToString())) + "KB,");
						sb.Append(" down:" + NBUtil.ConvStrToInt(dr["file_down"].ToString()).ToString("#,##0") + ")</span> ");
						
						// After encoding, the escaped br sequence is restored, so the br tag is
						// the only markup a description can carry.
						sb.Append("<span class=\"NB_FileDown_Desc\">" + Server.HtmlEncode(dr["file_desc"].ToString()).Replace("&lt;br&gt;", "<br>") + "</span>");
						sb.Append("<br>");
						
						this.HTTdUpFile.InnerHtml = this.HTTdUpFile.InnerHtml + sb.ToString();
						nCnt++;
					}
				}

				if(nCnt > 0)
				{
					if(bMusic == true)
					{
						// Built as an absolute http URL from the request host, the fixed
						// /PelmeLor/ path and the first file's download link. The description
						// turns "|" into " - ", so Artist|Title becomes Artist - Title.
						MusicPlayFile = "http://" + Request.Url.Host + "/PelmeLor/" + Server.UrlEncode(strDownLink);
						MusicPlayDesc = strFileDesc.Replace("|", " - ");
					}
				}
				else
				{
					// Hides the file row when no file has a name, even though the board enables
					// uploads.
					HTTrFile.Visible = false;
				}
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);
			}
		}
		//**************************************************************************

		//**************************************************************************
		/// <summary>
		/// 하단의 이전, 다음글 리스트 처리
		///		- 검색 모드에서는 출력하지 않음
		/// </summary>
		/// <param name="sCurrNum">기준이 되는 랭킹번호</param>
		private void PrevNextContBind(String sCurrNum)
		{
			SqlConnection sqlConn = null;

			try
			{
				DBUtil.DBConnection(ref sqlConn);

				// An empty ref number is sent to the procedure as 0.
				int nCurrNum = 0;
				if(!NBUtil.StrEmptyChk(sCurrNum))
				{
					nCurrNum = int.Parse(sCurrNum);
				}

				SqlDataReader dr = SqlHelper.ExecuteReader(sqlConn
					, CommandType.StoredProcedure
					, "nbsp_pre_next_cont_" + mPageQryInfo.sBoardNo
					, new SqlParameter("@curr_num", nCurrNum));

				// A single row holds both neighbours. pre_idx and pre_subject fill the Next cell,
				// and next_idx and next_subject fill the Prev cell.
				if(dr.Read())
				{
					// ------------------------------------
					// 이전과 다음이 반대로 명명되어 있음
					HTTdNextCont.InnerHtml = "<a href=\"" +  
						NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "VIEW", mPageQryInfo, dr["pre_idx"].ToString()) +
						"\">" + Server.HtmlEncode(dr["pre_subject"].ToString()) + "</a>";

					HTTdPrevCont.InnerHtml = "<a href=\"" + 
						NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "VIEW", mPageQryInfo, dr["next_idx"].ToString()) +
						"\">" + Server.HtmlEncode(dr["next_subject"].ToString()) + "</a>";
					// ------------------------------------
				}
				else
				{
					// Hides only the cells, while the surrounding tables stay visible.
					HTTdNextCont.Visible = false;
					HTTdPrevCont.Visible = false;
				}
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);
			}
		}
		//**************************************************************************

		//**************************************************************************
		/// <summary>
		/// 글리스트 정보 바인드
		/// </summary>
		private void BoardListBind()
		{
			try
			{
				// 글목록 만들기
				StringBuilder strBuff = new StringBuilder();
				// NBUtil builds the list HTML into the buffer and reports whether it succeeded.
				// Paging is rendered only on success; otherwise the paging literal gets a
				// non-breaking space.
				bool createok = NBUtil.BoardListBind(ref strBuff, mPageQryInfo.sBoardNo, mBoardCfg, mPageQryInfo);
				
				if(createok)
				{
					ltr_BoardListBind.Text = strBuff.ToString();
					// ------------------------------------

					string pageLink = string.Empty;
					string prevLink = string.Empty;
					string nextLink = string.Empty;

					WNLtrPaging.Text = NBUtil.GetPagingStr(mPageQryInfo.sBoardNo, mBoardCfg, mPageQryInfo, ref pageLink, ref prevLink, ref nextLink);
				}
				else
				{
					WNLtrPaging.Text = "&nbsp;";
				}
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}
		//**************************************************************************

		//**************************************************************************
		// COMMENT(가이드북)
		private string sCmmtSortStr()
		{
			// The result becomes the sort direction in DataTable.Select below: oldest first by
			// default, newest first when the sort setting is on.
			string buffer = "ASC";	// 등록순/최신순(DESC)

			if(NBUtil.isUseChk(mBoardCfg.bnc_cmmt_sort))
				buffer = "DESC";

			return buffer;
		}

		/// <summary>
		/// 코멘트 정보 바인드
		/// </summary>
		private void CmmtBind()
		{
			SqlConnection sqlConn = null;
			try
			{
				if(NBUtil.isUseChk(mBoardCfg.bnc_cmmt_use))
				{
					DBUtil.DBConnection(ref sqlConn);

					// 코멘트 목록을 가져온다.
					DataSet ds = SqlHelper.ExecuteDataset(sqlConn
						, CommandType.StoredProcedure, "nbsp_get_cmmtdata_" + mPageQryInfo.sBoardNo
						, new SqlParameter("@idx_no", int.Parse(mPageQryInfo.sIdxNo)));

					// The table stays usable after the DataSet is disposed. The connection is
					// closed here before the template work, and the finally block still disposes
					// it.
					DataTable dtCmmtList = ds.Tables[0];

					ds.Dispose();
					sqlConn.Close();

					// 리스트를 순차출력한다
					DataRow[] dataRow = dtCmmtList.Select("", "write_date " + sCmmtSortStr());
					// The comment design is read from CmmtDesign.htm in the board's skin folder.
					// An empty or missing template leaves the comment literal untouched.
					string sCmmtHtmlTemp = NBCmnUtil.TextFileRead(Server.MapPath(mBoardCfg.bnd_skin_path + "/CmmtDesign.htm"));
					if(NBUtil.StrEmptyChk(sCmmtHtmlTemp) == false)
					{
						StringBuilder sbCmmtBuff = new StringBuilder(sCmmtHtmlTemp);
						// The text between the repeat start and end tags is the per-comment
						// template. It is copied once per comment, filled in and concatenated; for
						// example, three comments give three copies, which then replace the tagged
						// section.
						string sCmmtRepeatTagStr = NBCmnUtil.GetDesignTag_Str(sbCmmtBuff.ToString(), NBLib.NBCmmtDesignTag.Cmmt_Repeat_S, NBLib.NBCmmtDesignTag.Cmmt_Repeat_E);
						String sReplaceBuffer = string.Empty;

						for(int nCurrCnt = 0; nCurrCnt < dataRow.Length; nCurrCnt++)
						{
							String sRepeatBuff = sCmmtRepeatTagStr;
							string sWriteName = string.Empty;

							if(NBUtil.isUseChk(mBoardCfg.bgc_mempic_use)
								&& NBUtil.StrEmptyChk(dataRow[nCurrCnt]["mempic_name"].ToString()) == false)
							{
								sWriteName = @"<img src=""Common/DrawImage.aspx?bno=1000000&img=" + Server.UrlEncode(dataRow[nCurrCnt]["mempic_name"].ToString()) + @"&tf=0&iw=0&ih=0"" align=""absmiddle"" border=""0"">";
							}
							else
							{
								sWriteName = Server.HtmlEncode(dataRow[nCurrCnt]["writer_name"].ToString());
							}
							
							sRepeatBuff = sRepeatBuff.Replace(NBLib.NBCmmtDesignTag.Writer_Name, sWriteName);
							sRepeatBuff = sRepeatBuff.Replace(NBLib.NBCmmtDesignTag.Write_Date, DateTime.Parse(dataRow[nCurrCnt]["write_date"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
							sRepeatBuff = sRepeatBuff.Replace(NBLib.NBCmmtDesignTag.Write_IP, get_ip_hid(dataRow[nCurrCnt]["writer_ip"].ToString()));
							// The delete placeholder becomes a call to NB_Cmt_Del with the board
							// number, the post index and the comment index.
							sRepeatBuff = sRepeatBuff.Replace(NBLib.NBCmmtDesignTag.Del_Link, "javascript:NB_Cmt_Del('" + mPageQryInfo.sBoardNo + "', '" + dataRow[nCurrCnt]["idx_no"].ToString() + "', '" + dataRow[nCurrCnt]["cmmt_idx"].ToString() + "');");
							// Comment text is HTML-encoded, and Windows line breaks become br
							// tags.
							sRepeatBuff = sRepeatBuff.Replace(NBLib.NBCmmtDesignTag.Cmmt_Content, Server.HtmlEncode(dataRow[nCurrCnt]["cmmt_cont"].ToString()).Replace("\r\n", "<br>"));
							
							sReplaceBuffer += sRepeatBuff;
						}

						NBCmnUtil.GetDesignTagReplace(ref sbCmmtBuff, NBLib.NBCmmtDesignTag.Cmmt_Repeat_S, NBLib.NBCmmtDesignTag.Cmmt_Repeat_E, sReplaceBuffer);

						// 디자인이 끝난 코멘트를 바인드해 준다.
						ltr_CmmtListBind.Text = sbCmmtBuff.ToString();
					}
				}
			}
			catch (System.Exception ex)
			{
				// Errors here are alerted but not rethrown, so the post itself still renders.
				NBCmnUtil.ViewAlertMsg(Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);
			}
		}


		private static string JsStringEncode(string sSrc)
		{
			StringBuilder sb = new StringBuilder(sSrc.Length);
			foreach(char c in sSrc)
			{
				if(c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ')
					sb.Append("\\u" + ((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		private string get_ip_hid(string sSrcIP)
		{
			string ip_addr = string.Empty;

			if(!NBUtil.StrEmptyChk(sSrcIP))
			{
				string[] ipsplit = sSrcIP.Split('.');
				if(ipsplit.Length == 4)
					ip_addr = string.Join(".", ipsplit, 0, 3) + ".xxx";
			}

			return ip_addr;
		}

		/// <summary>
		/// 코멘트 입력폼에 대한 유효성을 체크
		/// </summary>
		private bool cmmt_input_valid()
		{
			// Permission is checked again at submit time, because the comment form's visibility
			// alone does not decide what a postback may do.
			if(NBUtil.isUseChk(mBoardCfg.bnc_cmmt_use) == false
				|| NBUtil.chkLvlRole(mBoardCfg.bps_level_info
					, NBLib.UserLvlRole.CmmtWrite) == false)
			{
				NBCmnUtil.ViewAlertMsg(Page, "코멘트 쓰기 권한이 없습니다.");
				return false;
			}

			// When the guest name box is hidden, the member label must have been filled during
			// this request's load from the login cookie. An empty label means the login lapsed,
			// and the typed comment is copied to the clipboard before the error is shown.
			if(WNTxtCmtName.Visible == true && WNTxtCmtName.Enabled == true)
			{
				if(NBUtil.StrEmptyChk(WNTxtCmtName.Text))
				{
					NBCmnUtil.ViewAlertMsg(Page, "코멘트 작성자를 입력해 주세요.");
					return false;
				}
			}
			else
			{
				if(NBUtil.StrEmptyChk(WNLblCmtMbName.Text))
				{
					NBCmnUtil.ViewMsgAndCopy(Page, "로그아웃 되었습니다. 다시 로그인해 주세요.\\n\\n작성 내용은 클립보드에 복사 되었습니다.\\n\\nctrl+v로 붙여넣기 하시면 됩니다.", WNTxtCmtContent.ClientID);
					return false;
				}
			}
		
			if(WNTxtCmtPwd.Visible == true && WNTxtCmtPwd.Enabled == true)
			{
				if(NBUtil.StrEmptyChk(WNTxtCmtPwd.Text))
				{
					NBCmnUtil.ViewAlertMsg(Page, "코멘트의 비밀번호를 입력해 주세요.");
					return false;
				}
			}

			if(WNTxtCmtContent.Visible == true && WNTxtCmtContent.Enabled == true)
			{
				if(NBUtil.StrEmptyChk(WNTxtCmtContent.Text))
				{
					NBCmnUtil.ViewAlertMsg(Page, "코멘트의 내용을 입력해 주세요.");
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 코멘트 쓰기
		/// </summary>
		private void WBImgCmtOk_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			SqlConnection sqlConn = null;

			try
			{
				//--------------------------------------
				// 유효성 체크
				if(!cmmt_input_valid())
					return;

				// 금칙어 체크
				if(NBUtil.DoWriterLimitChk(this.mBoardCfg.bnc_writer_limit, WNTxtCmtName.Text)) return;
		
				//--------------------------------------
				// 코멘트 달기
				string sCmmtWriter = "";
				string sCmmtWriterEmail = "";
				string sCmmtWriterNo = "";			// 회원번호
				
				// A member comment is assumed when both guest boxes are empty and the member label
				// is set. The member number and name then come from the MBNO and MBNAME cookies;
				// otherwise the typed name and password are used.
				if(NBUtil.StrEmptyChk(WNTxtCmtName.Text)
						&& NBUtil.StrEmptyChk(WNTxtCmtPwd.Text)
						&& !NBUtil.StrEmptyChk(WNLblCmtMbName.Text))
				{
					sCmmtWriterNo = Server.UrlDecode(Request.Cookies["MBNO"].Value).Trim();
					sCmmtWriter = Server.UrlDecode(Request.Cookies["MBNAME"].Value).Trim().Replace("'", "''");
					sCmmtWriterEmail = "";
				}
				else
				{
					sCmmtWriterNo = String.Empty;
					sCmmtWriter = WNTxtCmtName.Text.Trim().Replace("'", "''");
					// sCmmtWriterEmail carries the typed password text, which is sent as @pwd.
					// Single quotes are doubled in the name and this value.
					sCmmtWriterEmail = WNTxtCmtPwd.Text.Trim().Replace("'", "''");
				}
				
				SqlParameter[] objSqlParam_cmmt_write = {
					new SqlParameter("@idx_no", int.Parse(mPageQryInfo.sIdxNo))
					,new SqlParameter("@guest_no", sCmmtWriterNo)
					,new SqlParameter("@writer_name", sCmmtWriter)
					,new SqlParameter("@writer_ip", Request.UserHostAddress)
					,new SqlParameter("@pwd", sCmmtWriterEmail)
					,new SqlParameter("@cmmt_cont", WNTxtCmtContent.Text)
				};

				DBUtil.DBConnection(ref sqlConn);

				// 코멘트를 달아준다.
				if(SqlHelper.ExecuteNonQuery(sqlConn, CommandType.StoredProcedure
					, "nbsp_cmmt_insert_" + mPageQryInfo.sBoardNo, objSqlParam_cmmt_write) > 0)
				{
					// 코멘트가 달렸음을 메일로 알려준다.
					if(NBUtil.isUseChk(mBoardCfg.bnc_cmmt_alert))
					{
						// Sends the admin notice with type "C", the board number, the post index,
						// an empty third value and the comment text.
						NBUtil.AdminAlertMail("C",
							mPageQryInfo.sBoardNo,
							mPageQryInfo.sIdxNo,
							"",
							WNTxtCmtContent.Text,
							mBoardCfg,
							mPageQryInfo);
					}

					// 코멘트 메일전송 서비스
					if(NBUtil.isUseChk(mBoardCfg.bnc_cmmtmail_use))
					{
						// Failures inside CmmtAlertMailSend are swallowed, so a mail problem never
						// blocks the redirect below.
						CmmtAlertMailSend(mPageQryInfo.sIdxNo, sCmmtWriter, WNTxtCmtContent.Text);
					}

					// 포인트를 부여한다.
					if(NBUtil.isLogin())
					{
						// Points go to the member number read from the cookie. For a guest comment
						// this number is empty.
						NBUtil.DoPointApply(this.mBoardCfg.bpd_cmmt_write_point, sCmmtWriterNo);
					}

					// 현재의 게시물로 리다이런팅 시킨다.
					Response.Redirect(NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "VIEW", mPageQryInfo, mPageQryInfo.sIdxNo), false);
				}

				else
				{
					// Reached when the insert procedure reports no affected rows.
					NBCmnUtil.ViewAlertMsg(Page, "코멘트를 작성하는 도중 오류가 발생하였습니다.");
				}
			}
			catch (System.Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);
			}
		}

		/// <summary>
		/// 코멘트 추가 알림서비스
		/// </summary>
		private void CmmtAlertMailSend(string sSourceBoardIdx, string sCmmtWriter, string sCmmtContent)
		{
			SqlConnection sqlConn = null;
			
			try
			{
				// 템플릿 만들기
				string bodybuffer = NBUtil.getAlertMailStr(Server.MapPath("Common/AlertMail.xml"), "/MailMsg/CmmtAlertMail");

				// The mail body template comes from the CmmtAlertMail node of
				// Common/AlertMail.xml. An empty template skips the database lookup and the mail
				// entirely.
				if(!NBUtil.StrEmptyChk(bodybuffer))
				{
					DBUtil.DBConnection(ref sqlConn);

					// 원본글 정보 가져오기
					string WorigEmail = string.Empty;
					string WorigSubject = string.Empty;
					string WorigWDate = string.Empty;
					string WorigMailYn = string.Empty;

					SqlDataReader dr = SqlHelper.ExecuteReader(sqlConn
						, CommandType.StoredProcedure
						, "nbsp_get_board_mail_data_" + mPageQryInfo.sBoardNo
						, new SqlParameter("@idx_no", mPageQryInfo.sIdxNo));
					if(dr.Read())
					{
						WorigEmail = dr["email"].ToString();
						WorigSubject = dr["subject"].ToString();
						WorigWDate = dr["write_date"].ToString();
						WorigMailYn = dr["cmmtmail_yn"].ToString();
					}
					dr.Close();
					sqlConn.Close();

					// Mail goes only to a post that has an author email and has comment mail
					// turned on. The author is both sender and recipient.
					if(!NBUtil.StrEmptyChk(WorigEmail) && NBUtil.isUseChk(WorigMailYn))
					{
						// 내용물 포맷팅
						bodybuffer = bodybuffer.Replace("##ORIG_WDATE##", WorigWDate.Trim());
						bodybuffer = bodybuffer.Replace("##ORIG_SUBJECT##", Server.HtmlEncode(WorigSubject));
						// The board link is made absolute with http and the request host, so it
						// works from the mail client.
						bodybuffer = bodybuffer.Replace("##BOARD_LINK##", "http://" + Request.Url.Host + NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "VIEW", mPageQryInfo, sSourceBoardIdx));
						bodybuffer = bodybuffer.Replace("##CMMT_WRITER##", Server.HtmlEncode(sCmmtWriter));
						bodybuffer = bodybuffer.Replace("##CMMT_CONTENT##", Server.HtmlEncode(sCmmtContent).Replace("\r\n", "<br>"));
						
						String WMailSubject = String.Empty;
						WMailSubject = "[" + mBoardCfg.bnc_board_name + "] 게시물에 코멘트가 등록되었습니다.";

						// 메일 보내기
						NBUtil.SendMail(WorigEmail, WorigEmail, String.Empty, String.Empty, WMailSubject, bodybuffer, "1");
					}
				}
			}
			catch
			{
				// Every error is ignored here so that the comment submit can still finish and
				// redirect.
				;
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);
			}
		}
		//**************************************************************************

		//**************************************************************************
		/// <summary>
		/// 추천하기 클릭
		/// </summary>
		private void WBImgVote_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			SqlConnection sqlConn = null;
			try
			{
				DBUtil.DBConnection(ref sqlConn);

				// The recommend procedure must report at least one affected row before the cookie
				// and labels change.
				if(SqlHelper.ExecuteNonQuery(sqlConn
						, CommandType.StoredProcedure
						, "nbsp_do_board_recommend_" + mPageQryInfo.sBoardNo
						, new SqlParameter("@idx_no", mPageQryInfo.sIdxNo)) > 0)
				{
					// 현재 보드넘버 기록
					HttpCookie voteCookie = Response.Cookies["BOARD_VOTE_NUM"];
					// The post index, URL-encoded and followed by a semicolon, is appended to the
					// cookie value held in the response collection, and the cookie expires twenty
					// minutes later.
					voteCookie.Value = voteCookie.Value + Server.UrlEncode(mPageQryInfo.sIdxNo) + ";";
					Response.Cookies["BOARD_VOTE_NUM"].Expires = DateTime.Now.AddMinutes(20);
					WBImgVote.Visible = false;

					// 화면상의 추천수를 1증가 시킨다.
					WNLblVoteCnt.Text = "&nbsp;&nbsp;Good : " + ((int.Parse(WNLblVoteCnt.Text.Split(':')[1]))+1).ToString();
				}
			}
			catch (System.Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);
			}
		}

		/// <summary>
		/// Html 및 Link 를 처리하여 표시한다.
		/// </summary>
		private String DoEncDisplayText(String sSrcText, bool bHtmlUse, bool bVoteYn)
		{
			string buffer = sSrcText;

			// For vote posts the text of the first content element replaces the whole input, and
			// the item list is handled separately in BoardDataBind.
			if(NBUtil.isUseChk(mBoardCfg.bnc_voteboard_use))
			{
				// ------------------------------------
				// 투표 처리
				if(bVoteYn == true)
				{
					// 아이템 값을 가져온다.
					StringReader sr = new StringReader(sSrcText);
					XmlTextReader reader = new XmlTextReader(sr);
					reader.XmlResolver = null;
					reader.WhitespaceHandling = WhitespaceHandling.None;

					while(reader.Read())
					{
						if(reader.LocalName.Equals("content")==true)
						{
							buffer = reader.ReadString();
							break;
						}
					}
					reader.Close();
					sr.Close();
				}
				// ------------------------------------
			}

			// ------------------------------------
			// 내용 처리
			if(bHtmlUse == false)
			{
				// Non-HTML text is encoded first, so the br tags added for line breaks and the
				// links added below are not escaped.
				buffer = Server.HtmlEncode(buffer);
				buffer = buffer.Replace("\r\n", "<br>");
			}
			
			// 자동 링크 처리 ------------------
			if(NBUtil.isUseChk(mBoardCfg.bnc_autolink_use))
			{
				// The pattern needs an http, https or ftp scheme and a dotted host of word
				// characters. Each match is rewritten by NBUtil.CapText.
				string pattern = @"((http|ftp|https)):\/\/[\w]+(\.[\w]+)+([\w\-\.,@?^=%&:/~\+#]*[\w\-\@?^=%&/~\+#])(\s+)?";
				buffer = global::System.Text.RegularExpressions.Regex.Replace(buffer, pattern, new MatchEvaluator(NBUtil.CapText));
			}
			// ------------------------------------

			// 업로드 파일 처리 : ~DOWN_1234567og~
			MatchCollection mc = NBUtil.GetUpFileTag(buffer);
			// The post's file list is fetched only when at least one upload tag is present, and
			// only once for all tags.
			if(mc != null)
			{
				if(mc.Count > 0)
				{
					string nFidxNo = String.Empty;

					// 업로드 파일을 가져온다.
					string sImgTagHtml = "";
					DataTable dtTable = NBUtil.GetUpFileCnt(mPageQryInfo.sBoardNo, mPageQryInfo.sIdxNo);
					DataRow[] dataRow = dtTable.Select("", "fidx_no ASC");

					foreach(Match m in mc)
					{
						if(dataRow.Length > 0)
						{
							sImgTagHtml = String.Empty;
							// The file index is the text after the first underscore with its last
							// character removed; for example, ~DOWN_12~ gives 12.
							nFidxNo = m.Value.Split('_')[1].Substring(0, m.Value.Split('_')[1].Length-1);

							for(int i = 0; i < dataRow.Length; i++)
							{
								if(nFidxNo.Equals(dataRow[i]["fidx_no"].ToString()))
								{
									string strFileName = dataRow[i]["file_name"].ToString() + dataRow[i]["file_ext"].ToString();
									// Image files become a thumbnail sized by the board's thumb
									// width and height, which opens the full image in a popup.
									// Other files become a download link.
									if(NBUtil.isImgType(dataRow[i]["file_ext"].ToString()))
									{
						sImgTagHtml = "<a href=\"javascript:void(0);\" onclick=\"NB_ClientWinOpen('Common/FullSizeImg.aspx?bno=" + mPageQryInfo.sBoardNo + "&img=" + Server.UrlEncode(strFileName) + "', 'FullImgWin', 'width=300, height=250,scrollbars=yes');\" onfocus=\"this.blur()\">";

										sImgTagHtml += @"<img src=""Common/DrawImage.aspx?bno=" + mPageQryInfo.sBoardNo + @"&img=" + Server.UrlEncode(strFileName) + @"&tf=1&iw=" + mBoardCfg.bnc_img_thumb_width + @"&ih=" + mBoardCfg.bnc_img_thumb_height + @""" align=""absmiddle"">";
										sImgTagHtml += "</a>";
									}
									else
									{
										sImgTagHtml = "<a href=\"Common/NB_FileDown.aspx?bno=" + mPageQryInfo.sBoardNo + "&bidx=" + mPageQryInfo.sIdxNo + "&fidx=" + dataRow[i]["fidx_no"].ToString() + "&fname=" + Server.UrlEncode(strFileName) + "\" target=\"_self\">";
										sImgTagHtml += Server.HtmlEncode(strFileName);
										sImgTagHtml += "</a>";
									}
			
									// A non-empty description is wrapped around the link as a
									// tooltip, with quotes removed and br turned back into line
									// breaks.
									if(NBUtil.StrEmptyChk(dataRow[i]["file_desc"].ToString()) == false)
										sImgTagHtml = "<span title=\"" + dataRow[i]["file_desc"].ToString().Replace("'", "").Replace("\"", "").Replace("<br>", "\r\n") + "\">" + sImgTagHtml + "</span>";

									break;
								}
							}
						}

						// Replaces every occurrence of the tag. When no file matches, the
						// replacement is an empty string, so unmatched tags disappear from the
						// text.
						buffer = buffer.Replace(m.Value, sImgTagHtml);
					}
				}
			}
			return buffer;
		}
	}
}
