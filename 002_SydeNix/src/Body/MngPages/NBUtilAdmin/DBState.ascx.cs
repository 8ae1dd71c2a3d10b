/*
 * Lists each object returned by AdminQryLib.DBObjectList in a grid, with its name, creation date
 * and the row count, data size and index size from a separate space query per object. The list is
 * rebuilt on every load, postbacks included, using one connection for all queries.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using BoardLib;

using SydeNix.Body.BoardMng;
using System.Data.SqlClient;

namespace SydeNix.Body.MngPages.NBUtilAdmin
{
    /// <summary>
    /// DBState에 대한 요약 설명입니다.
    /// </summary>
    public class DBState : System.Web.UI.UserControl
    {
        /// <summary>
        /// Bound to a table whose columns are all strings, so values appear as the text the queries
        /// returned.
        /// </summary>
        protected DataGrid dObjList;

        private BoardMng.BoardMng objParentPage;

        #region Page Events
        private void Page_Load(object sender, EventArgs e)
        {
            objParentPage   = (BoardMng.BoardMng)Parent.Page;
            NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "DB 상태보기", false);

            DBStateLoad();
        }

        #endregion

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion

        #region Method

        //DB상태보기
        private void DBStateLoad()
        {
            SqlConnection dbSqlConn     = null;
            try
            {
                DBUtil.DBConnection(ref dbSqlConn);

                DataSet myDs            = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, AdminQryLib.DBObjectList());
                if (myDs != null)
                {
                    // Each row must have name and crdate columns; both are copied as text.
                    DataRowCollection dtObjRows = myDs.Tables[0].Rows;

                    DataTable dtgObjList        = new DataTable("DBObjList");
                    dtgObjList.Columns.Add("name", typeof(string));
                    dtgObjList.Columns.Add("rows", typeof(string));
                    dtgObjList.Columns.Add("data", typeof(string));
                    dtgObjList.Columns.Add("index_size", typeof(string));
                    dtgObjList.Columns.Add("crdate", typeof(string));

                    DataRow tmpRow;

                    foreach (DataRow dr in dtObjRows)
                    {
                        tmpRow              = dtgObjList.NewRow();

                        tmpRow["name"]      = dr["name"].ToString();
                        tmpRow["crdate"]    = dr["crdate"].ToString();

                        // One extra query per object, so N objects mean N+1 queries on the same
                        // connection.
                        DataSet ds2  = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, AdminQryLib.DBObjectSpaceUsed(dr["name"].ToString()));
                        if (ds2 != null)
                        {
                            // Only the first row of the first table is read; when ds2 is null the
                            // three cells stay empty.
                            tmpRow["rows"]          = ds2.Tables[0].Rows[0]["rows"].ToString();
                            tmpRow["data"]          = ds2.Tables[0].Rows[0]["data"].ToString();
                            tmpRow["index_size"]    = ds2.Tables[0].Rows[0]["index_size"].ToString();
                        }

                        // Rows are added one by one, and the grid is bound only after every object
                        // has been read.
                        dtgObjList.Rows.Add(tmpRow);
                    }

                    dObjList.DataSource     = dtgObjList;
                    dObjList.DataBind();
                }
            }
            catch (Exception se)
            {
                // Any failure, such as a space query that returns no row, stops the whole list
                // before binding and shows the message instead.
                NBCmnUtil.ViewAlertMsg(this.Page, se.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }
        }
        #endregion
    }
}
