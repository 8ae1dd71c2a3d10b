using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

using BoardLib;

namespace SydeNix.Body.MngPages.MemberPage
{
	/// <summary>
	/// 회원관리(MemMng)에서 아이디를 눌렀을 때 그 회원의 정보를 보여준다. (gno : 회원 번호)
	/// </summary>
	public class MemDetail : System.Web.UI.Page
	{
		protected DetailsView dv_mem_detail;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!NBAdminUtil.ChkAdminAuth("", NBLib.MngAuthRole.MemSearch))
			{
				NBCmnUtil.ViewMsgAndClose(this.Page, "권한이 없습니다.");
				return;
			}
			DataTable dt = DBUtil.RunDBToDataTable(CommandType.Text, "SELECT * FROM NB_MemberData WHERE guest_no = @guest_no",
				new SqlParameter("@guest_no", NBCmnUtil.QStrLoad("gno")));
			dt.Columns.Remove("mem_pwd");
			dv_mem_detail.DataSource = dt;
			dv_mem_detail.DataBind();
		}

		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
