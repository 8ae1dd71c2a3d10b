using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CMSLib = BoardLib;

namespace SydeNix.Body.MngPages.GroupPage
{
	/// <summary>
	///		GroupAuthSet1에 대한 요약 설명입니다.
	/// </summary>
	public class GroupAuthSet1 : System.Web.UI.Page
	{
		/// <summary>
		/// Read from "gc", the key the group admin popup link passes.
		/// </summary>
		private string sGroupCode		= string.Empty;

		protected System.Web.UI.WebControls.ListBox lst_sel_auth_code;
		protected System.Web.UI.WebControls.Button btn_out_aith;
		protected System.Web.UI.WebControls.Button btn_in_auth;
		protected System.Web.UI.WebControls.ListBox lst_enable_auth_code;
		
		#region 페이지 로드하기
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 게시판별 그룹 코드
			this.sGroupCode = CMSLib.NBCmnUtil.QStrLoad("gc");

			// 로그인유저가 최고 관리자(developer)가 아니면 권한창 보기로 해 놓기.
			if(!CMSLib.NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(CMSLib.NBLib.SuperAdmin))
			{
				// Only the super admin, matched on the SYDENIX_MBNO cookie, may change codes.
				// Others still see both lists, with an alert.
				this.btn_in_auth.Enabled		= false;
				this.btn_out_aith.Enabled	= false;
				CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
			}

			// Lists load on the first request only. On postback they come from view state, and the
			// click handlers reload them after a change.
			if(!IsPostBack)
			{
				//허용된 권한 코드 로드
				CfgOldDataLoad();

				//사용 가능한 권한 코드 로드
				LoadEnableAuthCode();
			}
		}

