/*
 * Hosts one board screen chosen by a mode. During Load it reads the board code and mode, loads
 * that board's configuration, loads the matching skin control into a placeholder, and then runs
 * the license stamp, IP block and memo popup steps. During PreRender it copies page-level skin
 * values from the configuration into public fields, using the login, join or general board set
 * according to the mode. Any exception in Load clears the response and is shown as an alert.
 * gBoardNo, gViewMode and mBoardCfg are shared by all of these steps, so InitDataLoad must run
 * first.
 */
namespace PelmeLor
{
	using System;
	using System.Data.OleDb;
	using System.Data.SqlClient;
	using System.Diagnostics;
	using System.Web;
	using System.Web.Security;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using EeekSoft.Web;
	using BoardLib;

	/// <summary>
	///		Summary description for NBBoardUC.
	/// </summary>
	public class NBBoardUC : System.Web.UI.UserControl
	{
		/// <summary>
		/// 메모 Popup
		/// </summary>
		protected EeekSoft.Web.PopupWin popupWin;
		/// <summary>
		/// Receives the skin control created in DoLoadControl.
		/// </summary>
		protected System.Web.UI.WebControls.PlaceHolder ControlHolder;
		/// <summary>
		/// This control and the table below are passed by ref to NBUtil.SetLicenseStamp.
		/// </summary>
		protected System.Web.UI.WebControls.Literal LtrRightStamp;
		protected System.Web.UI.HtmlControls.HtmlTable HTTblRightStamp;
		/// <summary>
		/// A host may set BoardNo and ViewMode, but InitDataLoad overwrites them with any matching
		/// query string values.
		/// </summary>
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
		/// <summary>
		/// These are public so the page markup can read them; SetPageDataBind fills them during
		/// PreRender.
		/// </summary>
		public  string PageBackColor, PageBackImg;
		public  string PageHeaderContent,PageCopyRightContent,PageTailContent;
		public  string ScrollBarStyle,CurrSkinPath, UserCtrl_PreFix;
		public  string gBoardNo;
		public  string gViewMode;
		/// <summary>
		/// Filled by NBUtil.GetData_BoardCfg in InitDataLoad.
		/// </summary>
		public  BoardLib.NBLib.CurBoardCfg mBoardCfg;

		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// This must come first: it sets gBoardNo, gViewMode and mBoardCfg, which the calls
				// below read, and it also adds the skin control.
				InitDataLoad();
				// The IP check and memo popup run only when SetLicenseStamp returns true; a false
				// result simply ends Load without an error.
				if (NBUtil.SetLicenseStamp(mBoardCfg, gViewMode, ref HTTblRightStamp, ref LtrRightStamp))
				{
					if (!NBUtil.DoIPChk(mBoardCfg, gBoardNo))  /* IP 차단 기능 수행 */
					{
						/* 메모기능 */
						NBPreProc.ShowMemoPopup(mBoardCfg, gBoardNo, popupWin);
					}
					else
					{
						// This is thrown so the catch below shows the blocked address to the user
						// as an alert.
						throw new Exception("접속하신 IP (" + Request.UserHostAddress + ")는 차단된 IP입니다.");
					}
				}			
			}
			catch (Exception ex)
			{
				// Buffered output written so far is discarded before the alert is shown.
				Response.Clear();
				NBCmnUtil.ViewAlertMsg(Page, ex.Message);
			}
		}

		private void Page_PreRender(object sender, System.EventArgs e)
		{
			SetPageDataBind();
		}

		private void InitDataLoad()
		{
			/* Input Parameter Check Process*/				
			if (Request.QueryString["bno"] != null)
			{
				// Query string values take precedence over values set through the properties.
				gBoardNo = NBCmnUtil.QStrLoad("bno");
			}
			if (Request.QueryString["mode"] != null)
			{
				gViewMode = NBCmnUtil.QStrLoad("mode");
			}
			/* Check Empty Pen*/
			if (NBUtil.StrEmptyChk(gBoardNo))
			{
				// A missing board code is fatal, and Page_Load's catch turns this message into an
				// alert.
				throw new Exception("설정된 게시판 코드가 없습니다.\\n\\n게시판을 선택해 주세요.");
			}
			// An empty mode falls back to LIST.
			if (NBUtil.StrEmptyChk(gViewMode))
			{
				gViewMode = "LIST";
			}
			
			/* Load Current Board Config Data */
			NBUtil.GetData_BoardCfg(ref mBoardCfg, gBoardNo, gViewMode, "0");

			/* Create Control */
			DoLoadControl();
		}

		/// <summary>
		/// Matches the mode case-insensitively to a skin .ascx file. Login and my-info use the
		/// login skin path, join uses the join skin path, and every other mode uses the board skin
		/// path; for example, mode "view" with skin path "skins/a" loads "skins/a/BoardView.ascx".
		/// Each cast requires the loaded control to inherit the named class; otherwise an
		/// InvalidCastException reaches Page_Load's catch.
		/// </summary>
		private void DoLoadControl()
		{
			string CallSkinPath = String.Empty;
			System.Web.UI.UserControl TmpUCtrl = null;

			switch (gViewMode.ToUpper())
			{
				case "LIST":
					CallSkinPath = mBoardCfg.bnd_skin_path + "/BoardList.ascx";
					BoardList List1 = (BoardList)LoadControl(CallSkinPath);
					List1.BoardNo = gBoardNo;
					List1.ViewMode = gViewMode;
					TmpUCtrl = (UserControl)List1;
					break;
				case "WRITE":
					CallSkinPath = mBoardCfg.bnd_skin_path + "/BoardWrite.ascx";
					BoardWrite List2 = (BoardWrite)LoadControl(CallSkinPath);
					List2.BoardNo = gBoardNo;
					List2.ViewMode = gViewMode;
					TmpUCtrl = (UserControl)List2;
					break;
				case "MODIFY":
					CallSkinPath = mBoardCfg.bnd_skin_path + "/BoardModify.ascx";
					BoardModify List3 = (BoardModify)LoadControl(CallSkinPath);
					List3.BoardNo = gBoardNo;
					List3.ViewMode = gViewMode;
					TmpUCtrl = (UserControl)List3;
					break;
				case "VIEW":
					CallSkinPath = mBoardCfg.bnd_skin_path + "/BoardView.ascx";
					BoardView List4 = (BoardView)LoadControl(CallSkinPath);
					List4.BoardNo = gBoardNo;
					List4.ViewMode = gViewMode;
					TmpUCtrl = (UserControl)List4;
					break;
				case "DELETE":
					CallSkinPath = mBoardCfg.bnd_skin_path + "/Delete.ascx";
					Delete List5 = (Delete)LoadControl(CallSkinPath);
					List5.BoardNo = gBoardNo;
					List5.ViewMode = gViewMode;
					TmpUCtrl = (UserControl)List5;
					break;
				case "LOGIN":
					CallSkinPath = mBoardCfg.bld_loginskin_path + "/Login.ascx";
					Login List6 = (Login)LoadControl(CallSkinPath);
					List6.BoardNo = gBoardNo;
					List6.ViewMode = gViewMode;
					TmpUCtrl = (UserControl)List6;
					break;
				case "MYINFO":
					CallSkinPath = mBoardCfg.bld_loginskin_path + "/MyInfo.ascx";
					MyInfo List7 = (MyInfo)LoadControl(CallSkinPath);
					List7.BoardNo = gBoardNo;
					List7.ViewMode = gViewMode;
					TmpUCtrl = (UserControl)List7;
					break;
				case "JOIN":
					CallSkinPath = mBoardCfg.bjd_joinskin_path + "/Signup.ascx";
					Signup List8 = (Signup)LoadControl(CallSkinPath);
					List8.BoardNo = gBoardNo;
					List8.ViewMode = gViewMode;
					TmpUCtrl = (UserControl)List8;
					break;
				// An unknown mode shows the list skin, but the list control still receives the
				// unrecognized gViewMode value.
				default:
					CallSkinPath = mBoardCfg.bnd_skin_path + "/BoardList.ascx";
					BoardList List9 = (BoardList)LoadControl(CallSkinPath);
					List9.BoardNo = gBoardNo;
					List9.ViewMode = gViewMode;
					TmpUCtrl = (UserControl)List9;
					break;
			}

			// A fixed ID keeps the child's control IDs the same on every request, which a
			// dynamically added control needs for its posted data to match.
			UserCtrl_PreFix = "NBUC";
			TmpUCtrl.ID = UserCtrl_PreFix;
			TmpUCtrl.EnableViewState = false;   /* 출력된 결과가 두번 출력되는 현상 방지 Html 화면에서 ViewState Encode 정보때문에 Line Size 가 발생함*/
			ControlHolder.Controls.Add(TmpUCtrl);
		}

		/// <summary>
		/// Runs in PreRender, after child Load handlers. ScrollBarStyle is set only when the
		/// configured style is non-empty; for example, "color:red" becomes "body {color:red}".
		/// Otherwise it stays null.
		/// </summary>
		private void SetPageDataBind()
		{
			if (gViewMode.ToUpper().Equals("LOGIN") || gViewMode.ToUpper().Equals("MYINFO"))
			{
				CurrSkinPath = mBoardCfg.bld_loginskin_path;
				PageBackColor = mBoardCfg.bld_loginbg_color;
				PageBackImg = mBoardCfg.bld_loginbg_img;
				NBUtil.SetDisplayType(ref PageHeaderContent, mBoardCfg.bld_loginheader_type, mBoardCfg.bld_loginheader_cont);
				NBUtil.SetDisplayType(ref PageCopyRightContent, mBoardCfg.bld_logincopyright_type, mBoardCfg.bld_logincopyright_cont);
				NBUtil.SetDisplayType(ref PageTailContent, mBoardCfg.bld_logintail_type, mBoardCfg.bld_logintail_cont);
				if (!NBUtil.StrEmptyChk(mBoardCfg.bld_loginsbar_style))
				{
					ScrollBarStyle = "body {" + mBoardCfg.bld_loginsbar_style + "}";
				}
			}
			else if (gViewMode.ToUpper().Equals("JOIN"))
			{
				CurrSkinPath = mBoardCfg.bjd_joinskin_path;
				PageBackColor = mBoardCfg.bjd_joinbg_color;
				PageBackImg = mBoardCfg.bjd_joinbg_img;
				NBUtil.SetDisplayType(ref PageHeaderContent, mBoardCfg.bjd_joinheader_type, mBoardCfg.bjd_joinheader_cont);
				NBUtil.SetDisplayType(ref PageCopyRightContent, mBoardCfg.bjd_joincopyright_type, mBoardCfg.bjd_joincopyright_cont);
				NBUtil.SetDisplayType(ref PageTailContent, mBoardCfg.bjd_jointail_type, mBoardCfg.bjd_jointail_cont);
				if (!NBUtil.StrEmptyChk(mBoardCfg.bjd_joinsbar_style))
				{
					ScrollBarStyle = "body {" + mBoardCfg.bjd_joinsbar_style + "}";
				}
			}			
			else
			{
				CurrSkinPath = mBoardCfg.bnd_skin_path;
				PageBackColor = mBoardCfg.bnd_pagebg_color;
				PageBackImg = mBoardCfg.bnd_pagebg_img;
				NBUtil.SetDisplayType(ref PageHeaderContent, mBoardCfg.bnd_header_type, mBoardCfg.bnd_header_cont);
				NBUtil.SetDisplayType(ref PageCopyRightContent, mBoardCfg.bnd_copyright_type, mBoardCfg.bnd_copyright_cont);
				NBUtil.SetDisplayType(ref PageTailContent, mBoardCfg.bnd_tail_type, mBoardCfg.bnd_tail_cont);
				if (!NBUtil.StrEmptyChk(mBoardCfg.bnd_sbar_style))
				{
					ScrollBarStyle = "body {" + mBoardCfg.bnd_sbar_style + "}";
				}
			}
		}
		#region Web Form 디자이너에서 생성한 코드입니다.
		/// <summary>
		/// InitializeComponent wires up both the Load and PreRender handlers.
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
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.Page_PreRender);
		}
		#endregion
	}
}
