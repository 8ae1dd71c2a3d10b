/*
 * Board login control. Page_Load loads the query and board settings and sets the title and join
 * link. It wires the button script, pre-fills a saved ID from the UserLoginID cookie, and hides
 * the password-finder label when that feature is off. On the login click, do_login checks the ID
 * and password and returns the user's ID. The handler then saves or clears the ID cookie, applies
 * login points, and writes a script that sends the browser to the list page or to the configured
 * after-login URL. Load errors show as an alert; click errors show a message and go back.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace PelmeLor
{
	public abstract class Login : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.TextBox WNTxtId;
		protected System.Web.UI.WebControls.TextBox WNTxtPwd;
		protected System.Web.UI.WebControls.CheckBox WNChkIDSave;
		protected System.Web.UI.WebControls.ImageButton WBImgLoginOk;
		protected System.Web.UI.WebControls.HyperLink lnk_login_cancel;
		protected System.Web.UI.WebControls.Label lbl_passfind;

		public BoardLib.NBLib.PageQryStr	mPageQryInfo;
		public BoardLib.NBLib.CurBoardCfg   mBoardCfg;
		public string		BoardTitleContent;
		/// <summary>
		/// Link to the board's "JOIN" mode, built during Page_Load for the page markup.
		/// </summary>
		public string		MemJoinLink;
	
		
		public string gBoardNo;
		public string gViewMode;
		
		public string BoardNo
		{
			set {gBoardNo   = value;}
			get {return gBoardNo;}
		}


		public string ViewMode
		{
			set {gViewMode = value;}
			get {return gViewMode; }
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			try 
			{
				// When this returns false, none of the later setup runs.
				if (!nb_utils.GetGlobalValue(ref mPageQryInfo, ref mBoardCfg, gBoardNo, gViewMode)) 
					return; 

				BoardLib.NBUtil.SetDisplayType(ref BoardTitleContent, mBoardCfg.bld_logintitle_view, mBoardCfg.bld_logintitle_cont);
				MemJoinLink = BoardLib.NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "JOIN", mPageQryInfo);
				
                ButtonScript();
				PrivDisplayLoginID();	

				// The label stays visible unless the board's password-finder flag is not set.
				if(!BoardLib.NBUtil.isUseChk(mBoardCfg.bgc_passfind_use))
					lbl_passfind.Visible = false;
			}
			catch(Exception ex)
			{
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}			
		}


		private void PrivDisplayLoginID()
		{
			// A cookie that exists but holds only whitespace counts as no saved ID.
			if(Request.Cookies["UserLoginID"] != null && Request.Cookies["UserLoginID"].Value.Trim() != string.Empty)
			{
				// SaveLoginID stores the ID URL-encoded, so it is decoded here.
				this.WNTxtId.Text = Server.UrlDecode(Request.Cookies["UserLoginID"].Value);
				this.WNChkIDSave.Checked = true ;
			}
			else
			{
				this.WNTxtId.Text		 = "";
				this.WNChkIDSave.Checked = false;
			}
		}
		
		
		/// <summary>
		/// Runs only after do_login returns, so a failed login leaves the cookie untouched.
		/// </summary>
		private void SaveLoginID()
		{
			if (this.WNChkIDSave.Checked)									//저장 	체크되어있다. 
			{	
				Response.Cookies["UserLoginID"].Value   = Server.UrlEncode(WNTxtId.Text.Trim());
				// A checked box keeps the trimmed ID for 30 days.
				Response.Cookies["UserLoginID"].Expires = DateTime.Now.AddDays(30);
				
			} 
			else
			{
				// An expiry in the past makes the browser drop the cookie.
				Response.Cookies["UserLoginID"].Expires = DateTime.Now.AddDays(-1); //쿠키 삭제 
			}
		} 
		

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			// 
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{    
			this.WBImgLoginOk.Click += new System.Web.UI.ImageClickEventHandler(this.WBImgLoginOk_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		
		# region Events
		private void ButtonScript()
		{
			// The client function must return true for the click to post back.
			this.WBImgLoginOk.Attributes.Add("onclick", "return Login_ValidationChk()");
			this.lnk_login_cancel.NavigateUrl    = BoardLib.NBUtil.GetBoardTransLink_WithCat(mPageQryInfo.sBoardNo, mPageQryInfo.sCatName, mPageQryInfo);
		}


		
		private void WBImgLoginOk_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			try
			{
				// If do_login throws, the cookie, point and redirect steps are skipped; the
				// returned ID is the account credited with login points.
				string sConID = BoardLib.NBUtil.do_login(mBoardCfg.bgc_sess_timeout, WNTxtId.Text, WNTxtPwd.Text);
				SaveLoginID();

				BoardLib.NBUtil.DoPointApply(mBoardCfg.bgc_login_point, sConID);

				//로그인 후 URL정보 확인 후 해당 페이지로 자동으로 이동
				string sRedirectURL = string.Empty;
				string sJSTarget = string.Empty;
				// With no after-login URL, the list page opens in the current frame; otherwise the
				// configured URL loads in the top window, leaving any frameset.
				if(BoardLib.NBUtil.StrEmptyChk(mBoardCfg.bnc_afterlogin_url))
				{
					sRedirectURL = BoardLib.NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "LIST", mPageQryInfo);
					sJSTarget = "self";
				}
				else
				{
					sRedirectURL = mBoardCfg.bnc_afterlogin_url;
					sJSTarget = "top";
				}

				// Script navigation is used instead of Response.Redirect so the target window can
				// be chosen.
				Response.Write("<script language='javascript'>" + sJSTarget + ".location.href='" + sRedirectURL + "';</script>");
			}
			catch(Exception ex)
			{
				BoardLib.NBCmnUtil.ViewMsgGoBack(this.Page, ex.Message);
			}
		}

		# endregion

	}
}
