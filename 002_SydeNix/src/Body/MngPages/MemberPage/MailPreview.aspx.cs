/*
 * Loads one stored mailing record, chosen by the "mcode" query string value, and exposes its
 * subject, sender, bcc and body through public string fields. Page_Load is wired in through OnInit
 * and calls BindMailData. BindMailData reads the row from nb_maillingdata, then hands it to
 * DisplayMail only when the subject is not blank. When the query string has no code, a message is
 * shown and the window is closed instead. A body type of "0" is HTML-encoded before it is stored
 * in the field, and any other type is kept as raw markup.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BoardLib;

namespace SydeNix.Body.MngPages.MemberPage
{
	/// <summary>
	/// MailPreview의 요약 설명입니다.
	/// </summary>
	public class MailPreview : System.Web.UI.Page
	{

		/// <summary>
		/// These fields start empty, so when no row is found or the subject is blank, all four are
		/// still empty strings when the page renders.
		/// </summary>
		public String pb_mail_subject	= String.Empty;
		public String pb_mail_sender	= String.Empty;
		public String pb_mail_bcc		= String.Empty;
		public String pb_mail_body		= String.Empty;

		#region 폼 디자이너에서 생성한 코드
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region Page Load
		private void Page_Load(object sender, System.EventArgs e)
		{
			string sMailCode = Request.QueryString["mcode"];

            // The value is null when the parameter is absent, and a code made only of spaces also
            // counts as missing.
            if (sMailCode != null && sMailCode.Trim().Length > 0)
            {
                BindMailData(sMailCode);
            }
            else
            {
                NBCmnUtil.ViewMsgAndClose(this.Page, "메일을 선택해 주세요.");
            }
		}
		#endregion

		#region 메일 정보를 가져온후, 뷰 시켜준다.
		private void BindMailData(string sMailCode)
		{
			SqlConnection	objConn = null;
			
			string	vSubject	= string.Empty,
					vSender		= string.Empty,
					vBcc		= string.Empty, 
					vBody		= string.Empty,
					vBodyType	= string.Empty;		

			try
			{
				DBUtil.DBConnection(ref objConn);
                string sQryStr = "select mail_subject, mail_sender, mail_bcc, mail_body, mail_body_type ";
                sQryStr += "from nb_maillingdata ";
				// Each single quote is doubled so the code stays inside the quoted literal; for
				// example, a'b becomes a''b.
				sQryStr += "where mail_code = '" + sMailCode.Replace("'","''") + "'";

				SqlDataReader dr = SqlHelper.ExecuteReader(objConn, CommandType.Text, sQryStr);
				if(dr != null)
				{
					// Only the first matching row is read. If there is none, every value stays
					// empty and nothing is displayed.
					if(dr.Read())
					{
						vSubject	= dr["mail_subject"].ToString();
						vSender		= dr["mail_sender"].ToString();
						vBcc		= dr["mail_bcc"].ToString();
						vBody		= dr["mail_body"].ToString();
						vBodyType	= dr["mail_body_type"].ToString();
					}				
				}
			}
			catch(Exception ex)
			{
				// After an error the message is shown as an alert, and the subject check below
				// still decides whether anything is displayed.
				NBCmnUtil.ViewAlertMsg(this.Page,ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref objConn);
			}

			// A blank subject stands for "no record", so a stored mail whose subject is empty is
			// never displayed either.
			if(vSubject.Trim().Length > 0)
			{
				DisplayMail(vSubject, vSender, vBcc, vBody, vBodyType);
			}
		}
		#endregion

		#region DisplayMail
		private void DisplayMail(string sSubject, string sSender, string sBcc, string sBody, string sBodyType)
		{
			pb_mail_subject	= sSubject;
			pb_mail_sender	= sSender;
			pb_mail_bcc		= sBcc;
			
			// With type "0" the body is shown as literal text; for example, "<b>" becomes
			// "&lt;b&gt;". Any other value, including empty, passes the HTML through unchanged.
			if(sBodyType == "0")
			{
				pb_mail_body	= this.Server.HtmlEncode(sBody);
			}
			else
			{
				pb_mail_body	= sBody;
			}
		}
		#endregion

		#region OnInit
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion	
	}
}
