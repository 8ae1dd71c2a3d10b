/*
 * Reports the application's version and reads the schema version from the database, so the two can
 * be compared. The application version is a constant. Both database methods open a connection
 * through DBUtil, run scalar queries through SqlHelper, and release the connection in a finally
 * block. They swallow every exception, so callers get a fallback value instead of an error.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace BoardLib{
    public class VersionInfo{
        
        public VersionInfo(){
        }



        /// <summary>
        /// The value is fixed in code and needs no database access.
        /// </summary>
        public static string GetAppVersion(){
            return "2.7.000";
        }        
        



        /// <summary>
        /// On any failure this returns an empty string, never an exception.
        /// </summary>
        public static string GetDbVersion(){
            SqlConnection myConnection = null;
            string ver = string.Empty;
            try{
                DBUtil.DBConnection(ref myConnection);
                
                string sql = "SELECT db_ver FROM NB_ApplicationCfg WHERE app_id = 1";

                ver = SqlHelper.ExecuteScalar(myConnection, CommandType.Text, sql).ToString();
            }catch{
            }finally{
                DBUtil.DBConnDispose(ref myConnection);
            }
            return ver;
        }



        public static bool GetTableExist(){
            SqlConnection myConnection = null;
            bool checkExist = false;
            try{
                string sql = string.Empty;
                int cnt = 0;
                DBUtil.DBConnection(ref myConnection);
                // The leading wildcard also matches any object whose name merely ends in
                // NB_ApplicationCfg.
                sql = "SELECT COUNT([name]) FROM sysobjects WHERE [name] LIKE '%NB_ApplicationCfg'";
                cnt = int.Parse(SqlHelper.ExecuteScalar(myConnection, CommandType.Text, sql).ToString());
                // The row count runs only after the table is found, because querying a missing
                // table would throw.
                if(cnt > 0){
                    cnt = 0;
                    sql = "SELECT COUNT(*) FROM NB_ApplicationCfg";
                    cnt = int.Parse(SqlHelper.ExecuteScalar(myConnection, CommandType.Text, sql).ToString());
                    // The result is true only when the table exists and holds at least one row.
                    if(cnt > 0){
                        checkExist = true;
                    }
                }
            }catch{
                checkExist = false;
            }finally{
                DBUtil.DBConnDispose(ref myConnection);
            }
            return checkExist;
        }
    }
}
