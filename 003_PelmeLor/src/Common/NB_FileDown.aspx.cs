/*
 * Serves a board attachment named by the bno, bidx, fidx and fname query values. The path is built
 * as upload root\NB_BoardData_<bno>\<fname>. It must resolve inside the board folder, and that
 * folder inside the root, before NBUtil.FileDownload is called. Any failure, or a failed check,
 * ends silently with an empty response.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.Sql;
using System.Data.SqlClient;

using PelmeLor;
using BoardLib;

namespace PelmeLor.Common
{
	/// <summary>
	/// NB_FileDown에 대한 요약 설명입니다.
	/// </summary>
	public class NB_FileDown : System.Web.UI.Page
	{
		/// <summary>
		/// Each field stays empty when its query value is absent, and the check in DoFileDown
		/// returns early in that case.
		/// </summary>
		private string mBoardNo = string.Empty;
		private string mBoardIdx = string.Empty;
		private string mFileIdx = string.Empty;
		private string mFileName = string.Empty;

		private void Page_Load(object sender, System.EventArgs e)
		{
			GetQryStr();
			DoFileDown();
		}

		private void GetQryStr()
		{
			if(Request.QueryString["bno"] != null)
			{
				this.mBoardNo = Request.QueryString["bno"];
			}
			if(Request.QueryString["bidx"] != null)
			{
				this.mBoardIdx = Request.QueryString["bidx"];
			}
			if(Request.QueryString["fidx"] != null)
			{
				this.mFileIdx = Request.QueryString["fidx"];
			}
			if(Request.QueryString["fname"] != null)
			{
				this.mFileName = Request.QueryString["fname"];
			}
		}

		private void DoFileDown()
		{
			try
			{
				if(NBUtil.StrEmptyChk(this.mBoardNo) || NBUtil.StrEmptyChk(this.mBoardIdx) || NBUtil.StrEmptyChk(this.mFileIdx) || NBUtil.StrEmptyChk(this.mFileIdx))
				{
					return;
				}

				// 파일저장루트 + NB_BoardData_123 폴더
				string sRootPath = NBUtil.GetUploadRootPath();
				string uploadPath = sRootPath + "\\NB_BoardData_" + this.mBoardNo;

				// 다운로드 할 파일path
				string sDownLoadPath = uploadPath.Trim() + "\\" + mFileName.Trim();

				// 게시판 폴더와 파일이 각각 상위 폴더 안에 있는지 확인
				if(!IsUnderFolder(uploadPath, sRootPath + "\\") || !IsUnderFolder(sDownLoadPath, uploadPath.Trim()))
				{
					return;
				}
	
				// A path that passes the checks but does not exist produces no output.
				if(File.Exists(sDownLoadPath))
				{
					NBUtil.FileDownload(this.mBoardNo, this.mBoardIdx, this.mFileName, this.mFileIdx, sDownLoadPath);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Appends one separator to the normalised folder before the prefix test, so a root of
		/// X:\r\NB_BoardData_1 does not accept X:\r\NB_BoardData_12\a. The comparison ignores case.
		/// </summary>
		private static bool IsUnderFolder(string sPath, string sFolder)
		{
			string sFullFolder = Path.GetFullPath(sFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string sFullPath = Path.GetFullPath(sPath);
			return sFullPath.StartsWith(sFullFolder, StringComparison.OrdinalIgnoreCase);
		}

		#region 웹 디자이너에서 생성한 코드
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET 웹 폼 디자이너에		필요합니다.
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
