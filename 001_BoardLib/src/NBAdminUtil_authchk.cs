/*
 * Performs authorization checks for admin pages, driven by a cookie value read through
 * NBCmnUtil.GetCookieValue. When that value equals NBLib.SuperAdmin, ChkGroupAdmin and
 * ChkAdminAuth grant access without touching the database. Otherwise, ChkGroupAdmin and
 * ChkAdminAuth count matching rows in NB_GroupAdminInfo, and ChkAdminAuth also joins
 * NB_AuthGroupInfo_Detail. In both checks, any count above zero grants access. DisplayAdminAuth
 * turns the ChkAdminAuth result into control visibility. DoLoadGroupList fills a group list and
 * then applies the curr_group_code cookie. Each database method opens and disposes its own
 * connection and rethrows errors to the caller.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace BoardLib
{
    /// <summary>
    /// 管理者操作用 便利関数
    /// </summary>
    public partial class NBAdminUtil
    {

        /// <summary>
        /// スーパー管理者かどうか調べる
        /// </summary>
        /// <returns></returns>
        public static bool isSuperAdmin()
        {
            // The result depends only on the cookie value; no database lookup is made.
            return NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin) ? true : false;
        }

        /// <summary>
        /// さっふに権限が与えられているグループの一覧を得る
        /// </summary>
        public static string[] GetAdminGroup(string sGuestNo)
        {
            SqlConnection Connection = null;
            string[] gAdminGroup = null;

            try
            {
                DBUtil.DBConnection(ref Connection);
                StringWriter sbLogQry = new StringWriter();
                // Group codes come back in ascending order, one array entry per row of
                // NB_GroupAdminInfo for this guest_no.
                sbLogQry.WriteLine("SELECT group_code FROM NB_GroupAdminInfo WHERE guest_no = " + DBUtil.QryConvStr(sGuestNo, false) + " ORDER BY group_code ASC");
                DataSet ds = SqlHelper.ExecuteDataset(Connection, CommandType.Text, sbLogQry.ToString());

                if (ds != null)
                {
                    DataTable dt = ds.Tables[0];
                    // With no rows, or no DataSet, gAdminGroup stays null rather than becoming an
                    // empty array, so callers must test for null.
                    if (dt.Rows.Count > 0)
                    {
                        gAdminGroup = new string[dt.Rows.Count];
                        for (int i = 0; i < dt.Rows.Count; i++) gAdminGroup[i] = dt.Rows[i]["group_code"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                DBUtil.DBConnDispose(ref Connection);
            }

            return gAdminGroup;
        }

        /// <summary>
        /// SQL文字列リテラル用に引用符をエスケープする
        /// </summary>
        private static string QryEscStr(string sValue)
        {
            // Doubling single quotes keeps the value inside the surrounding quotes, e.g. O'Brien
            // becomes O''Brien. Null becomes an empty string.
            return sValue == null ? string.Empty : sValue.Replace("'", "''");
        }

        /// <summary>
        /// 現在ログインしている会員がグループ管理者かどうかを調べる
        /// </summary>
        /// <param name="sGroupCode"></param>
        /// <returns></returns>
        public static bool ChkGroupAdmin(string sGroupCode)
        {
            bool bGroupAdmin = false;

            // The super-admin shortcut skips the query, so such a login is a group admin for any
            // group code, even one not in the table.
            if (NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin))
                bGroupAdmin = true;
            else
            {
                SqlConnection Connection = null;

                try
                {
                    DBUtil.DBConnection(ref Connection);
                    StringWriter sbLogQry = new StringWriter();
                    // Only rows with group_admin '1' for this exact group code and the cookie's
                    // guest_no count. Any count above zero means group admin.
                    sbLogQry.WriteLine("SELECT COUNT(*) FROM NB_GroupAdminInfo WHERE group_code = '" + QryEscStr(sGroupCode) + "' AND guest_no = " + DBUtil.QryConvStr(NBCmnUtil.GetCookieValue("SYDENIX_MBNO"), false) + " AND group_admin = '1'");
                    int nCount = Convert.ToInt16(SqlHelper.ExecuteScalar(Connection, CommandType.Text, sbLogQry.ToString()));

                    if (nCount > 0)
                        bGroupAdmin = true;
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    DBUtil.DBConnDispose(ref Connection);
                }
            }

            return bGroupAdmin;
        }

        /// <summary>
        /// 管理グループでログインしている管理者が、この権限を持っているかを調べる
        /// </summary>
        /// <param name="sGroupCode"></param>
        /// <param name="sAuthCode"></param>
        /// <returns></returns>
        public static bool ChkAdminAuth(string sGroupCode, string sAuthCode)
        {
            bool bAuthOK = false;

            if (NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin))
                bAuthOK = true;
            else
            {
                SqlConnection Connection = null;

                try
                {
                    DBUtil.DBConnection(ref Connection);
                    StringWriter sbLogQry = new StringWriter();
                    sbLogQry.WriteLine("SELECT ");
                    sbLogQry.WriteLine("	COUNT(*)");
                    // Allowed authorities come from the row's allow_authgroup_code, joined to
                    // detail rows of the same group that carry the requested auth_code.
                    sbLogQry.WriteLine("FROM NB_GroupAdminInfo a, NB_AuthGroupInfo_Detail b");
                    sbLogQry.WriteLine("WHERE");
                    sbLogQry.WriteLine("	a.allow_authgroup_code = b.authgroup_code AND a.group_code = b.group_code AND ");
                    // LIKE with a trailing % matches any group code beginning with sGroupCode,
                    // e.g. A1 also matches A10. An empty code matches every group.
                    sbLogQry.WriteLine("	a.group_code LIKE '" + QryEscStr(sGroupCode) + "%' AND");
                    sbLogQry.WriteLine("	a.guest_no = " + DBUtil.QryConvStr(NBCmnUtil.GetCookieValue("SYDENIX_MBNO"), false) + " AND");
                    sbLogQry.WriteLine("	b.auth_code = '" + QryEscStr(sAuthCode) + "' AND");
                    // Deny wins over allow for the same group and guest. If that row's
                    // deny_authgroup_code also lists the auth code, the row is excluded. Access
                    // can then come only from another matched group.
                    sbLogQry.WriteLine("	b.auth_code NOT IN ");
                    sbLogQry.WriteLine("	(");
                    sbLogQry.WriteLine("		SELECT ");
                    sbLogQry.WriteLine("			d.auth_code ");
                    sbLogQry.WriteLine("		FROM");
                    sbLogQry.WriteLine("			NB_GroupAdminInfo c, NB_AuthGroupInfo_Detail d");
                    sbLogQry.WriteLine("		WHERE");
                    sbLogQry.WriteLine("			c.deny_authgroup_code = d.authgroup_code AND c.group_code = d.group_code AND ");
                    sbLogQry.WriteLine("			c.group_code = a.group_code AND c.guest_no = a.guest_no");
                    sbLogQry.WriteLine("	)");

                    // The count covers all matched groups, so one group that grants the authority
                    // without denying it is enough for true.
                    int nCount = Convert.ToInt16(SqlHelper.ExecuteScalar(Connection, CommandType.Text, sbLogQry.ToString()));

                    if (nCount > 0)
                        bAuthOK = true;
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    DBUtil.DBConnDispose(ref Connection);
                }
            }

            return bAuthOK;
        }

        #region 다른 유틸과 중복
        public static void DoLoadGroupList(DropDownList ddlGroupCode)
        {
            SqlConnection Connection = null;

            try
            {
                DBUtil.DBConnection(ref Connection);
                DataSet ds = SqlHelper.ExecuteDataset(Connection, CommandType.Text, AdminQryLib.GroupList());
                if (ds != null)
                {
                    ddlGroupCode.DataSource = ds;
                    ddlGroupCode.DataTextField = "group_name";
                    ddlGroupCode.DataValueField = "group_code";
                    ddlGroupCode.DataBind();
                    // Binding shows group_name and stores group_code. If nothing is selected yet,
                    // the first item becomes the default.
                    if (ddlGroupCode.Items.Count > 0 && ddlGroupCode.SelectedIndex < 0) ddlGroupCode.SelectedIndex = 0;

                    // The cookie value goes to NBCmnUtil.DdlLst_Chk only after the default
                    // selection, and only when the cookie exists and is nonempty.
                    if (HttpContext.Current.Request.Cookies["curr_group_code"] != null && !NBUtil.StrEmptyChk(HttpContext.Current.Request.Cookies["curr_group_code"].Value))
                        NBCmnUtil.DdlLst_Chk(ddlGroupCode, HttpContext.Current.Request.Cookies["curr_group_code"].Value);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                DBUtil.DBConnDispose(ref Connection);
            }
        }

        /// <summary>
        /// The ListBox overload repeats the DropDownList steps exactly: bind, default to the first
        /// item, then apply the curr_group_code cookie.
        /// </summary>
        public static void DoLoadGroupList(ListBox ddlGroupCode)
        {
            SqlConnection Connection = null;

            try
            {
                DBUtil.DBConnection(ref Connection);
                DataSet ds = SqlHelper.ExecuteDataset(Connection, CommandType.Text, AdminQryLib.GroupList());
                if (ds != null)
                {
                    ddlGroupCode.DataSource = ds;
                    ddlGroupCode.DataTextField = "group_name";
                    ddlGroupCode.DataValueField = "group_code";
                    ddlGroupCode.DataBind();
                    if (ddlGroupCode.Items.Count > 0 && ddlGroupCode.SelectedIndex < 0) ddlGroupCode.SelectedIndex = 0;

                    if (HttpContext.Current.Request.Cookies["curr_group_code"] != null && !NBUtil.StrEmptyChk(HttpContext.Current.Request.Cookies["curr_group_code"].Value))
                        NBCmnUtil.DdlLst_Chk(ddlGroupCode, HttpContext.Current.Request.Cookies["curr_group_code"].Value);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                DBUtil.DBConnDispose(ref Connection);
            }
        }
        #endregion

        public static void DisplayAdminAuth(string sGroupCode, string sGroupRole, System.Web.UI.WebControls.ImageButton btnSaveBtn, Panel pnlError)
        {
            // sGroupRole is passed to ChkAdminAuth as the auth code, so it must be an auth_code
            // value rather than a role name.
            bool bAuthOK = ChkAdminAuth(sGroupCode, sGroupRole);
            // Either control may be null and is then left alone. The save button shows only when
            // access is granted, and the error panel only when it is not.
            if (btnSaveBtn != null) btnSaveBtn.Visible = bAuthOK;
            if (pnlError != null) pnlError.Visible = bAuthOK ? false : true;
        }

        /// <summary>
        /// 管理者ログインしているか、ログインしている会員にグループコードがセットされているかを
        /// 同時に調べる
        /// </summary>
        public static bool isAdminLogin()
        {
            bool isAdminLogin = false;
            // True only when both cookies hold nonempty values. Neither value is checked against
            // the database here.
            return isAdminLogin = !NBUtil.StrEmptyChk(NBCmnUtil.GetCookieValue("SYDENIX_MBNO")) && !NBUtil.StrEmptyChk(NBCmnUtil.GetCookieValue("SYDENIX_ADMINGROUP")) ? true : false;
        }

        /// <summary>
        /// 그룹명 가져오기
        /// </summary>
        public static string GetGroupName(string sGroupCode)
        {
            string sGroupName = string.Empty;

            // The query text comes from AdminQryLib.GetGroupName, and DBUtil.RunDBToScalar runs
            // it, so no connection handling is needed here.
            sGroupName = DBUtil.RunDBToScalar(CommandType.Text, AdminQryLib.GetGroupName(sGroupCode));

            return sGroupName;
        }
    }
}
