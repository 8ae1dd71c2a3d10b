/*
 * Builds the member-administration menu: each hyperlink points at BoardMng.aspx with a pgc value
 * naming the user control to show, and carries over the current vm query value when present.
 * Page_Load calls SetHypLink on every request, which sets the URLs first and then bolds any link
 * whose URL contains the request's pgc value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using BoardLib;
using SydeNix.Body.BoardMng;


namespace SydeNix.Body.MngPages.MemberPage
{
	/// <summary>
	///		MemberPage_MC에 대한 요약 설명입니다.
	/// </summary>
	public class MemberPage_MC : System.Web.UI.UserControl
	{
		protected HyperLink hyp_mem_mng;
		protected HyperLink hyp_join_form;
		protected HyperLink hyp_logindesign_set;
		protected HyperLink hyp_joindesign_set;
		protected HyperLink hyp_join_additem;
		protected HyperLink hyp_outmem_join;
		protected HyperLink hyp_outmem_input;
		protected HyperLink hyp_user_level;
		protected HyperLink hyp_point_cfg;
		protected HyperLink hyp_mailling_list;

		#region Web 폼 디자이너에서 생성한 코드
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web 폼 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		디자이너 지원에 필요한 메서드입니다.
		///		이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 링크 셋팅
			SetHypLink();
		}



		#region 링크 셋팅
		private void SetHypLink()
		{
			// vm 파라미터가 있으면 링크에 붙인다
			string qs_sydenix = NBCmnUtil.QStrLoad("vm");
			string param_sydenix = string.Empty;
			// For vm=3 the suffix is "&vm=3", giving for example
			// ...?pgc=MemberPage/MemMng.ascx&vm=3; an empty or missing vm adds nothing.
			if (!NBUtil.StrEmptyChk(qs_sydenix)) param_sydenix = "&vm=" + qs_sydenix;

			hyp_mem_mng.NavigateUrl			= "../../BoardMng/BoardMng.aspx?pgc=MemberPage/MemMng.ascx" + param_sydenix;
			hyp_join_form.NavigateUrl		= "../../BoardMng/BoardMng.aspx?pgc=MemberPage/MemJoinForm.ascx" + param_sydenix;
			hyp_join_additem.NavigateUrl	= "../../BoardMng/BoardMng.aspx?pgc=MemberPage/AddItemCfg.ascx"  + param_sydenix;
			hyp_logindesign_set.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=MemberPage/LoginDesignSet.ascx"  + param_sydenix;
			hyp_joindesign_set.NavigateUrl  = "../../BoardMng/BoardMng.aspx?pgc=MemberPage/JoinDesignSet.ascx"  + param_sydenix;
			hyp_outmem_join.NavigateUrl		= "../../BoardMng/BoardMng.aspx?pgc=MemberPage/OutMemJoinSet.ascx"  + param_sydenix;
			hyp_outmem_input.NavigateUrl	= "../../BoardMng/BoardMng.aspx?pgc=MemberPage/OutMemInput.ascx"  + param_sydenix;
			hyp_mailling_list.NavigateUrl	= "../../BoardMng/BoardMng.aspx?pgc=MemberPage/MaillingList.ascx"  + param_sydenix;
			hyp_user_level.NavigateUrl		= "../../BoardMng/BoardMng.aspx?pgc=MemberPage/AllowLevelSet.ascx"  + param_sydenix;
			hyp_point_cfg.NavigateUrl		= "../../BoardMng/BoardMng.aspx?pgc=MemberPage/PointCfg.ascx"  + param_sydenix;


			if (!NBUtil.StrEmptyChk(Request.QueryString["pgc"]))
			{
				// Only direct children are scanned, and every one whose ID starts with hyp_ is
				// cast to HyperLink, so a non-link control given that prefix would throw here.
				foreach (Control ctrl in this.Controls)
				{
					if (ctrl.ID != null && ctrl.ID.StartsWith("hyp_"))
					{
						HyperLink hyp_Temp = (HyperLink)ctrl;
						// This is a substring match: pgc=MemberPage/MemMng.ascx is found past the
						// path prefix and bolds only that link, while a value contained in several
						// URLs bolds each of them.
						if (hyp_Temp.NavigateUrl.IndexOf(Request.QueryString["pgc"]) > 0)
						{
							hyp_Temp.Style["font-weight"] = "bold";
						}
					}
				}
			}
            
		}
		#endregion


	}
}
