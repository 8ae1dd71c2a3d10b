/*
 * Loads a board's music attachments for the player page. InitDataLoad reads the bno and mfile
 * query values and throws if either is empty. MusicFileInfoBind then queries the board's file
 * table for the requested keys. It joins the MP3, ASF, WMA and OGG rows into ';'-separated lists
 * of file entries, song names and singers, and stores them in hidden inputs. Any exception clears
 * the response, and its message is passed to NBCmnUtil.ViewMsgAndClose.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BoardLib;

namespace PelmeLor
{
	/// <summary>
	/// PelmeLorPlayer에 대한 요약 설명입니다.
	/// </summary>
	public class PelmeLorPlayer : System.Web.UI.Page
	{
        /// <summary>
        /// These hidden inputs are set only when at least one returned row has a music extension.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidBoardNo;
        protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidSongName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidSinger;
        protected System.Web.UI.HtmlControls.HtmlInputHidden HNHidSongFile;

		private void Page_Load(object sender, System.EventArgs e)
		{
            try
            {
                InitDataLoad();
                MusicFileInfoBind();
            }
            catch (Exception ex)
            {
                // Buffer Clear
                Response.Clear();

                NBCmnUtil.ViewMsgAndClose(Page, ex.Message);
            }
        }

        #region Web Form 디자이너에서 생성한 코드
        protected override void OnInit(EventArgs e)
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private string sBoardNo = string.Empty;
        private string sMFileInfo = string.Empty;

        /// <summary>
        /// 초기화 데이타 로딩
        /// </summary>
        private void InitDataLoad()
        {
            sBoardNo = NBCmnUtil.QStrLoad("bno");
            // mfile is URL-decoded and split on ';' later; each part is compared against the
            // "idx_no#fidx_no" text built in the query.
            sMFileInfo = Server.UrlDecode(NBCmnUtil.QStrLoad("mfile"));
            
            // Query Validation
            if (NBUtil.StrEmptyChk(sBoardNo) || NBUtil.StrEmptyChk(sMFileInfo))
            {
                // The same message is used whether bno or mfile is missing.
                throw new Exception("음악 파일 정보가 없습니다.");
            }
        }

        /// <summary>
        /// 음악파일 관련 정보 로딩
        /// </summary>
        private void MusicFileInfoBind()
        {
            try
            {
                string[] saIdxs = this.sMFileInfo.Split(';');
                StringWriter strWriter = new StringWriter();

                // 게시판 번호는 테이블 이름에 쓰이므로 영문, 숫자, 밑줄만 허용합니다.
                if (!Regex.IsMatch(sBoardNo.Trim(), "^[A-Za-z0-9_]+$"))
                {
                    throw new Exception("음악 파일 정보가 없습니다.");
                }

                // Query Load
                strWriter.Write("SELECT idx_no, fidx_no, file_name + file_ext as file_name, file_desc ");
                strWriter.Write("FROM NB_FileData_" + sBoardNo.Trim().Replace("'", "''"));
                // Each row's key is turned into text as "idx_no#fidx_no". The list opens with ''
                // so the IN clause is well-formed even without keys; mfile "5#1;5#2" gives IN
                // ('','5#1','5#2').
                strWriter.Write(" WHERE CONVERT(VARCHAR, idx_no) + '#' + CONVERT(VARCHAR, fidx_no) IN (''");
                for (int i = 0; i < saIdxs.Length; i++)
                {
                    // Single quotes in each key are doubled to keep it inside the SQL string
                    // literal.
                    strWriter.Write(",'" + saIdxs[i].Trim().Replace("'", "''") + "'");
                }
                // Sorting by idx_no then fidx_no, both descending, fixes the order of the lists
                // built below.
                strWriter.WriteLine(") ORDER BY idx_no DESC, fidx_no DESC");

                // Query Execute
                DataTable dtLst = DBUtil.RunDBToDataTable(CommandType.Text, strWriter.ToString());

                // 재생 리스트 파일 정보 구성
                if (dtLst.Rows.Count > 0)
                {
                    string sMusicIdxInfo = string.Empty;
                    string sSongNameInfo = string.Empty;
                    string sSingerInfo = string.Empty;

                    foreach (DataRow dr in dtLst.Rows)
                    {
                        // Rows with an empty file name are skipped before the extension check.
                        if (!NBUtil.StrEmptyChk(dr["file_name"].ToString()))
                        {
                            if (Path.GetExtension(dr["file_name"].ToString()).ToUpper().Equals(".MP3") ||
                                Path.GetExtension(dr["file_name"].ToString()).ToUpper().Equals(".ASF") ||
                                Path.GetExtension(dr["file_name"].ToString()).ToUpper().Equals(".WMA") ||
                                Path.GetExtension(dr["file_name"].ToString()).ToUpper().Equals(".OGG"))
                            {
                                // Each entry is "idx|fidx|name", with quotes backslash-escaped;
                                // every list gains a leading ';' that Substring(1) strips
                                // afterwards.
                                sMusicIdxInfo = sMusicIdxInfo + ";" + dr["idx_no"].ToString().Trim() + "|" + dr["fidx_no"].ToString().Trim() + "|" + dr["file_name"].ToString().Trim().Replace("'", "\\'").Replace("\"", "\\\"");
                                // file_desc is split at '|' into song name and singer;
                                // "Song|Artist" gives "Song" and "Artist".
                                string[] saFDesc = dr["file_desc"].ToString().Trim().Split('|');
                                sSongNameInfo = sSongNameInfo + ";" + saFDesc[0].Trim().Replace("'", "\\'").Replace("\"", "\\\"");

                                if (saFDesc.Length > 1)
                                {
                                    sSingerInfo = sSingerInfo + ";" + saFDesc[1].Trim().Replace("'", "\\'").Replace("\"", "\\\"");
                                }
                                else
                                {
                                    // Without a '|' the singer is empty, but a ';' is still
                                    // appended so the three lists stay aligned entry for entry.
                                    sSingerInfo = sSingerInfo + ";";
                                }
                            }
                        }
                    }

                    // If no row had a music extension, the hidden inputs are left unset and no
                    // error is raised.
                    if (!NBUtil.StrEmptyChk(sMusicIdxInfo))
                    {
                        HNHidBoardNo.Value = sBoardNo.Trim();
                        HNHidSongFile.Value = sMusicIdxInfo.Substring(1);
                        HNHidSongName.Value = sSongNameInfo.Substring(1);
                        HNHidSinger.Value = sSingerInfo.Substring(1);
                    }
                }
                else
                {
                    // The query returning no rows is treated as an error and reported through
                    // Page_Load.
                    throw new Exception("재생 할 음악파일 목록을 가져오지 못했습니다.");
                }
            }
            catch(Exception ex)
            {
                // The exception is rethrown to Page_Load, which handles the message.
                throw ex;
            }
        }
    } // PelmeLorPlayer Class End
} // PelmeLor Namespace End
