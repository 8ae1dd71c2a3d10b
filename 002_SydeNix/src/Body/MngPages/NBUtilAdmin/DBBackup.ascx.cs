/*
 * Shows database size figures and a list of backup devices, and lets an admin make a backup to a
 * typed file path or delete a listed device. Page_Load rebuilds the figures and the list on every
 * request, postbacks included, then hands the start button to the auth check; click handlers run
 * after that and reload the list again. For a new backup, GetDeviceName takes the file name from
 * the path without its extension, optionally adding a timestamp, and DeviceNameAddTime puts that
 * name back into the typed folder with the typed extension. Both names go to
 * AdminQryLib.DBBackupMake together with the database name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using BoardLib;
using System.Data.SqlClient;

using SydeNix.Body.BoardMng;

namespace SydeNix.Body.MngPages.NBUtilAdmin
{
    /// <summary>
    /// DBBackup에 대한 요약 설명입니다.
    /// </summary>
    public class DBBackup : System.Web.UI.UserControl
    {
        /// <summary>
        /// These literals receive the database name, object count and the data, index and total
        /// sizes from DBStateLoad.
        /// </summary>
        protected Literal ltr_tbl_cnt;
        protected Literal ltr_index_size;
        protected Literal ltr_total_size;
        protected Literal ltr_database_name;
        protected Literal ltr_data;
        /// <summary>
        /// The full backup file path as the user types it; DoInputInit clears it after each delete
        /// or backup.
        /// </summary>
        protected TextBox txt_backup_file;
        protected DataGrid dBackupList;
        /// <summary>
        /// When checked, a yyyyMMddHHmmss timestamp is added to the device and file name.
        /// </summary>
        protected CheckBox chk_bkname_addtime;
        protected ImageButton ibtn_backup_start;

        /// <summary>
        /// The hosting BoardMng page, used for the title label and the auth-deny panel.
        /// </summary>
        private BoardMng.BoardMng objParentPage;

        #region Page Events
        private void Page_Load(object sender, EventArgs e)
        {
            objParentPage       = (BoardMng.BoardMng)Parent.Page;
            NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "DB 백업", false);

            // Runs on postbacks as well, so both loads happen before any click handler on the same
            // request.
            DBStateLoad();
            BackupListLoad();

            Panel pnlAuthError      = (Panel)objParentPage.FindControl("pnl_auth_deny");
            // No group code is given because the backup role is not tied to a board group.
            NBAdminUtil.DisplayAdminAuth("", NBLib.MngAuthRole.DBBackUp, ibtn_backup_start, pnlAuthError);
        }

        /// <summary>
        /// Called from InitializeComponent during OnInit, so the handlers are attached before
        /// ASP.NET raises postback events.
        /// </summary>
        private void DoPageEventSet()
        {
            this.dBackupList.DeleteCommand  += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dBackupList_DeleteCommand);
            this.dBackupList.ItemDataBound  += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dBackupList_ItemDataBound);
            this.ibtn_backup_start.Click    += new System.Web.UI.ImageClickEventHandler(this.ibtn_backup_start_Click);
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
            DoPageEventSet();
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion

        #region Method
        // 백업 목록 출력
        private void BackupListLoad()
        {
            SqlConnection dbSqlConn     = null;
            try
            {
                DBUtil.DBConnection(ref dbSqlConn);

                DataSet myDs            = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, AdminQryLib.DBBackupList());
                if (myDs != null)
                {
                    // Keeps only devices whose description contains "backup", sorted by device
                    // name; others never appear in the grid.
                    DataRow[] orgDtRows = myDs.Tables[0].Select("description like '%backup%'", "device_name asc");

                    // Copies just the two columns the grid needs, as strings, into a fresh table.
                    DataTable dtgoList  = new DataTable("BackupList");
                    dtgoList.Columns.Add("device_name", typeof(string));
                    dtgoList.Columns.Add("physical_name", typeof(string));

                    DataRow dr;
                    foreach (DataRow myDr in orgDtRows)
                    {
                        dr                      = dtgoList.NewRow();
                        dr["device_name"]       = myDr["device_name"].ToString();
                        dr["physical_name"]     = myDr["physical_name"].ToString();
                        dtgoList.Rows.Add(dr);
                    }

                    dBackupList.DataSource      = dtgoList;
                    dBackupList.DataBind();
                }
            }
            catch (Exception se)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, se.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }
        }

        //목록 버튼 스타일 지정
        private void dBackupList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Every Button in every cell of each bound item, header and footer included, gets the
            // GridButton style.
            foreach (TableCell tc in e.Item.Cells)
            {
                foreach (Control ctr in tc.Controls)
                {
                    if (ctr is System.Web.UI.WebControls.Button)
                    {
                        System.Web.UI.WebControls.Button btn = (System.Web.UI.WebControls.Button)ctr;

                        btn.CssClass = "GridButton";
                    }
                }
            }
        }

        //백업파일 삭제버튼 클릭
        private void dBackupList_DeleteCommand(object source, DataGridCommandEventArgs e)
        {
            SqlConnection dbSqlConn     = null;
            try
            {
                DBUtil.DBConnection(ref dbSqlConn);

                // The first cell's trimmed text is what AdminQryLib.DBBackupDelete receives; a
                // blank cell skips the delete.
                string sValue = e.Item.Cells[0].Text.Trim();
                if (sValue.Trim().Length > 0)
                {
                    // 결과값을 반환하지 않을 경우 -1
                    SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, AdminQryLib.DBBackupDelete(sValue));

                    // The list is rebuilt after the delete so the removed device disappears on
                    // this same response.
                    BackupListLoad();

                    DoInputInit();
                }
            }
            catch (Exception se)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, se.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }
        }

        //DB상태보기
        private void DBStateLoad()
        {
            SqlConnection dbSqlConn     = null;
            try
            {
                DBUtil.DBConnection(ref dbSqlConn);

                // The code expects three tables in order: database name, space figures and object
                // count.
                DataSet myDs            = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, AdminQryLib.DBBackupState());

                if (myDs != null)
                {
                    DataTable dtDbName  = myDs.Tables[0];
                    DataTable dtSpace   = myDs.Tables[1];
                    DataTable dtObjCnt  = myDs.Tables[2];

                    // Only the first cell of each table is read; the space cells are cut at the
                    // first space, so a trailing unit word is dropped before long.Parse.
                    string sDBName              = dtDbName.Rows[0][0].ToString();
                    int    iDBObjCnt            = int.Parse(dtObjCnt.Rows[0][0].ToString());

                    //이 객체에 할당된 데이터(DB테이블)크기
                    long iDataLen   = long.Parse(dtSpace.Rows[0][1].ToString().Split(' ')[0]);

                    //이 객체에 대한 인덱스들에 의해 소비된 공간의 전체 크기
                    long iIndexLen  = long.Parse(dtSpace.Rows[0][2].ToString().Split(' ')[0]);

                    //데이터와 인덱스의 전체 크기
                    long iTotalLen  = iDataLen + iIndexLen;

                    // "#,##0" adds group separators for the current culture, e.g. 1234567 shows as
                    // 1,234,567, and zero shows as 0.
                    ltr_database_name.Text  = sDBName;
                    ltr_tbl_cnt.Text        = iDBObjCnt.ToString("#,##0");

                    ltr_data.Text           = iDataLen.ToString("#,##0");
                    ltr_index_size.Text     = iIndexLen.ToString("#,##0");
                    ltr_total_size.Text     = iTotalLen.ToString("#,##0");
                }
            }
            catch (Exception se)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, se.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }
        }
        
        // 실제 파일명에 시간이 삽입된 전체 경로 구하기
        private string DeviceNameAddTime(string sSrcValue, string sDeviceName)
        {
            string sReturn      = string.Empty;
            if (sSrcValue != null && sSrcValue.Trim().Length > 0 && sDeviceName != null && sDeviceName.Trim().Length > 0)
            {
                // 물리이름 뒷부분의 백업파일명을 실제 파일명으로 교체
                if (sSrcValue.LastIndexOf("\\") > 0 && sSrcValue.LastIndexOf(".") > 0)
                {
                    string sPath        = sSrcValue.Substring(0, sSrcValue.LastIndexOf("\\"));
                    string sAttach      = sSrcValue.Substring(sSrcValue.LastIndexOf("."), sSrcValue.Length - sSrcValue.LastIndexOf("."));

                    // Keeps the typed folder and extension but swaps in the device name, e.g.
                    // C:\bk\nb.bak with device "nb" gives C:\bk\nb.bak again.
                    sReturn             = sPath + "\\" + sDeviceName + sAttach;
                    
                }
            }

            return sReturn;
        }

        // 백업요하는 파일명을 만들
        private string GetDeviceName(string sSrcValue, bool bTimeAddChk)
        {
            string sReturn      = string.Empty;
            if (sSrcValue != null && sSrcValue.Trim().Length > 0)
            {
                // Splits on backslashes and works on the last segment, the file name.
                string[] tmpArr = sSrcValue.Split('\\');
                if (tmpArr.Length > 0)
                {
                    // 파일명 뒷부분을 뽑아냄
                    string sTmpRet  = tmpArr[tmpArr.Length - 1];
                    // A file name without a dot makes Substring throw, and the click handler's
                    // catch shows the message.
                    if (sTmpRet.Trim().Length > 0)
                    {
                        // 확장자명( .mdf 따위)을 뺀 파일명을 뽑아냄
                        sReturn     = sTmpRet.Substring(0, sTmpRet.LastIndexOf("."));
                        if (sReturn.Trim().Length > 0)
                        {
                            // 시간값을 붙이려는 체크일 경우
                            if (bTimeAddChk)
                            {
                                // 시간값 생성
                                sReturn     += DateTime.Now.ToString("yyyyMMddHHmmss");
                            }
                        }
                    }
                }
            }
            return sReturn;
        }

        //백업시작초기화
        private void DoInputInit()
        {
            // Resets the form so the next backup starts from empty input with no timestamp.
            txt_backup_file.Text        = string.Empty;
            chk_bkname_addtime.Checked  = false;
        }

        //디비 백업
        private void ibtn_backup_start_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Blank input does nothing, not even an alert.
            if (txt_backup_file.Text.Trim().Length > 0)
            {
                SqlConnection dbSqlConn     = null;
                try
                {
                    DBUtil.DBConnection(ref dbSqlConn);

                    //생성할 백업 파일경로
                    string value            = txt_backup_file.Text.Trim();
                    // Computed first because DeviceNameAddTime reuses it, so a timestamp ends up
                    // in both the device name and the file name.
                    string DeviceName       = GetDeviceName(value, chk_bkname_addtime.Checked);
                    string DeviceFullName   = DeviceNameAddTime(value, DeviceName);

                    // When either name comes out empty, no backup runs, but the list is still
                    // reloaded and the form cleared.
                    if (DeviceName.Trim().Length > 0 && DeviceFullName.Trim().Length > 0)
                    {
                        // NBUtil.GetDBName supplies the database to back up.
                        SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, AdminQryLib.DBBackupMake(NBUtil.GetDBName(), DeviceName, DeviceFullName));
                    }

                    BackupListLoad();
                    
                    DoInputInit();
                }
                catch (Exception se)
                {
                    NBCmnUtil.ViewAlertMsg(this.Page, se.Message);
                }
                finally
                {
                    DBUtil.DBConnDispose(ref dbSqlConn);
                }
            }
        }
        #endregion
    }
}
