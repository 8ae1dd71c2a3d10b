/*
 * Fills four usage summaries on the board management page: database size, upload folder size,
 * member join counts, and a per-board grid of post and visit counts. Page_Load casts the hosting
 * page to BoardMng to set its title label, then calls the four loaders in that order. An exception
 * in any loader skips the ones after it and is shown as an alert. Upload size is summed
 * recursively into the shared nFileSize field, which is reset before each walk.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using BoardLib;
using SydeNix.Body.BoardMng;

namespace SydeNix.Body.MngPages.CommonPage
{
	/// <summary>
	///		TotalState에 대한 요약 설명입니다.
	/// </summary>
	public class TotalState : UserControl
	{
		#region 변수선언
		protected DataGrid dBoardState;
		protected Literal ltr_db_use_size;
		protected Literal ltr_file_use_size;
		protected Literal ltr_guest_join_cnt;
		protected Literal ltr_file_up_path;

		/// <summary>
		/// Running byte total shared by GetUploadStateLoad and the recursive GetFolderSize;
		/// GetUploadStateLoad sets it to zero before each walk.
		/// </summary>
		protected long nFileSize = 0;

		private SydeNix.Body.BoardMng.BoardMng objParentPage;
		#endregion

		/// <summary>
		/// 페이지 로드
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// If the control sits on a page of another type, this cast throws and the catch
				// below reports it.
				objParentPage = (SydeNix.Body.BoardMng.BoardMng)this.Parent.Page;

				//타이틀
				NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "전체 게시판 사용 현황", false);

				//DB 사용량
				DBStateLoad();

				//파일 사용량
				GetUploadStateLoad();

				//회원 가입 현황
				MemStateLoad();

				//게시판 사용량
				BoardStateLoad();
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
		}
		#region 사용자정의 이벤트

		/// <summary>
		/// DB 사용현황 출력
		/// </summary>
		private void DBStateLoad()
		{
			// Only the second table of the result is read.
			DataSet ds_state = DBUtil.RunDBToDataSet(CommandType.Text, AdminQryLib.DBBackupState());
			if(ds_state != null)
			{
				// The first row holds data size in column 1 and log size in column 2 as text whose
				// first space-separated token is a number; e.g. "2048 KB" and "512 KB" add up to
				// 2560, shown as "2,560 KB". Text that does not parse as a number throws.
				DataTable dt_state = ds_state.Tables[1];

				if(dt_state != null)
				{
					//데이터 사이즈
					long data_size = long.Parse(dt_state.Rows[0][1].ToString().Split(' ')[0]);
					long log_size = long.Parse(dt_state.Rows[0][2].ToString().Split(' ')[0]);

					long total_size = data_size + log_size;
					ltr_db_use_size.Text = total_size.ToString("#,##0 KB");
				}
			}
		}

		/// <summary>
		/// 게시판 현황 출력
		/// </summary>
		private void BoardStateLoad()
		{	
			// One extra visit-state query runs per board inside the loop below, so the cost grows
			// with the number of boards.
			DataSet ds_board = DBUtil.RunDBToDataSet(CommandType.Text, AdminQryLib.GetBoardListAtBoardCfg());
			DataTable dt_board_list = ds_board.Tables[0];
			DataTable dt_state = new DataTable();

			//컬럼을 만들어 줍니다.
			dt_state.Columns.Add("board_no", typeof(string));
			dt_state.Columns.Add("group_name", typeof(string));
			dt_state.Columns.Add("board_name", typeof(string));
			dt_state.Columns.Add("write_cnt", typeof(string));
			dt_state.Columns.Add("visit_cnt", typeof(string));

			DataRow dr_state;
			string s_link;
			foreach(DataRow dr_board in dt_board_list.Rows)
			{
				dr_state = dt_state.NewRow();
				dr_state["board_no"] = dr_board["board_no"].ToString();
				dr_state["group_name"] = dr_board["group_name"].ToString();
				
				// The board_name column holds an anchor that opens the board's list page in a new
				// window.
				s_link =  "<a href=";
				s_link = s_link + "'" + NBUtil.GetBoardTransLink(dr_board["board_no"].ToString(), "LIST") +"' ";
				s_link +=  "target='_blank' class='link001' title='게시판 보기 Click!!!'>"; 
				s_link +=  dr_board["board_name"].ToString() ;
				s_link +=  "</a>"; 
							
				dr_state["board_name"] = s_link;

				//게시판 사용현황
				DataSet ds_board_state = DBUtil.RunDBToDataSet(CommandType.Text, AdminQryLib.BoardVisitState(dr_board["board_no"].ToString()));

				// The first cell of tables 0 and 1 of the visit-state result is paired as "x / y"
				// for posts, and tables 2 and 3 likewise for visits; an empty table makes Rows[0]
				// throw.
				dr_state["write_cnt"] = ds_board_state.Tables[0].Rows[0][0].ToString() + " / " + ds_board_state.Tables[1].Rows[0][0].ToString();
				dr_state["visit_cnt"] = ds_board_state.Tables[2].Rows[0][0].ToString() + " / " + ds_board_state.Tables[3].Rows[0][0].ToString();
				
				dt_state.Rows.Add(dr_state);
			}

			dBoardState.DataSource = dt_state;
			dBoardState.DataBind();
		}


		/// <summary>
		/// 전체 회원 가입현황 출력
		/// </summary>
		private void MemStateLoad()
		{
			DataSet ds_state = DBUtil.RunDBToDataSet(CommandType.Text, AdminQryLib.MemberJoinState());
			if(ds_state != null)
			{
				DataTable dt_total = ds_state.Tables[0];
				DataTable dt_site = ds_state.Tables[1];

				// Shown as "first / second" from the first cell of the two result tables.
				ltr_guest_join_cnt.Text = dt_total.Rows[0][0].ToString() + " / " + dt_site.Rows[0][0].ToString();
			}
		}

		/// <summary>
		/// 업로드 현황 출력
		/// </summary>
		private void GetUploadStateLoad()
		{
			//게시판 루트 path
			string upload_root_path = NBUtil.GetUploadRootPath();

			// A missing root folder makes GetDirectories throw, and Page_Load's catch shows that
			// as an alert.
			DirectoryInfo dir_info =  new DirectoryInfo(upload_root_path);
			if(dir_info != null)
			{
				//UpLoad 디렉토리 다음에 오는 폴더부터 사용량을 체크
                nFileSize = 0;
                // Only the root's subfolders are walked, so files lying directly in the root are
                // not counted.
                GetFolderSize(dir_info.GetDirectories());
                if(nFileSize > 0)
                {
                    // Bytes to megabytes, rounded to two places; e.g. 1,572,864 bytes gives 1.5
                    // and is shown as "1.5 MB".
                    double dMB = nFileSize / 1024.0d / 1024.0d;
                    ltr_file_use_size.Text = Math.Round(dMB, 2).ToString("#,##0.##") + " MB";
                }
                else
                {
                    ltr_file_use_size.Text = "0 MB";
                }

                ltr_file_up_path.Text = " (" + upload_root_path + ")";
			}
		}

        /// <summary>
        /// Depth first: adds the length of every file in each given folder, then recurses into that
        /// folder's subfolders.
        /// </summary>
        private void GetFolderSize(DirectoryInfo[] dirSrc)
        {
            foreach(DirectoryInfo item in dirSrc)
            {
                foreach(FileInfo file_info in item.GetFiles())
                {
                    nFileSize += file_info.Length;
                }

                if(item.GetDirectories().Length > 0)
                {
                    GetFolderSize(item.GetDirectories());
                }
            }
        }
		#endregion

		#region Web Form 디자이너에서 생성한 코드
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
			this.Load += new EventHandler(Page_Load);

		}
		#endregion
	}
}
