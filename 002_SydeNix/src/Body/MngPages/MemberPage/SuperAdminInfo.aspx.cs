/*
 * Popup page for editing the super administrator's account row in NB_MemberData, found by guest_no
 * = NBLib.SuperAdmin. Page_Load closes the window with an alert unless NBAdminUtil.isSuperAdmin
 * passes, and otherwise fills the id, name and e-mail boxes on first request. The save click
 * validates the input, rejects an id already used by another member, updates the row and signs the
 * user out so the new details take effect at the next login. Every outcome is reported through
 * ClientScript, which the markup emits only after Page.DataBind is called.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;

using BoardLib;

namespace SydeNix.Body.MngPages.MemberPage
{
	public class SuperAdminInfo : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_mem_pwd;
		protected System.Web.UI.WebControls.TextBox txt_mem_pwd_re;
		protected System.Web.UI.WebControls.TextBox txt_mem_name;
		protected System.Web.UI.WebControls.TextBox txt_mem_email;
		protected System.Web.UI.WebControls.TextBox txt_mem_id;
		protected System.Web.UI.WebControls.ImageButton imgbtn_admin_mod;
	
		public string ClientScript;


		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				if(NBAdminUtil.isSuperAdmin() == false)
				{
					this.ClientScript = "alert('관리자 로그인 상태가 아닙니다.'); ";
					this.ClientScript += "this.close();";
					this.Page.DataBind();
				}
				else
				{
					if(!this.IsPostBack)
					{
						this.SetOldData();
					}
				}
			}
			catch(Exception ex)
			{
				this.ClientScript = "alert(\"" + ex.Message + "\");";
				this.Page.DataBind();
			}
		}
		/// <summary>
		/// 슈퍼 관리자 정보 recordset 가져오기
		/// </summary>
		private void SetOldData()
		{
			SqlConnection dbConn = null;
			try
			{
				DBUtil.DBConnection(ref dbConn);

				string qry = "select mem_id, mem_name, mem_email from NB_MemberData where guest_no = '" + NBLib.SuperAdmin + "'";

				SqlDataReader dr = SqlHelper.ExecuteReader(dbConn, CommandType.Text, qry);
				if(dr.Read())
				{					
					// The password is never loaded, so the password boxes start blank.
					this.txt_mem_id.Text		= dr["mem_id"].ToString();
					this.txt_mem_name.Text		= dr["mem_name"].ToString();
					this.txt_mem_email.Text		= dr["mem_email"].ToString();	
				}
				else
				{
					throw new Exception("관리자 정보가 없습니다.");
				}
			}
			catch(Exception ex)
			{
				// Rethrown so that Page_Load's catch turns it into an alert.
				throw ex;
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
		
		private void InitializeComponent()
		{    
			imgbtn_admin_mod.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_admin_mod_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 조건 체크
		/// </summary>
		private bool InputValidChk()
		{
			// ID 체크
			if(this.txt_mem_id.Text.Trim().Length < 5)
				throw new Exception("아이디를 입력해 주세요. 아이디는 최소 5자 이상이여야 합니다.");

			// Passwords are compared only when either box is filled, so leaving both blank keeps
			// the stored password.
			if(this.txt_mem_pwd.Text.Trim().Length > 0 || this.txt_mem_pwd_re.Text.Trim().Length > 0)
			{
				if(this.txt_mem_pwd.Text.CompareTo(this.txt_mem_pwd_re.Text) != 0)
				{
					throw new Exception("입력하신 비밀번호가 서로 틀립니다.");
				}
			}

			//이름 체크
			if(this.txt_mem_name.Text.Trim().Length == 0)
				throw new Exception("이름을 입력해 주세요.");

			// Never returns false: every failed check throws, and the caller's catch shows the
			// message.
			return true;
		}
		private void imgbtn_admin_mod_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Checked again on the postback, not only in Page_Load, before any database work is
			// done.
			if(NBAdminUtil.isSuperAdmin() == false)
				return;
			SqlConnection dbConn = null;
			try
			{
				if(InputValidChk())
				{
					DBUtil.DBConnection(ref dbConn);

					//같은 아이디가 있는지 체크.... SuperAdmin mem_id 는 기본 사용자ID 로 인정 못함
					string qry = "select count(guest_no) from NB_MemberData where mem_id = '" + this.txt_mem_id.Text.Trim().Replace("'", "''") + "' and guest_no != '" + NBLib.SuperAdmin + "'";
					int dupCnt = int.Parse(SqlHelper.ExecuteScalar(dbConn, CommandType.Text, qry).ToString());
				
					if(dupCnt > 0)
					{
						//같은 아이디가 존재
						this.ClientScript = "alert('동일한 아이디를 사용하는 회원이 있습니다.\\n\\n다른 아이디를 사용해 주세요.');";
					}
					else
					{
						StringBuilder	sbQry	= new StringBuilder();
						
						sbQry.Append("update NB_MemberData set ");
						// Always true after InputValidChk, which requires at least five
						// characters.
						if(this.txt_mem_id.Text.Trim().Length > 0)
							sbQry.Append("mem_id = '" + this.txt_mem_id.Text.Trim().Replace("'", "''") + "', ");
						// A blank password leaves mem_pwd out of the SET list, which keeps the old
						// value; email is written even when it is empty.
						if(this.txt_mem_pwd.Text.Trim().Length > 0)
							sbQry.Append("mem_pwd = '" + this.txt_mem_pwd.Text.Trim().Replace("'", "''") + "', ");
						sbQry.Append("mem_name = '" + this.txt_mem_name.Text.Trim().Replace("'", "''") + "', ");
						sbQry.Append("mem_email = '" + this.txt_mem_email.Text.Trim().Replace("'", "''") + "' ");
						sbQry.Append("where guest_no = '" + NBLib.SuperAdmin + "'");

						// DataStore Update
						if(SqlHelper.ExecuteNonQuery(dbConn, CommandType.Text, sbQry.ToString()) > 0)
						{
							// 계정 정보가 수정되었기 때문에 새로 로그인하도록 CookieValue 를 Clear 시킴
							FormsAuthentication.SignOut();//로그인 쿠키를 지운다
						
							// Client Side Script 코드 Set
							this.ClientScript = "alert('관리자 정보가 변경 되었습니다.\\n\\n변경 내용은 다음 로그인 부터 적용 됩니다.');";
							// Refreshes the window that opened this popup before closing it.
							this.ClientScript += "opener.location.reload();";
							this.ClientScript += "this.close();";
						}
						else
						{
							this.ClientScript = "alert('관리자 정보 변경이 이루어 지지 않았습니다.\\n\\n다시한번 시도해 주세요.');";
						}
					}

					// Emits whichever ClientScript branch above was chosen.
					this.Page.DataBind();
				}
			}
			catch(Exception ex)
			{
				this.ClientScript = "alert(\"" + ex.Message + "\");";
				this.Page.DataBind();
			}
			finally
			{
				DBUtil.DBConnDispose(ref dbConn);
			}
		}
	}
}
