/*
 * Lets a user edit an existing board post through an ASP.NET user control. On every request
 * Page_Load calls do_init_set, which loads the page query info and board settings into
 * mPageQryInfo and mBoardCfg, wires the header links and shows or hides form rows from those
 * settings. BoardDataBind then reads the post with a stored procedure whose name ends in the board
 * number, and fills the inputs only on the first GET. DoFileUpListBind builds the attachment slots
 * from a skin template, and WBImgSave_Click later reads back the form field names it emits, by
 * slot index. On save the handler validates input, re-checks authorship or the guest password for
 * non-admins, updates each attachment slot, rewrites the post with vote text turned into XML by
 * GetContentParse, and redirects.
 */
using System;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using System.Configuration;
using System.Collections;
using System.Data.SqlClient;
using System.Xml;
using static BoardLib.NBLib;
using BoardLib;

namespace PelmeLor
{
	/// <summary>
	/// Abstract base for the edit control. The protected control fields are matched by ID to
	/// controls declared in the markup. The controls this code uses are dereferenced without null
	/// checks, except WNChkVote, which is tested for null wherever it is read.
	/// </summary>
	public abstract class BoardModify : System.Web.UI.UserControl
	{
		#region 최초 GET 일때 로딩되는 컨트롤 변수들 : 동적변경 사용
		#region 헤더부분 구성 컨트롤
		/// <summary>
		/// Header links. set_pagebutton assigns a target only when the markup leaves NavigateUrl
		/// blank, and GetBtnViewSet decides each link's visibility whatever its URL.
		/// </summary>
		protected System.Web.UI.WebControls.HyperLink lnk_HomeBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_AdminBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_LoginBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_LogoutBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_SignupBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_MyinfoBtn;
		protected System.Web.UI.WebControls.HyperLink lnk_MemoBoxBtn;
		#endregion

		#region 게시판 설정 정보
		/// <summary>
		/// Filled by reference in GetGlobalValue. sBoardNo picks the board-specific stored
		/// procedures and upload folder, sIdxNo identifies the post being edited, and bReplyYN
		/// hides the notice checkbox.
		/// </summary>
		public BoardLib.NBLib.PageQryStr mPageQryInfo;
		/// <summary>
		/// Board settings, also filled by GetGlobalValue. They decide which rows and checkboxes
		/// appear and which checks DoInputValidChk applies.
		/// </summary>
		public BoardLib.NBLib.CurBoardCfg mBoardCfg;
		#endregion

		/// <summary>
		/// Board number and view mode handed to GetGlobalValue. They are set through BoardNo and
		/// ViewMode, so they must be assigned before Load fires for do_init_set to see them.
		/// </summary>
		public string gBoardNo = null;
		public string gViewMode = null;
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
		#endregion

		#region 수정 및 답변에 따른 동적변경 사용
		/// <summary>
		/// Rows shown or hidden by set_page_display. DoInputValidChk reads HTTrEmail.Visible again
		/// to decide whether an email is required, so the display pass on the same request also
		/// drives validation.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrEmail;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrHomePage;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrRefLink;

		protected System.Web.UI.WebControls.Label WNLblMbName;
		protected System.Web.UI.WebControls.TextBox WNTxtName;
		protected System.Web.UI.WebControls.TextBox WNTxtPwd;
		protected System.Web.UI.WebControls.TextBox WNTxtEmail;
		protected System.Web.UI.WebControls.TextBox WNTxtHomepage;
		protected System.Web.UI.WebControls.TextBox WNTxtSubject;
		protected System.Web.UI.WebControls.TextBox WNTxtContent;

		protected System.Web.UI.WebControls.TextBox WNTxtSumContent;
		protected System.Web.UI.WebControls.TextBox WNTxtVoteStart;
		protected System.Web.UI.WebControls.TextBox WNTxtVoteEnd;

		protected System.Web.UI.WebControls.CheckBox WNChkHtml;
		protected System.Web.UI.WebControls.CheckBox WNChkAlert;
		protected System.Web.UI.WebControls.CheckBox WNChkCmmtAlert;
		protected System.Web.UI.WebControls.CheckBox WNChkSecret;
		protected System.Web.UI.WebControls.CheckBox WNChkNotice;
		protected System.Web.UI.WebControls.CheckBox WNChkVote;
		protected System.Web.UI.WebControls.CheckBox WNChkSum;
		protected System.Web.UI.WebControls.CheckBox WNChkSumHtml;
		protected System.Web.UI.WebControls.CheckBox WNChkASync;
		protected System.Web.UI.WebControls.TextBox WNTxtLink1;
		protected System.Web.UI.WebControls.TextBox WNTxtLink2;
		protected System.Web.UI.WebControls.ImageButton WBImgSave;
		protected System.Web.UI.WebControls.ImageButton WBImgCancel;

		protected System.Web.UI.HtmlControls.HtmlTable HTTblHeaderText;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrHeaderText;
		protected System.Web.UI.HtmlControls.HtmlTableCell HTTdHeaderText;

		protected System.Web.UI.HtmlControls.HtmlTable HTTblOuterTable;

		protected System.Web.UI.HtmlControls.HtmlTable HTTblBoardList;
		/// <summary>
		/// BoardDataBind shows HTTrLoginName, with a read-only name label, for member posts and
		/// HTTrLogoutName, with an editable name, for guest posts. DoInputValidChk treats a visible
		/// HTTrLogoutName as the signal to require a name and password.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrLoginName;
		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrLogoutName;

		protected System.Web.UI.HtmlControls.HtmlTableRow HTTrUpload;

		protected System.Web.UI.HtmlControls.HtmlInputFile HNFleUpFile1;
		protected System.Web.UI.HtmlControls.HtmlInputFile HNFleUpFile2;
		protected System.Web.UI.HtmlControls.HtmlTable HTTblCopyright;
		protected System.Web.UI.HtmlControls.HtmlTableCell HTTdCopyright;

		protected System.Web.UI.HtmlControls.HtmlTable HTTblTailText;
		protected System.Web.UI.HtmlControls.HtmlTableCell HTTdTailText;

		protected System.Web.UI.WebControls.DropDownList WNDdlCatList;

		/// <summary>
		/// Receives the finished attachment HTML from DoFileUpListBind.
		/// </summary>
		protected System.Web.UI.WebControls.Literal ltr_FileUpListBind;

		/// <summary>
		/// Hidden fields that carry the scheduled start and end dates as yyyy-MM-dd HH:mm text
		/// between the NBAsyncWin script and the server. Their posted values are saved as they
		/// arrive when WNChkASync is checked.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidStartUploadDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidStartDeleteDate;
		#endregion

