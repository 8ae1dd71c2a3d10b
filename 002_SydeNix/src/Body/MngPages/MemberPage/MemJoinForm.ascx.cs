/*
 * Loads and saves the member sign-up form settings held in the single NB_JoinItemCfg row with
 * join_idx = 1, inside the BoardMng host page. On first load CfgOldDataLoad creates that row when
 * it is missing and copies its columns into the child controls. The save click collects the
 * changed controls into one UPDATE. Only a SYDENIX_MBNO cookie equal to NBLib.SuperAdmin keeps the
 * save button and passes the handler check.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using BoardLib;
using SydeNix.Body.BoardMng;


namespace SydeNix.Body.MngPages.MemberPage
{
	/// <summary>
	///		MemJoinForm에 대한 요약 설명입니다.
	/// </summary>
	public class MemJoinForm : System.Web.UI.UserControl
	{
		#region 가입폼 설정
		protected CheckBox chk_mailling_use;
		protected CheckBox chk_memdesc_use;
		protected CheckBox chk_passfind_use;
		protected DropDownList ddl_citizennum_use;
		protected DropDownList ddl_birthday_use;
		protected DropDownList ddl_sex_use;
		protected DropDownList ddl_messenger_use;
		protected DropDownList ddl_homepage_use;
		protected DropDownList ddl_homeaddr_use;
		protected DropDownList ddl_homephone_use;
		protected DropDownList ddl_workaddr_use;
		protected DropDownList ddl_workphone_use;
		protected DropDownList ddl_mobilephone_use;
		protected DropDownList ddl_nickname_use;
		protected System.Web.UI.WebControls.RadioButtonList rdolst_join_baseuse;
		protected ImageButton imgbtn_joinform_save;
		protected TextBox txt_afterjoin_url;
		protected System.Web.UI.WebControls.TextBox txt_joinid_limit;
		protected System.Web.UI.WebControls.DropDownList ddl_homezip_use;
		protected System.Web.UI.WebControls.DropDownList ddl_workzip_use;
		protected System.Web.UI.WebControls.TextBox ntxt_sess_timeout;
		protected System.Web.UI.WebControls.DropDownList ddl_mempic_use;
		protected System.Web.UI.WebControls.TextBox txt_passfind_desc;
		protected System.Web.UI.WebControls.CheckBox chk_openinfo_use;
		protected System.Web.UI.WebControls.TextBox ntxt_join_point;
		protected System.Web.UI.WebControls.TextBox ntxt_login_point;
		protected System.Web.UI.WebControls.TextBox txt_cancel_script;
		#endregion

		#region 검증식 설정
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_PassFind;
		#endregion

		#region Web Control부 페이지 선언
		/// <summary>
		/// Hosting BoardMng page, assigned at the start of each Page_Load and used to reach its
		/// title label and access-notice panel.
		/// </summary>
		BoardMng.BoardMng objParentPage ;
		#endregion 
		#region Page Load.....
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// The cast fails if the control is hosted by another page type; that exception
				// lands in the catch below and becomes an alert.
				objParentPage = ((BoardMng.BoardMng)this.Parent.Page);
				NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "회원 관리 : 회원 가입폼", false);
				// Values are bound only on the first request, because Load runs before the save
				// click handler and rebinding on postback would overwrite the user's edits before
				// they are saved.
				if (!IsPostBack)
				{
					CfgOldDataLoad();
				}
				// SuperAdmin 이외의 유저가 폼에 수정을 하지 못하도록 막는다.
				if (!NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin))
				{
					//오른쪽 수정권한 안내문 출력
					Panel pnl_AuthDeny = ((Panel)objParentPage.FindControl("pnl_auth_deny"));
					// Other users still see the stored values, but with the notice shown and no
					// save button.
					pnl_AuthDeny.Visible = true;
					//저장 버튼 숨김
					imgbtn_joinform_save.Visible = false;
				}
				GetExamValue();
 
			}
			catch (Exception oException)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, oException.Message);
			}
		}
		#endregion
		#region  설정 값 load....
		private void CfgOldDataLoad()
		{
			SqlConnection SqlConn = null;
			try 
			{
				DBUtil.DBConnection(ref SqlConn);

				int tCount = DBUtil.GetCountData(SqlConn, "NB_JoinItemCfg", "join_idx = 1");
				if (tCount.CompareTo(0) == 0)
				{
					// When no row exists, a row with only join_idx = 1 is inserted so the select
					// below has something to bind. If the insert affects no rows, loading stops
					// with an exception.
					if (!InsertDefaultValue(SqlConn))
					{
						throw new Exception("해당 데이타가 없습니다.");
					}
				}
	
                
				DataSet dtTemp = SqlHelper.ExecuteDataset(SqlConn, CommandType.Text, AdminQryLib.GetJoinItemCfgData());
				if (dtTemp != null)
				{
					DataTable prvtblTemp = dtTemp.Tables[0];
					if (prvtblTemp.Rows.Count>0)
					{
						// Only the first row is handed, together with this control's children, to
						// DataTbl_to_Control for binding.
						NBCmnUtil.DataTbl_to_Control(prvtblTemp.Rows[0], this.Controls);
					}
				}
			} 
			catch (Exception ex) 
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			} 
			finally 
			{
				// Runs whether or not an alert was raised, so the connection from DBConnection is
				// released on both paths.
				DBUtil.DBConnDispose(ref SqlConn);
			}
		}
		#endregion



		#region 가입 폼 설정 저장....
		private void imgbtn_joinform_save_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Non-SuperAdmin requests leave here silently, with no alert and no database access.
			if (!NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin))
			{
				return;
			}
			SqlConnection	SqlConn = null;
			try 
			{
				DBUtil.DBConnection(ref SqlConn);

				// Unlike the load path, save does not create a missing row; it reports the absence
				// as an alert.
				int tCount = DBUtil.GetCountData(SqlConn, "NB_JoinItemCfg", "join_idx = 1");
				if (tCount.CompareTo(0) == 0)
				{
					throw new Exception("변경할 데이타가 없습니다.");
				}
	
				// 수정 할 항목을 NB_JoinItemCfg테이블을 기준으로 수집한다.
				ArrayList prvarrUpdItem = NBCmnUtil.GetUpdateFields(this.Controls);

				// Nothing is sent when no update fields were collected; the UPDATE is scoped to
				// the same join_idx = 1 row.
				if (prvarrUpdItem.Count > 0) 
				{
					string sQry = DBUtil.CreateUpdateQry("NB_JoinItemCfg", prvarrUpdItem, "join_idx = 1");
					if (sQry.Trim().Length > 0) 
					{
						int iRtn = SqlHelper.ExecuteNonQuery(SqlConn, CommandType.Text, sQry);						
						// The completion alert appears only when at least one row changed; zero
						// affected rows ends without any message.
						if (iRtn > 0) 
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
				DBUtil.DBConnDispose(ref SqlConn);
			}
		}
		#endregion

		#region 함수....
		/// To Procedure --------------------------------------------------------------
		/// 
		/// Procedure Name : InsertDefaultValue	
		/// 
		/// Common Method  : 함수 & 기본값 세팅  
		/// 매개변수    : dbSqlConn : DB Connection
		///				  
		/// 반환값      : true:OK / false:Fail
		/// To End --------------------------------------------------------------------
		private bool InsertDefaultValue (SqlConnection		dbSqlConn) 
		{
			ArrayList arrParams = new ArrayList();

			arrParams.Add((object[])DBUtil.InsertParamItem(
				"join_idx", NBLib.FieldQryType.Num, "1"
				));
			string sQry = DBUtil.CreateInsertQry("NB_JoinItemCfg", arrParams);

			int iCnt = SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, sQry);
			
			if (iCnt > 0){
				return true;
			} else {
				return false;
			}			
		}
		#endregion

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
			this.imgbtn_joinform_save.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_joinform_save_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// 검증식 불러오기 함수
		/// </summary>
		private void GetExamValue()
		{
			XmlDocument xmlExam = new XmlDocument();
			xmlExam.XmlResolver = null;
			xmlExam.PreserveWhitespace = true;
			// The path is resolved relative to the current request; a missing or malformed file
			// throws, which Page_Load turns into an alert.
			xmlExam.Load(Server.MapPath("../../CfgXml/ExamData.xml"));
			// The hidden field is set only when an Items node named PWFQ has non-empty text, with
			// tabs stripped after trimming; otherwise it keeps its current value.
			if (xmlExam.SelectSingleNode("/ExamData/JoinData/Items[@name='PWFQ']") != null && !NBUtil.StrEmptyChk(xmlExam.SelectSingleNode("/ExamData/JoinData/Items[@name='PWFQ']").InnerText))
			{
				(hid_PassFind).Value = xmlExam.SelectSingleNode("/ExamData/JoinData/Items[@name='PWFQ']").InnerText.Trim().Replace("\t","");
			}
		}
	}
}
