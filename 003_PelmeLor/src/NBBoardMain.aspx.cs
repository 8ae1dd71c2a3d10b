using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PelmeLor
{
	/// <summary>
	/// NBBoardMain에 대한 요약 설명입니다.
	/// </summary>
	public class NBBoardMain : System.Web.UI.Page
	{
		protected EeekSoft.Web.PopupWin popupWin;
		protected System.Web.UI.WebControls.PlaceHolder ControlHolder;
		protected System.Web.UI.WebControls.Literal LtrRightStamp;
		protected System.Web.UI.HtmlControls.HtmlTable HTTblRightStamp;

		public string BrowserTitle;
		public string PageBackColor;
		public string PageBackImg;
		public string PageHeaderContent;
		public string PageCopyRightContent;
		public string PageTailContent;
		public string ScrollBarStyle;
		public string CurrSkinPath;
		public string UserCtrl_PreFix;
		public string gBoardNo;
		public string gViewMode;

		public BoardLib.NBLib.CurBoardCfg mBoardCfg;

		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				InitDataLoad();

				// The IP check and memo popup run only when SetLicenseStamp returns true; when it
				// returns false both are skipped, but the page still binds its data.
				if( BoardLib.NBUtil.SetLicenseStamp( mBoardCfg, gViewMode, ref HTTblRightStamp, ref LtrRightStamp ) )
				{
					if( !BoardLib.NBUtil.DoIPChk( mBoardCfg, gBoardNo ) )
					{
						BoardLib.NBPreProc.ShowMemoPopup( mBoardCfg, gBoardNo, popupWin );
					}
					else
					{
						// A true result from DoIPChk is treated as a blocked client; the thrown
						// message names the caller's address and is caught below, so
						// SetPageDataBind is skipped.
						throw new Exception( "접속하신 IP (" + Request.UserHostAddress + ")는 차단된 IP입니다." );
					}
				}

				SetPageDataBind();
			}
			catch( Exception exp )
			{
				// The missing board code, a blocked IP and any load failure all end here alike;
				// output gathered so far is discarded and only the message is shown through
				// ViewAlertMsg.
				this.Response.Clear();

				BoardLib.NBCmnUtil.ViewAlertMsg( this.Page, exp.Message );
			}
		}

		#region Web Form 디자이너에서 생성한 코드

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 사용자 정의 함수
		public void InitDataLoad()
		{
			// Request Variables Load
			gBoardNo = BoardLib.NBCmnUtil.QStrLoad( "bno" );
			gViewMode = BoardLib.NBCmnUtil.QStrLoad( "mode" );

			// 게시판 코드 체크
			if( BoardLib.NBUtil.StrEmptyChk( gBoardNo ) )
			{
				throw new Exception( "설정된 게시판 코드가 없습니다.\\n\\n게시판을 선택해 주세요." );
			}

			// 게시판 시작 모드 설정
			if( BoardLib.NBUtil.StrEmptyChk( gViewMode ) )
			{
				// A mode that StrEmptyChk reports as empty becomes LIST, which DoLoadControl and
				// SetPageDataBind then compare in upper case.
				gViewMode = "LIST";
			}

			// DB에 게시판 설정 읽어오기
			BoardLib.NBUtil.GetData_BoardCfg( ref mBoardCfg, gBoardNo, gViewMode, "0" );

			DoLoadControl();
		}

		public void DoLoadControl()
		{
			string mUC_Path = string.Empty;

			// Matching is case-insensitive through ToUpper: mode=view loads bnd_skin_path +
			// "/BoardView.ascx"; login and myinfo use the login skin folder and join uses the join
			// skin folder.
			switch( gViewMode.ToUpper() )
			{
				case "LIST":
					mUC_Path = mBoardCfg.bnd_skin_path + "/BoardList.ascx";
					break;
				case "WRITE":
					mUC_Path = mBoardCfg.bnd_skin_path + "/BoardWrite.ascx";
					break;
				case "MODIFY":
					mUC_Path = mBoardCfg.bnd_skin_path + "/BoardModify.ascx";
					break;
				case "VIEW":
					mUC_Path = mBoardCfg.bnd_skin_path + "/BoardView.ascx";
					break;
				case "DELETE":
					mUC_Path = mBoardCfg.bnd_skin_path + "/Delete.ascx";
					break;
				case "LOGIN":
					mUC_Path = mBoardCfg.bld_loginskin_path + "/Login.ascx";
					break;
				case "MYINFO":
					mUC_Path = mBoardCfg.bld_loginskin_path + "/MyInfo.ascx";
					break;
				case "JOIN":
					mUC_Path = mBoardCfg.bjd_joinskin_path + "/Signup.ascx";
					break;
				// Any unlisted mode gets the list control, and SetPageDataBind styles it with the
				// board settings.
				default:
					mUC_Path = mBoardCfg.bnd_skin_path + "/BoardList.ascx";
					break;
			}

			// 사용자컨트롤 로드
			UserCtrl_PreFix = "NBUC";
			UserControl mUC = (UserControl)LoadControl( mUC_Path );
			{
				// A fixed ID, also kept in UserCtrl_PreFix, so the control's ID is the same
				// whichever skin file was loaded.
				mUC.ID = UserCtrl_PreFix;
				mUC.EnableViewState = false;
				// The list skin reads its mode from the address; hand it the defaulted one.
				if( mUC is BoardList ) ( (BoardList)mUC ).ViewMode = gViewMode;

				ControlHolder.Controls.Add( mUC );
			}
		}

		private void SetPageDataBind()
		{
			// Set : 브라우저 타이틀
			if( !BoardLib.NBUtil.StrEmptyChk( mBoardCfg.bnd_browser_title ) )
			{
				BrowserTitle = mBoardCfg.bnd_browser_title;
			}

			// Login and my-info take their page settings from the login fields, join from the join
			// fields and every other mode from the board fields; the browser title above always
			// comes from the board fields.
			if( gViewMode.ToUpper().Equals( "LOGIN" ) || gViewMode.ToUpper().Equals( "MYINFO" ) )
			{
				// Set : BACKGROUND IMAGE, BACKGROUND COLOR
				CurrSkinPath = mBoardCfg.bld_loginskin_path;
				PageBackColor = mBoardCfg.bld_loginbg_color;
				PageBackImg = mBoardCfg.bld_loginbg_img;
				BoardLib.NBUtil.SetDisplayType( ref PageHeaderContent, mBoardCfg.bld_loginheader_type, mBoardCfg.bld_loginheader_cont );
				BoardLib.NBUtil.SetDisplayType( ref PageCopyRightContent, mBoardCfg.bld_logincopyright_type, mBoardCfg.bld_logincopyright_cont );
				BoardLib.NBUtil.SetDisplayType( ref PageTailContent, mBoardCfg.bld_logintail_type, mBoardCfg.bld_logintail_cont );

				if( !BoardLib.NBUtil.StrEmptyChk( mBoardCfg.bld_loginsbar_style ) )
				{
					// Wraps the stored declarations in a body rule, e.g.
					// "scrollbar-face-color:#eee" becomes "body {scrollbar-face-color:#eee}"; an
					// empty setting leaves ScrollBarStyle unset.
					ScrollBarStyle = "body {" + mBoardCfg.bld_loginsbar_style + "}";
				}
			}
			else if( gViewMode.ToUpper().Equals( "JOIN" ) )
			{
				// Set : BACKGROUND IMAGE, BACKGROUND COLOR
				CurrSkinPath = mBoardCfg.bjd_joinskin_path;
				PageBackColor = mBoardCfg.bjd_joinbg_color;
				PageBackImg = mBoardCfg.bjd_joinbg_img;
				
				BoardLib.NBUtil.SetDisplayType( ref PageHeaderContent, mBoardCfg.bjd_joinheader_type, mBoardCfg.bjd_joinheader_cont );
				BoardLib.NBUtil.SetDisplayType( ref PageCopyRightContent, mBoardCfg.bjd_joincopyright_type, mBoardCfg.bjd_joincopyright_cont );
				BoardLib.NBUtil.SetDisplayType( ref PageTailContent, mBoardCfg.bjd_jointail_type, mBoardCfg.bjd_jointail_cont );

				if( !BoardLib.NBUtil.StrEmptyChk( mBoardCfg.bjd_joinsbar_style ) )
				{
					ScrollBarStyle = "body {" + mBoardCfg.bjd_joinsbar_style + "}";
				}
			}
			else
			{
				// Set : BACKGROUND IMAGE, BACKGROUND COLOR
				CurrSkinPath = mBoardCfg.bnd_skin_path;
				PageBackColor = mBoardCfg.bnd_pagebg_color;
				PageBackImg = mBoardCfg.bnd_pagebg_img;

				BoardLib.NBUtil.SetDisplayType( ref PageHeaderContent, mBoardCfg.bnd_header_type, mBoardCfg.bnd_header_cont );
				BoardLib.NBUtil.SetDisplayType( ref PageCopyRightContent, mBoardCfg.bnd_copyright_type, mBoardCfg.bnd_copyright_cont );
				BoardLib.NBUtil.SetDisplayType( ref PageTailContent, mBoardCfg.bnd_tail_type, mBoardCfg.bnd_tail_cont );

				if( !BoardLib.NBUtil.StrEmptyChk( mBoardCfg.bnd_sbar_style ) )
				{
					ScrollBarStyle = "body {" + mBoardCfg.bnd_sbar_style + "}";
				}
			}
		}
		#endregion
	}
}
