/*
 * Renders and handles a bulletin-board post form as an ASP.NET user control. On load it reads the
 * board configuration and query state, shows or hides rows, buttons and checkboxes by
 * configuration and user level, prefills a reply from the referenced post, and builds a repeatable
 * file-upload block from a skin template. On save it validates the input and takes a new post
 * index from a per-board stored procedure. It then writes the post with 32 parameters, adds one
 * file row per uploaded file, sends notification mails, applies points and redirects.
 * mPageQryInfo, mBoardCfg and mRefContInfo are filled during Load, which runs before the postback
 * click handlers that read them again.
 */
namespace PelmeLor
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.UI;
	using System.Configuration;
	using BoardLib;
	using static BoardLib.NBLib;

	/// <summary>
	/// Each protected control field is bound by ASP.NET to the control of the same ID, so renaming
	/// a field or a control ID breaks that link. Every stored procedure name is built by appending
	/// the board number, which gives each board its own procedures.
	/// </summary>
	public abstract class BoardWrite : System.Web.UI.UserControl
	{
		/// <summary>
		/// Navigation links. set_pagebutton fills any empty NavigateUrl and sets visibility from
		/// the board's button settings.
		/// </summary>
		protected System.Web.UI.WebControls.HyperLink					lnk_HomeBtn;
		protected System.Web.UI.WebControls.HyperLink					lnk_AdminBtn;
		protected System.Web.UI.WebControls.HyperLink					lnk_LoginBtn;
		protected System.Web.UI.WebControls.HyperLink					lnk_LogoutBtn;
		protected System.Web.UI.WebControls.HyperLink					lnk_SignupBtn;
		protected System.Web.UI.WebControls.HyperLink					lnk_MyinfoBtn;
		protected System.Web.UI.WebControls.HyperLink					lnk_MemoBoxBtn;
		/// <summary>
		/// Outer layout table, styled from the board configuration by SetBoardListTblCfg during
		/// load.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTable					HTTblOuterTable;
		protected System.Web.UI.HtmlControls.HtmlTable					HTTblBoardList;
		/// <summary>
		/// Optional input rows, made visible by set_page_display according to configuration flags
		/// and user level.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow				HTTrEmail;
		protected System.Web.UI.HtmlControls.HtmlTableRow				HTTrHomePage;
		/// <summary>
		/// Only one of the login and logout name rows is shown. DoInputValidChk reads
		/// HTTrLogoutName.Visible to decide whether a name and password must be entered.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow				HTTrLoginName;
		protected System.Web.UI.HtmlControls.HtmlTableRow				HTTrLogoutName;
		protected System.Web.UI.HtmlControls.HtmlTableRow				HTTrUpload;
		protected System.Web.UI.HtmlControls.HtmlTableRow				HTTrRefLink;
		protected System.Web.UI.WebControls.TextBox						WNTxtName;
		protected System.Web.UI.WebControls.TextBox						WNTxtEmail;
		protected System.Web.UI.WebControls.TextBox						WNTxtHomepage;
		protected System.Web.UI.WebControls.TextBox						WNTxtSubject;
		protected System.Web.UI.WebControls.CheckBox					WNChkHtml;
		protected System.Web.UI.WebControls.CheckBox					WNChkAlert;
		protected System.Web.UI.WebControls.CheckBox					WNChkCmmtAlert;
		protected System.Web.UI.WebControls.CheckBox					WNChkSecret;
		/// <summary>
		/// May be null, so every access except the one in set_page_display's enabled branch is
		/// guarded by a null check.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox					WNChkVote;
		protected System.Web.UI.WebControls.CheckBox					WNChkNotice;
		protected System.Web.UI.WebControls.CheckBox					WNChkSum;
		protected System.Web.UI.WebControls.CheckBox					WNChkSumHtml;
		protected System.Web.UI.WebControls.CheckBox					WNChkASync;
		protected System.Web.UI.HtmlControls.HtmlInputFile				HNFleUpFile1;
		protected System.Web.UI.WebControls.TextBox						WNTxtLink1;
		protected System.Web.UI.WebControls.TextBox						WNTxtLink2;
		protected System.Web.UI.WebControls.ImageButton					WBImgSave;
		protected System.Web.UI.WebControls.ImageButton					WBImgCancel;
		protected System.Web.UI.WebControls.TextBox						WNTxtContent;
		protected System.Web.UI.WebControls.TextBox						WNTxtSumContent;
		protected System.Web.UI.WebControls.TextBox						WNTxtVoteStart;
		protected System.Web.UI.WebControls.TextBox						WNTxtVoteEnd;
		protected System.Web.UI.WebControls.TextBox						WNTxtPwd;
		protected System.Web.UI.WebControls.Label						WNLblMbName;
		/// <summary>
		/// Receives the generated upload HTML. The actual file inputs are raw HTML named
		/// NBFileUp_File, so uploads arrive through Request.Files.
		/// </summary>
		protected System.Web.UI.WebControls.Literal						ltr_FileUpListBind;
		/// <summary>
		/// Hidden fields whose ClientIDs are passed to NBAsyncWin on the client. On save they are
		/// read only when WNChkASync is checked.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden			HidStartUploadDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden			HidStartDeleteDate;
		protected System.Web.UI.WebControls.DropDownList				WNDdlCatList;

		/// <summary>
		/// Filled by reference in GetGlobalValue at the start of do_init_set. The save and cancel
		/// handlers rely on these values because Load runs before them.
		/// </summary>
		public	PageQryStr										mPageQryInfo;
		public	CurBoardCfg										mBoardCfg;
		/// <summary>
		/// Flags, password and tree position of the post being replied to, filled by RefContentBind
		/// only for replies. The private, vote and notice checks read it whether or not a reply is
		/// being written.
		/// </summary>
		public	RefContentInfo									mRefContInfo;
		/// <summary>
		/// Title markup produced by SetDisplayType from the board's title view setting and title
		/// content.
		/// </summary>
		public	string											BoardTitleContent;
		/// <summary>
		/// Instance is created in do_init_set and disposed in Page_Load's finally. The save handler
		/// therefore creates and disposes its own.
		/// </summary>
		private	data_proc										do_data_proc;

		
	
		///////////////////////////////////////////////
		// Public Property Area
		
		public string BoardNo
		{
			// BoardNo and ViewMode read and write the public fields gBoardNo and gViewMode, which
			// do_init_set passes to GetGlobalValue.
			get
			{
				return gBoardNo;
			}

			set
			{
				gBoardNo = value;
			}
		}
	
		/// <summary>
		/// Same pass-through as BoardNo. The value must be set before Load for GetGlobalValue to
		/// see it.
		/// </summary>
		public string ViewMode
		{
			get
			{
				return gViewMode;
			}
	
			set
			{
				gViewMode = value;
			}
		}


		/// <summary>
		/// Backing fields for the two properties, left public so the host can also set them
		/// directly.
		/// </summary>
		public	string		gBoardNo;
		public	string		gViewMode;

		/// <summary>
		/// Wired to Load in InitializeComponent. Any exception from setup clears the buffered
		/// response and shows its message as an alert.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.do_init_set();
			}
			catch(Exception ex)
			{
				// Clearing first drops any output already buffered, so the alert is not mixed with
				// partial form output.
				this.Response.Clear();
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				// Runs after every load, including postbacks, so the instance made in do_init_set
				// never lives into the click handlers.
				do_data_proc.Dispose();
			}
		}

		/// <summary>
		/// Runs setup in order: title, buttons, permissions, row visibility, table style, login
		/// rows, categories, reply prefill, reply-based locks, default content, upload block and
		/// tooltips. Nothing happens when GetGlobalValue returns false.
		/// </summary>
		private void do_init_set()
		{
			try
			{
				if(nb_utils.GetGlobalValue(ref mPageQryInfo, ref mBoardCfg, this.gBoardNo, this.gViewMode))
				{
					// 데이터 처리 클래스의 인스턴스를 생성 합니다.
					do_data_proc = new data_proc(mPageQryInfo.sBoardNo);
					
					// The [BRD_NAME] token in the configured title content is replaced by the
					// board name before display.
					NBUtil.SetDisplayType(ref BoardTitleContent, this.mBoardCfg.bnd_boardtitle_view, this.mBoardCfg.bnd_boardtitle_cont.Replace("[BRD_NAME]", this.mBoardCfg.bnc_board_name));

					// Buttons are prepared before the permission check so their URLs exist even
					// when PermissionSetting shows a redirect message.
					this.set_pagebutton();
					this.PermissionSetting();

					this.set_page_display();
					
					NBUtil.SetBoardListTblCfg(this.mBoardCfg, this.HTTblOuterTable);

					// For a logged-in member, the name label is filled from the MBNAME cookie with
					// angle brackets escaped. Email and homepage text boxes take the raw decoded
					// cookie values.
					if ( NBUtil.isLogin() )
					{
						this.WNLblMbName.Text	= Server.UrlDecode(Request.Cookies["MBNAME"].Value).Trim().Replace("<", "&lt;").Replace(">", "&gt;");
						this.WNTxtEmail.Text	= Server.UrlDecode(Request.Cookies["MBEMAIL"].Value).Trim();
						this.WNTxtHomepage.Text	= Server.UrlDecode(Request.Cookies["MBHOMEPG"].Value).Trim();

						this.HTTrLoginName.Visible		= true;
						this.HTTrLogoutName.Visible		= false;
					}
					else
					{
						this.HTTrLoginName.Visible		= false;
						this.HTTrLogoutName.Visible		= true;
					}

					// The category list stays visible only if categories are enabled and
					// LoadCatList produced at least one item. An empty list hides and disables it,
					// and the save handler then sends an empty category code.
					if( NBUtil.isUseChk(this.mBoardCfg.bnc_category_use) )
					{
						NBUtil.LoadCatList(this.WNDdlCatList, this.mPageQryInfo.sBoardNo);

						if(this.WNDdlCatList.Items.Count > 0)
						{
							this.WNDdlCatList.Enabled	= true;
							this.WNDdlCatList.Visible	= true;
						}
						else
						{
							this.WNDdlCatList.Enabled	= false;
							this.WNDdlCatList.Visible	= false;
						}
					}
					else
					{
						this.WNDdlCatList.Enabled		= false;
						this.WNDdlCatList.Visible		= false;
					}

					// 답변글 일경우만 수행 합니다.
					if(NBUtil.isReplyYn(this.mPageQryInfo))
					{
						// Prefills subject, content and category from the referenced post and
						// fills mRefContInfo, which the two checks below depend on.
						this.RefContentBind();
					}

					// When the referenced post is private, the reply reuses that post's password
					// on save, so the password box is locked. The secret box is also forced on and
					// locked, and because it is disabled the save handler sets private_yn to "1".
					if ( this.mRefContInfo.PrivateYn == true)
					{
						this.WNTxtPwd.Enabled			= false;
						this.WNTxtPwd.Style.Add("background-color", "#eaeaea");

						this.WNChkSecret.Checked		= true;
						this.WNChkSecret.Enabled		= false;						
					}

					if( WNChkVote != null )
					{
						// Hiding the vote box also disables it, and the save handler treats a
						// disabled vote box as vote_yn "1".
						if ( this.mRefContInfo.VoteYn == true )
						{
							this.WNChkVote.Enabled			= false;
							this.WNChkVote.Visible			= false;
						}
					}

					// Default content is applied only on the first request, so text posted back by
					// the user is not overwritten.
					if(!IsPostBack && !NBUtil.StrEmptyChk(this.mBoardCfg.bnc_default_cont))
					{
						this.WNTxtContent.Text			= this.mBoardCfg.bnc_default_cont;						
					}
										
					// 이미지 첨부 디자인 영역 출력 처리.
					this.DoFileUpListBind();
					this.set_ToolTip();
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Tooltips are assigned on every successful load. The vote tooltip is skipped when that
		/// checkbox is absent.
		/// </summary>
		private void set_ToolTip()
		{
			this.WNChkHtml.ToolTip			= "본문에 HTML 태그를 사용할지 결정 합니다.";
			this.WNChkAlert.ToolTip			= "답변글이 등록되면 이메일로 알려드립니다.";
			this.WNChkCmmtAlert.ToolTip		= "코멘트가 등록되면 이메일로 알려드립니다.";
			this.WNChkSecret.ToolTip		= "현재 게시물을 비밀글로 작성 합니다.";
			this.WNChkNotice.ToolTip		= "현재 게시물을 공지글로 작성 합니다.";
			if( WNChkVote != null )
				this.WNChkVote.ToolTip			= "투표글을 작성 합니다.\n투표 시작/종료 시각을 입력 하시고,\n내용에서 투표 항목을 입력 하시면 됩니다.";
			this.WNChkSum.ToolTip			= "RSS의 본문 내용에 들어갈 내용을 따로 입력하고 싶으실 경우 사용 합니다.";
			this.WNChkASync.ToolTip			= "게시물의 등록 시각과 삭제 시작을 예약할 수 있습니다.";
		}

		/// <summary>
		/// Builds the upload area only when uploads are enabled for the board and the user's level
		/// has the FileUpload role.
		/// </summary>
		private void DoFileUpListBind()
		{
			if ( NBUtil.isFileUpUse(mBoardCfg.bnc_fileupdown_use, NBUtil.chkLvlRole(mBoardCfg.bps_level_info, UserLvlRole.FileUpload)) == true )
			{
				// bnc_file_up_cnt must be a numeric string; Int32.Parse throws FormatException
				// otherwise, and do_init_set rethrows it to Page_Load's alert. A count of "0" or
				// less renders nothing.
				if ( NBUtil.StrEmptyChk(mBoardCfg.bnc_file_up_cnt) == false && Int32.Parse(mBoardCfg.bnc_file_up_cnt) > 0 )
				{
					// 파일 업로딩 폼 디자인양식 구성.
					string	sFileUpDesignInfo	=	NBCmnUtil.TextFileRead(Context.Server.MapPath(this.mBoardCfg.bnd_skin_path + "/FileUpDesign.htm"));

					if( NBUtil.StrEmptyChk(sFileUpDesignInfo) == false  )
					{
						sFileUpDesignInfo		=	sFileUpDesignInfo.Replace(NBFileUpDesignTag.FileUp_Count, this.mBoardCfg.bnc_file_up_cnt);
						
						System.Text.StringBuilder	sb	=	new System.Text.StringBuilder(sFileUpDesignInfo);

						// Extracts the fragment between the repeat start and end tags. That
						// fragment is copied once per allowed file.
						string	sTargetUpTagStr		=	NBCmnUtil.GetDesignTag_Str(sb.ToString(), NBFileUpDesignTag.FileUpRepeat_S, NBFileUpDesignTag.FileUpRepeat_E);
						string	sReplace			=	string.Empty;

						// With a count of 3 this yields FileUpPlace_0, FileUpPlace_1 and
						// FileUpPlace_2 with preview ids PreImg_0 to PreImg_2, and only slot 0
						// starts displayed.
						for ( int nLoop1 = 0; nLoop1 < Int32.Parse(mBoardCfg.bnc_file_up_cnt); nLoop1 ++ )
						{
							string	sTargetSource1	=	sTargetUpTagStr;
							
							sTargetSource1		=	sTargetSource1.Replace(NBFileUpDesignTag.FileUpPlace_ID,		"FileUpPlace_" + nLoop1.ToString());		// 업로드 영역 아이디 REPLACE

							if ( nLoop1 == 0 )
								sTargetSource1	=	sTargetSource1.Replace(NBFileUpDesignTag.FileUpPlace_Style,		"display : block;");		// 업로드 영역 스타일 REPLACE
							else
								sTargetSource1	=	sTargetSource1.Replace(NBFileUpDesignTag.FileUpPlace_Style,		"display : none;");			// 업로드 영역 스타일 REPLACE
							
							// Every file input shares the name NBFileUp_File and every description
							// input shares NBFileUp_Desc. On save, Request.Form.GetValues returns
							// the descriptions in slot order, which is assumed to match the order
							// of the uploaded files.
							sTargetSource1		=	sTargetSource1.Replace(NBFileUpDesignTag.FileUp_Input,			"<input type=\"file\" name=\"NBFileUp_File\" size=\"44\" class=\"inputbox\" onchange=\"ViewPreImg(this, 'PreImg_" + nLoop1.ToString() + "');\">");		// 파일 선택 Input 태그 Replace
							sTargetSource1		=	sTargetSource1.Replace(NBFileUpDesignTag.FileUp_Desc,			"<input type=\"text\" name=\"NBFileUp_Desc\" size=\"44\" class=\"inputbox\">");		// 첨부 설명 Input 태그 Replace
							// Each slot gets a distinct #FileViewLink_n# marker in place of the
							// in-content tag.
							sTargetSource1		=	sTargetSource1.Replace(NBFileUpDesignTag.FileUp_InTag,			"#FileViewLink_" + nLoop1.ToString() + "#");		// 파일 보기 링크 태그 Replace
							sTargetSource1		=	sTargetSource1.Replace(NBFileUpDesignTag.PreImg_ID,				"PreImg_" + nLoop1.ToString());		// 미리보기 영역 아이디
							
							sReplace			+=	sTargetSource1;
						}
						
						// The whole repeat region, including its start and end tags, is replaced
						// by the concatenated slots before the result is put in the literal.
						NBCmnUtil.GetDesignTagReplace(ref sb, NBFileUpDesignTag.FileUpRepeat_S, NBFileUpDesignTag.FileUpRepeat_E, sReplace);

						this.ltr_FileUpListBind.Text		=	sb.ToString();
					}
				}
			}
		}

		/// <summary>
		/// Only links with an empty NavigateUrl are filled, so URLs already set on the controls
		/// take precedence.
		/// </summary>
		private void set_pagebutton()
		{
			//set_pagebutton
			if(NBUtil.StrEmptyChk(this.lnk_AdminBtn.NavigateUrl) )
			{
				// The admin link uses an onclick script instead of a URL, combining the
				// SydeNixPath application setting with the board number.
				this.lnk_AdminBtn.Attributes["onclick"]		= "BoardList_Admin('" + ConfigurationSettings.AppSettings["SydeNixPath"] + "/Default.aspx', '" + mPageQryInfo.sBoardNo + "');";
			}

			if(lnk_MemoBoxBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				lnk_MemoBoxBtn.NavigateUrl	= "javascript:BoardList_Memobox()";
			}

			if(this.lnk_HomeBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				this.lnk_HomeBtn.NavigateUrl		= this.mBoardCfg.bnc_homebtn_url;
			}

			if(this.lnk_LoginBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				this.lnk_LoginBtn.NavigateUrl		= NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LOGIN", mPageQryInfo);
			}

			if(this.lnk_LogoutBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				this.lnk_LogoutBtn.NavigateUrl		= "javascript:NBLogoutProc();";
			}

			if(this.lnk_MyinfoBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				this.lnk_MyinfoBtn.NavigateUrl		= NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "MYINFO", mPageQryInfo);
			}

			if(this.lnk_SignupBtn.NavigateUrl.Trim().Length.Equals(0))
			{
				this.lnk_SignupBtn.NavigateUrl		= NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "JOIN", mPageQryInfo);
			}

			// The visibility of every navigation link comes from one PageBtnView computed from the
			// board configuration.
			PageBtnView tmpBtnViewSet	=	NBUtil.GetBtnViewSet(this.mBoardCfg);

			this.lnk_HomeBtn.Visible			= tmpBtnViewSet.home_btn;
			this.lnk_AdminBtn.Visible			= tmpBtnViewSet.admin_btn;
			this.lnk_LoginBtn.Visible			= tmpBtnViewSet.login_btn;
			this.lnk_LogoutBtn.Visible			= tmpBtnViewSet.logout_btn;
			this.lnk_SignupBtn.Visible			= tmpBtnViewSet.signup_btn;
			this.lnk_MyinfoBtn.Visible			= tmpBtnViewSet.myinfo_btn;
			this.lnk_MemoBoxBtn.Visible			= tmpBtnViewSet.memo_box;

			// The client validation function's return value decides whether the save image posts
			// back; false cancels the submit.
			this.WBImgSave.Attributes.Add("onclick", "return BoardWrite_ValidationChk()");

			// Key handlers on both text areas support Shift+Enter for a line break, as the tooltip
			// announces.
			this.WNTxtContent.Attributes["onkeydown"]	= "NBInputInsertBR (this);";
			this.WNTxtContent.Attributes["onkeyup"]		= "NBRemoveShiftBR (this);";
			this.WNTxtContent.ToolTip					= "Shift + Enter : <BR>";

			this.WNTxtSumContent.Attributes["onkeydown"]	= "NBInputInsertBR (this);";
			this.WNTxtSumContent.Attributes["onkeyup"]		= "NBRemoveShiftBR (this);";
			this.WNTxtSumContent.ToolTip					= "Shift + Enter : <BR>";
		}
		
		#region Web Form 디자이너에서 생성한 코드
		/// <summary>
		/// InitializeComponent must run before base.OnInit so the Load handler is attached before
		/// Load fires.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 디자이너 지원에 필요한 메소드입니다.
		/// 이 메소드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
			this.WNChkSecret.CheckedChanged += new System.EventHandler(this.WNChkSecret_CheckedChanged);
			this.WBImgSave.Click			+= new System.Web.UI.ImageClickEventHandler(this.WBImgSave_Click);
			this.WBImgCancel.Click			+= new System.Web.UI.ImageClickEventHandler(this.WBImgCancel_Click);
			this.Load						+= new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Clears the reply flag before building the list URL, so the link returns to the board
		/// list filtered by the current category instead of the reply context.
		/// </summary>
		private void WBImgCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			mPageQryInfo.bReplyYN		= false;
			NBCmnUtil.ViewMsgGoUrl(this.Page, NBUtil.GetBoardTransLink_WithCat(this.mPageQryInfo.sBoardNo, this.mPageQryInfo.sCatName, this.mPageQryInfo), "");
		}

		/// <summary>
		/// Checks write permission, and for replies also reply permission. Each failure shows a
		/// message with the board list URL through ViewMsgGoUrl.
		/// </summary>
		private void PermissionSetting()
		{
			// 글 쓰기 권한 허용 여부.
			if(!NBUtil.chkLvlRole(this.mBoardCfg.bps_level_info, UserLvlRole.WriteModify))
			{
				NBCmnUtil.ViewMsgGoUrl(this.Page, NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LIST"), "글쓰기 권한이 없습니다.");
			}

			// 답변 글 쓰기 권한 허용
			if(this.mPageQryInfo.bReplyYN && !NBUtil.chkLvlRole(this.mBoardCfg.bps_level_info, UserLvlRole.ReplyWrite))
			{
				NBCmnUtil.ViewMsgGoUrl(this.Page, NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LIST"), "답변 글쓰기 권한이 없습니다.");
			}
		}

		/// <summary>
		/// When secret is checked by a logged-in member, the form switches to the guest name row
		/// with the member name copied from the cookie, so DoInputValidChk then requires name and
		/// password.
		/// </summary>
		private void WNChkSecret_CheckedChanged(object sender, System.EventArgs e)
		{
			if( this.WNChkSecret.Checked )
			{
				if(NBUtil.isLogin())
				{
					this.HTTrLoginName.Visible		= false;
					this.HTTrLogoutName.Visible		= true;
					this.WNTxtName.Text				= Server.UrlDecode(Request.Cookies["MBNAME"].Value);
				}

				// The typed password is written back as the value attribute so it survives the
				// round trip in the rendered input.
				if(this.WNTxtPwd.Visible == true && this.WNTxtPwd.Enabled == true && ! NBUtil.StrEmptyChk(this.WNTxtPwd.Text) )
				{
					this.WNTxtPwd.Attributes["value"]	= this.WNTxtPwd.Text;
				}
			}
		}

		// 페이지 설정에 따른 각 입력 항목에 대한 뷰어 설정
		private void set_page_display()
		{
			// Homepage입력 사용 여부
			// 0:사용않함, 1:게시판사용, 2:답변사용, 3:게시판,답변 모두사용
			if((Int32.Parse(this.mBoardCfg.bnc_homepage_use) & ViewModeBit.WriteUseFlag) == ViewModeBit.WriteUseFlag)
			{
				this.HTTrHomePage.Visible		= true;
				//쿠키에 있는 homepage 값을 불러온다.
				if ((NBUtil.isLogin() == true) && NBUtil.StrEmptyChk(NBCmnUtil.GetCookieValue("MBHOMEPG")) == false)
				{
					this.WNTxtHomepage.Text	= NBCmnUtil.GetCookieValue("MBHOMEPG");
				}
			}
			else
			{
				this.HTTrHomePage.Visible		= false;
			}
			
			//Email입력 사용 여부
			// 0:사용않함, 1:게시판사용, 2:답변사용, 3:게시판,답변 모두사용
			if((Int32.Parse(this.mBoardCfg.bnc_email_use) & ViewModeBit.WriteUseFlag) == ViewModeBit.WriteUseFlag)
			{
				this.HTTrEmail.Visible			= true;
		
				// 답변글 알림 사용여부
				if(NBUtil.isUseChk(mBoardCfg.bnc_replymail_use))
				{
					this.WNChkAlert.Visible		= true;
				}
				else
				{
					this.WNChkAlert.Checked		= false;
					this.WNChkAlert.Visible		= false;
				}

				// 코멘트 알림 사용여부
				if(NBUtil.isUseChk(mBoardCfg.bnc_cmmtmail_use))
				{
					this.WNChkCmmtAlert.Visible	= true;
				}
				else
				{
					this.WNChkCmmtAlert.Checked	= false;
					this.WNChkCmmtAlert.Visible	= false;
				}
			}
			else
			{
				this.HTTrEmail.Visible			= false;
				this.WNChkAlert.Checked			= false;
				this.WNChkAlert.Visible			= false;

				this.WNChkCmmtAlert.Checked		= false;
				this.WNChkCmmtAlert.Visible		= false;
			}

			// 파일 업로드 사용여부
			if(NBUtil.isFileUpUse(mBoardCfg.bnc_fileupdown_use, NBUtil.chkLvlRole(this.mBoardCfg.bps_level_info, UserLvlRole.FileUpload)))
			{
				this.HTTrUpload.Visible		= true;
			}
			else
			{
				this.HTTrUpload.Visible		= false;
			}

			//사이트 링크 삽입 여부
			if(NBUtil.isUseChk(mBoardCfg.bnc_sitelink_use))
			{
				this.HTTrRefLink.Visible	= true;
			}
			else
			{
				this.HTTrRefLink.Visible	= false;
			}

			// 공지글 사용 여부
			if(NBUtil.isUseChk(mBoardCfg.bnc_notice_use) && NBUtil.chkLvlRole(this.mBoardCfg.bps_level_info, UserLvlRole.NoticeWrite))
			{
				// Replies never offer the notice option, even when the user is allowed to post
				// notices.
				if ( this.mPageQryInfo.bReplyYN == true)
				{
					this.WNChkNotice.Visible	= false;
				}
				else
				{
					this.WNChkNotice.Visible	= true;
				}
			}
			else
			{
				this.WNChkNotice.Checked		= false;
				this.WNChkNotice.Visible		= false;
			}

			// RSS 출력 본문 삽입 사용 여부 체크
			if(this.mPageQryInfo.bReplyYN == true)
			{
				this.WNChkSum.Checked			= false;
				this.WNChkSum.Visible			= false;
			}
			else
			{
				this.WNChkSum.Attributes["onclick"]	= "NBSumContent_Display(this);";
			}
			
			// 비밀글 사용 여부
			if(NBUtil.isUseChk(mBoardCfg.bnc_private_use))
			{
				// A secret post needs both the board setting and the PrivateWrite role. Otherwise
				// the box is unchecked and hidden while staying enabled, so the save handler
				// records private_yn "0".
				if(NBUtil.chkLvlRole(this.mBoardCfg.bps_level_info, UserLvlRole.PrivateWrite))
				{
					this.WNChkSecret.Visible	= true;
				}
				else
				{
					this.WNChkSecret.Checked	= false;
					this.WNChkSecret.Visible	= false;
				}
			}
			else
			{
				this.WNChkSecret.Checked		= false;
				this.WNChkSecret.Visible		= false;
			}

			//투표글 사용 여부
			if(NBUtil.isUseChk(mBoardCfg.bnc_voteboard_use) && NBUtil.chkLvlRole(this.mBoardCfg.bps_level_info, UserLvlRole.VoteWrite))
			{
				// The vote toggle script receives the content box ClientID so it can act on that
				// text area on the client.
				this.WNChkVote.Visible		= true;
				this.WNChkVote.Attributes["onclick"]	= "NBVote_Display(this, '" + this.WNTxtContent.ClientID + "');";
			}
			else
			{
				if( WNChkVote != null )
				{
					this.WNChkVote.Checked		= false;
					this.WNChkVote.Visible		= false;
				}
			}

			// 일반 텍스트, 일반 텍스트/HTML선택해서 사용, HTML문서편집기
			if(this.mBoardCfg.bnc_html_use.Equals("1") || this.mBoardCfg.bnc_html_use.Equals("2") || this.mBoardCfg.bnc_html_use.Equals("3"))
			{
				this.WNChkHtml.Visible		= true;
			}
			else
			{
				this.WNChkHtml.Checked		= false;
				this.WNChkHtml.Visible		= false;
			}

			// 게시물 등록 예약
			if(NBUtil.isUseChk(mBoardCfg.bnc_async_update_use))
			{
				// The reservation popup script gets both hidden field ClientIDs so it can write
				// the chosen start and delete dates into them.
				this.WNChkASync.Visible		= true;
				this.WNChkASync.Attributes["onclick"]	= "NBAsyncWin(this, '" + this.HidStartUploadDate.ClientID + "', '" + this.HidStartDeleteDate.ClientID + "');";
			}
			else
			{
				this.WNChkASync.Checked		= false;
				this.WNChkASync.Visible		= false;
			}
		}

		/// <summary>
		/// Loads the post named by sIdxNo through the board's nbsp_ref_content procedure and copies
		/// its flags, password and tree position into mRefContInfo.
		/// </summary>
		private void RefContentBind()
		{
			SqlConnection	conn	= null;

			try
			{
				DBUtil.DBConnection(ref conn);
				BoardQryLib	BoardQry		= new BoardQryLib(mPageQryInfo.sBoardNo);

				SqlDataReader	myReader	= SqlHelper.ExecuteReader(conn, CommandType.StoredProcedure, "nbsp_ref_content_" + mPageQryInfo.sBoardNo, new SqlParameter("@idx_no",	mPageQryInfo.sIdxNo));

				if(myReader.Read())
				{
					mRefContInfo.PrivateYn	= NBUtil.ConvStrToBool(myReader["private_yn"].ToString());
					mRefContInfo.NoticeYn	= NBUtil.ConvStrToBool(myReader["notice_yn"].ToString());
					mRefContInfo.VoteYn		= NBUtil.ConvStrToBool(myReader["vote_yn"].ToString());
					mRefContInfo.Pwd		= myReader["pwd"].ToString();
					// ref_no and the level numbers must be integer text; Int32.Parse throws
					// otherwise, and the exception reaches Page_Load's alert.
					mRefContInfo.RefNo		= Int32.Parse(myReader["ref_no"].ToString());
					mRefContInfo.LevelNo1	= Int32.Parse(myReader["level_no1"].ToString());
					mRefContInfo.LevelNo2	= Int32.Parse(myReader["level_no2"].ToString());

					// A notice cannot be replied to, so it stops before any content is copied.
					// DoInputValidChk rejects the same case again on save.
					if(mRefContInfo.NoticeYn)
					{
						NBCmnUtil.ViewMsgGoBack(this.Page, "공지글에는 답변을 달 수 없습니다.");
						return;
					}
					
					string	sSource	= myReader["content"].ToString();
					
					// Upload tags found by GetUpFileTag are removed from the quoted text, so the
					// reply does not embed the original post's attachments.
					System.Text.RegularExpressions.MatchCollection	matches	= NBUtil.GetUpFileTag(myReader["content"].ToString());
					if(matches != null && matches.Count > 0)
					{
						foreach(System.Text.RegularExpressions.Match match in matches)
						{
							sSource	= sSource.Replace(match.Value, "");
						}
					}
					
					this.WNTxtContent.Text	= NBUtil.RefContConv(sSource);
					this.WNTxtSubject.Text	= myReader["subject"].ToString();

					// The reply is pinned to the original post's category by selecting it and
					// disabling the list.
					if(NBUtil.isUseChk(mBoardCfg.bnc_category_use) && ! NBUtil.StrEmptyChk(myReader["cat_code"].ToString()))
					{
						NBCmnUtil.DdlLst_Chk(this.WNDdlCatList, myReader["cat_code"].ToString());
						this.WNDdlCatList.Enabled	= false;
					}
				}

			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				// 데이터베이스와의 연결을 해제 시킨다.
				DBUtil.DBConnDispose(ref conn);
			}
		}

		
		/// <summary>
		/// Returns true when the input is invalid; an alert has already been shown at that point.
		/// Returns false only when every check passes, so the caller stops on true.
		/// </summary>
		private bool DoInputValidChk()
		{
			try
			{
				if(this.HTTrLogoutName.Visible)
				{
					if(NBUtil.StrEmptyChk(this.WNTxtName.Text))
					{
						NBCmnUtil.ViewAlertMsg(this.Page, "이름을 입력해 주세요.");
						return true;
					}

					if(this.WNTxtPwd.Enabled && NBUtil.StrEmptyChk(this.WNTxtPwd.Text))
					{
						NBCmnUtil.ViewAlertMsg(this.Page, "비밀번호를 입력해 주세요.");
						return true;
					}
				}

				if(this.HTTrEmail.Visible)
				{
					// The email check runs only when the email row is visible. An empty value or a
					// true result from ValidChk_Email counts as invalid.
					if(NBUtil.StrEmptyChk(this.WNTxtEmail.Text) || NBCmnUtil.ValidChk_Email(this.WNTxtEmail.Text))
					{
						NBCmnUtil.ViewAlertMsg(this.Page, "이메일 주소를 정확히 입력해 주세요.");
						return true;
					}
				}

				if(NBUtil.StrEmptyChk(this.WNTxtSubject.Text))
				{
					NBCmnUtil.ViewAlertMsg(this.Page, "제목을 입력해 주세요.");
					return true;
				}

				//사용자 권한일때만 수행 하기 위한 IF문.
				if(!NBUtil.isAdminLogin(mBoardCfg.bps_level_info))
				{
					if(this.WNChkHtml.Checked && NBUtil.DoHtmlTagChk(NBUtil.chkLvlRole(this.mBoardCfg.bps_level_info, UserLvlRole.AdvHtmlUse), this.mBoardCfg.bnc_html_use, this.mBoardCfg.bnc_use_htmltag, this.WNTxtContent.Text))
					{
						return true;
					}

					if(NBUtil.DoWordChk(this.mBoardCfg.bnc_badword_use, this.mBoardCfg.bnc_badword_word, this.WNTxtSubject.Text, this.WNTxtContent.Text))
					{
						return true;
					}

					//파일 업로딩 체크, 첨부가 됬을경우는 파일이 조건에 맞는지 체크
					//첨부 가능한 확장자인지, 허용된 크기인지 체크
					System.Web.HttpFileCollection		attached_file	= Request.Files;
					// Attachments are checked for extension and size only when uploads are enabled
					// for this user.
					if(NBUtil.isFileUpUse(mBoardCfg.bnc_fileupdown_use, NBUtil.chkLvlRole(this.mBoardCfg.bps_level_info, UserLvlRole.FileUpload)))
					{
						if(NBUtil.DoFileChk(this.mBoardCfg.bnc_fileup_ext_use, this.mBoardCfg.bnc_fileup_ext, this.mBoardCfg.bnc_fileup_size, attached_file) )
						{
							return true;
						}
					}

					if(NBUtil.DoWriterLimitChk(this.mBoardCfg.bnc_writer_limit, this.WNTxtName.Text))
					{
						return true;
					}
			
				}

				// Replying to a notice throws here. The catch below turns the exception into an
				// alert and returns true, like the other failures.
				if(this.mRefContInfo.NoticeYn)
				{
					throw new Exception("공지글에는 답변글을 등록 할 수 없습니다.");
				}

			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the content unchanged unless voting is enabled and the vote box is checked. In
		/// that case the text is turned into vote XML with the part before the separator as content
		/// and the part after it as items.
		/// </summary>
		private string GetContentParse(string sCont)
		{
			string	sRtn	= string.Empty;

			if(NBUtil.isUseChk(mBoardCfg.bnc_voteboard_use) && WNChkVote != null && this.WNChkVote.Checked)
			{
				string			sSepStr		= "--투표항목--";
				string			sConStr		= string.Empty;
				string			sItemStr	= string.Empty;
				
				string[]		temp		= null;
				string[]		tmpItem		= null;

				System.Text.RegularExpressions.Regex	reg	= new System.Text.RegularExpressions.Regex(sSepStr);
			
				// Example: "Which day? --sep-- Mon;Tue;" splits into two parts. The items become
				// "Mon", "Tue" and an empty string, and the empty one is skipped, giving two item
				// elements each with count="0".
				temp							= reg.Split(sCont);

				// 구분자가 하나일때만
				if(temp.Length.Equals(2))
				{
					sConStr						= temp[0].Trim();
					sItemStr					= temp[1].Trim();

					// 구분자 앞의 문자열은 제목 혹은 내용으로
					// 구분자 뒤의 문자열은 ;로 구분하여 투표 항목으로
					tmpItem						= sItemStr.Split(';');

					// The test counts split pieces, not non-empty ones, so "Mon;" passes with one
					// real item while "Mon" alone throws.
					if(tmpItem.Length > 1)
					{
						System.IO.StringWriter		oSW		= new System.IO.StringWriter();
						System.Xml.XmlTextWriter	oXtw	= new System.Xml.XmlTextWriter(oSW);

						// The XML is indented, and content, separator and item texts are written
						// as CDATA, so markup in them is not parsed as XML.
						oXtw.Formatting					= System.Xml.Formatting.Indented;
						oXtw.WriteStartDocument();
						oXtw.WriteStartElement("vote");

						//내용
						oXtw.WriteStartElement("content");
						oXtw.WriteCData(sConStr);
						oXtw.WriteEndElement();

						//구분자
						oXtw.WriteStartElement("sepitem");
						oXtw.WriteCData(sSepStr);
						oXtw.WriteEndElement();

						oXtw.WriteStartElement("voteitems");
						foreach(string aItem in tmpItem)
						{
							if(!NBUtil.StrEmptyChk(aItem))
							{
								oXtw.WriteStartElement("item");
								oXtw.WriteAttributeString("count", "0");
								oXtw.WriteCData(aItem);
								oXtw.WriteEndElement();
							}
						}
						oXtw.WriteEndElement();

						oXtw.WriteEndElement();
						oXtw.WriteEndDocument();
						oXtw.Flush();

						sRtn						= oSW.ToString();

						oXtw.Close();
						oSW.Close();
					}
					else
					{
						throw new Exception("투표 항목을 입력해 주세요.");
					}
				}
				else
				{
					throw new Exception(sSepStr + " 구분자가 없습니다.");
				}
			}
			else
			{
				sRtn						= sCont;
			}

			return sRtn;
		}

		/// <summary>
		/// Validates, inserts the post, attaches files, sends mails, applies points and redirects.
		/// Any exception shows its message and reloads the current URL.
		/// </summary>
		private void WBImgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			SqlConnection	conn	= null;
			
			// 데이터 처리 클래스의 인스턴스를 생성 합니다.
			do_data_proc = new data_proc(mPageQryInfo.sBoardNo);

			try
			{	
				if(this.DoInputValidChk())
				{
					return;
				}

				FileInfo[]	attatchFile	= null;

				string	newIdxNo		= string.Empty;
				string	sMbNo			= string.Empty;
				string	sWriter			= string.Empty;
				string	sCatCode		= string.Empty;
				string	sWritePwd		= string.Empty;
				string	sAgreeYn		= string.Empty;
				string	sPrivateYn		= string.Empty;
				string	sVoteYn			= string.Empty;
				string	sSumYn			= string.Empty;
				string	sSumHtmlUse		= string.Empty;
				string	sSumContent		= string.Empty;
				string	sStartDate		= string.Empty;
				string	sEndDate		= string.Empty;

				int		newLevelNo1		= 0;
				int		newLevelNo2		= 0;

				DBUtil.DBConnection(ref conn);
				// The new post index is fetched before the insert and reused for the file rows,
				// the mails and the redirect link.
				newIdxNo		= SqlHelper.ExecuteScalar(conn, CommandType.StoredProcedure, "nbsp_get_new_idx_" + mPageQryInfo.sBoardNo).ToString();

				//회원 로그인 상태일때는 회원쿠키에 있는값 넣고, 아니면 폼값 넣기
				if(NBUtil.isLogin())
				{
					sMbNo		= Server.UrlDecode(Request.Cookies["MBNO"].Value);
					sWriter		= Server.UrlDecode(Request.Cookies["MBNAME"].Value);
				}
				else
				{
					sWriter		= this.WNTxtName.Text;
				}

				//카테고리 사용시 값 입력
				if(this.WNDdlCatList.Visible && this.WNDdlCatList.SelectedIndex > -1)
				{
					sCatCode	= this.WNDdlCatList.SelectedValue;
				}

				//비밀글에 대한 답변시에는 원본 게시물 비밀번호 사용
				if(this.mRefContInfo.PrivateYn)
				{
					sWritePwd	= this.mRefContInfo.Pwd;
				}
				else if(this.WNChkSecret.Checked)
				{
					sWritePwd	= this.WNTxtPwd.Text;
				}
				else if(NBUtil.isLogin())
				{
					sWritePwd	= do_data_proc.GetLoginMemPwd(NBCmnUtil.GetCookieValue("MBNO"));
				}
				else
				{
					sWritePwd	= this.WNTxtPwd.Text;
				}

				//답변글일 경우는 답변 정보 추가
				if(NBUtil.isReplyYn(mPageQryInfo))
				{
					// A reply is placed one step below its parent in both level numbers. For
					// example, a parent at 0 and 2 gives 1 and 3, and the parent's ref_no and
					// level_no2 are also sent as curr values.
					newLevelNo1		= mRefContInfo.LevelNo1 + 1;
					newLevelNo2		= mRefContInfo.LevelNo2 + 1;
				}

				//글쓰기 동의 사용여부
				if(mBoardCfg.bnc_agree_use.Equals("1"))
				{
					sAgreeYn		= "0";
				}
				else
				{
					sAgreeYn		= "1";
				}

				//비밀글 사용여부
				if(!this.WNChkSecret.Enabled || this.WNChkSecret.Checked)
				{
					sPrivateYn		= "1";
				}
				else
				{
					sPrivateYn		= "0";
				}

				//투표글 사용여부
				if ( this.WNChkVote != null )
				{
					// A disabled vote box comes from a reply to a vote post and stores vote_yn
					// "1". A missing vote box stores "0".
					if(!this.WNChkVote.Enabled || this.WNChkVote.Checked)
					{
						sVoteYn			= "1";
					}
					else
					{
						sVoteYn			= "0";
					}
				}
				else
				{
					sVoteYn			= "0";
				}

				// Summary values stay empty strings unless the summary box is checked.
				if ( this.WNChkSum.Checked == true )
				{
					sSumYn			= "1";
					sSumHtmlUse		= NBUtil.ConvBoolToStr(this.WNChkSumHtml.Checked);
					sSumContent		= this.WNTxtSumContent.Text;
				}

				if ( this.WNChkASync.Checked == true )
				{
					sStartDate		= this.HidStartUploadDate.Value;
					sEndDate		= this.HidStartDeleteDate.Value;
				}

				int	nLoop1			= 0;

				// There are exactly 32 slots for the 32 parameters below. Adding a parameter
				// requires enlarging the array, and the last assignment does not advance nLoop1.
				SqlParameter[]	sqlBoardInParam		= new SqlParameter[32];
				
				sqlBoardInParam[nLoop1]		= new SqlParameter("@new_idx_no",				Int32.Parse(newIdxNo));																						nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@reply_yn",					NBUtil.ConvBoolToStr(NBUtil.isReplyYn(mPageQryInfo)));														nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@curr_ref_no",				mRefContInfo.RefNo);																						nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@curr_level_no2",			mRefContInfo.LevelNo2);																						nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@guest_no",					sMbNo);																						nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@writer",					sWriter);																									nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@email",					this.WNTxtEmail.Text);																						nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@homepage",					WNTxtHomepage.Text);																						nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@writer_ip",				Request.UserHostAddress);																					nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@cat_code",					sCatCode);																									nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@subject",					this.WNTxtSubject.Text);																					nLoop1++;
				// GetContentParse can throw on a malformed vote. This happens after the new index
				// was fetched but before the insert, and the message is shown by the catch below.
				sqlBoardInParam[nLoop1]		= new SqlParameter("@content",					this.GetContentParse(this.WNTxtContent.Text));																				nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@html_use",					NBUtil.ConvBoolToStr(this.WNChkHtml.Checked));																nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@pwd",						sWritePwd);																									nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@level_no1",				newLevelNo1);																								nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@level_no2",				newLevelNo2);																								nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@replymail_yn",				NBUtil.ConvBoolToStr(this.WNChkAlert.Checked));																nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@cmmtmail_yn",				NBUtil.ConvBoolToStr(this.WNChkCmmtAlert.Checked));															nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@agree_yn",					sAgreeYn);																									nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@private_yn",				sPrivateYn);																								nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@notice_yn",				NBUtil.ConvBoolToStr(this.WNChkNotice.Checked));															nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@link1",					WNTxtLink1.Text);																							nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@link2",					WNTxtLink2.Text);																							nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@vote_yn",					sVoteYn);																									nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@vote_start",				this.WNTxtVoteStart.Text);																					nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@vote_end",					this.WNTxtVoteEnd.Text);																					nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@vote_disp_type",			"");																										nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@sum_yn",					sSumYn);																									nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@sum_content",				sSumContent);																								nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@sum_html_use",				sSumHtmlUse);																								nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@disp_start_date",			sStartDate);																								nLoop1++;
				sqlBoardInParam[nLoop1]		= new SqlParameter("@disp_end_date",			sEndDate);

				// The file, mail, point and redirect steps run only when the insert reports at
				// least one affected row. Otherwise an exception is raised for the catch to show.
				if(SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "nbsp_write_boarddata_" + mPageQryInfo.sBoardNo, sqlBoardInParam) > 0)
				{
					//첨부가 됬을경우 파일 업로딩 처리.
					if(NBUtil.isFileUpUse(mBoardCfg.bnc_fileupdown_use, NBUtil.chkLvlRole(this.mBoardCfg.bps_level_info, UserLvlRole.FileUpload)))
					{
						System.Web.HttpFileCollection	attached_file	= Request.Files;

						//첨부 파일 업로드
						attatchFile	= NBUtil.DoFileUpload(mPageQryInfo.sBoardNo, attached_file);

						// 파일 업로드 설명.
						string[]	sFileDesc	= Request.Form.GetValues("NBFileUp_Desc");
						
						for(int nLoop = 0; nLoop < attatchFile.Length; nLoop++)
						{
							string	sTmpFileDesc	=	string.Empty;
							
							// 첨부 파일이 있을 경우.
							if ( NBUtil.StrEmptyChk(attatchFile[nLoop].FileName) == false )
							{
								// The description comes from the NBFileUp_Desc value at the same
								// position as the file.
								sTmpFileDesc		=	 sFileDesc[nLoop];
							}
							
							SqlParameter[]	sqlFileInParam		= new SqlParameter[7];
							sqlFileInParam[0]		= new SqlParameter("@idx_no",			Int32.Parse(newIdxNo));			//게시물 번호
							sqlFileInParam[1]		= new SqlParameter("@fidx_no",			nLoop.ToString());				//파일 번호					
							sqlFileInParam[2]		= new SqlParameter("@file_name",		attatchFile[nLoop].FileName);	//파일명
							sqlFileInParam[3]		= new SqlParameter("@file_ext",			attatchFile[nLoop].FileExt);	//파일 확장자
							sqlFileInParam[4]		= new SqlParameter("@file_size",		attatchFile[nLoop].FileSize);	//파일 크기
							sqlFileInParam[5]		= new SqlParameter("@file_desc",		sTmpFileDesc);					//파일 설명
							sqlFileInParam[6]		= new SqlParameter("@file_chg",			"0");							//교체 여부(0:등록,1:교체)

							SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, "nbsp_update_filedata_" + mPageQryInfo.sBoardNo, sqlFileInParam);
						}
					}

					//답변글이면 답변글 등록 메일 알림
					if(mPageQryInfo.bReplyYN && NBUtil.isUseChk(mBoardCfg.bnc_replymail_use))
					{
						this.AlertMailSend(mPageQryInfo.sIdxNo, newIdxNo.Trim(), sWriter, WNTxtSubject.Text, this.GetContentParse(WNTxtContent.Text), NBUtil.ConvBoolToStr(this.WNChkHtml.Checked));
					}

					//게시물 등록시 관리자에게 알림 메일 발송
					if(NBUtil.isUseChk(this.mBoardCfg.bnc_write_alert))
					{
						// The admin alert receives the raw content box text, not the vote XML
						// built by GetContentParse.
						NBUtil.AdminAlertMail("B", this.mPageQryInfo.sBoardNo, newIdxNo, WNTxtSubject.Text, WNTxtContent.Text, mBoardCfg, mPageQryInfo);
					}

					string	move_url	= string.Empty;

					// A reply to a private post returns to the list, any other reply opens the new
					// post, and a new post returns to the list. Members get the matching point
					// change in each case.
					if(mPageQryInfo.bReplyYN)
					{
						//포인트 사용일 경우 답변글 등록에 따른 포인트 차감/증가
						if(NBUtil.isLogin())
						{
							NBUtil.DoPointApply(mBoardCfg.bpd_reply_write_point, sMbNo);
						}
						
						//비밀글일 경우는 답변등록 이후 게시물 목록으로 이동시킴.
						if(this.mRefContInfo.PrivateYn)
						{
							move_url	= NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, 1, mPageQryInfo);
						}
						else
						{
							//답변글는 답변 내용 보기
							move_url	= NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "VIEW", mPageQryInfo, newIdxNo);
						}
					}
					else
					{
						//포인트 사용일 경우 글등록에 따른 포인트 차감/증가
						if(NBUtil.isLogin())
						{
							NBUtil.DoPointApply(mBoardCfg.bpd_write_point, sMbNo);
						}

						//질문글을 작성했을경우는 무조건 질문글 리스트로 이동
						move_url	= NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, 1, mPageQryInfo);
					}

					//게시물 보기로 이동
					if(NBUtil.StrEmptyChk(mBoardCfg.bnc_afterwrite_url))
					{
						if(move_url.Length > 0)
						{
							// Passing false to Redirect avoids ending the request at once, so the
							// finally block still disposes the data object and the connection.
							Response.Redirect(move_url, false);
						}
						else
						{
							Response.Redirect(NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, 1, mPageQryInfo), false);
						}
					}
					else
					{
						Response.Redirect(mBoardCfg.bnc_afterwrite_url, false);
					}
				}
				else
				{
					throw new Exception("게시판에 글을 등록하는 도중 오류가 발생하였습니다.");
				}
			}
			catch(Exception ex)
			{
				// Reloading the current URL puts the user back on the form with the error message.
				NBCmnUtil.ViewMsgGoUrl(this.Page, Request.Url.ToString(), ex.Message);
			}
			finally
			{
				// 데이터 처리 클래스의 인스턴스를 삭제.
				do_data_proc.Dispose();
				
				// 데이터베이스와의 연결을 해제 시킨다.
				DBUtil.DBConnDispose(ref conn);
			}
		}

		/// <summary>
		/// Sends the original author a reply notification built from the AlertMail.xml template.
		/// The mail goes out only when the template is non-empty, the author opted in, and an email
		/// address is stored.
		/// </summary>
		private void AlertMailSend(string sSourceBoardIdx, string sNewBoardIdx, string newWriter, string newSubject, string newContent, string newHtmlUse)
		{
			SqlConnection	conn	= null;

			try
			{
				//이메일을 보내야 할 경우 TEMPLETE 불러옴.
				string		body				= NBUtil.getAlertMailStr(this.Server.MapPath("Common/AlertMail.xml"), "/MailMsg/AlertMail");

				if(!NBUtil.StrEmptyChk(body))
				{
					DBUtil.DBConnection(ref conn);

					string		r_email			= string.Empty;
					string		r_subject		= string.Empty;
					string		r_wdate			= string.Empty;
					string		r_replymail_yn	= string.Empty;

					// Reads the original post's email, subject, date and opt-in flag. If no row
					// comes back, all four stay empty and no mail is sent.
					SqlDataReader reader		= SqlHelper.ExecuteReader(conn, CommandType.StoredProcedure, "nbsp_alert_mail_data_" + mPageQryInfo.sBoardNo, new SqlParameter("@idx_no", sSourceBoardIdx));

					if(reader.Read())
					{
						r_email			= reader["email"].ToString();
						r_subject		= reader["subject"].ToString();
						r_wdate			= reader["write_date"].ToString();
						r_replymail_yn	= reader["replymail_yn"].ToString();
					}

					// The reader and connection are closed before the mail is built. The finally
					// block still disposes the connection reference.
					reader.Close();
					conn.Close();

					if(NBUtil.isUseChk(r_replymail_yn))
					{
						string		n_writer		= string.Empty;
						string		n_subject		= string.Empty;
						string		n_content		= string.Empty;
						string		n_html_use		= string.Empty;

						n_writer					= newWriter;
						n_subject					= newSubject;
						n_content					= newContent;
						n_html_use					= newHtmlUse;

						//수신자에 EMAIL이 존재하는 경우만
						if(!NBUtil.StrEmptyChk(r_email))
						{
							body				= body.Replace("##ORIG_WDATE##",	r_wdate.Trim());
							// The original subject and the reply's writer and subject are
							// HTML-encoded before they go into the template.
							body				= body.Replace("##ORIG_SUBJECT##",	Server.HtmlEncode(r_subject));

							body				= body.Replace("##BOARD_LINK##",	"http://" + Request.Url.Host + NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "VIEW", mPageQryInfo, sNewBoardIdx));
							body				= body.Replace("##RE_WRITER##",		Server.HtmlEncode(n_writer));
							body				= body.Replace("##RE_SUBJECT##",	Server.HtmlEncode(n_subject));

							// HTML-enabled content is inserted as is; plain text is encoded first.
							// In both cases CRLF pairs become <br>.
							if(NBUtil.isUseChk(n_html_use))
							{
								body			= body.Replace("##RE_CONTENT##",	n_content.Replace("\r\n", "<br>"));
							}
							else
							{
								body			= body.Replace("##RE_CONTENT##",	Server.HtmlEncode(n_content).Replace("\r\n", "<br>"));
							}

							string	sMailSubject	= string.Empty;

							sMailSubject	= "[" + mBoardCfg.bnc_board_name + "]게시판에 답변이 등록되었습니다.";

							NBUtil.SendMail(r_email, r_email,  "", "", sMailSubject, body, "1");
						}
					}
				}
			}
			catch
			{
				//답변 등록이 문제가 되지 않게 처리.
			}
			finally
			{
				// The empty catch above absorbs every failure in the template, query or mail
				// steps, so a notification error never reaches the save handler after the reply
				// was stored.
				DBUtil.DBConnDispose(ref conn);
			}
		}
	}
}
