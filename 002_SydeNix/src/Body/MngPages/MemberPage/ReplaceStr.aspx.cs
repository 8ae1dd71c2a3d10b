/*
 * Lets the user pick one of six replacement tokens from link buttons and hands the choice back to
 * the page's client script. Every button shares lnkReplaceStrInput, which builds a SetReplaceStr
 * call from the tarid query value and the clicked button's text, stores it in ClientScriptCode and
 * data-binds the page so the markup can emit it.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using BoardLib;
using System.Data.SqlClient;

namespace SydeNix.Body.MngPages.MemberPage
{
	public class ReplaceStr : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.LinkButton lnk_guest_no;
		protected System.Web.UI.WebControls.LinkButton lnk_mem_id;
		protected System.Web.UI.WebControls.LinkButton lnk_mem_pwd;
		protected System.Web.UI.WebControls.LinkButton lnk_mem_name;
		protected System.Web.UI.WebControls.LinkButton lnk_mem_email;
		protected System.Web.UI.WebControls.LinkButton lnk_nick_name;

		public string ClientScriptCode = "";

		private void Page_Load(object sender, System.EventArgs e)
		{

		}
		
		#region Web Form 디자이너에서 생성한 코드
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.lnk_guest_no.Click	+= new System.EventHandler(this.lnkReplaceStrInput);
			this.lnk_mem_id.Click	+= new System.EventHandler(this.lnkReplaceStrInput);
			this.lnk_mem_pwd.Click	+= new System.EventHandler(this.lnkReplaceStrInput);
			this.lnk_mem_name.Click	+= new System.EventHandler(this.lnkReplaceStrInput);
			this.lnk_mem_email.Click += new System.EventHandler(this.lnkReplaceStrInput);
			this.lnk_nick_name.Click += new System.EventHandler(this.lnkReplaceStrInput);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void lnkReplaceStrInput(object sender, System.EventArgs e)
		{
			try
			{
				// 선택된 LinkButton 객체
				LinkButton lnk = (LinkButton)sender; 

				// 상대 식별자(InputObject)
				string tarId = Request.QueryString["tarid"];

				//설정 가능한 객체
				if (!NBUtil.StrEmptyChk(lnk.ID) && lnk.ID.ToUpper().StartsWith("LNK") && !NBUtil.StrEmptyChk(tarId))
				{
					// tarid is encoded so that it fits inside the single-quoted script literal.
					this.ClientScriptCode = "SetReplaceStr('" + HttpUtility.JavaScriptStringEncode(tarId) + "', '" + lnk.Text + "');";
					this.Page.DataBind();
				}
			}
			catch(Exception ex)
			{
				Response.Write(ex.Message);
			}
		}


	}
}
