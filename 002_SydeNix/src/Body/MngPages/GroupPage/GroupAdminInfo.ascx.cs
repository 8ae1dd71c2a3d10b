/*
 * Shows the administrators of the group named by the gno query value as a table with one radio
 * button per row, and lets a group admin delete the selected one or open pop-up windows to add or
 * edit admins or set authority groups. Page_Load reads the group code, sets the parent page's
 * title, rebuilds the table, binds the pop-up scripts, and then enables the four buttons only when
 * ChkGroupAdmin passes. Each radio button's ID carries the group code and member number, which
 * GetSelID and rdoBtn_CheckedChanged split back out. The edit pop-up script is bound only when a
 * radio button's selection changes.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CMSLib = BoardLib;

namespace SydeNix.Body.MngPages.GroupPage
{
	/// <summary>
	///		GroupAdminInfo에 대한 요약 설명입니다.
	/// </summary>
	public class GroupAdminInfo : UserControl
	{
		/// <summary>
		/// Group code from the gno query value, set at the start of each Page_Load and used in
		/// every query, radio ID and pop-up URL below.
		/// </summary>
		private string sGroupCode = string.Empty;

		protected HtmlTable tbl_admin_list;
		protected Button btn_mng_auth_group;
		protected Button btn_add_admin;
		protected Button btn_del_admin;
		protected HtmlInputHidden hid_sel_rdo;
		protected Button btn_mod_admin;
				
		#region 페이지 로드하기
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.sGroupCode = CMSLib.NBCmnUtil.QStrLoad("gno");
			
			// 해당 페이지에 대응하는 상단 부분
			SydeNix.Body.BoardMng.BoardMng objParentPage = (SydeNix.Body.BoardMng.BoardMng) this.Parent.Page;
			// The title goes into the lbl_page_name label of the containing BoardMng page; the
			// cast on the line above throws when the control sits on any other page type.
			CMSLib.NBAdminUtil.view_pagetitle((Label) objParentPage.FindControl("lbl_page_name"),
				"그룹 관리 : <font color='#FFC0C0'>" + CMSLib.NBAdminUtil.GetGroupName(this.sGroupCode) + "</font> 그룹 관리자 설정", false);
			

			// 해당 그룹의 관리자 목록을 읽어옴.
			this.CfgOldDataLoad();

			// 버튼에 jscript를 묶어 놓음.
			SetButtonScript();

			// 권한 처리
			ChkPermission();
		}

		/// <summary>
		/// Runs on every request, postbacks included, so a non-admin always gets the four buttons
		/// disabled; btn_del_admin_Click repeats the same ChkGroupAdmin test before deleting.
		/// </summary>
		private void ChkPermission()
		{			
			if(CMSLib.NBAdminUtil.ChkGroupAdmin(sGroupCode))
			{
				btn_mng_auth_group.Enabled	= true;
				btn_add_admin.Enabled		= true;
				btn_del_admin.Enabled		= true;
				btn_mod_admin.Enabled		= true;
			}
			else
			{
				btn_mng_auth_group.Enabled	= false;
				btn_add_admin.Enabled		= false;
				btn_del_admin.Enabled		= false;
				btn_mod_admin.Enabled		= false;
			}
		}

		// 버튼에 잡스크립트 묶어 놓기. 중복된 것이 너무 많았음.
		private void SetButtonScript()
		{
			// The group code is URL-encoded into the query string; the onclick returns whatever
			// WinOpenSimple returns, and a false result stops the button's postback.
			btn_add_admin.Attributes["onclick"] = "return WinOpenSimple('../MngPages/GroupPage/GroupAdmin_ADD.aspx?gc=" + HttpUtility.UrlEncode(this.sGroupCode) + "', 'GroupAdminAdd', 'width=280, height=280')";
			btn_mng_auth_group.Attributes["onclick"] = "return WinOpenSimple('../MngPages/GroupPage/AuthGroupInfo.aspx?gc=" + HttpUtility.UrlEncode(this.sGroupCode) + "', 'AuthGroupInfo', 'width=600, height=610')";
		}

		/// <summary>
		/// Rebuilds the admin table from scratch: a header row, then one row per record of
		/// GetAdminList. It runs on every request so that radio buttons with the same IDs exist
		/// again to take the posted selection and raise CheckedChanged, and it runs again after a
		/// delete to drop the removed row.
		/// </summary>
		private void CfgOldDataLoad()
		{
			DataTable dtRes = CMSLib.DBUtil.RunDBToDataTable(CommandType.Text, CMSLib.AdminQryLib.GetAdminList(sGroupCode));			

			HtmlTableRow  row   = null;
			HtmlTableCell cell  = null;
			RadioButton   rdoBtn = null;

			// Clearing first keeps the second call after a delete from appending a duplicate set
			// of rows.
			this.tbl_admin_list.Rows.Clear();

			row = new HtmlTableRow();
		
			cell = new HtmlTableCell();
			cell.Attributes["class"] = "tb_title1";
			cell.Width = "30";
			cell.Height = "25";
			cell.InnerText = "선택";
			row.Cells.Add(cell);

			// --
			cell = new HtmlTableCell();
			cell.Attributes["class"] = "tb_title1";
			cell.InnerText = "관리자 아이디(이름)";
			row.Cells.Add(cell);

			// --
			cell = new HtmlTableCell();
			cell.Attributes["class"] = "tb_title1";
			cell.Width = "100";
			cell.InnerText = "허용 권한 그룹";
			row.Cells.Add(cell);

			// --
			cell = new HtmlTableCell();
			cell.Attributes["class"] = "tb_title1";
			cell.Width = "100";
			cell.InnerText = "거부 권한 그룹";
			row.Cells.Add(cell);

			// row 추가
			this.tbl_admin_list.Rows.Add(row);

			string sAdminInfo;
			ArrayList oAuthInfo;
			// An empty result leaves only the header row, so GetSelID's Rows.Count > 1 test fails
			// and nothing can be selected.
			foreach(DataRow dr in dtRes.Rows)
			{
				row = new HtmlTableRow();

				// 라디오 버튼
				rdoBtn = new RadioButton();
				// ID layout is ga_{group}_{guest_no}. For example, group G01 and guest 17 give
				// ga_G01_17, which Split('_') turns into ga, G01, 17 for GetSelID and
				// rdoBtn_CheckedChanged.
				rdoBtn.ID = "ga_" + this.sGroupCode + "_" + dr["guest_no"].ToString();
				rdoBtn.AutoPostBack = true;
				rdoBtn.CheckedChanged += new System.EventHandler(this.rdoBtn_CheckedChanged);
				// A shared group name keeps the radios mutually exclusive, and AutoPostBack posts
				// at once so the edit button's script can be bound for the new choice.
				rdoBtn.GroupName = "ga_" + this.sGroupCode;
								
				// 관리자 아이디(이름) 형태
				sAdminInfo = string.Empty;				
				// ID and name are HTML-encoded because the cell is filled through InnerHtml, which
				// also carries the raw group admin marker.
				sAdminInfo = HttpUtility.HtmlEncode(dr["mem_id"].ToString()) + "(" + HttpUtility.HtmlEncode(dr["mem_name"].ToString()) + ")";
				if(dr["group_admin"].ToString().Equals("1"))
				{
					sAdminInfo += "&nbsp;&nbsp;<font class='font_small'><b>+ 그룹 관리자</b></font>";
				}
												
				// 라디오 버튼
				cell = new HtmlTableCell();
				cell.Attributes["class"] = "tb_data2";
				cell.Align = "center";
				cell.Controls.Add(rdoBtn);
				row.Cells.Add(cell);
				
				// 관리자 아이디(이름)
				cell = new HtmlTableCell();
				cell.Attributes["class"] = "tb_data2";				
				cell.InnerHtml = sAdminInfo;
				row.Cells.Add(cell);

				// One extra query per admin row; items 3 and 4 of the returned row fill the
				// allowed and denied authority group columns.
				oAuthInfo = CMSLib.DBUtil.RunDBToArray(CommandType.Text, CMSLib.AdminQryLib.GetAdminDetail(sGroupCode, dr["guest_no"].ToString()));

				// 허용 권한 그룹
				cell = new HtmlTableCell();
				cell.Attributes["class"] = "tb_data2";				
				cell.InnerText = oAuthInfo[3].ToString();
				row.Cells.Add(cell);

				// 거부 권한 그룹
				cell = new HtmlTableCell();
				cell.Attributes["class"] = "tb_data2";				
				cell.InnerText = oAuthInfo[4].ToString();
				row.Cells.Add(cell);


				// row 추가
				this.tbl_admin_list.Rows.Add(row);
			}
		}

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
			this.btn_del_admin.Click += new System.EventHandler(this.btn_del_admin_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region btn_del_admin_Click 버튼을 눌렀을 경우 선택된 관리자를 삭제한다.
		/// <summary>
		/// 함수명 : GetSelID
		/// 함수설명 : 선택된 라디오 버튼에서 그룹코드와 관리자 번호를 구한다.
		/// 입력변수 : none
		/// 리턴값 : string[]
		/// </summary>
		private string[] GetSelID()
		{
			// Both slots stay null when no radio button is checked; the caller tests them with
			// StrEmptyChk.
			string[] strGunoAdmin = new String[2];
			string sSelectID = string.Empty;			

			// 선택된 라디오 버튼을 리턴 합니다.
			if(tbl_admin_list.Rows.Count > 1)
			{
				foreach(HtmlTableRow row in tbl_admin_list.Rows)
				{					
					// The header row's first cell holds only text, so its first control is not a
					// RadioButton and the type-name test skips it.
					Control getControl = (Control) row.Cells[0].Controls[0];
					if(getControl.GetType().ToString().Equals("System.Web.UI.WebControls.RadioButton"))
					{
						RadioButton rdoBtn = (RadioButton) getControl;
						if(rdoBtn.Checked)
						{
							sSelectID = rdoBtn.ID;
							break;
						}
					}
				}
			}

			if(!CMSLib.NBUtil.StrEmptyChk(sSelectID))
			{
				string[] sSelItems = sSelectID.Split('_');
				strGunoAdmin[0] = sSelItems[1];
				strGunoAdmin[1] = sSelItems[2];
			}			
			
			return strGunoAdmin;
		}

		private void btn_del_admin_Click(object sender, System.EventArgs e)
		{			
			// A non-admin's click returns here without touching the database.
			if(!CMSLib.NBAdminUtil.ChkGroupAdmin(sGroupCode))
			{
				return;
			}

			string[] sSelData = GetSelID();
			if(CMSLib.NBUtil.StrEmptyChk(sSelData[0]) || CMSLib.NBUtil.StrEmptyChk(sSelData[1]))
			{
				CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, "삭제할 관리자를 선택해 주세요.");
				return;
			}

			// Runs the OUT query for the selected group and member; the table is rebuilt only when
			// the statement reports affected rows.
			if(CMSLib.DBUtil.RunDBToNone(CommandType.Text, CMSLib.AdminQryLib.InOutGroupAdmin("OUT", sSelData[0], sSelData[1])) > 0)
			{
				CfgOldDataLoad();
			}
		}
		#endregion

		#region rdoBtn_CheckedChanged 라디오 버튼 클릭시에 id_group 구성
		private void rdoBtn_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rdoBtn	= (RadioButton) sender;
			string rdoBtnID		= rdoBtn.ID;
			string[] sGunoAdmin = rdoBtnID.Split('_');

			// Uses the group code and member number taken from the clicked radio's ID rather than
			// sGroupCode.
			btn_mod_admin.Attributes["onclick"]= "return WinOpenSimple('../MngPages/GroupPage/GroupAdmin_MOD.aspx?gc=" + HttpUtility.UrlEncode(sGunoAdmin[1]) + "&gno=" + HttpUtility.UrlEncode(sGunoAdmin[2]) + "', 'GroupAdminMod', 'width=210, height=200')";
		}
		#endregion
	}
}
