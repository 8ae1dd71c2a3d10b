/*
 * Renders a board in preview form. InitDataLoad reads the board number and mode, loads the board
 * configuration into mBoardCfg and has DoLoadControl wrap the chosen skin control in a preview
 * block; Page_Load then runs the stamp and IP checks, and SetPageDataBind fills the page's string
 * fields from the board settings. The flow matches the main board page, except that the mode gets
 * no default, the configuration load passes "1" where that page passes "0", and styling ignores
 * the login and join settings.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PelmeLor
{
	/// <summary>
	/// BoardPreview에 대한 요약 설명입니다.
	/// </summary>
	public class BoardPreview : System.Web.UI.Page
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

		/// <summary>
		/// Any exception from loading, the blocked-IP check or binding clears the response and is
		/// shown as an alert; SetPageDataBind then does not run.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				InitDataLoad();

				if( BoardLib.NBUtil.SetLicenseStamp( mBoardCfg, gViewMode, ref HTTblRightStamp, ref LtrRightStamp ) )
				{
					if( !BoardLib.NBUtil.DoIPChk( mBoardCfg, gBoardNo ) )
					{
						BoardLib.NBPreProc.ShowMemoPopup( mBoardCfg, gBoardNo, popupWin );
					}
					else
					{
						throw new Exception( "접속하신 IP (" + Request.UserHostAddress + ")는 차단된 IP입니다." );
					}
				}

				SetPageDataBind();
			}
			catch( Exception exp )
			{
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

			// 게시판 코드 체크
			if( BoardLib.NBUtil.StrEmptyChk( gBoardNo ) )
			{
				// Thrown before the mode is even read, so a missing board number stops the page
				// with this message.
				throw new Exception( "설정된 게시판 코드가 없습니다.\\n\\n게시판을 선택해 주세요." );
			}

			// 게시판 뷰 모드
			gViewMode = BoardLib.NBCmnUtil.QStrLoad( "mode" );

			// 게시판 설정 로드
			BoardLib.NBUtil.GetData_BoardCfg( ref mBoardCfg, gBoardNo, gViewMode, "1" );

			// UserControl Load
			DoLoadControl();
		}

		public void DoLoadControl()
		{
			string mUC_Path = string.Empty;

			// The mode is upper-cased as read from the query string, with no LIST fallback; an
			// unmatched mode loads the list control through the default case.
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
				default:
					mUC_Path = mBoardCfg.bnd_skin_path + "/BoardList.ascx";
					break;
			}

			// UserControl Load
			UserCtrl_PreFix = "NBUC";
			UserControl mUC = (UserControl)LoadControl( mUC_Path );
			{
				mUC.ID = UserCtrl_PreFix;
				mUC.EnableViewState = false;
				
				// Opens a div whose handlers return false for context menu, text selection and
				// dragging and whose click calls PreviewModeAlert, with a preview notice label
				// placed ahead of the control.
				ControlHolder.Controls.Add( new LiteralControl ( "<div oncontextmenu=\"return false\" onselectstart=\"return false\" ondragstart=\"return false\" onclick=\"return PreviewModeAlert();\"><span class=\"PreviewAlertStyle\">미리보기 입니다.</span>" ) );
				ControlHolder.Controls.Add( mUC );
				// Closes the div; the three Add calls must stay in this order so the skin control
				// renders inside the preview block.
				ControlHolder.Controls.Add( new LiteralControl ( "</div>" ) );
			}
		}

		/// <summary>
		/// Uses only the board settings, so LOGIN, MYINFO and JOIN previews load the login or join
		/// control but keep the board's colors, images, content and scrollbar style.
		/// </summary>
		private void SetPageDataBind()
		{
			// Set : 브라우저 타이틀
			if( !BoardLib.NBUtil.StrEmptyChk( mBoardCfg.bnd_browser_title ) )
			{
				BrowserTitle = mBoardCfg.bnd_browser_title;
			}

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
		#endregion
	}
}
