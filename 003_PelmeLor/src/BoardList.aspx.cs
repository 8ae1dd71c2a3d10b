/*
 * A user control that builds a board's list page. Page_Load calls do_init_set, which continues
 * only when nb_utils.GetGlobalValue fills mPageQryInfo and mBoardCfg from gBoardNo and gViewMode
 * and returns true. With those two values it then sets the title, the search defaults, the
 * other-board dropdown, button links and visibility, table layout, categories and the list body,
 * and finishes with Page.DataBind. A data_proc created for the request is disposed in Page_Load's
 * finally block. Any setup exception clears the response and is passed to NBCmnUtil.ViewAlertMsg
 * as its message.
 */
#region USING
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using BoardLib;
#endregion USING

namespace PelmeLor
{
	/// <summary>
	/// BoardList에 대한 요약 설명입니다.
	/// </summary>
	public abstract class BoardList : System.Web.UI.UserControl
	{
		#region VARIABLE DECLARE
		protected System.Web.UI.WebControls.HyperLink	lnk_HomeBtn;
		protected System.Web.UI.WebControls.HyperLink	lnk_AdminBtn;
		protected System.Web.UI.WebControls.HyperLink	lnk_LoginBtn;
		protected System.Web.UI.WebControls.HyperLink	lnk_LogoutBtn;
		protected System.Web.UI.WebControls.HyperLink	lnk_SignupBtn;
		protected System.Web.UI.WebControls.HyperLink	lnk_MyinfoBtn;
		protected System.Web.UI.WebControls.HyperLink	lnk_MemoBoxBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_WriteBtn;
		protected System.Web.UI.WebControls.HyperLink	lnk_GoListBtn;
		protected System.Web.UI.WebControls.HyperLink	lnk_Admutil;
		protected System.Web.UI.WebControls.HyperLink	lnk_RssLnk;
		protected System.Web.UI.WebControls.HyperLink	lnk_MuAllSelect;
		protected System.Web.UI.WebControls.HyperLink	lnk_MuAllClear;
		protected System.Web.UI.WebControls.HyperLink	lnk_MuSelListen;
		protected System.Web.UI.WebControls.HyperLink	lnk_MuRndListen;

		protected System.Web.UI.WebControls.Literal	WNLtrPaging;
		protected System.Web.UI.WebControls.Literal	ltr_BoardListBind;

		protected HtmlTable HTTblOuterTable;
		protected DropDownList WNDdlCatList;
		protected DropDownList WNDdlTransBoard;

		/// <summary>
		/// Both are filled by reference in GetGlobalValue, and every later step of do_init_set
		/// reads them.
		/// </summary>
		public NBLib.PageQryStr mPageQryInfo;
		public NBLib.CurBoardCfg mBoardCfg;

		//--------------------------------------------------
		// do search
		public string NB_NameOpt_ChkState;
		/// <summary>
		/// These option states and the search text are written through ref parameters by
		/// NBUtil.SetSearchStatus before Page.DataBind runs.
		/// </summary>
		public string NB_SubjectOpt_ChkState;
		public string NB_ContentOpt_ChkState;
		public string NB_SearchText;
		/// <summary>
		/// Stays null unless the level info grants UserLvlRole.SearchBoard; when set, it holds the
		/// ##ST## and ##SO## placeholders rather than real search values.
		/// </summary>
		public string NB_SearchUrl;
		//--------------------------------------------------

		public string BoardTitleContent;
		/// <summary>
		/// Written by NBUtil.GetPagingStr, so they keep their defaults when the list is not bound
		/// or binding returns false.
		/// </summary>
		public string NBTotalRecordCount;
		public string NBCurrPageNum;
		public string NBTotalPageNum;

		// data process
		private data_proc do_data_proc;																	// class_array

		/// <summary>
		/// Must be assigned, through BoardNo and ViewMode, before Load fires, because do_init_set
		/// passes them to GetGlobalValue.
		/// </summary>
		public string gBoardNo;
		public string gViewMode;

		#endregion VARIABLE DECLARE

		#region PROPERTIES
		public string BoardNo  //"?.aspx?bno=123"
		{
			get{ return gBoardNo;  }
			set{ gBoardNo = value; }
		}
		public string ViewMode  //"?.aspx?bno=123&mode=list"
		{
			get{ return gViewMode;  }
			set{ gViewMode = value; }
		}
		#endregion PROPERTIES

		#region EVENTS PROC

