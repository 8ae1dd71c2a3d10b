/*
 * Runs the administrator login page. Each load first checks that the installation is usable: the
 * board config file, the upload folder, the database connection, the version table and,
 * optionally, a match between app and DB versions. If a check fails, it redirects to an install or
 * upgrade page. Once those pass, it creates a missing settings XML, then either sends an admin who
 * is already logged in to the main page or prepares the form and pre-fills a remembered ID. On
 * submit, the ID and password are matched against NB_MemberData, and only the super admin or a
 * member listed in NB_GroupAdminInfo gets member and admin-group cookies and the main page.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Xml;

using BoardLib;
using SydeNix.VerCheck;

namespace SydeNix
{
	/// <summary>
	/// Login에 대한 요약 설명입니다.
	/// </summary>
	public class Login : System.Web.UI.Page
	{
        /// <summary>
        /// Redirect target both for an admin who is already logged in on load and after a
        /// successful login.
        /// </summary>
        protected const string sDefaultMainPage = "Body/BoardMng/BoardMng.aspx";  // 로그인 성공후 보여줄 기본 메인 화면 : 2013-08-09

        protected System.Web.UI.WebControls.CheckBox chk_id_save;
		protected System.Web.UI.WebControls.TextBox txt_mem_id;
		protected System.Web.UI.WebControls.TextBox txt_mem_pwd;
		protected System.Web.UI.WebControls.Label lbl_login_msg;
		protected System.Web.UI.WebControls.ImageButton ibtn_login_ok;
		/// <summary>
		/// Body element of the form; ButtonScript attaches an onload script to it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlGenericControl body_login_form;



		private void Page_Load(object sender, System.EventArgs e)
		{
            try
            {
                // A false result means the page stops here, and AppVersionChk may already have
                // issued a redirect.
                if ( AppVersionChk() )                                // 2013-06-22 : 버전체크
                {
                    // 2009-09-15 : XML파일이 없을경우 생성후 진행토록 수정
                    if (!File.Exists(NBLib.PelmeLorSettingFilePath()))
                    {
                        // Runs only after the version check passes, so the settings file is
                        // created only on an installation that checks out.
                        CreateBoardSetting();
                    }

                    if ( ! NBAdminUtil.isAdminLogin() )               // 2013-08-09 : 수정
                    {
                        // Runs on every request, postbacks included, so field validation settings
                        // taken from the NB_MemberData definition are applied to every textbox on
                        // the page.
                        ArrayList alNBTBoxInfo = new ArrayList();
                        NBCmnUtil.PageTextBoxControls(alNBTBoxInfo, Page.Controls);
                        NBCmnUtil.FieldInputValidSetting("NB_MemberData", alNBTBoxInfo);
                        // The cookie pre-fill and the client scripts run only on the first
                        // request; on postback the typed values and attributes come back with the
                        // form.
                        if (!IsPostBack)
                        {
                            PrivDisplayLoginID();
                            ButtonScript();
                        }
                    }
                    else
                    {
                        // The empty third argument passes no message, so the admin is sent
                        // straight on.
                        NBCmnUtil.ViewMsgGoUrl(Page, sDefaultMainPage, "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks above is shown as a browser alert instead of an
                // error page.
                NBCmnUtil.ViewAlertMsg(Page, ex.Message);
            }
		}

        private void CreateBoardSetting()
        {
            try
            {
                //기본생성
                XmlTextWriter writer = new XmlTextWriter(NBLib.PelmeLorSettingFilePath(), Encoding.UTF8);
                writer.WriteStartDocument();
                writer.WriteStartElement("SMTP");
                writer.WriteStartElement("ServerName");
                writer.WriteString("127.0.0.1");
                writer.WriteEndElement();

                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();

            }
            catch
            { }
        }


		/// <summary>
		/// The client Validation function receives both textbox elements, and returning its result
		/// lets it cancel the image-button submit.
		/// </summary>
		private void ButtonScript()
		{
			//버튼 실행시 유효성체크
			ibtn_login_ok.Attributes.Add("onclick", "return Validation(this.form." + txt_mem_id.ClientID + ", this.form." + txt_mem_pwd.ClientID + ")");
			
			// The form is addressed as document.Login, so the script depends on the form being
			// named Login.
			body_login_form.Attributes.Add("onload", "ErrInputProc(document.Login." + txt_mem_id.ClientID + ");");
		}

        // 2013-06-22 : VersionCheck
        private bool AppVersionChk()
        {
            // True only when the login boxes were enabled; the checks run in order and the first
            // one that fails picks the redirect.
            bool bReturn = false;
            string sURL = String.Empty;
            string sInstallURL = "PelmeLorUpgrade/PelmeLorConfig.aspx";
            string sUpgradeURL = "PelmeLorUpgrade/SysUpgrade.aspx";

            try
            {
                if (NBUtil.ValidBoardCfgFile())                                 // 1. 보드 설정 파일(Xml) 확인
                {
                    if (Directory.Exists(NBUtil.GetUploadRootPath()))           // 2. 업로드 디렉토리 유무 확인
                    {
                        if (DBUtil.bTestDbConnection())                         // 3. DB 접속 확인
                        {
                            if (VersionInfo.GetTableExist())                    // 4. 버전테이블 유무 확인
                            {
                                // For example, a setting of "0" skips the version comparison and
                                // allows login, while a missing, empty or "1" value runs the
                                // comparison below.
                                if (!NBUtil.StrEmptyChk(ConfigurationSettings.AppSettings["DB_Ver_Check"]) && !(ConfigurationSettings.AppSettings["DB_Ver_Check"].Equals("1")) )
                                {
                                    txt_mem_id.Enabled = true;
                                    txt_mem_pwd.Enabled = true;
                                    bReturn = true;
                                }
                                else
                                {
                                    VerCheck.VerCheck oVer = null;

                                    try
                                    {
                                        // If construction throws, oVer stays null and login is
                                        // allowed without any version comparison.
                                        oVer = new VerCheck.VerCheck();
                                    }
                                    catch
                                    { }

                                    if ( oVer != null )
                                    {
                                        string sResult = oVer.VersionCheck(VersionInfo.GetAppVersion(), VersionInfo.GetDbVersion());
                                        oVer.Dispose();

                                        // The suffix is compared after upper-casing, so a result
                                        // ending in ":ok" passes as well; any other result sends
                                        // the user to the upgrade page.
                                        if (sResult.ToUpper().EndsWith(":OK"))
                                        {
                                            txt_mem_id.Enabled = true;
                                            txt_mem_pwd.Enabled = true;
                                            bReturn = true;
                                        }
                                        else
                                        {
                                            sURL = sUpgradeURL;
                                        }
                                    }
                                    else
                                    {
                                        // VersionCheck
                                        txt_mem_id.Enabled = true;
                                        txt_mem_pwd.Enabled = true;
                                        bReturn = true;
                                    }

                                }                                
                            }
                            else
                            {
                                // A missing version table goes to SysInstall instead of the config
                                // page. Passing false avoids ending the response, and sURL stays
                                // empty, so no second redirect follows.
                                Response.Redirect("PelmeLorUpgrade/SysInstall.aspx", false);               
                            }
                        }
                        else
                        {
                            sURL = sInstallURL;
                        }
                    }
                    else
                    {
                        sURL = sInstallURL;
                    }
                }
                else
                {
                    sURL = sInstallURL;
                }

                // At most one redirect is issued per request, and bReturn is still false here.
                if (!NBUtil.StrEmptyChk(sURL))
                {
                    Response.Redirect(sURL, false);
                }
            }
            catch (Exception ex)
            {
                // An exception leaves bReturn false, so Page_Load does no further work.
                NBCmnUtil.ViewAlertMsg(Page, ex.Message);
            }

            return bReturn;
        }



		#region Web Form 디자이너에서 생성한 코드
		/// <summary>
		/// Hooks the Click and Load handlers during Init, before base.OnInit, so Page_Load and the
		/// submit handler are attached for this request.
		/// </summary>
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
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
            this.ibtn_login_ok.Click += new System.Web.UI.ImageClickEventHandler(this.ibtn_login_ok_Click);
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        /// <summary>
        /// A stored LID cookie both fills the ID box and re-checks the remember box, so leaving it
        /// ticked keeps the ID remembered.
        /// </summary>
        private void PrivDisplayLoginID()
        {
            if (Request.Cookies["LID"] != null)
            {
                txt_mem_id.Text = Request.Cookies["LID"].Value;
                chk_id_save.Checked = true;
            }
            else
            {
                txt_mem_id.Text = string.Empty;
                chk_id_save.Checked = false;
            }
        }

        /// <summary>
        /// Called only after a successful manager login. When ticked, the trimmed ID is saved with
        /// 1800 passed as its lifetime; when unticked, the cookie is removed.
        /// </summary>
        private void SaveLoginID()
        {
            if (chk_id_save.Checked)
            {
                NBCmnUtil.SaveCookiValue("LID", txt_mem_id.Text.Trim(), 1800);
            }
            else
            {
                NBCmnUtil.RemoveCookiValue("LID");
            }
        }



        /// <summary>
        /// Whitespace-only input counts as empty, but the trim applies only to this check, and the
        /// password comparison later uses the raw text.
        /// </summary>
        private bool DoFieldValidChk()
        {
            bool bReturn = false;
            if (txt_mem_id.Text.Trim().Length > 0 && txt_mem_pwd.Text.Trim().Length > 0)
            {
                bReturn = true;
            }
            return bReturn;
        }

        // Submit
        private void ibtn_login_ok_Click(object sender, ImageClickEventArgs e)
        {
            // Conn is released in the finally block even when a query throws.
            SqlConnection Conn = null;
            try
            {
                if (DoFieldValidChk())
                {
                    DBUtil.DBConnection(ref Conn);

                    bool bManager = false;
                    string sGuestNo = string.Empty;
                    string sPassWord = string.Empty;
                    int nCookieExpire = 0;


                    StringWriter SqlQry = null;
                    SqlQry = new StringWriter();
                        SqlQry.WriteLine("SELECT guest_no, mem_pwd");
                        SqlQry.WriteLine("FROM NB_MemberData ");
                        // The untrimmed ID goes through QryConvStr before it is placed in the
                        // WHERE clause.
                        SqlQry.WriteLine("WHERE mem_id = " + DBUtil.QryConvStr(txt_mem_id.Text,false));

                    SqlDataReader objDr = SqlHelper.ExecuteReader(Conn, CommandType.Text, SqlQry.ToString());

                    // Only the first matching row is read. An unknown ID leaves sGuestNo empty, so
                    // the block below is skipped and no message is set.
                    if (objDr.Read())
                    {
                        sGuestNo = objDr["guest_no"].ToString();
                        sPassWord = objDr["mem_pwd"].ToString();
                    }

                    Conn.Close();

                    if (!NBUtil.StrEmptyChk(sGuestNo))
                    {
                        // The stored password must equal the typed text exactly, including case
                        // and any spaces.
                        if (!NBUtil.StrEmptyChk(sPassWord) && sPassWord.Equals(txt_mem_pwd.Text))
                        {
                            if (sGuestNo.Equals(NBLib.SuperAdmin))
                            {
                                bManager = true;
                            }
                            else
                            {
                                SqlQry = new StringWriter();
                                // Single quotes in the member number are doubled before it is
                                // inlined as a string literal.
                                SqlQry.WriteLine("SELECT COUNT(*) FROM NB_GroupAdminInfo WHERE guest_no = '" + sGuestNo.Replace("'", "''") + "'");

                                // Any count above zero marks the member as a group admin.
                                int nCnt = int.Parse(SqlHelper.ExecuteScalar(Conn, CommandType.Text, SqlQry.ToString()).ToString());

                                if (nCnt > 0)
                                {
                                    bManager = true;
                                }
                            }
                        }


                        // A wrong password leaves bManager false and falls to the error message.
                        // Both cookies are passed nCookieExpire, which is still 0 here.
                        if (bManager)
                        {
                            //cookie
                            NBCmnUtil.SaveCookiValue("SYDENIX_MBNO", sGuestNo, nCookieExpire);

                            if (sGuestNo.Equals(NBLib.SuperAdmin))
                            {
                                NBCmnUtil.SaveCookiValue("SYDENIX_ADMINGROUP", "ALL", nCookieExpire);
                            }
                            else
                            {
                                // The group list is joined with commas, so groups {"A","B"} are
                                // stored as "A,B", while the super admin gets "ALL".
                                string[] sGroups = NBAdminUtil.GetAdminGroup(sGuestNo);
                                NBCmnUtil.SaveCookiValue("SYDENIX_ADMINGROUP", string.Join(",", sGroups), nCookieExpire);
                            }


                            // The ID is remembered or forgotten only after a successful login.
                            SaveLoginID();

                            // 메인으로 이동
                            NBCmnUtil.ViewMsgGoUrl(Page, sDefaultMainPage, "");
                        }
                        else
                        {
                            // Only the password box is cleared, so the ID stays filled in for a
                            // retry.
                            txt_mem_pwd.Text = string.Empty;
                            lbl_login_msg.Text = "아이디 / 비밀번호가 틀리거나, 관리자로 등록된 사용자가 아닙니다.";
                        }
                    }
                }
                else
                {
                    lbl_login_msg.Text = "아이디 / 비밀번호를 입력해 주세요.";
                }
            }
            catch ( Exception ex )
            {
                NBCmnUtil.ViewAlertMsg(Page, ex.Message);
            }
            finally
            {
                // Runs after success, failure or an exception alike.
                DBUtil.DBConnDispose(ref Conn);
            }
        }
	}
}
