/*
 * Shows how much disk space the upload root's subfolders use, and on an admin button click
 * reconciles attachment records with the files on disk, in both directions. Page_Load measures the
 * folders through GetUploadStateLoad, which resets the shared nFileSize total and fills it through
 * the recursive GetFolderSize. The click handler goes through each file table the database lists.
 * It deletes rows whose file name has no matching file in that table's folder, then deletes files
 * that no row names. Both counts are shown when it finishes.
 */
namespace SydeNix.Body.MngPages.NBUtilAdmin
{
    using BoardLib;
    using SydeNix.Body;
    using SydeNix.Body.BoardMng;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class FileArrange : UserControl
    {
        protected Literal ltr_fileup_root_path;
        protected Literal ltr_total_size;
        /// <summary>
        /// Set on each Load from the hosting page, which must be a BoardMng or the cast throws.
        /// </summary>
        private BoardMng objParentPage;
        /// <summary>
        /// Running byte total shared by GetUploadStateLoad and GetFolderSize; it must be zeroed
        /// before each measurement because GetFolderSize only adds to it.
        /// </summary>
        protected long nFileSize = 0L;
        protected ImageButton imgbtn_arrange_start;
        protected Literal ltr_dbclear_result;
        protected Literal ltr_folderclear_result;
        protected PlaceHolder PlaceHolder1;

        private void DoPageEventSet()
        {
            this.imgbtn_arrange_start.Click += new ImageClickEventHandler(this.imgbtn_arrange_start_Click);
        }

        /// <summary>
        /// Adds up the file lengths in each given directory and then recurses into its children, so
        /// files at every depth below the starting directories are counted.
        /// </summary>
        private void GetFolderSize(DirectoryInfo[] dirSrc)
        {
            foreach (DirectoryInfo info in dirSrc)
            {
                foreach (FileInfo info2 in info.GetFiles())
                {
                    this.nFileSize += info2.Length;
                }
                if (info.GetDirectories().Length > 0)
                {
                    this.GetFolderSize(info.GetDirectories());
                }
            }
        }

        private void GetUploadStateLoad()
        {
            string uploadRootPath = NBUtil.GetUploadRootPath();
            this.ltr_fileup_root_path.Text = uploadRootPath;
            DirectoryInfo dirSrc = new DirectoryInfo(uploadRootPath);
            if (dirSrc != null)
            {
                this.nFileSize = 0L;
                // Starts from the root's subdirectories, so only files inside them are counted,
                // not files placed directly in the root.
                this.GetFolderSize(dirSrc.GetDirectories());
                if (this.nFileSize > 0L)
                {
                    // Bytes to megabytes, e.g. 1,572,864 / 1024 / 1024 = 1.5, which is shown as
                    // "1.5 MB".
                    double num = this.nFileSize / 1024.0 / 1024.0;
                    this.ltr_total_size.Text = Math.Round(num, 2).ToString("#,###.##") + " MB";
                }
                else
                {
                    this.ltr_total_size.Text = "0 MB";
                }
            }
        }

        private void imgbtn_arrange_start_Click(object sender, ImageClickEventArgs e)
        {
            SqlConnection connection = null;
            try
            {
                int num2;
                DBUtil.DBConnection(ref connection);
                DataSet set = SqlHelper.ExecuteDataset(connection, CommandType.Text, AdminQryLib.GetFileTableList());
                DataTable table = set.Tables[0];
                connection.Close();
                int num3 = 0;
                int num4 = 0;
                foreach (DataRow row in table.Rows)
                {
                    string[] files;
                    num2 = 0;
                    string s = row["name"].ToString();
                    // The folder name is the table name with "_FileData_" swapped for
                    // "_BoardData_", e.g. "A_FileData_B" maps to "A_BoardData_B".
                    string newValue = s.Replace("_FileData_", "_BoardData_");
                    DataSet set2 = SqlHelper.ExecuteDataset(connection, CommandType.Text, AdminQryLib.GetBoardFiles(s));
                    DataTable table2 = set2.Tables[0];
                    connection.Close();
                    // Throws if the folder does not exist. The catch then shows the message, and
                    // rows already cleared for earlier tables stay cleared.
                    files = Directory.GetFiles(NBUtil.GetUploadRootPath() + @"\" + newValue);
                    foreach (DataRow row2 in table2.Rows)
                    {
                        bool flag = false;
                        string idxNo = row2["idx_no"].ToString();
                        string fIdxNo = row2["fidx_no"].ToString();
                        foreach (string str3 in files)
                        {
                            // Names compare case-insensitively, and both names are trimmed, so
                            // spaces at either end do not affect the match.
                            if (row2["fname"].ToString().ToUpper().Trim().Equals(System.IO.Path.GetFileName(str3).ToUpper().Trim()))
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            // Runs only when no file in the folder matches this row; num3 counts
                            // only deletions that reported affected rows.
                            num2 = SqlHelper.ExecuteNonQuery(connection, CommandType.Text, AdminQryLib.DoBoardFileClear(s, idxNo, fIdxNo));
                            if (num2 > 0)
                            {
                                num3++;
                            }
                        }
                    }
                    // Second pass over the same file list and row table: a file that no row names
                    // is deleted from disk.
                    foreach (string str5 in files)
                    {
                        bool flag2 = false;
                        foreach (DataRow row3 in table2.Rows)
                        {
                            if (System.IO.Path.GetFileName(str5).ToUpper().Trim().Equals(row3["fname"].ToString().ToUpper().Trim()))
                            {
                                flag2 = true;
                                break;
                            }
                        }
                        if (!flag2)
                        {
                            System.IO.File.Delete(NBUtil.GetUploadRootPath() + @"\" + newValue + @"\" + System.IO.Path.GetFileName(str5));
                            num4++;
                        }
                    }
                }
                // Reached only when every table is processed; after an exception these literals
                // keep their earlier text.
                this.ltr_dbclear_result.Text = num3.ToString();
                this.ltr_folderclear_result.Text = num4.ToString();
                NBCmnUtil.ViewAlertMsg(this.Page, "첨부 파일 정리가 완료되었습니다.");
            }
            catch (Exception exception)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, exception.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref connection);
            }
        }

        /// <summary>
        /// Runs from OnInit before base.OnInit, so the click and Load handlers are attached before
        /// those events fire.
        /// </summary>
        private void InitializeComponent()
        {
            this.imgbtn_arrange_start.Click += new ImageClickEventHandler(this.imgbtn_arrange_start_Click);
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Runs on every request, postbacks included. Because Load comes before the button's click
        /// event, the size shown is measured before that request's cleanup runs.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            this.objParentPage = (BoardMng)this.Parent.Page;
            NBAdminUtil.view_pagetitle((Label)this.objParentPage.FindControl("lbl_page_name"), "첨부 파일 정리", false);
            this.GetUploadStateLoad();
            Panel denyPanel = (Panel)this.objParentPage.FindControl("pnl_auth_deny");
            // Passes the start button and the parent's deny panel along with the AttachArrang role
            // so access rights decide what is shown.
            NBAdminUtil.DisplayAdminAuth("", NBLib.MngAuthRole.AttachArrang, this.imgbtn_arrange_start, denyPanel);
        }
    }
}