		/// <summary>
		/// Errors from setup end here: the response is cleared, the message goes to an alert, and
		/// the data_proc is disposed whether or not setup succeeded.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				do_init_set();
			}
			catch(Exception ex)
			{
				Response.Clear();
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				// do_data_proc is null when GetGlobalValue returned false or threw before the
				// object was created.
				if( do_data_proc != null )
				{
					do_data_proc.Dispose();
				}
			}
		}

		// 기본 페이지 설정
		private void do_init_set()
		{
			try
			{
				// When this returns false nothing is set up or data-bound and the control renders
				// with its markup defaults.
				if( nb_utils.GetGlobalValue(ref mPageQryInfo, ref mBoardCfg, gBoardNo, gViewMode) )
				{
					// class_array
					do_data_proc = new data_proc(mPageQryInfo.sBoardNo);

					// The configured title template has [BRD_NAME] replaced by the board name
					// before NBUtil.SetDisplayType stores the result in BoardTitleContent.
					NBUtil.SetDisplayType(ref BoardTitleContent, mBoardCfg.bnd_boardtitle_view, mBoardCfg.bnd_boardtitle_cont.Replace("[BRD_NAME]", mBoardCfg.bnc_board_name));

					// 검색로우
					if( NBUtil.chkLvlRole(mBoardCfg.bps_level_info, NBLib.UserLvlRole.SearchBoard) )
					{
						// The "LIST" link asks for page "1" and keeps the current category.
						NB_SearchUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LIST", "1", "1", "##ST##", "##SO##", "", "", mPageQryInfo.sCatName);
					}

					// 초기 검색옵션 체크상태
					NBUtil.SetSearchStatus(mPageQryInfo, 
										   ref NB_NameOpt_ChkState,
										   ref NB_SubjectOpt_ChkState,
										   ref NB_ContentOpt_ChkState,
										   ref NB_SearchText);

					// 타 게시판 이동줄 드랍다운리스트
					do_data_proc.SetOtherBoardList(mPageQryInfo.sBoardNo, ref WNDdlTransBoard);

					// 리스트 설정
					set_pagebutton();

					// 테이블 설정
					NBUtil.SetBoardListTblCfg(mBoardCfg, HTTblOuterTable);

					// 분류 설정
					NBUtil.SetCatListBind(mPageQryInfo.sBoardNo, mBoardCfg.bnc_category_use, ref WNDdlCatList, mPageQryInfo);

					// 리스트 바인드
					if( NBUtil.chkLvlRole(mBoardCfg.bps_level_info, NBLib.UserLvlRole.ViewList) )
					{
						// Without the ViewList role the list literal and paging literal keep their
						// markup content.
						BoardListBind();
					}

					// Runs last so binding expressions see the public fields set above.
					Page.DataBind();
				}
			}
			catch(Exception ex)
			{
				// Rethrown to Page_Load's catch, which shows the message.
				throw ex;
			}
		}

		// 페이지 버튼 URL
		private void set_pagebutton()
		{
			System.Web.UI.WebControls.WebControl ctrlObj;

			// Each link below is filled only when NBUtil.StrEmptyChk returns true for its current
			// NavigateUrl.
			if( NBUtil.StrEmptyChk(lnk_AdminBtn.NavigateUrl) )
			{
				ctrlObj = ((System.Web.UI.WebControls.WebControl)(lnk_AdminBtn));
				// The admin link gets an onclick handler rather than a NavigateUrl; it is built
				// from the SydeNixPath app setting and the board number.
				ctrlObj.Attributes["onclick"] = "BoardList_Admin('" + System.Configuration.ConfigurationSettings.AppSettings["SydeNixPath"] + "/Default.aspx', '" + mPageQryInfo.sBoardNo + "');";
			}

			if( NBUtil.StrEmptyChk(lnk_MemoBoxBtn.NavigateUrl) )
			{
				lnk_MemoBoxBtn.NavigateUrl = "javascript:BoardList_Memobox();";
			}

			if( NBUtil.StrEmptyChk(lnk_HomeBtn.NavigateUrl) )
			{
				lnk_HomeBtn.NavigateUrl = mBoardCfg.bnc_homebtn_url;
			}

			if( NBUtil.StrEmptyChk(lnk_GoListBtn.NavigateUrl) )
			{
				lnk_GoListBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LIST");
			}

			if( NBUtil.StrEmptyChk(lnk_WriteBtn.NavigateUrl) )
			{
				lnk_WriteBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "WRITE", mPageQryInfo, "");
			}

			if( NBUtil.StrEmptyChk(lnk_LoginBtn.NavigateUrl) )
			{
				lnk_LoginBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LOGIN", mPageQryInfo);
			}

			if( NBUtil.StrEmptyChk(lnk_LogoutBtn.NavigateUrl) )
			{
				lnk_LogoutBtn.NavigateUrl = "javascript:NBLogoutProc();";
			}

			if( NBUtil.StrEmptyChk(lnk_MyinfoBtn.NavigateUrl) )
			{
				lnk_MyinfoBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "MYINFO", mPageQryInfo);
			}

			// 가입 버튼 링크 바인딩
			if( NBUtil.StrEmptyChk(lnk_SignupBtn.NavigateUrl) )
			{
				lnk_SignupBtn.NavigateUrl = NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "JOIN", mPageQryInfo);
			}

			if( NBUtil.StrEmptyChk(lnk_Admutil.NavigateUrl) )
			{
				lnk_Admutil.NavigateUrl = "javascript:NB_GetChk('" + mPageQryInfo.sBoardNo + "');";
			}

			if( NBUtil.StrEmptyChk(lnk_RssLnk.NavigateUrl) )
			{
				// The feed URL is built from the PelmeLorPath app setting plus the board number as
				// bno.
				lnk_RssLnk.NavigateUrl = System.Configuration.ConfigurationSettings.AppSettings["PelmeLorPath"] + "/Common/BoardRss.aspx?bno=" + mPageQryInfo.sBoardNo;
			}

			if( NBUtil.isUseChk(mBoardCfg.bnc_musicboard_use) )
			{
				// The last argument asks the player for random order.
				if( lnk_MuSelListen != null ) lnk_MuSelListen.NavigateUrl = "javascript:NBMusicPlayer(escape('" + mBoardCfg.bnc_musicplayer_skin + "'), '" + mPageQryInfo.sBoardNo + "', false);";
				// The music links are null-checked, unlike the other links, so markup may leave
				// these controls out; they differ only in the final random flag.
				if( lnk_MuRndListen != null ) lnk_MuRndListen.NavigateUrl = "javascript:NBMusicPlayer(escape('" + mBoardCfg.bnc_musicplayer_skin + "'), '" + mPageQryInfo.sBoardNo + "', true);";
			}



			// 버튼 표시에 대한 Flag Type을 얻는다.
			NBLib.PageBtnView btnView = NBUtil.GetBtnViewSet(mBoardCfg);

			// 각각의 버튼 가시성 설정
			lnk_HomeBtn.Visible		= btnView.home_btn;
			// Visibility comes from the flags NBUtil.GetBtnViewSet derives from the board
			// configuration, and it applies whether a URL was set here or in markup.
			lnk_WriteBtn.Visible	= btnView.write_btn;
			lnk_AdminBtn.Visible	= btnView.admin_btn;
			lnk_LoginBtn.Visible	= btnView.login_btn;
			lnk_LogoutBtn.Visible	= btnView.logout_btn;
			lnk_SignupBtn.Visible	= btnView.signup_btn;
			lnk_MyinfoBtn.Visible	= btnView.myinfo_btn;
			lnk_MemoBoxBtn.Visible	= btnView.memo_box;
			lnk_RssLnk.Visible		= btnView.rss_btn;
			if( lnk_MuAllSelect != null ) lnk_MuAllSelect.Visible = btnView.listen_btn;
			if( lnk_MuAllClear != null ) lnk_MuAllClear.Visible = btnView.listen_btn;
			if( lnk_MuSelListen != null ) lnk_MuSelListen.Visible	= btnView.listen_btn;
			if( lnk_MuRndListen != null ) lnk_MuRndListen.Visible	= btnView.listen_btn;

			// 환경설정 링크는 어드민 이상만 볼 수 있다.
			if( NBUtil.isAdminLogin(mBoardCfg.bps_level_info) )
			{
				// Admutil is only ever switched on here; for other users its visibility stays as
				// the markup sets it.
				lnk_Admutil.Visible	= true;
			}
		}
		#endregion EVENTS PROC

		#region Web 폼 디자이너에서 생성한 코드입니다.
		/// <summary>
		/// InitializeComponent runs before base.OnInit so Page_Load is attached before the Load
		/// event can fire.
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
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion Web 폼 디자이너에서 생성한 코드입니다.

		#region CORE PROC

		private void BoardListBind()
		{
			try
			{
				StringBuilder contentPage = new StringBuilder();
				// The list HTML goes into the literal whatever retVal is; retVal only decides
				// whether paging is produced.
				bool retVal = NBUtil.BoardListBind(ref contentPage, mPageQryInfo.sBoardNo, mBoardCfg, mPageQryInfo);
				ltr_BoardListBind.Text = contentPage.ToString();

				if( retVal )
				{
					WNLtrPaging.Text = NBUtil.GetPagingStr(mPageQryInfo.sBoardNo, mBoardCfg, mPageQryInfo,
															ref NBTotalRecordCount, ref NBCurrPageNum, ref NBTotalPageNum);
				}
				else
				{ 
					// When binding returns false the paging area is a single non-breaking space
					// and the count fields stay unset.
					WNLtrPaging.Text = "&nbsp;";
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		#endregion CORE PROC
	}
}
