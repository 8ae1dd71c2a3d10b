using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using BoardLib;

namespace SydeNix.Body.MngPages.MemberPage
{
	/// <summary>
	/// 회원관리(MemMng)에서 선택한 회원들의 회원 등급을 바꾼다. (cn : 선택 회원 번호를 담은 opener의 hidden 컨트롤 ID)
	/// </summary>
	public class ChangeMemberLevel : System.Web.UI.Page
	{
		protected HtmlInputHidden hid_guest_nos;
		protected DropDownList ddl_level;
		protected Button btn_level_save;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!NBAdminUtil.ChkAdminAuth("", NBLib.MngAuthRole.MemInfoMod))
			{
				NBCmnUtil.ViewMsgAndClose(this.Page, "권한이 없습니다.");
				return;
			}
			if (!IsPostBack)
			{
				DataTable dt = DBUtil.RunDBToDataTable(CommandType.Text, "SELECT level_code, level_name FROM NB_UserAllowLevel WHERE not_member <> '1' ORDER BY priority ASC");
				foreach (DataRow dr in dt.Rows)
				{
					ddl_level.Items.Add(new ListItem(dr["level_name"].ToString(), dr["level_code"].ToString()));
				}
			}
		}

		private void btn_level_save_Click(object sender, System.EventArgs e)
		{
			int nCnt = 0;
			foreach (string sGuestNo in hid_guest_nos.Value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				nCnt += DBUtil.RunDBToNone(CommandType.Text, "UPDATE NB_MemberData SET level_code = @level_code WHERE guest_no = @guest_no",
					new SqlParameter("@level_code", ddl_level.SelectedValue), new SqlParameter("@guest_no", sGuestNo));
			}
			NBCmnUtil.ViewMsgAndClose(this.Page, nCnt.ToString() + "명의 회원 등급이 변경 되었습니다.");
		}

		override protected void OnInit(EventArgs e)
		{
			this.btn_level_save.Click += new System.EventHandler(this.btn_level_save_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
