/*
 * Sets up the links of the statistics menu: the member and board report links both point to the
 * BoardMng page with the report control in "pgc". Any "vm" query value is passed along. The link
 * whose URL holds the current "pgc" value is shown in bold.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using BoardLib;
using SydeNix.Body.BoardMng;

namespace SydeNix.Body.MngPages.Report
{
	//	통계 Main
	public class Report_MC : System.Web.UI.UserControl
	{
		protected HyperLink hyp_board_report;
		protected HyperLink hyp_mem_report;

		private void Page_Load(object sender, System.EventArgs e)
		{
			SetHypLink();
		}

		private void SetHypLink()
		{
			string		strVm = NBCmnUtil.QStrLoad("vm");
			string		strValue = "";

			if( !NBUtil.StrEmptyChk(strVm) )		strValue	= "&vm="+strVm;

			// strValue is empty when "vm" is absent, so the link then carries only "pgc".
			hyp_mem_report.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=Report/MemberReport.ascx" + strValue;
			hyp_board_report.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=Report/BoardReport.ascx" + strValue;

			// 현재 페이지 링크는 굵게 표시
			if( !NBUtil.StrEmptyChk(Request.QueryString["pgc"]) )
			{
				// Only direct children of this control are checked, and any with an ID starting
				// "hyp_" is cast to HyperLink.
				foreach(Control _ctrl in this.Controls)
				{
					if( _ctrl.ID != null && _ctrl.ID.StartsWith("hyp_") )
					{
						HyperLink		_hyp = (HyperLink)_ctrl;
						// The URLs start with "../", so a match is never at index 0 and "> 0" is
						// enough to detect it.
						if( _hyp.NavigateUrl.IndexOf(Request.QueryString["pgc"]) > 0 )
						{
							_hyp.Style["font-weight"] = "bold";
						}
					}
				}
			}
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Designer 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
