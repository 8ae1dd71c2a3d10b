/*
 * Shows and saves a group's point settings inside the board admin page, keyed by the "gno" query
 * value. On the first request it makes sure the group has a row in NB_GroupPointCfg and binds that
 * row to the controls. It also sets the inherit checkbox from NB_GroupInfo.point_inherit. Saving
 * writes the checkbox back to NB_GroupInfo, then updates only the changed point fields. While
 * inheritance is checked, the three point textboxes are disabled.
 */
#region Using
using System;
using System.Collections;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using BoardLib;
#endregion

namespace SydeNix.Body.MngPages.GroupPage
{
	/// <summary>
	///		GroupPointCfg에 대한 요약 설명입니다.
	/// </summary>
	public class GroupPointCfg : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.TextBox ntxt_write_point;
		protected System.Web.UI.WebControls.TextBox ntxt_cmmt_write_point;
		protected System.Web.UI.WebControls.TextBox ntxt_reply_write_point;
		protected System.Web.UI.WebControls.ImageButton imgbtn_save;
		protected System.Web.UI.WebControls.CheckBox chk_inherit_point;
		protected System.Web.UI.WebControls.CheckBox xchk_inherit_point;

		/// <summary>
		/// Group code from the query string, set in Page_Load and used by every query in the class.
		/// </summary>
		string sGroupCode = string.Empty;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 그룹 코드
			sGroupCode = NBCmnUtil.QStrLoad("gno");

			// The cast throws if this control is placed on a page that is not BoardMng.
			SydeNix.Body.BoardMng.BoardMng pBM = (SydeNix.Body.BoardMng.BoardMng)this.Parent.Page;

			NBAdminUtil.view_pagetitle((Label)pBM.FindControl("lbl_page_name"),
				"그룹 관리 : " + "<font color='#FFC0C0'>" + NBAdminUtil.GetGroupName(sGroupCode) + "</font>" + " 그룹 포인트 설정", false);

			// The return below only leaves Page_Load, so the save handler checks permission again
			// on its own.
			if (!NBAdminUtil.ChkAdminAuth(sGroupCode, NBLib.MngAuthRole.PointCfgMod))
			{
				NBCmnUtil.ViewMsgGoBack(this.Page, "권한이 없습니다.");
				return;
			}

			if (!IsPostBack)
				CfgOldDataLoad();
			// This runs on postbacks too, so the posted checkbox state decides which textboxes are
			// enabled.
			SetEnableField(!xchk_inherit_point.Checked);
		}

		/// <summary>
		/// 그룹별 설정 로딩
		/// </summary>
		private void CfgOldDataLoad() 
		{
			SqlConnection dbSqlConn = null;

			try
			{
				DBUtil.DBConnection(ref dbSqlConn);

				int iCnt = DBUtil.GetCountData(dbSqlConn, "NB_GroupPointCfg", "group_code = '" + EscapeSql(sGroupCode) + "'");
				// A count of zero means the group has no row yet, so a default row is inserted; if
				// that insert affects no rows, the exception message is shown as an alert.
				if (iCnt.CompareTo(0) == 0 && !InsertDefaultValue(dbSqlConn))
					throw new Exception("해당 데이타가 없습니다.");

				DataSet ds = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, AdminQryLib.GroupPointCfg(sGroupCode));
				if (ds != null)
				{
					DataTable dt = ds.Tables[0];
					if (dt.Rows.Count > 0)
						NBCmnUtil.DataTbl_to_Control(dt.Rows[0], this.Controls);
				}

				// 그룹설정 로딩
				// 게시판별 설정이 아닌 그룹단위 설정을 따를 것인지..
				string sPointInherit = DBUtil.RunDBToScalar(CommandType.Text, "SELECT point_inherit FROM NB_GroupInfo WHERE group_code = '" + EscapeSql(sGroupCode) + "'");
				// This is read after the binding, so the checkbox value comes from NB_GroupInfo
				// rather than from NB_GroupPointCfg.
				xchk_inherit_point.Checked = NBUtil.ConvStrToBool(sPointInherit);
			}
			catch (Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref dbSqlConn);
			}
		}

		/// <summary>
		/// 초기 값 설정
		/// </summary>
		private bool InsertDefaultValue(SqlConnection dbSqlConn) 
		{
			// 쿼리 시 필드, 형식, 값 세팅
			ArrayList alstQryItem = new ArrayList();
			// Only group_code is given, so the other columns take whatever defaults the table
			// defines.
			alstQryItem.Add(DBUtil.InsertParamItem("group_code", NBLib.FieldQryType.Char, sGroupCode));
			string sSql = DBUtil.CreateInsertQry("NB_GroupPointCfg", alstQryItem);
			
			int iRowAffected = SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, sSql);
			if (iRowAffected > 0)
				return true;
			else
				return false;
		}

		#region 웹 폼 디자이너에서 생성한 코드
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET 웹 폼 디자이너에 필요합니다.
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
			this.imgbtn_save.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_save_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void imgbtn_save_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (!NBAdminUtil.ChkAdminAuth(sGroupCode, NBLib.MngAuthRole.PointCfgMod))
			{
				NBCmnUtil.ViewMsgGoBack(this.Page, "권한이 없습니다.");
				return;
			}

			SqlConnection dbSqlConn = null;

			try
			{
				// 그룹설정 쿼리
				string sUpdateGrp = "UPDATE NB_GroupInfo SET point_inherit = '" + NBUtil.ConvBoolToStr(xchk_inherit_point.Checked) + "' ";
				sUpdateGrp += "WHERE group_code = '" + EscapeSql(sGroupCode) + "'";
				// This runs through DBUtil's own call, not dbSqlConn, so it is not tied to the
				// later field update.
				DBUtil.RunDBToNone(CommandType.Text, sUpdateGrp);

				// 그룹 설정
				DBUtil.DBConnection(ref dbSqlConn);

				// 업데이트 필드만 추출하여 배열 생성
				ArrayList alstQryItem = NBCmnUtil.GetUpdateFields(this.Controls);
				// 변경 된 항목만 가지고 쿼리 생성
				if (alstQryItem.Count > 0)
				{
					string sSql = DBUtil.CreateUpdateQry("NB_GroupPointCfg", alstQryItem, "group_code = '" + EscapeSql(sGroupCode) + "'");
					if (sSql.Trim().Length > 0)
					{
						int iRowAffected = SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, sSql);
						if (iRowAffected > 0)
						{
							// The textboxes are re-enabled or disabled only when the update
							// changed at least one row.
							SetEnableField(!xchk_inherit_point.Checked);
							NBCmnUtil.ViewAlertMsg(this.Page, "수정 완료");
						}
					}
				}
			}
			catch (Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref dbSqlConn);
			}
		}

		private void SetEnableField(bool bEnable) 
		{
			this.ntxt_write_point.Enabled = bEnable;
			this.ntxt_cmmt_write_point.Enabled = bEnable;
			this.ntxt_reply_write_point.Enabled = bEnable;
		}

		private static string EscapeSql(string sValue)
		{
			// Doubles single quotes so the value stays inside a quoted SQL literal, e.g. a'b
			// becomes a''b; null becomes empty.
			return sValue == null ? string.Empty : sValue.Replace("'", "''");
		}
	}

}