		#region Event: Page_Load() : 페이지 로드시 데이타 바인딩 및 셋팅 처리..
		/// <summary>
		/// Query helper built in do_init_set from the current board number.
		/// </summary>
		protected BoardLib.BoardQryLib QryLib;
		/// <summary>
		/// Title markup produced by SetDisplayType from bnd_boardtitle_cont, after [BRD_NAME] is
		/// replaced with the board name.
		/// </summary>
		public string BoardTitleContent = null;
		/// <summary>
		/// Runs on the first load and on postbacks, so settings and controls are rebuilt before the
		/// Save or Cancel click handler runs. Any exception clears the pending response and is
		/// shown as an alert.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				do_init_set();
			}
			catch (Exception el)
			{
				Response.Clear();
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, el.Message);
			}
		}
		#endregion

		#region 초기 셋팅
		/// <summary>
		/// Order matters. Settings load first because every later step reads mBoardCfg.
		/// set_page_display runs before BoardDataBind, so the post's own values (checked boxes, the
		/// RSS summary option, the category lock) are applied on top of the board-level visibility.
		/// When GetGlobalValue returns false nothing here runs and these fields stay null.
		/// </summary>
		private void do_init_set()
		{
			if (nb_utils.GetGlobalValue(ref mPageQryInfo, ref mBoardCfg, this.gBoardNo, this.gViewMode))
			{
				// 게시판 쿼리 목적 인스턴스 생성
				QryLib = new BoardLib.BoardQryLib(mPageQryInfo.sBoardNo);

				// 내용페이지 상단 타이틀
				BoardLib.NBUtil.SetDisplayType(
					ref this.BoardTitleContent, mBoardCfg.bnd_boardtitle_view, mBoardCfg.bnd_boardtitle_cont.Replace("[BRD_NAME]", mBoardCfg.bnc_board_name));


				// 버튼 처리..
				set_pagebutton();

				// 페이지 구성 표시..
				set_page_display();

				// 게시판 외부 테이블 셋팅 : 등록, 수정, 답변 에서는 별 의미 없음..
				BoardLib.NBUtil.SetBoardListTblCfg(mBoardCfg, HTTblOuterTable);

				// 카테고리 처리
				this.WNDdlCatList.Enabled = false;
				// The category list starts hidden and disabled. It is shown only when the board
				// uses categories and LoadCatList produced at least one item. It must be loaded
				// before BoardDataBind so DdlLst_Chk can select the post's category.
				this.WNDdlCatList.Visible = false;
				if (NBUtil.isUseChk(mBoardCfg.bnc_category_use))
				{
					BoardLib.NBUtil.LoadCatList(WNDdlCatList, mPageQryInfo.sBoardNo);
					if (this.WNDdlCatList.Items.Count > 0)
					{
						this.WNDdlCatList.Enabled = true;
						this.WNDdlCatList.Visible = true;
					}
				}
				this.BoardDataBind();

				// 각 체크 버튼 툴팁 처리..
				this.set_ToolTip();

			}
		}
		#endregion

		#region 각 체크버튼 툴팁 셋
		/// <summary>
		/// Sets hover help text on the option checkboxes. WNChkSumHtml gets no tooltip here.
		/// </summary>
		private void set_ToolTip()
		{
			this.WNChkHtml.ToolTip = "본문에 HTML 태그를 사용할지 결정 합니다.";
			this.WNChkAlert.ToolTip = "답변글이 등록되면 이메일로 알려드립니다.";
			this.WNChkCmmtAlert.ToolTip = "코멘트가 등록되면 이메일로 알려드립니다.";
			this.WNChkSecret.ToolTip = "현재 게시물을 비밀글로 작성 합니다.";
			this.WNChkNotice.ToolTip = "현재 게시물을 공지글로 작성 합니다.";
			this.WNChkVote.ToolTip = "투표글을 작성 합니다.\n투표 시작/종료 시각을 입력 하시고,\n내용에서 투표 항목을 입력 하시면 됩니다.";
			this.WNChkSum.ToolTip = "RSS의 본문 내용에 들어갈 내용을 따로 입력하고 싶으실 경우 사용 합니다.";
			this.WNChkASync.ToolTip = "게시물의 등록 시각과 삭제 시작을 예약할 수 있습니다.";
		}
		#endregion
		
		/// <summary>
		/// Handlers are attached before base.OnInit, so the Load handler is registered before the
		/// Load event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		#region Web Form Designer 에 의해 생성된 코드입니다.
		private void InitializeComponent()
		{
			this.WBImgSave.Click += new System.Web.UI.ImageClickEventHandler(this.WBImgSave_Click);
			this.WBImgCancel.Click += new System.Web.UI.ImageClickEventHandler(this.WBImgCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		#region 상단 버튼 컨트롤
		/// <summary>
		/// Fills in header link targets the markup left blank, applies the board's button
		/// visibility, and attaches client-side script to the save button and the two content
		/// boxes.
		/// </summary>
		private void set_pagebutton()
		{
			// 관리자 페이지로 버튼 처리
			if (NBUtil.StrEmptyChk(lnk_AdminBtn.NavigateUrl))
			{
				// Unlike the other links, this one is tested with StrEmptyChk rather than a
				// trimmed-length check. It keeps its URL but gains an onclick that passes the
				// SydeNixPath app setting and the board number to BoardList_Admin.
				lnk_AdminBtn.Attributes["onclick"]
					= "BoardList_Admin('" + ConfigurationSettings.AppSettings["SydeNixPath"] + "/Default.aspx', '" + mPageQryInfo.sBoardNo + "');";
			}

			// 쪽지함 보내기 페이지로 버튼 처리
			if (lnk_MemoBoxBtn.NavigateUrl.Trim().Length == 0)
			{
				lnk_MemoBoxBtn.NavigateUrl = "javascript:BoardList_Memobox()";
			}

			//홈버튼
			if (lnk_HomeBtn.NavigateUrl.Trim().Length == 0)
			{
				lnk_HomeBtn.NavigateUrl = mBoardCfg.bnc_homebtn_url;
			}

			// 로그인 페이지로 버튼 처리
			if (lnk_LoginBtn.NavigateUrl.Trim().Length == 0)
			{
				// The LOGIN, MYINFO and JOIN links are built by GetBoardTransLink from the board
				// number and the current query info.
				lnk_LoginBtn.NavigateUrl
					= NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LOGIN", mPageQryInfo);
			}

			// 로그아웃 페이지로 버튼 처리
			if (lnk_LogoutBtn.NavigateUrl.Trim().Length == 0)
			{
				lnk_LogoutBtn.NavigateUrl = "javascript:NBLogoutProc();";
			}

			// 회원정보 수정으로 버튼 처리
			if (lnk_MyinfoBtn.NavigateUrl.Trim().Length == 0)
			{
				lnk_MyinfoBtn.NavigateUrl
					= NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "MYINFO", mPageQryInfo);
			}

			//회원가입 페이지로 버튼 처리
			if (lnk_SignupBtn.NavigateUrl.Trim().Length == 0)
			{
				lnk_SignupBtn.NavigateUrl = NBUtil.GetBoardTransLink(
					mPageQryInfo.sBoardNo, "JOIN", mPageQryInfo);
			}

			// 버튼들의 표시 사용 여부 처리..
			BoardLib.NBLib.PageBtnView buttonviewset;
			// Visibility is applied after the URLs, so a link can carry a target and still be
			// hidden when its flag in the board settings is off.
			buttonviewset = BoardLib.NBUtil.GetBtnViewSet(mBoardCfg);

			this.lnk_HomeBtn.Visible	 = buttonviewset.home_btn;
			this.lnk_AdminBtn.Visible = buttonviewset.admin_btn;
			this.lnk_LoginBtn.Visible = buttonviewset.login_btn;
			this.lnk_LogoutBtn.Visible = buttonviewset.logout_btn;
			this.lnk_SignupBtn.Visible = buttonviewset.signup_btn;
			this.lnk_MyinfoBtn.Visible = buttonviewset.myinfo_btn;
			this.lnk_MemoBoxBtn.Visible = buttonviewset.memo_box;

			#region 수정/답변 : 버튼 컨트롤 설정
			// Returning the validation result from onclick lets the client script cancel the
			// postback by returning false. DoInputValidChk repeats its own checks on the server.
			WBImgSave.Attributes.Add("onclick", "return BoardWrite_ValidationChk()");

            // Both textareas get the same Shift+Enter key handlers, and the tooltip tells the user
            // that this key combination inserts a <BR>.
            WNTxtContent.Attributes["onkeydown"] = "NBInputInsertBR (this);";
			WNTxtContent.Attributes["onkeyup"] = "NBRemoveShiftBR (this);";
			WNTxtContent.ToolTip = "Shift + Enter : <BR>";

			WNTxtSumContent.Attributes["onkeydown"] = "NBInputInsertBR (this);";
			WNTxtSumContent.Attributes["onkeyup"] = "NBRemoveShiftBR (this);";
			WNTxtSumContent.ToolTip = "Shift + Enter : <BR>";
			#endregion
		}
		#endregion

		#region 상태에 의한 표시 처리 방식 :: 수정 * 답변
		/// <summary>
		/// Applies board-level switches to the form. The homepage and email rows use a bit test:
		/// the setting is parsed as an integer and the row is shown only when the WriteUseFlag bit
		/// is set. A non-numeric setting therefore throws and surfaces through Page_Load's alert.
		/// Every checkbox hidden here is also unchecked, except the notice box for replies, which
		/// is only hidden.
		/// </summary>
		private void set_page_display()
		{
			// 변경 처리..

			// 비트 처리 방식..
			if ((Int32.Parse(mBoardCfg.bnc_homepage_use) & BoardLib.NBLib.ViewModeBit.WriteUseFlag) == BoardLib.NBLib.ViewModeBit.WriteUseFlag)
			{
				HTTrHomePage.Visible = true;
			}
			else
			{
				HTTrHomePage.Visible = false;
			}

			if ((Int32.Parse(mBoardCfg.bnc_email_use) & BoardLib.NBLib.ViewModeBit.WriteUseFlag) == BoardLib.NBLib.ViewModeBit.WriteUseFlag)
			{
				// The reply and comment mail options sit inside the email row, so they can appear
				// only when email entry is enabled. Each one also needs its own board setting.
				HTTrEmail.Visible = true;
				if (NBUtil.isUseChk(mBoardCfg.bnc_replymail_use))
				{
					this.WNChkAlert.Visible = true;
				}
				else
				{
					this.WNChkAlert.Checked = false;
					this.WNChkAlert.Visible = false;
				}
				if (NBUtil.isUseChk(mBoardCfg.bnc_cmmtmail_use))
				{
					this.WNChkCmmtAlert.Visible = true;
				}
				else
				{
					this.WNChkCmmtAlert.Checked = false;
					this.WNChkCmmtAlert.Visible = false;
				}
			}
			else
			{
				HTTrEmail.Visible = false;
				this.WNChkAlert.Checked = false;
				this.WNChkAlert.Visible = false;
				this.WNChkCmmtAlert.Checked = false;
				this.WNChkCmmtAlert.Visible = false;
			}

			// The upload row needs both the board's file setting and the FileUpload role on the
			// current level, combined by isFileUpUse. The same test gates DoFileUpListBind and the
			// attachment step of the save.
			if (NBUtil.isFileUpUse(mBoardCfg.bnc_fileupdown_use, NBUtil.chkLvlRole(mBoardCfg.bps_level_info, BoardLib.NBLib.UserLvlRole.FileUpload)))
			{
				HTTrUpload.Visible = true;
			}
			else
			{
				HTTrUpload.Visible = false;
			}

			if (NBUtil.isUseChk(mBoardCfg.bnc_sitelink_use))
			{
				HTTrRefLink.Visible = true;
			}
			else
			{
				HTTrRefLink.Visible = false;
			}

			// 비밀글 쓰기
			if (NBUtil.isUseChk(mBoardCfg.bnc_private_use)
					&& NBUtil.chkLvlRole(mBoardCfg.bps_level_info, BoardLib.NBLib.UserLvlRole.PrivateWrite))
			{
				// The secret and vote options each need their board setting plus the matching
				// UserLvlRole on the current user's level.
				this.WNChkSecret.Visible = true;
			}
			else
			{
				this.WNChkSecret.Checked = false;
				this.WNChkSecret.Visible = false;
			}

			// 투표글 쓰기
			if (NBUtil.isUseChk(mBoardCfg.bnc_voteboard_use)
				&& NBUtil.chkLvlRole(mBoardCfg.bps_level_info, BoardLib.NBLib.UserLvlRole.VoteWrite))
			{
				this.WNChkVote.Visible = true;
				// The content box's client ID is passed so the script can find the textarea
				// ASP.NET renders under a generated ID.
				this.WNChkVote.Attributes["onclick"] = "NBVote_Display(this, '" + this.WNTxtContent.ClientID + "');";
			}
			else if (this.WNChkVote != null)
			{
				this.WNChkVote.Checked = false;
				this.WNChkVote.Visible = false;
			}

			// 공지글 쓰기
			if (NBUtil.isUseChk(mBoardCfg.bnc_notice_use)
					&& NBUtil.chkLvlRole(mBoardCfg.bps_level_info, BoardLib.NBLib.UserLvlRole.NoticeWrite))
			{
				// A reply cannot be made a notice. The box is hidden, but its Checked value is
				// left as it was.
				if (mPageQryInfo.bReplyYN)
				{
					this.WNChkNotice.Visible = false;
				}
				else
				{
					this.WNChkNotice.Visible = true;
				}
			}
			else
			{
				this.WNChkNotice.Checked = false;
				this.WNChkNotice.Visible = false;
			}

			// HTML 사용여부
			if (mBoardCfg.bnc_html_use.Equals("1") || mBoardCfg.bnc_html_use.Equals("2") || mBoardCfg.bnc_html_use.Equals("3"))
			{
				// Only html_use values "1", "2" and "3" show the HTML checkbox; any other value
				// hides and clears it.
				this.WNChkHtml.Visible = true;
			}
			else
			{
				this.WNChkHtml.Checked = false;
				this.WNChkHtml.Visible = false;
			}

			// 미래 일자 보기
			if ( NBUtil.isUseChk(mBoardCfg.bnc_async_update_use))
			{
				// The script receives both hidden fields' client IDs, so the chosen schedule dates
				// land in HidStartUploadDate and HidStartDeleteDate.
				this.WNChkASync.Visible = true;
				this.WNChkASync.Attributes["onclick"]
					= "NBAsyncWin(this, '" + this.HidStartUploadDate.ClientID + "', '" + this.HidStartDeleteDate.ClientID + "');";
			}
			else
			{
				this.WNChkASync.Checked = false;
				this.WNChkASync.Visible = false;
			}
		}
		#endregion

		#region 수정시 데이타 바인딩
		/// <summary>
		/// Loads the post row and enforces who may edit it. It copies stored values into the form
		/// only on the first GET, so on postbacks the user's typed values are kept. The attachment
		/// list is rebuilt on every call. Any failure, including a missing row, is shown and sends
		/// the browser back, and the connection is disposed in finally.
		/// </summary>
		private void BoardDataBind()
		{
			System.Data.SqlClient.SqlConnection _sqlconn = null;
			try
			{
				BoardLib.DBUtil.DBConnection(ref _sqlconn);
				System.Data.SqlClient.SqlDataReader _sqldr = SqlHelper.ExecuteReader(
							_sqlconn, 
							CommandType.StoredProcedure, 
							"nbsp_board_data_all_" + mPageQryInfo.sBoardNo, 
							new SqlParameter("@idx_no",		mPageQryInfo.sIdxNo));
				
				if(_sqldr.Read())
				{
					// When the board uses categories, the post has a category and level_no1 is not
					// "0", the stored category is selected and the list is locked.
					if (NBUtil.isUseChk(mBoardCfg.bnc_category_use) && !NBUtil.StrEmptyChk(_sqldr["cat_code"].ToString()) && _sqldr["level_no1"].ToString() != "0")
					{
						BoardLib.NBCmnUtil.DdlLst_Chk(this.WNDdlCatList , _sqldr["cat_code"].ToString());
						this.WNDdlCatList.Enabled = false;
					}

					#region 관리자 체크 : admin 접근시 작성자 체크 필요없음..
					// A non-empty guest_no marks a member post. An admin, or a logged-in user
					// whose MBNO cookie equals guest_no, sees the writer as an HTML-encoded label;
					// anyone else gets a go-back message. An empty guest_no marks a guest post
					// with an editable name, and for an admin the password box is hidden because
					// no password is needed.
					if (_sqldr["guest_no"].ToString().Trim().Length > 0)
					{
						// 1. 관리자
						if (NBUtil.isAdminLogin(mBoardCfg.bps_level_info)
							// 2. 권한있는 회원이고, 본인 글일 경우
							|| (NBUtil.isLogin() && _sqldr["guest_no"].ToString().CompareTo(Server.UrlDecode(Request.Cookies["MBNO"].Value))==0))
						{
							this.WNLblMbName.Text = Server.HtmlEncode(_sqldr["writer"].ToString());
							this.HTTrLoginName.Visible = true;
							this.HTTrLogoutName.Visible = false;
						}
						else
						{
							BoardLib.NBCmnUtil.ViewMsgGoBack(this.Page, "수정 권한이 없습니다.");
						}
					}
					else
					{
						WNTxtName.Text = _sqldr["writer"].ToString();
						this.HTTrLoginName.Visible = false;
						this.HTTrLogoutName.Visible = true;
						// 관리자 수정일 경우 비밀번호 체크 제외..
						if (NBUtil.isAdminLogin(mBoardCfg.bps_level_info))
						{
							this.WNTxtPwd.Visible = false;
						}
					}
					#endregion

					// 코멘츠 및 체크 박스 사용 변수들 셋팅..
					if (!Page.IsPostBack)
					{
						// From here to the end of the IsPostBack block, values are copied only on
						// the first GET; a postback keeps what the user entered.
						WNTxtEmail.Text = _sqldr["email"].ToString();
						WNTxtHomepage.Text = _sqldr["homepage"].ToString();
						WNTxtSubject.Text = _sqldr["subject"].ToString();

						// 투표인 경우 처리
						if (NBUtil.isUseChk(_sqldr["vote_yn"].ToString()))
						{
							// Vote posts store their content as XML, which is turned back into the
							// editable text form GetContentParse expects. For example, content
							// "Pick", separator S and items Red and Blue become
							// "Pick\n\nS\nRed;Blue;".
							String _contentstr = null;
							String _repitemcount = null;
							String _voteitems = null;

							// 내용 db 읽기
							System.IO.StringReader _sr;
							_sr = new StringReader(_sqldr["content"].ToString());
							XmlTextReader _tr = new XmlTextReader(_sr);
							_tr.WhitespaceHandling = WhitespaceHandling.None;
							while(_tr.Read())
							{
								// Elements are matched by local name only. Each item's text is
								// appended with a trailing semicolon, and items that StrEmptyChk
								// reports as empty are skipped.
								switch(_tr.LocalName)
								{
									case "content":
										_contentstr = _tr.ReadString();
										break;
									case "sepitem":
										_repitemcount = _tr.ReadString();
										break;
									case "item":
										string _voteitem = _tr.ReadString();
										if (!NBUtil.StrEmptyChk(_voteitem))
										{
											// _voteitems starts as null, which C# string
											// concatenation treats as empty, so the first item
											// yields "Red;".
											_voteitems = _voteitems + _voteitem + ";";
										}
										break;
									default:
										break;
								}
							}
							// A missing content or sepitem element also concatenates as empty,
							// leaving only the line breaks.
							this.WNTxtContent.Text = _contentstr 
								+ "\n\n" 
								+ _repitemcount 
								+ "\n" 
								+ _voteitems;
							_tr.Close();
							_sr.Close();
						}
						else
						{
							this.WNTxtContent.Text = _sqldr["content"].ToString();
						}

						if (NBUtil.isUseChk(_sqldr["html_use"].ToString()))
						{
							this.WNChkHtml.Checked = true;
						}
						if (NBUtil.isUseChk(_sqldr["replymail_yn"].ToString()))
						{
							this.WNChkAlert.Checked = true;
						}
						if (NBUtil.isUseChk(_sqldr["cmmtmail_yn"].ToString()))
						{
							this.WNChkCmmtAlert.Checked = true;
						}
						if (NBUtil.isUseChk(_sqldr["private_yn"].ToString()))
						{
							this.WNChkSecret.Checked = true;
						}
						if (!NBUtil.isUseChk(mBoardCfg.bnc_private_use))
						{
							this.WNChkSecret.Visible = false;
						}
						if (NBUtil.isUseChk(_sqldr["notice_yn"].ToString()))
						{
							this.WNChkNotice.Checked = true;
						}
						// Registers NBVote_PlaceView as a startup script so the client runs it
						// once the page loads with a saved vote. The key VoteView keeps it from
						// being registered twice.
						if (this.WNChkVote != null && NBUtil.isUseChk(_sqldr["vote_yn"].ToString()))
						{
							this.WNChkVote.Checked = true;
							this.WNTxtVoteStart.Text = _sqldr["vote_start"].ToString();
							this.WNTxtVoteEnd.Text = _sqldr["vote_end"].ToString();
							this.Page.RegisterStartupScript("VoteView", "<script language=\"javascript\">NBVote_PlaceView();</script>");
						}

						// A post whose level_no1 converts to a number above zero gets no RSS
						// summary option. Otherwise the stored summary, its HTML flag and the
						// toggle script are restored, and NBSum_PlaceView runs at load when the
						// summary was on.
						if (NBUtil.ConvStrToInt(_sqldr["level_no1"].ToString()) > 0)
						{
							this.WNChkSum.Checked = false;
							this.WNChkSum.Visible = false;
						}
						else
						{
							this.WNChkSum.Checked = NBUtil.ConvStrToBool(_sqldr["sum_yn"].ToString());
							this.WNChkSumHtml.Checked = NBUtil.ConvStrToBool(_sqldr["sum_html_use"].ToString());
							this.WNTxtSumContent.Text = _sqldr["sum_content"].ToString();

							this.WNChkSum.Attributes["onclick"] = "NBSumContent_Display(this);";

							if(this.WNChkSum.Checked)
							{
								this.Page.RegisterStartupScript("SumView", "<script language=\"javascript\">NBSum_PlaceView();</script>");
							}
						}

						if (_sqldr["link1"].ToString().Length > 0)
						{
							WNTxtLink1.Text = _sqldr["link1"].ToString();
						}
						if (_sqldr["link2"].ToString().Length > 0)
						{
							WNTxtLink2.Text = _sqldr["link2"].ToString();
						}

						// 카테고리 사용 및 카테고리 항목 선택
						if (NBUtil.isUseChk(mBoardCfg.bnc_category_use) 
							&& _sqldr["cat_code"].ToString().Length > 0 )
						{
							BoardLib.NBCmnUtil.DdlLst_Chk(this.WNDdlCatList, _sqldr["cat_code"].ToString());
						}

						// 날짜 체크
						if( !NBUtil.StrEmptyChk( _sqldr["disp_start_date"].ToString()) 
							|| !NBUtil.StrEmptyChk( _sqldr["disp_end_date"].ToString()) )
						{
							// Either stored schedule date turns the schedule option on. Each
							// present date is reparsed with DateTime.Parse under the server's
							// culture and rewritten as yyyy-MM-dd HH:mm for the client date
							// selectors; a 9:07 PM time, for example, comes out as 21:07.
							this.WNChkASync.Checked = true;
							string _startupdate = _sqldr["disp_start_date"].ToString().Trim();
							string _startdeldate = _sqldr["disp_end_date"].ToString().Trim();
							if( !NBUtil.StrEmptyChk(_startupdate) )
							{
								// HTML SELECT date 컨트롤에 표기를 위해..
								this.HidStartUploadDate.Value 
									= DateTime.Parse(_sqldr["disp_start_date"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm");
							}

							if( !NBUtil.StrEmptyChk(_startdeldate) )
							{
								// HTML SELECT date 컨트롤에 표기를 위해..
								this.HidStartDeleteDate.Value 
									= DateTime.Parse(_sqldr["disp_end_date"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm");
							}
						}
						else
						{
							// With neither date stored, the option is off and both hidden fields
							// are emptied.
							this.WNChkASync.Checked = false;
							this.HidStartUploadDate.Value = "";
							this.HidStartDeleteDate.Value = "";
						}
					}

					// 첨부 화일도 수정..
					DoFileUpListBind();
				}
				else
				{
					// No row means the post is gone or the index is wrong. The catch below shows
					// this message and navigates back.
					throw new System.Exception("해당 글이 삭제 되었거나 링크가 잘못되었습니다.");
				}
			}
			catch (Exception e)
			{
				NBCmnUtil.ViewMsgGoBack(this.Page, e.Message);
			}
			finally
			{
				// The connection is disposed whether or not reading succeeded.
				DBUtil.DBConnDispose(ref _sqlconn);
			}
		}

		/// <summary>
		/// Builds the attachment slots from the skin's FileUpDesign.htm, only when uploads are
		/// allowed and bnc_file_up_cnt is a positive number. The count tag is replaced first. The
		/// repeat section between FileUpRepeat_S and FileUpRepeat_E is then copied once per slot
		/// with that slot's tags filled in, and the joined copies replace the section in the
		/// template. An empty template read leaves the literal untouched.
		/// </summary>
		private void DoFileUpListBind()
		{
			if ( NBUtil.isFileUpUse(this.mBoardCfg.bnc_fileupdown_use, NBUtil.chkLvlRole(mBoardCfg.bps_level_info, UserLvlRole.FileUpload))
					&& !NBUtil.StrEmptyChk(mBoardCfg.bnc_file_up_cnt) && Int32.Parse(mBoardCfg.bnc_file_up_cnt) > 0 )
			{
				String _filedesignstr = NBCmnUtil.TextFileRead(System.Web.HttpContext.Current.Server.MapPath(mBoardCfg.bnd_skin_path + "/FileUpDesign.htm"));
				if (! NBUtil.StrEmptyChk(_filedesignstr) )
				{
					_filedesignstr = _filedesignstr.Replace(NBFileUpDesignTag.FileUp_Count, mBoardCfg.bnc_file_up_cnt);
					System.Text.StringBuilder _fileupdesign = new System.Text.StringBuilder(_filedesignstr);
					string _loopstr = NBCmnUtil.GetDesignTag_Str(_fileupdesign.ToString()
														, NBFileUpDesignTag.FileUpRepeat_S, NBFileUpDesignTag.FileUpRepeat_E);
					string _resultstr = string.Empty;

					// 파일 정보 바인딩
					BoardLib.NBLib.FileInfo[] _filesinfo = DoUpFileBind();

					// 첨부한 화일 수 많큼 반복..
					for (int _filecnt = 0; _filecnt < Int32.Parse(mBoardCfg.bnc_file_up_cnt); _filecnt++)
					{
						string _temploop = _loopstr;
						// Each slot gets IDs built from its index, such as FileUpPlace_2 and
						// PreImg_2; the ViewPreImg onchange handler targets the PreImg one.
						_temploop = _temploop.Replace(NBFileUpDesignTag.FileUpPlace_ID, "FileUpPlace_" + _filecnt );

						// 파일이 존재할 경우 첨부 하지않고 숨김..
						if (_filecnt==0 || !NBUtil.StrEmptyChk(_filesinfo[_filecnt].FileName) )
						{
							_temploop = _temploop.Replace(NBFileUpDesignTag.FileUpPlace_Style, "display : block;");
						}
						else
						{
							_temploop = _temploop.Replace(NBFileUpDesignTag.FileUpPlace_Style, "display : none;");
						}

						// 첨부 화일
						_temploop = _temploop.Replace(NBFileUpDesignTag.FileUp_Input
							, "<input type=\"file\" name=\"NBFileUp_File\" size=\"44\" class=\"inputbox\" onchange=\"ViewPreImg(this, 'PreImg_" + _filecnt + "');\">");

						// 첨부 화일 리설명
						_temploop = _temploop.Replace(NBFileUpDesignTag.FileUp_Desc
							, "<input type=\"text\" name=\"NBFileUp_Desc\" size=\"44\" class=\"inputbox\" value=\"" + Server.HtmlEncode(_filesinfo[_filecnt].FileDesc) + "\">");

						// 본문 삽입 Tag
						_temploop = _temploop.Replace(NBFileUpDesignTag.FileUp_InTag, " #FileViewLink_" + _filecnt + "#");

						// 화일명 + 확장자
						_temploop = _temploop.Replace(NBFileUpDesignTag.FileUp_OldFile, _filesinfo[_filecnt].FileName + _filesinfo[_filecnt].FileExt);

						// 파일 삭제
						if (NBUtil.StrEmptyChk(_filesinfo[_filecnt].FileName))
						{
							_temploop = _temploop.Replace(NBFileUpDesignTag.FileUp_Delete
								, "<input type=\"checkbox\" name=\"NBFileUp_Delete\" value=\"\" style=\"display:none\">");
						}
						else
						{
							// A filled slot's checkbox value is its slot index. The save handler
							// deletes the old file of each slot whose index appears among the
							// posted NBFileUp_Delete values.
							_temploop = _temploop.Replace(NBFileUpDesignTag.FileUp_Delete
								, "<input type=\"checkbox\" name=\"NBFileUp_Delete\" value=\"" + _filecnt + "\">삭제");
						}

						// 미리보기 ID
						_temploop = _temploop.Replace(NBFileUpDesignTag.PreImg_ID, "PreImg_" + _filecnt);

						// 전체 실행문 대입시키기..
						_resultstr = _resultstr + _temploop;
					}
					// 본문 반복 구간 대체
					NBCmnUtil.GetDesignTagReplace(ref _fileupdesign, NBFileUpDesignTag.FileUpRepeat_S, NBFileUpDesignTag.FileUpRepeat_E
								, _resultstr);
					// The emitted inputs are named NBFileUp_File, NBFileUp_Desc and
					// NBFileUp_Delete. The save handler pairs the i-th posted file with the i-th
					// NBFileUp_Desc value.
					ltr_FileUpListBind.Text = _fileupdesign.ToString();
				}
			}
		}

		/// <summary>
		/// Returns an array with one entry per configured slot, filled from slot 0 upward in the
		/// order the procedure returns rows. A slot's position therefore comes from row order, not
		/// from a stored slot number, and entries past the last row keep default values. Errors are
		/// rethrown to the caller after the connection is disposed.
		/// </summary>
		private BoardLib.NBLib.FileInfo[] DoUpFileBind()
		{
			SqlConnection _sqlconn = null;
			BoardLib.NBLib.FileInfo[] _returnfiles = null;
			try
			{
				DBUtil.DBConnection(ref _sqlconn);
				SqlDataReader _sqldr = SqlHelper.ExecuteReader(
					_sqlconn, CommandType.StoredProcedure, "nbsp_sel_filedata_" + mPageQryInfo.sBoardNo, 
					new SqlParameter("@idx_no", mPageQryInfo.sIdxNo) );
				_returnfiles = new BoardLib.NBLib.FileInfo[Int32.Parse(mBoardCfg.bnc_file_up_cnt)];
				int _findcnt=0;
				while(_sqldr.Read())
				{
					_returnfiles[_findcnt].FileName = _sqldr["file_name"].ToString();
					_returnfiles[_findcnt].FileExt = _sqldr["file_ext"].ToString();
					_returnfiles[_findcnt].FileDesc = _sqldr["file_desc"].ToString();
					_findcnt++;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				DBUtil.DBConnDispose(ref _sqlconn);
			}
			return _returnfiles;
		}

		/// <summary>
		/// 데이타 입력시 오류 체크
		/// </summary>
		/// <returns></returns>
		private bool DoInputValidChk()
		{
			// Returns true when an input problem was found and already shown as an alert, and
			// false when saving may proceed; the checks run in order and stop at the first
			// failure. Guests must give a name and, unless an admin is logged in, a password. A
			// visible email row requires an email, and a subject is always required. Non-admins
			// also pass the HTML tag, bad-word, attachment and writer-limit checks, each of which
			// stops the save by returning true.
			try
			{
				if (this.HTTrLogoutName.Visible)
				{
					if (NBUtil.StrEmptyChk(this.WNTxtName.Text))
					{
						BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, "이름을 입력해 주세요.");
						return true;
					}
					if( !NBUtil.isAdminLogin(this.mBoardCfg.bps_level_info) && NBUtil.StrEmptyChk(this.WNTxtPwd.Text)
						)
					{
						BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, "비밀번호를 입력해 주세요.");
						return true;
					}
				}

				if (HTTrEmail.Visible)
				{
					if ( NBUtil.StrEmptyChk(this.WNTxtEmail.Text)
						|| BoardLib.NBCmnUtil.ValidChk_Email(this.WNTxtEmail.Text) )
					{
						BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, "이메일 주소를 정확히 입력해 주세요.");
						return true;
					}
				}
				if (NBUtil.StrEmptyChk(this.WNTxtSubject.Text))
				{
					BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, "제목을 입력해 주세요.");
					return true;
				}

				//관리자가 아닌 경우엔 체크 루틴 거침..
				if (!NBUtil.isAdminLogin(this.mBoardCfg.bps_level_info))
				{
					// HTML tags are checked only when the HTML box is ticked. The result of the
					// AdvHtmlUse role check is passed in along with bnc_html_use and
					// bnc_use_htmltag.
					if (this.WNChkHtml.Checked
						&& NBUtil.DoHtmlTagChk(NBUtil.chkLvlRole(mBoardCfg.bps_level_info, UserLvlRole.AdvHtmlUse)
						, mBoardCfg.bnc_html_use, mBoardCfg.bnc_use_htmltag, this.WNTxtContent.Text) )
					{
						return true;
					}

					if (NBUtil.DoWordChk(mBoardCfg.bnc_badword_use, mBoardCfg.bnc_badword_word, this.WNTxtSubject.Text, this.WNTxtContent.Text) )
					{
						return true;
					}

					// 화일 첨부 체크.. System.Web.HttpFileCollection
					System.Web.HttpFileCollection _requestfiles = Request.Files;
					// Posted files are checked against the extension and size settings only when
					// the board's file setting is on.
					if (NBUtil.isUseChk(mBoardCfg.bnc_fileupdown_use)
						&& NBUtil.DoFileChk(mBoardCfg.bnc_fileup_ext_use, mBoardCfg.bnc_fileup_ext, mBoardCfg.bnc_fileup_size, _requestfiles) )
					{
						return true;
					}
					if (NBUtil.DoWriterLimitChk(mBoardCfg.bnc_writer_limit, this.WNTxtName.Text) )
					{
						return true;
					}
				}
			}
			catch (Exception e)
			{
				// Any exception during checking is shown and counted as a failure, so the save
				// stops.
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, e.Message);
				return true;
			}
			return false;
		}
		#endregion

		#region Event : WBImgBtn_Cancel_OnClick().
		/// <summary>
		/// 선택 취소 버튼
		/// </summary>
		/// <param name="sender">System.Object</param>
		/// <param name="e">System.EventArgs</param>
		private void WBImgCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Cancel discards the changes by navigating to the VIEW link of the same post.
			BoardLib.NBCmnUtil.ViewMsgGoUrl(this.Page, BoardLib.NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "VIEW", mPageQryInfo, mPageQryInfo.sIdxNo), "");
		}
		#endregion

		#region 내용 변환 내역
		/// <summary>
		/// Returns the content to store; non-vote content comes back unchanged. For a vote it loads
		/// the stored vote XML to keep the existing counts, requires exactly one separator in the
		/// text and at least one semicolon after it, and writes a new vote XML document. A broken
		/// format throws, and the save handler shows it as an alert before the post update runs; by
		/// then the attachment updates have already been written.
		/// </summary>
		private string GetContentParse(string sCont)
		{
			// 기본 리턴값..
			String _newcontent = String.Empty;
			
			// 투표일 경우 변환 실행.. : 원본 내용중에 투표항목 구분자를 찾아서 변환..
			if (NBUtil.isUseChk(mBoardCfg.bnc_voteboard_use) && this.WNChkVote != null && this.WNChkVote.Checked)
			{
				// 원본 정보를 읽어 자료를 바인딩..
				SqlConnection _sqlconn = null;
				string _oldcontent = String.Empty;
				try
				{
					DBUtil.DBConnection(ref _sqlconn);
					SqlDataReader _sqldrold = SqlHelper.ExecuteReader(
						_sqlconn, 
						CommandType.StoredProcedure, 
						"nbsp_get_vote_content_" + mPageQryInfo.sBoardNo, 
						new SqlParameter("@idx_no", mPageQryInfo.sIdxNo) );

					// 원본 투표 내용 변수 할당.. : 투표 갯수 보존..
					if (_sqldrold.Read())
					{
						// Counts are taken over only when the stored post is itself a vote.
						// Otherwise _oldcontent stays empty and every item starts at zero.
						if (!NBUtil.StrEmptyChk(_sqldrold["vote_yn"].ToString()) && NBUtil.isUseChk(_sqldrold["vote_yn"].ToString()))
						{
							_oldcontent = _sqldrold["content"].ToString();
						}
					}
				}
				catch (Exception e)
				{
					throw e;
				}
				finally
				{
					DBUtil.DBConnDispose(ref _sqlconn);
				}

				// 원본 데이타에서 투표 갯수 별도 저장..
				ArrayList _olditemcount = new ArrayList();
				if (!NBUtil.StrEmptyChk(_oldcontent))
				{
					System.IO.StringReader _sr;
					_sr = new StringReader(_oldcontent);
					XmlTextReader _tr = new XmlTextReader(_sr);
					_tr.WhitespaceHandling = WhitespaceHandling.None;
					while(_tr.Read())
					{
						// Each item element carrying a count attribute adds that count in document
						// order. Its position in this list is what pairs an old count with a new
						// item.
						if(_tr.LocalName.Equals("item")
							&& !NBUtil.StrEmptyChk(_tr.GetAttribute("count")) )
						{
							_olditemcount.Add(_tr.GetAttribute("count"));
						}
					}
					_tr.Close();
					_sr.Close();
				}

				// 변경 데이타 연산 실행..
				string _repitemid = "--투표항목--";
				string _contstr = String.Empty;
				string _voteitemstr = String.Empty;
				string[] _voteitemrep = null;
				string[] _repvoteitems = null;
				Regex _filter = new Regex(_repitemid);
				// Splitting on the separator must give exactly two parts, so text with no
				// separator or with two separators fails. Example: "Pick\nS\nRed;Blue;" gives
				// content "Pick" and items text "Red;Blue;".
				_voteitemrep = _filter.Split(sCont);
				int _matchcnt = _voteitemrep.Length;
				if (_matchcnt.Equals(2))
				{
					_contstr = _voteitemrep[0].Trim();
					_voteitemstr = _voteitemrep[1].Trim();

					// 각 투표 항목 잘라 배열에 저장..
					_repvoteitems = _voteitemstr.Split(';' );
					// That items text splits into ["Red", "Blue", ""], length 3, which passes. A
					// lone "Red" with no semicolon gives length 1 and is refused, while "Red;"
					// gives length 2 and yields one item.
					if (_repvoteitems.Length > 1)
					{
						// 투표 항목에 대한 XML 문서 문자열 리턴 생성..
						StringWriter _xml;
						XmlTextWriter _tw;
						_xml = new StringWriter();
						_tw = new XmlTextWriter( _xml );            
						// The output has a vote root holding content and sepitem as CDATA, then
						// voteitems with one item per non-empty entry, each with a count attribute
						// and CDATA text. This matches what BoardDataBind and the old-count reader
						// parse.
						_tw.Formatting = Formatting.Indented;
						_tw.WriteStartDocument();
						_tw.WriteStartElement( "vote" );

						// 내용 기록
						_tw.WriteStartElement( "content" );
						_tw.WriteCData(_contstr);
						_tw.WriteEndElement();

						// 투표항목 구분자 기록
						_tw.WriteStartElement( "sepitem" );
						_tw.WriteCData(_repitemid);
						_tw.WriteEndElement();

						// 투표 항목 기록 :: _olditemcount 와 _repvoteitems 배열 하나씩 접근
						_tw.WriteStartElement("voteitems");
						int _otheritemcount = 0;
						foreach (string _thisitem in _repvoteitems)
						{
							if(!NBUtil.StrEmptyChk(_thisitem))
							{
								_tw.WriteStartElement( "item" );
									// Counts are reused by position. With old counts 5 and 2 and
									// new items Red, Blue and Green, Red gets 5, Blue 2 and Green
									// 0. Renaming or reordering items keeps each count with its
									// position, not its name.
									if (_olditemcount.Count > _otheritemcount && _olditemcount[_otheritemcount] != null)
									{
										_tw.WriteAttributeString( "count", _olditemcount[_otheritemcount].ToString() );
									}
									else
									{
										_tw.WriteAttributeString( "count","0" );
									}
									_tw.WriteCData( _thisitem );
								_tw.WriteEndElement();
								// The position advances only for non-empty items, so empty entries
								// between semicolons do not shift the pairing.
								_otheritemcount++;
							}
						}
						_tw.WriteEndElement();

						// 루트노드 닫기
						_tw.WriteEndElement();
				
						// 닫기...
						_tw.WriteEndDocument();
						// Flushing before reading the StringWriter ensures all written XML is in
						// the returned string.
						_tw.Flush();

						// 리턴문 처리..
						_newcontent = _xml.ToString();
				
						// xml 객체 및 자원할당 해제..
						_tw.Close();
						_xml.Close();
					}
					else
					{
						throw new System.Exception("투표 항목을 입력해 주세요.");
					}
				}
				else
				{
					throw new System.Exception(_repitemid + " 구분자가 없습니다.");
				}
			}
			else
			{
				_newcontent = sCont;
			}
			return _newcontent;
		}
		#endregion

		#region Event : WBImgBtn_Save_OnClick().
		/// <summary>
		/// 저장버튼 : 화일 첨부가 되어 있는 경우 다른 화일 업로드 시 기존 첨부 화일은 지운다.
		/// </summary>
		/// <param name="sender">System.Object</param>
		/// <param name="e">System.EventArgs</param>
		private void WBImgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Save runs in this order: server validation, the ownership or password check for
			// non-admins, per-slot attachment updates, the post update, then a redirect. Any
			// exception is shown as an alert, and the connection is disposed in finally.
			SqlConnection _sqlconn = null;
			try
			{
				// 자료 체크
				if (DoInputValidChk()) return;

				// 초기화
				string _uploadroot = String.Empty;

				string[] _oldfilename=null;
				string[] _oldfileext=null;
				long[] _oldfilesize=null;
				string[] _newfilename=null;
				string[] _newfileext=null;
				long[] _newfilesize=null;
				bool[] _filechange=null;

				DBUtil.DBConnection(ref _sqlconn);
				// 관리자 로그인이 아닐 경우 작성자(회원글) 또는 비밀번호(비회원글) 체크..
				if (!NBUtil.isAdminLogin(mBoardCfg.bps_level_info))
				{
					// Ownership is checked again from a fresh read of the post; admins skip this
					// block.
					DataSet _postds = SqlHelper.ExecuteDataset(
						_sqlconn, CommandType.StoredProcedure,
						"nbsp_board_data_all_" + mPageQryInfo.sBoardNo,
						new SqlParameter("@idx_no", mPageQryInfo.sIdxNo) );
					if (_postds.Tables.Count == 0 || _postds.Tables[0].Rows.Count == 0)
					{
						throw new System.Exception("해당 글이 삭제 되었거나 링크가 잘못되었습니다.");
					}
					string _guestno = _postds.Tables[0].Rows[0]["guest_no"].ToString();
					// Member posts require a login and an MBNO cookie equal to guest_no. Guest
					// posts require the trimmed typed password to equal the stored one.
					if (_guestno.Trim().Length > 0)
					{
						// 회원글 : 권한있는 회원이고, 본인 글일 경우만 수정
						if (!NBUtil.isLogin()
							|| Request.Cookies["MBNO"] == null
							|| _guestno.CompareTo(Server.UrlDecode(Request.Cookies["MBNO"].Value)) != 0)
						{
							throw new System.Exception("수정 권한이 없습니다.");
						}
					}
					else
					{
						string _idxpwd = SqlHelper.ExecuteScalar(_sqlconn, CommandType.StoredProcedure, 
							"nbsp_get_board_pwd_" + mPageQryInfo.sBoardNo,
							new SqlParameter("@idx_no", mPageQryInfo.sIdxNo) ).ToString();
						if ( !_idxpwd.Equals(this.WNTxtPwd.Text.Trim()))
						{
							_sqlconn.Close();
							throw new System.Exception("비밀번호가 틀렸습니다.");
						}
					}
					_sqlconn.Close();
				}

				// 파일첨부 처리
				if ( NBUtil.isFileUpUse(this.mBoardCfg.bnc_fileupdown_use, NBUtil.chkLvlRole(mBoardCfg.bps_level_info, UserLvlRole.FileUpload)) )
				{
					// 이전 파일 등록된게 있는지 체크..
					System.Web.HttpFileCollection _requestfiles = Request.Files;
					// Each board keeps its files in its own NB_BoardData_ folder under the upload
					// root, which is created on first use.
					_uploadroot = NBUtil.GetUploadRootPath() + "\\NB_BoardData_" + mPageQryInfo.sBoardNo;
					DataSet _myds = SqlHelper.ExecuteDataset(
						_sqlconn, CommandType.StoredProcedure, "nbsp_sel_filedata_" + mPageQryInfo.sBoardNo, new SqlParameter("@idx_no", mPageQryInfo.sIdxNo ) );
					DataTable _myoldfiletbl = _myds.Tables[0];
					// Old file info is taken per slot from the stored rows in order, for only as
					// many slots as files were posted. When the post has no stored files, the
					// arrays stay null and every slot counts as empty.
					if (_myoldfiletbl.Rows.Count > 0)
					{
						// 이전 값.. : 파일의 수만큼만 잡아서 해준다..file_no
						_oldfilename = new string[_requestfiles.Count];
						_oldfileext = new string[_requestfiles.Count];
						_oldfilesize = new long[_requestfiles.Count];
						for (int i = 0; i < _requestfiles.Count; i++)
						{
							if (_myoldfiletbl.Rows.Count > i)
							{
								_oldfilename[i] = _myoldfiletbl.Rows[i]["file_name"].ToString();
								_oldfileext[i] = _myoldfiletbl.Rows[i]["file_ext"].ToString();
								_oldfilesize[i] = Int64.Parse(_myoldfiletbl.Rows[i]["file_size"].ToString());
							}
						}
					}
					_sqlconn.Close();

					// 업로드 디렉토리 확별 추가 및 생성..
					if (! System.IO.Directory.Exists(_uploadroot) )
					{
						// 디렉토리 생성 처리..
						System.IO.DirectoryInfo _somedir = System.IO.Directory.CreateDirectory(_uploadroot);
						_somedir.Create();
					}

					// 업로드 화일 처리
					_newfilename = new string[_requestfiles.Count];
					_newfileext = new string[_requestfiles.Count];
					_newfilesize = new long[_requestfiles.Count];
					_filechange = new bool[_requestfiles.Count];
					int _arrcnt=0;
					string[] _checkValue;
					string[] _filedesc;
					_checkValue = Request.Form.GetValues("NBFileUp_Delete");
					_filedesc = Request.Form.GetValues("NBFileUp_Desc");
					// _arrcnt advances once per pass, so it always equals _curfilecnt and serves
					// as the slot index. For each slot, a newly chosen file deletes the slot's old
					// file and its upload becomes the slot's file. With no new file and the delete
					// box ticked, the old file is deleted and the slot cleared; otherwise the old
					// file is kept. Example: with old files in slots 0 and 1, a new file in slot 0
					// and slot 1's box ticked leaves slot 0 with the new file and slot 1 empty,
					// both flagged as changed.
					for (int _curfilecnt = 0; _curfilecnt < _requestfiles.Count; _curfilecnt++)
					{
						bool _isdeleteflag = false;
						_newfilename[_arrcnt] = string.Empty;
						_newfileext[_arrcnt] = string.Empty;
						_newfilesize[_arrcnt] = 0;
						_filechange[_arrcnt] = false;
						// 파일이 실재 존재하는지 체크..
						if (!NBUtil.StrEmptyChk(_requestfiles[_curfilecnt].FileName))
						{
							// 이전 파일 삭제..
							if (_oldfilename != null && !NBUtil.StrEmptyChk(_oldfilename[_arrcnt]))
							{
								NBUtil.FileDelete(_oldfilename[_arrcnt].Trim() + _oldfileext[_arrcnt].Trim(), _uploadroot);
							}

							// 업로드 화일 크기..
							if (_requestfiles[_curfilecnt].ContentLength > 0)
							{
								// 신규 파일 업로드..
								string _upfile = NBUtil.FileUpload(_requestfiles[_curfilecnt], _uploadroot);

								// 변경 파일 변수 저장..
								if (!NBUtil.StrEmptyChk(_upfile))
								{
									// The name and extension are split from the name FileUpload
									// returns; the size is the posted content length.
									_newfileext[_arrcnt] = System.IO.Path.GetExtension(_upfile);
									_newfilename[_arrcnt] = System.IO.Path.GetFileNameWithoutExtension(_upfile);
									_newfilesize[_arrcnt] = _requestfiles[_curfilecnt].ContentLength;
									_filechange[_arrcnt] = true;
								}
							}
						}
						else
						{
							// 이전 파일 변수 저장..
							if(_oldfilename != null && !NBUtil.StrEmptyChk(_oldfilename[_arrcnt]))
							{
								if (_checkValue != null && _checkValue.Length > 0)
								{
									foreach(string _visit in _checkValue)
									{
										// 넘겨온 삭제 파일 갯수 체크..
										if (_visit.Equals(_arrcnt.ToString()))
										{
											NBUtil.FileDelete(_oldfilename[_arrcnt].Trim() + _oldfileext[_arrcnt].Trim(), _uploadroot);
											// 이전 파일 설정 처리..
											_isdeleteflag = true;
											break;
										}
									}                
								}
								if (!_isdeleteflag)
								{
									// A kept file keeps its old name, extension and size, with
									// _filechange left false.
									_newfilename[_arrcnt] = _oldfilename[_arrcnt].Trim();
									_newfileext[_arrcnt] = _oldfileext[_arrcnt].Trim();
									_newfilesize[_arrcnt] = _oldfilesize[_arrcnt];
                                }
                                else
                                {
                                    // 이전 파일 삭제 처리
                                    _filechange[_arrcnt] = true;
                                }
							}
						}

                        // file_chg is "1" when the slot got a new file or had its old one deleted,
                        // otherwise "0".
                        string _changestr = "0";
                        if (_filechange[_arrcnt].Equals(true))
                        {
                            _changestr = "1";
                        }

						// A description is saved only for slots that end up with a file, taken
						// from the NBFileUp_Desc value at the same index.
						string _filedescstr = string.Empty;
						// 파일 설명 처리
						if ( !NBUtil.StrEmptyChk(_newfilename[_arrcnt]) )
						{
							_filedescstr = _filedesc[_arrcnt] ;
						}
					
						// 스토어 프로시저 업데이트 실행..
						SqlParameter[] _SqlParam ={
											new SqlParameter("@idx_no", mPageQryInfo.sIdxNo),
											new SqlParameter("@fidx_no", _arrcnt.ToString() ),
											new SqlParameter("@file_name", _newfilename[_arrcnt]),
											new SqlParameter("@file_ext", _newfileext[_arrcnt]),
											new SqlParameter("@file_size", _newfilesize[_arrcnt]),
											new SqlParameter("@file_desc", _filedescstr),
							                new SqlParameter("@file_chg", _changestr)
										  };
						// The update runs for every posted slot, empty ones included, with fidx_no
						// set to the slot index.
						SqlHelper.ExecuteNonQuery(_sqlconn, CommandType.StoredProcedure, "nbsp_update_filedata_" + mPageQryInfo.sBoardNo, _SqlParam);
						_arrcnt++;
					}
				}

                #region 게시물 내용 수정 처리

                #region 변수 선언
                //수정 변수 선언부=============================
                String _writer = String.Empty;                  // 작성자
                String _category = String.Empty;                // 카테고리
                String _email = String.Empty;                   // 이메일
                String _homepage = String.Empty;                // 홈페이지
                String _voteyn = String.Empty;                  // 투표글
                String _votestart = String.Empty;               // 투표 시작시간
                String _voteend = String.Empty;                 // 투표 종료시간
                String _votetype = String.Empty;                // 투표 타입
                String _sumyn = String.Empty;                   // RSS내용보기 사용여부
                String _sumcontent = String.Empty;              // RSS내용보기
                String _sumhtml = String.Empty;                 // RSS내용보기 html 여부
                String _startdateyn = String.Empty;             // 시용시작 예약 사용여부
                String _enddateyn = String.Empty;               // 사용종료 예약 사용여부

                #endregion

                #region 각 변수 선언 :: 수정이 가능한 정보만 갱신.. 각 체크 사항에 대한 표시 여부에 따른 정보 갱신..
                // A logged-in user's name comes from the URL-decoded MBNAME cookie; otherwise it
                // comes from the name box.
                if (NBUtil.isLogin())
                {
                    _writer = Server.UrlDecode(Request.Cookies["MBNAME"].Value);
                }
                else
                {
                    _writer = WNTxtName.Text;
                }

                if (NBUtil.isUseChk(mBoardCfg.bnc_category_use) && this.WNDdlCatList.SelectedIndex > -1)
                {
                    _category = WNDdlCatList.SelectedValue;
                }
                
                // Vote, RSS summary and schedule values are sent only when their box is checked;
                // otherwise they go as empty strings. _votetype is always empty.
                if (this.WNChkVote != null && this.WNChkVote.Checked)
                {
                    _voteyn = NBUtil.ConvBoolToStr(this.WNChkVote.Checked);
                    _votestart = this.WNTxtVoteStart.Text;
                    _voteend = this.WNTxtVoteEnd.Text;
                }                   

                if (this.WNChkSum.Checked)
                {
                    _sumyn = "1";
                    _sumhtml = NBUtil.ConvBoolToStr(this.WNChkSumHtml.Checked);
                    _sumcontent = this.WNTxtSumContent.Text;
                }

                // 게시물 발행 일자
                if (this.WNChkASync.Checked)
                {
                    // 게시물 시작 일자
                    _startdateyn = this.HidStartUploadDate.Value;

                    // 게시물 종료 일자
                    _enddateyn = this.HidStartDeleteDate.Value;
                }
                #endregion

                // 스토어 프로시저 업데이트 실행..
				SqlParameter[] _SqlParamBoard ={
													new SqlParameter("@idx_no", mPageQryInfo.sIdxNo),
													new SqlParameter("@writer", _writer),
													new SqlParameter("@email", WNTxtEmail.Text),
													new SqlParameter("@homepage", WNTxtHomepage.Text),
                                                    new SqlParameter("@writer_ip", Request.UserHostAddress),
													new SqlParameter("@cat_code", _category),
													new SqlParameter("@subject", WNTxtSubject.Text),
													new SqlParameter("@content", GetContentParse(WNTxtContent.Text) ),
													new SqlParameter("@html_use", NBUtil.ConvBoolToStr(WNChkHtml.Checked)),
													new SqlParameter("@replymail_yn", NBUtil.ConvBoolToStr(WNChkAlert.Checked)),
													new SqlParameter("@private_yn", NBUtil.ConvBoolToStr(WNChkSecret.Checked)),
													new SqlParameter("@notice_yn", NBUtil.ConvBoolToStr(WNChkNotice.Checked)),
													new SqlParameter("@link1", WNTxtLink1.Text),
													new SqlParameter("@link2", WNTxtLink2.Text),
													new SqlParameter("@cmmtmail_yn", NBUtil.ConvBoolToStr(WNChkCmmtAlert.Checked)),
													new SqlParameter("@vote_yn", _voteyn),
													new SqlParameter("@vote_start", _votestart),
													new SqlParameter("@vote_end", _voteend),
													new SqlParameter("@vote_disp_type", _votetype),
													new SqlParameter("@sum_yn", _sumyn),
													new SqlParameter("@sum_content", _sumcontent),
													new SqlParameter("@sum_html_use", _sumhtml),
													new SqlParameter("@disp_start_date", _startdateyn),
													new SqlParameter("@disp_end_date", _enddateyn)
												};
				// The content parameter was computed by GetContentParse while the array above was
				// built. A positive affected-row count redirects to the board's configured
				// after-edit URL or, when none is set, to the post's VIEW link. Passing false
				// keeps the response from being ended there, so finally still runs. Zero affected
				// rows raises an error that is shown as an alert.
				if(SqlHelper.ExecuteNonQuery(_sqlconn, CommandType.StoredProcedure, "nbsp_update_boarddata_" + mPageQryInfo.sBoardNo, _SqlParamBoard) > 0)
				{
					if ( NBUtil.StrEmptyChk(this.mBoardCfg.bnc_afteredit_url))
					{
						// 게시물 뷰 부분으로 이동
						Response.Redirect(BoardLib.NBUtil.GetBoardTransLink(this.mPageQryInfo.sBoardNo, "VIEW", mPageQryInfo, mPageQryInfo.sIdxNo), false);
					}
					else
					{
						// 페이지에 등록된 수정 후 이동 url 로..
						Response.Redirect(this.mBoardCfg.bnc_afteredit_url, false);
					}
				}
				else
				{
					throw new System.Exception("게시판에 글을 등록하는 도중 오류가 발생하였습니다.");
				}

            }
            #endregion

			catch (Exception ex)
			{
				// Ownership, password, upload, vote-format and update errors all end here and are
				// shown through ViewAlertMsg.
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				// database 연결이 있는경우 종료..
				DBUtil.DBConnDispose(ref _sqlconn);
			}
		}
		#endregion
	}
}
