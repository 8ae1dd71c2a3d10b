/*
 * Popup page that adds a member as an administrator of the board group named by "gc". A search
 * fills a list with matching members who are not yet administrators of that group. Adding the
 * selected member writes an "IN" record. On success the page reloads its opener at the group admin
 * view for the same group; otherwise it shows a failure alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

using BoardLib;

namespace SydeNix.Body.MngPages.GroupPage
{
	/// <summary>
	/// GroupAdmin_ADD에 대한 요약 설명입니다.
	/// </summary>
	public class GroupAdmin_ADD : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_mem_search;
		protected System.Web.UI.WebControls.Button btn_mem_search;
		protected System.Web.UI.WebControls.ListBox lst_mem_list;
		protected System.Web.UI.WebControls.Button btn_admin_add;

		#region 멤버 변수
		private string sGroupCode = string.Empty;

		#endregion

		#region 메서드
		/// <summary>
		/// 게시판 그룹관리 페이지 로드. 버튼 클릭 메서드 정의부
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Read on every request because the click handlers below rely on it.
			sGroupCode = NBCmnUtil.QStrLoad("gc");
		}
		#endregion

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
		/// 이 메서드의 내용을 코드 편지기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btn_mem_search.Click += new System.EventHandler(this.btn_mem_search_Click);
			this.btn_admin_add.Click += new System.EventHandler(this.btn_admin_add_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 선택한 회원을 그룹에 보안담당자로 추가하는 메서드
		/// </summary>
		private void btn_admin_add_Click(object sender, System.EventArgs e)
		{
			// Only the first selected member is added, since SelectedValue returns the first
			// selected item.
			if (this.lst_mem_list.SelectedIndex > -1)
			{			
				// Success means at least one affected row; the message call gets the URL of the
				// group admin view with this group's code.
				if (DBUtil.RunDBToNone(CommandType.Text, AdminQryLib.InOutGroupAdmin("IN", sGroupCode, this.lst_mem_list.SelectedValue)) > 0)
				{
                    NBCmnUtil.ViewMsgOpenerReLoadUrl(this.Page, "저장 되었습니다.", true, "/sydenix/Body/BoardMng/BoardMng.aspx?pgc=GroupPage/GroupAdminInfo.ascx&gno=" + this.sGroupCode);
				}
				else
				{
					NBCmnUtil.ViewAlertMsg(this.Page, "저장 실패");
				}
			}
		}

		/// <summary>
		/// 회원 검색하는 메서드
		/// </summary>
		private void btn_mem_search_Click(object sender, System.EventArgs e)
		{
			DoSearchMemList();
		}

        /// <summary>
        /// 회원아이디, 이름으로 회원을 검색해서 바인딩 하는 메서드
        /// </summary>
        private void DoSearchMemList()
        {
            // Both the current administrators and the members matching the search text are loaded,
            // so existing administrators can be filtered out.
            DataTable dtGroupAdminList = DBUtil.RunDBToDataTable(CommandType.Text, AdminQryLib.GetAdminList(sGroupCode));
            DataTable dtMemList = DBUtil.RunDBToDataTable(CommandType.Text, AdminQryLib.GetMemList_ForAdmin(this.txt_mem_search.Text));

            this.lst_mem_list.Items.Clear();
            bool ctrl;

            // A member is kept only if its guest_no matches no administrator row. For example, if
            // members 5 and 7 match the search and 7 is already an administrator, only 5 is
            // listed.
            foreach (DataRow memRow in dtMemList.Rows)
            {
                ctrl = true;
                foreach (DataRow adminRow in dtGroupAdminList.Rows)
                {
                    if (memRow["guest_no"].ToString().Equals(adminRow["guest_no"].ToString()))
                    {
                        ctrl = false;
                        break;
                    }
                }

                if (ctrl)
                {
                    // Shown as "mem_id(mem_name)", while the item value carries guest_no, which
                    // btn_admin_add_Click uses.
                    string item = memRow["mem_id"].ToString() + "(" + memRow["mem_name"].ToString() + ")";
                    this.lst_mem_list.Items.Add(new ListItem(item, memRow["guest_no"].ToString()));
                }
            }
        }
	}
}
