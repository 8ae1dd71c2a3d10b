using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BoardLib;

namespace PelmeLor.Common
{
	/// <summary>
	/// AdminMng 에 대한 요약 설명입니다.
	/// </summary>
	public class AdminMng : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox WNTxtAdminID;
		protected System.Web.UI.WebControls.TextBox WNTxtAdminPwd;
		protected System.Web.UI.WebControls.ImageButton WNIMGBtnLoginOK;
		protected System.Web.UI.WebControls.ImageButton WNIMGBtnAdminAccess;
		protected System.Web.UI.WebControls.Panel pnl_logined;
		protected System.Web.UI.WebControls.Panel pnl_logouted;
		protected System.Web.UI.HtmlControls.HtmlTable tbl_login_after;

		private string	mAdminUrl;
		public	 string ClientScript;

		protected string sBoardNo;
		private BoardLib.NBLib.CurBoardCfg		mBoardCfg;
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Each value is trimmed and URL-decoded. When the check fails, the field keeps its
				// current value.
				if (!NBUtil.StrEmptyChk(Request.QueryString["admurl"]))
					mAdminUrl = Server.UrlDecode(Request.QueryString["admurl"].Trim());

				if (!NBUtil.StrEmptyChk(Request.QueryString["bno"]))
					sBoardNo   = Server.UrlDecode(Request.QueryString["bno"].Trim());

				NBUtil.GetData_BoardCfg(ref mBoardCfg, sBoardNo ,"LIST","");
				InitSetting();
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewMsgAndClose(this.Page,ex.Message);
			}
		}

		private void InitSetting()
		{
			// Each control gets the opposite setting in the other branch, so change both branches
			// together.
			if (NBUtil.isAdminLogin(mBoardCfg.bps_level_info))
			{
				this.WNTxtAdminID.Enabled   = false;
				this.WNTxtAdminPwd.Enabled  = false;
				this.WNIMGBtnLoginOK.Enabled= false;
				pnl_logined.Visible              = false;
				this.WNIMGBtnLoginOK.Visible= false;
				pnl_logouted.Visible              = true;
			}
			else
			{
				this.WNTxtAdminID.Enabled   = true;
				this.WNTxtAdminPwd.Enabled  = true;
				this.WNIMGBtnLoginOK.Enabled= true;
				pnl_logined.Visible              = true;
				this.WNIMGBtnLoginOK.Visible= true;
				pnl_logouted.Visible              = false;
			}
			return;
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
			this.WNIMGBtnLoginOK.Click += new System.Web.UI.ImageClickEventHandler(this.WNIMGBtnLoginOK_Click);
			this.WNIMGBtnAdminAccess.Click += new System.Web.UI.ImageClickEventHandler(this.WNIMGBtnAdminAccess_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void WNIMGBtnLoginOK_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			try
			{
				NBUtil.do_login(120,WNTxtAdminID.Text,WNTxtAdminPwd.Text);
				NBUtil.GetData_BoardCfg(ref mBoardCfg, sBoardNo ,"LIST","");

				if (!NBUtil.isAdminLogin(mBoardCfg.bps_level_info))
				{
					NBCmnUtil.ViewMsgOpenerReLoad(this.Page,"",true);
				}
				else
				{
					NBCmnUtil.ViewMsgOpenerReLoad(this.Page,"",true);
				}
			}
			catch(Exception ex)
			{ NBCmnUtil.ViewAlertMsg(this.Page,ex.Message); }
		}

		private void WNIMGBtnAdminAccess_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (IsOpenableUrl(mAdminUrl))
				ClientScript = "window.open('"+HttpUtility.JavaScriptStringEncode(mAdminUrl)+"');";
			else
				ClientScript = string.Empty;
			// This is appended in both cases, so the popup closes even when no window is opened.
			ClientScript+= "this.close();";
		}

		/// <summary>
		/// Absolute URLs pass only with the http or https scheme. Anything else must be a
		/// well-formed relative URL or contain no colon, and null fails. For example,
		/// "javascript:x" is rejected and "admin/main.aspx" passes. A rooted path such as
		/// "/sydenix/Default.aspx" is relative, though Mono reads it as an absolute file:// address.
		/// </summary>
		private static bool IsOpenableUrl(string url)
		{
			if (url == null)
				return false;
			Uri uri;
			if ((!url.Trim().StartsWith("/") || url.Trim().StartsWith("//")) && Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri))
				return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
			return Uri.IsWellFormedUriString(url.Trim(), UriKind.Relative) || url.Trim().IndexOf(':') < 0;
		}		
	}
}
