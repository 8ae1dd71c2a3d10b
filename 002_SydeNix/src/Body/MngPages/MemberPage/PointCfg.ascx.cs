/*
 * Edits the single point-configuration row (idx_no = 1) of NB_PointCfg inside the BoardMng admin
 * page. On first request CfgOldDataLoad makes sure that row exists, inserting it through
 * InsertDefaultValue if it is missing, and then copies its columns into the text boxes through
 * NBCmnUtil.DataTbl_to_Control. The save button sends the controls back through
 * NBCmnUtil.GetUpdateFields as an UPDATE of the same row, so saving relies on the row created by
 * the load step. Database and helper failures in both steps are caught and shown as a browser
 * alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;

using BoardLib;
using System.Data.SqlClient;

namespace SydeNix.Body.MngPages.MemberPage
{
	public class PointCfg : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.TextBox ntxt_write_point;
		protected System.Web.UI.WebControls.TextBox ntxt_cmmt_write_point;
		protected System.Web.UI.WebControls.TextBox ntxt_reply_write_point;
		protected System.Web.UI.WebControls.ImageButton imgbtn_save;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The control must be hosted by a BoardMng page, since the cast throws otherwise, and
			// this happens before any try block.
			BoardMng.BoardMng objParentPage = (BoardMng.BoardMng)this.Parent.Page;
			NBAdminUtil.view_pagetitle((System.Web.UI.WebControls.Label)objParentPage.FindControl("lbl_page_name"), "포인트 설정", false);

			if (!IsPostBack)
				CfgOldDataLoad();

			// 관리자 권한(읽기 전용) 처리
			Panel pnl_auth = (Panel)objParentPage.FindControl("pnl_auth_deny");
			// Runs on every request, postbacks included, so the PointCfgMod permission is applied
			// to the save button and the parent's pnl_auth_deny panel each time.
			NBAdminUtil.DisplayAdminAuth("", NBLib.MngAuthRole.PointCfgMod, imgbtn_save, pnl_auth);
		}
		private void CfgOldDataLoad()
		{
			SqlConnection dbConn = null;
			try
			{
				//데이타 베이스 연결
				DBUtil.DBConnection(ref dbConn);

				// 등록된 정보가 없다면 Insert 처리
				int data_cnt = DBUtil.GetCountData(dbConn, "NB_PointCfg", "idx_no = 1");
				if (data_cnt == 0)
				{
					// A false return becomes an exception, which the catch below shows as an alert
					// and which also skips the select.
					if(false == this.InsertDefaultValue(dbConn))					
						throw new Exception("해당 데이타가 없습니다.");
				}

				// Data Select & Control에 맵핑
				DataSet ds = SqlHelper.ExecuteDataset(dbConn, CommandType.Text, AdminQryLib.PointCfg());
				if (ds != null)
				{
					DataTable dt = ds.Tables[0];
					if (dt.Rows.Count > 0)
					{
						NBCmnUtil.DataTbl_to_Control(dt.Rows[0], this.Controls);
					}
				}
			}
			catch (Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref dbConn);
			}

		}

		/// <summary>
		/// 포인트 설정 기본 값 Insert 처리
		/// </summary>
		private bool InsertDefaultValue(SqlConnection dbSqlConn)
		{
			ArrayList alParam = new ArrayList();
			// Only idx_no is supplied, so every other column of the new row is left to the table's
			// own defaults.
			alParam.Add(DBUtil.InsertParamItem("idx_no",		NBLib.FieldQryType.Num,		"1"));

			string cmdText = DBUtil.CreateInsertQry("NB_PointCfg", alParam);
			int retVal = SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, cmdText);
			if(retVal > 0)
				return true;

			return false;
		}

		private void imgbtn_save_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			SqlConnection dbConn = null;
			try
			{
				//데이타 베이스 연결
				DBUtil.DBConnection(ref dbConn);

				// Control의 ID, Value, Type 값을 Parameter에 맵핑
				ArrayList alParam = NBCmnUtil.GetUpdateFields(this.Controls);
				if (alParam.Count > 0)
				{
					// Update Query 얻기
					string cmdText = DBUtil.CreateUpdateQry("NB_PointCfg", alParam, "idx_no = 1");

					// Update Query 실행
					if (cmdText.Trim().Length > 0)
					{
						int retVal = SqlHelper.ExecuteNonQuery(dbConn, CommandType.Text, cmdText);
						// When zero rows change, no message is shown.
						if (retVal > 0)
						{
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
				DBUtil.DBConnDispose(ref dbConn);
			}
		}

		#region Web Form 디자이너에서 생성한 코드
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
			imgbtn_save.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_save_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


	}
}
