/*
 * Reads board and group identifiers from the query string, sets admin page titles, and runs an
 * install script against the database. InstallQryExec cuts the script at each "-- end --" marker
 * and passes every nonblank chunk, in order, to RepeatQry. A chunk containing #RepeatTable# runs
 * once per table that GetObjectName finds, with the placeholder replaced; any other chunk runs as
 * is. The forms-authentication sign-out happens only after the chunks succeed. Each database
 * method opens its own connection through DBUtil.DBConnection and releases it with
 * DBUtil.DBConnDispose in a finally block.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace BoardLib
{
    /// <summary>
    /// 管理者操作用 便利関数
    /// </summary>
    public partial class NBAdminUtil
    {
        public NBAdminUtil()
        {
        }

        #region 共通便利関数

        /// <summary>
        /// Boardで必須な要求文字を得る
        /// </summary>
        /// <param name="gBoardName"></param>
        /// <param name="gBoardNo"></param>
        public static void GetReqStr(ref string gBoardName, ref string gBoardNo)
        {
            // A query-string value overrides the caller's value only when it is nonempty, so a
            // value passed in by ref survives a request that omits bnm or bno. Only bnm is
            // URL-decoded.
            if (!NBUtil.StrEmptyChk(HttpContext.Current.Request.QueryString["bnm"])) gBoardName = HttpContext.Current.Server.UrlDecode(HttpContext.Current.Request.QueryString["bnm"]);
            if (!NBUtil.StrEmptyChk(HttpContext.Current.Request.QueryString["bno"])) gBoardNo = HttpContext.Current.Request.QueryString["bno"];

            // The exception is raised when either value is still empty after both the query string
            // and the caller's value have been tried.
            if (NBUtil.StrEmptyChk(gBoardName) || NBUtil.StrEmptyChk(gBoardNo))
                throw new Exception("올바른 게시판 정보가 아닙니다.");
        }

        /// <summary>
        /// グループ管理クエリで必要な文字を得る
        /// </summary>
        /// <param name="gGroupNo"></param>
        public static void GetReqStr(ref string gGroupNo)
        {
            // gno replaces gGroupNo only when present, and the exception follows only if neither
            // source supplied a value.
            if (!NBUtil.StrEmptyChk(HttpContext.Current.Request.QueryString["gno"])) gGroupNo = HttpContext.Current.Request.QueryString["gno"];
            if (NBUtil.StrEmptyChk(gGroupNo))
                throw new Exception("올바른 그룹 정보가 아닙니다.");
        }

        /// <summary>
        /// 管理者画面のページタイトルを設定
        /// </summary>
        /// <param name="lblPageName"></param>
        /// <param name="sPageName"></param>
        public static void view_pagetitle(Label lblPageName, string sPageName, bool bSub)
        {
            // With bSub the name is appended to the current label text, e.g. "Boards" and "List"
            // give "Boards : List", and a second call appends again. Without bSub the text is
            // replaced.
            if (bSub)
                lblPageName.Text += " : " + sPageName;
            else
                lblPageName.Text = sPageName;
        }

        /// <summary>
		/// 초기 SQL문 실행
		/// comment '-- end --' position of a stored procedure
		/// </summary>
        public static bool InstallQryExec(string sExeQry)
        {
            bool isSuccess = false;
            try
            {
                if (!NBUtil.StrEmptyChk(sExeQry))
                {
                    SqlConnection Connection = null;

                    try
                    {
                        bool isQyrSucc = false;
                        DBUtil.DBConnection(ref Connection);
                        // Splitting on the marker yields the text between markers. The piece after
                        // the last marker is usually blank and is skipped by the check below.
                        string[] sQryList = Regex.Split(sExeQry, "-- end --");
                        foreach (string sQry in sQryList)
                        {
                            if (!NBUtil.StrEmptyChk(sQry))
                            {
                                // Each chunk runs through RepeatQry on its own connection, so an
                                // exception in one chunk stops the remaining chunks and reaches
                                // the caller.
                                if (RepeatQry(sQry))
                                    isQyrSucc = true;
                                else
                                {
                                    isQyrSucc = false;
                                    break;
                                }
                            }
                        }

                        // If every chunk was blank, isQyrSucc stays false, so there is no sign-out
                        // and the method returns false.
                        if (isQyrSucc)
                        {
                            FormsAuthentication.SignOut();
                            isSuccess = true;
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
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return isSuccess;
        }

        /// <summary>
        /// クエリを繰り返しながら、「テーブル名」を取得して実行する
        /// </summary>
        public static bool RepeatQry(string sQry)
        {
            bool isSuccess = false;
            SqlConnection Connection = null;

            try
            {
                DBUtil.DBConnection(ref Connection);

                if (sQry.IndexOf("#RepeatTable#") > -1)
                {
                    ArrayList aTableNames = GetObjectName();
                    string sExeQry = string.Empty;
                    string[] sTableName;
                    foreach (string sTemp in aTableNames)
                    {
                        // Only the last underscore-separated segment replaces the placeholder,
                        // e.g. NB_BoardData_free splits into NB, BoardData and free, giving free.
                        sTableName = sTemp.Split('_');

                        // When GetObjectName returns no tables, nothing runs for this chunk, and
                        // it still counts as successful.
                        sExeQry = sQry.Replace("#RepeatTable#", sTableName[sTableName.Length - 1]);
                        SqlHelper.ExecuteNonQuery(Connection, CommandType.Text, sExeQry);
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(Connection, CommandType.Text, sQry);
                }
                isSuccess = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                DBUtil.DBConnDispose(ref Connection);
            }
            return isSuccess;
        }

        /// <summary>
        /// 데이터 베이스안에 테이블명을 받아온다.
        /// </summary>
        public static ArrayList GetObjectName()
        {
            ArrayList aTable = new ArrayList();
            SqlConnection Connection = null;

            try
            {
                DBUtil.DBConnection(ref Connection);

                // xtype 'U' limits sysobjects to user tables. Ordering by name fixes the order in
                // which RepeatQry expands a chunk.
                string sQry = @"SELECT [name] FROM sysobjects WHERE xtype = 'U' AND [name] like 'NB_BoardData_%' ORDER BY [name] ASC";
                SqlDataReader reader = SqlHelper.ExecuteReader(Connection, CommandType.Text, sQry);
                while (reader.Read())
                {
                    aTable.Add(reader.GetString(0));
                }
            }
            catch
            {
            }
            finally
            {
                DBUtil.DBConnDispose(ref Connection);
            }

            // Errors while connecting or reading are swallowed, so this list may be partial or
            // empty rather than an exception reaching the caller.
            return aTable;
        }
        #endregion
    }
}