		#region CfgOldDataLoad 허용된 권한 코드 로드 메서드(보통 무조건 로드해야 함)
		/// <summary>
		/// 함수명 : CfgOldDataLoad
		/// 함수설명 : 허용된 권한 코드 로드 메서드(보통 무조건 로드해야 함)
		/// 입력변수 : none
		/// 리턴값 : none
		/// </summary>
		private void CfgOldDataLoad()
		{			
			SqlConnection sqlConn = null;

			try
			{
				// The connection is released in finally even when the query fails. Errors surface
				// as an alert.
				CMSLib.DBUtil.DBConnection(ref sqlConn);

				SqlDataReader sqlReader = CMSLib.SqlHelper.ExecuteReader(sqlConn, CommandType.Text, CMSLib.AdminQryLib.GetGroupAllowAuth(sGroupCode));

				this.lst_sel_auth_code.Items.Clear();

				while(sqlReader.Read())
				{
					// A stored code with no entry in GetMngAuthRole is not listed. Text comes from
					// [1] and value from [0].
					foreach(string[] asSite in CMSLib.NBLib.GetMngAuthRole())
					{
						if(asSite[0].Equals(sqlReader["auth_code"].ToString()))
						{
							this.lst_sel_auth_code.Items.Add(new ListItem(asSite[1], asSite[0]));
							break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				CMSLib.DBUtil.DBConnDispose(ref sqlConn);
			}
		}
		#endregion

		#region LoadEnableAuthCode 사용 가능한 권한 코드 로드
		/// <summary>
		/// 함수명 : LoadEnableAuthCode
		/// 함수설명 : 사용 가능한 권한 코드 로드
		/// 입력변수 : none
		/// 리턴값 : none
		/// </summary>
		private void LoadEnableAuthCode()
		{
			// Available means all roles minus the allowed list. The allowed list must therefore be
			// loaded first.
			this.lst_enable_auth_code.Items.Clear();

			foreach(string[] asSite in CMSLib.NBLib.GetMngAuthRole())
			{
				bool isFind = true;
				foreach(ListItem liSite in this.lst_sel_auth_code.Items)
				{
					if(liSite.Value.Equals(asSite[0]))
					{
						isFind = false;
						break;
					}
				}

				if(isFind)
				{
					this.lst_enable_auth_code.Items.Add(new ListItem(asSite[1], asSite[0]));
				}
			}
		}
		#endregion
		
		/// <summary>
		/// 함수명 : btn_in_auth_Click
		/// 함수설명 : 버튼을 눌렀을 경우 선택된 사용 가능 권한 항목들을 DB에 추가
		/// 입력변수 : object sender , System.EventArgs e
		/// 리턴값 : none
		/// </summary>
		private void btn_in_auth_Click(object sender, System.EventArgs e)
		{
			// Repeats the cookie check, so inserts run only for the super admin whatever the
			// button state.
			if(!CMSLib.NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(CMSLib.NBLib.SuperAdmin))
				return;
			try
			{
				// A SelectedIndex of -1 means nothing is selected, and nothing happens.
				if(this.lst_enable_auth_code.SelectedIndex >-1)
				{
					ArrayList aAuth = new ArrayList();

					bool isDupl = false;
					foreach(ListItem liValue in this.lst_enable_auth_code.Items)
					{
						if(liValue.Selected)
						{
							isDupl = false;
							// Skips codes already allowed so the same code is not inserted twice.
							foreach(ListItem liCheck in this.lst_sel_auth_code.Items)
							{
								if(liCheck.Value.Equals(liValue.Value))
								{
									isDupl = true;
									break;
								}
							}

							if(!isDupl)
							{
								aAuth.Add(liValue.Value);
							}
						}
					}

					if(aAuth.Count > 0)
					{
						for(int i = 0; i < aAuth.Count; i++)
						{
							// Each code is written by its own call. If one throws, codes already
							// written stay and the lists are not reloaded.
							CMSLib.DBUtil.RunDBToNone(CommandType.Text, CMSLib.AdminQryLib.InOutAllowAuth("IN", this.sGroupCode, aAuth[i].ToString()));
						}

						// 만약 여러 개의 권한이 있을 경우 페이지 로딩시 비쥬얼하게 빠르게 자리 잡도록 함.
						// 그 다음 사용가능한 권한 코드 로드해 줌(안 읽어주면 선택시 전부 다 읽어남)
						CfgOldDataLoad();
						// Order matters: the allowed list is reloaded first, and the available
						// list is computed from it.
						LoadEnableAuthCode();
					}
				}
			}
			catch(Exception ex)
			{
				CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
		}


		/// <summary>
		/// 함수명 : btn_out_aith_Click
		/// 함수설명 : 버튼을 눌렀을 경우 스키마의 선택된 권한 항목들을 DB에서 삭제
		/// 입력변수 : object sender , System.EventArgs e
		/// 리턴값 : none
		/// </summary>
		private void btn_out_aith_Click(object sender, System.EventArgs e)
		{
			if(!CMSLib.NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(CMSLib.NBLib.SuperAdmin))
				return;
			try
			{
				if(this.lst_sel_auth_code.SelectedIndex >-1)
				{
					ArrayList aAuth = new ArrayList();

					foreach(ListItem liValue in this.lst_sel_auth_code.Items)
					{
						if(liValue.Selected)
						{
							aAuth.Add(liValue.Value);
						}
					}

					// aAuth 에 저장되어 있는 권한을 DB에서 삭제 한다.
					if(aAuth.Count > 0)
					{	
						for(int i = 0; i < aAuth.Count; i++)
						{
							// Each code is removed by its own call. If one throws, earlier
							// removals stay and the lists are not reloaded.
							CMSLib.DBUtil.RunDBToNone(CommandType.Text, CMSLib.AdminQryLib.InOutAllowAuth("OUT", this.sGroupCode, aAuth[i].ToString()));
						}

						// 만약 여러 개의 권한이 있을 경우 페이지 로딩시 비쥬얼하게 빠르게 자리 잡도록 함.
						// 그 다음 사용가능한 권한 코드 로드해 줌(안 읽어주면 선택시 전부 다 읽어남)
						CfgOldDataLoad();
						LoadEnableAuthCode();
					}
				}
			}
			catch(Exception ex)
			{
				CMSLib.NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
		}

		#region OnInit 디자이너에서 필요로 합니다.
		protected override void OnInit(EventArgs e)
		{
			//
			//CODEGEN: 이 호출자는 ASP.NET 웹 양식 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion

		#region InitializeComponent 디자이너 지원에 필요한 메서드입니다. 
		/// 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// 
		private void InitializeComponent()
		{    
			this.btn_out_aith.Click += new System.EventHandler(this.btn_out_aith_Click);
			this.btn_in_auth.Click += new System.EventHandler(this.btn_in_auth_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#endregion
	}
}
