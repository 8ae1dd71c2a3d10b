/*
 * Popup page that edits one administrator, given by "gno", of the board group given by "gc": the
 * group-admin flag plus an allowed and a denied permission group. On first load both dropdowns are
 * filled with the group's permission groups, and then the stored values are selected in them. Only
 * a user whose SYDENIX_MBNO cookie equals NBLib.SuperAdmin can change the group-admin checkbox.
 * Save writes all three values in one update and, if rows were affected, reloads the opener at the
 * group admin view.
 */
using System;
using System.Collections;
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
	/// GroupAdmin_MOD에 대한 요약 설명입니다.
	/// </summary>
	public class GroupAdmin_MOD : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBox chk_group_admin;
		protected System.Web.UI.WebControls.Button btn_save;
		protected System.Web.UI.WebControls.DropDownList ddl_allow_authgroup;
		protected System.Web.UI.WebControls.DropDownList ddl_deny_authgroup;

		#region 멤버 변수
		private string sGroupCode = string.Empty;
		/// <summary>
		/// The administrator being edited; both the load and the save query use it together with
		/// sGroupCode.
		/// </summary>
		private string sGuestNo = string.Empty;

		#endregion

		#region 메서드
		/// <summary>
		/// 사용자 변경, 저장 페이지 로드
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			sGroupCode = NBCmnUtil.QStrLoad("gc");
			sGuestNo = NBCmnUtil.QStrLoad("gno");

			// The checkbox stays visible for everyone but can only be changed by the super
			// administrator.
			if(NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin))
			{
				this.chk_group_admin.Enabled = true;
			}
			else
			{
				this.chk_group_admin.Enabled = false;
			}
			
			// Loading only on first request keeps the user's dropdown and checkbox choices when
			// the save postback comes in.
			if(!IsPostBack)
			{
				GetOldDataLoad();
			}
		}

		/// <summary>
		/// 이전 데이터 로드
		/// </summary>
		private void GetOldDataLoad()
		{
			// The dropdowns are filled before DoDetailDataBind, which picks the stored codes
			// within them.
			DoAuthGroupListLoad();
			DoDetailDataLoad();
		}
		
		/// <summary>
		/// 초기 로딩시 관리자 정보 상세 가져오기
		/// </summary>
		private void DoDetailDataLoad()
		{
			// The result is read by position, in the order of DoDetailDataBind's parameters: admin
			// flag, allowed code, denied code, allowed name, denied name. Fewer than five elements
			// throw here, and this method does not catch it.
			ArrayList RetArray = DBUtil.RunDBToArray(CommandType.Text, AdminQryLib.GetAdminDetail(sGroupCode, sGuestNo));
			DoDetailDataBind(RetArray[0].ToString(), RetArray[1].ToString(), RetArray[2].ToString(), RetArray[3].ToString(), RetArray[4].ToString());    
		}
		#endregion	
		
		#region 상세정보 표시
        /// <summary>
        /// 상세정보 표시
        /// </summary>
        private void DoDetailDataBind(string sGroupAdmin, string sAllowCode, string sDdenyCode, string sAllowName, string sDenyName)
        {
            // isUseChk turns the stored flag into the checkbox state, and btn_save_Click turns it
            // back with ConvBoolToStr.
            this.chk_group_admin.Checked = NBUtil.isUseChk(sGroupAdmin);
            NBUtil.lstctrl_chk(this.ddl_allow_authgroup, sAllowCode);
            NBUtil.lstctrl_chk(this.ddl_deny_authgroup, sDdenyCode);
        }
		#endregion
		
		#region  권한 그룹 리스트 로드 메서드
		/// <summary>
		/// 허용/거부 권한 그룹 리스트를 로드한다.
		/// </summary>
		private void DoAuthGroupListLoad()
		{
			this.ddl_allow_authgroup.Items.Clear();
			this.ddl_deny_authgroup.Items.Clear();
			
			// The placeholder has an empty value, so leaving it selected saves an empty code for
			// that side.
			this.ddl_allow_authgroup.Items.Add(new ListItem("선택해 주세요", ""));
			this.ddl_deny_authgroup.Items.Add(new ListItem("선택해 주세요", ""));
			// The same permission group list feeds both dropdowns, so a group can be chosen as
			// allowed, as denied or as both.
			DataTable dtRes = DBUtil.RunDBToDataTable(CommandType.Text, AdminQryLib.GetAuthGroupList(sGroupCode));
			if(dtRes != null)
			{
				foreach(DataRow drTemp in dtRes.Rows)
				{
					this.ddl_allow_authgroup.Items.Add(new ListItem(drTemp["authgroup_name"].ToString(), drTemp["authgroup_code"].ToString()));
					this.ddl_deny_authgroup.Items.Add(new ListItem(drTemp["authgroup_name"].ToString(), drTemp["authgroup_code"].ToString()));
				}
			}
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
			this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		#endregion

        /// <summary>
        /// 선택한 값으로 기존에 그룹에 등록된 관리자의 값을 수정하는 메서드
        /// </summary>
		private void btn_save_Click(object sender, System.EventArgs e)
		{
            // One update writes the checkbox state and both selected codes for this administrator;
            // more than zero affected rows counts as saved.
            if (DBUtil.RunDBToNone(CommandType.Text, AdminQryLib.UpdateAuthGroupInfo(sGroupCode, sGuestNo
                , NBUtil.ConvBoolToStr(this.chk_group_admin.Checked), this.ddl_allow_authgroup.SelectedValue, this.ddl_deny_authgroup.SelectedValue)) > 0)
            {
                NBCmnUtil.ViewMsgOpenerReLoadUrl(this.Page, "저장 하였습니다.", true, "/sydenix/Body/BoardMng/BoardMng.aspx?pgc=GroupPage/GroupAdminInfo.ascx&gno=" + this.sGroupCode);
            }
            else
            {
                NBCmnUtil.ViewAlertMsg(this.Page, "저장 실패");
            }
		}
	}
}
