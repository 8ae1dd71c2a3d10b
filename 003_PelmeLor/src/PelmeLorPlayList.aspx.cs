/*
 * Builds the play list table from posted form values. InitDataLoad reads six hidden fields into
 * the string fields, and PlayListBind then splits the ';'-separated lists and adds two rows for
 * each music index: a song row and a dotted separator row. The row at the current play index gets
 * a note marker. Each row's listen icon calls the client-side PlayMusic with that row's position.
 * Any exception clears the response and shows its message through an alert.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BoardLib;

namespace PelmeLor
{
	/// <summary>
	/// PelmeLorPlayList에 대한 요약 설명입니다.
	/// </summary>
	public class PelmeLorPlayList : System.Web.UI.Page
	{
        protected System.Web.UI.HtmlControls.HtmlTable HTTblPlayList;

        /// <summary>
        /// Raw trimmed form values; PlayListBind reads them, so InitDataLoad must run first.
        /// </summary>
        private string sBoardNo = "";
        private string sSongFile = "";
        private string sSongName = "";
        private string sSinger = "";
        private string sMusicIdx = "";
        private string sPlayIdx = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
            try
            {
                // The order matters: binding parses the values loaded by the previous call.
                InitDataLoad();
                PlayListBind();
            }
            catch (Exception ex)
            {
                // Buffer Clear
                Response.Clear();

                NBCmnUtil.ViewAlertMsg(Page, ex.Message);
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

        /// <summary>
        /// 초기화 데이타 로딩
        /// </summary>
        private void InitDataLoad()
        {
            sBoardNo = NBCmnUtil.FStrLoad("hidBoardNo").Trim();
            sSongFile = NBCmnUtil.FStrLoad("hidSongFile").Trim();
            sSongName = NBCmnUtil.FStrLoad("hidSongName").Trim();
            sSinger = NBCmnUtil.FStrLoad("hidSinger").Trim();
            sMusicIdx = NBCmnUtil.FStrLoad("hidMusicIdx").Trim();
            sPlayIdx = NBCmnUtil.FStrLoad("hidPlayIdx").Trim();
        }

        /// <summary>
        /// 재생 리스트 바인드
        /// </summary>
        private void PlayListBind()
        {
            string[] saSongFiles = sSongFile.Split(';');
            string[] saSongNames = sSongName.Split(';');
            string[] saSingers = sSinger.Split(';');
            string[] saMusicIdxs = sMusicIdx.Split(';');
            // An empty or non-numeric play index throws here, and Page_Load turns that into an
            // alert.
            int iPlayIdx = int.Parse(sPlayIdx);

            // Rows are cleared so each request rebuilds the table from scratch rather than
            // appending.
            HTTblPlayList.Rows.Clear();

            // The number of rows follows the music index list, not the song file list; for
            // example, "0;2" yields two song rows.
            for (int i = 0; i < saMusicIdxs.Length; i++)
            {
                // iMIdx selects the name and singer entries; with sMusicIdx "0;2" and sSongName
                // "A;;C", the rows show "A" then "C". An index past the list end throws, and
                // Page_Load catches it.
                int iMIdx = int.Parse(saMusicIdxs[i].Trim());

                HtmlTableRow htrSongInfo = new HtmlTableRow();
                HtmlTableCell htcMusic;
                HtmlTableCell htcPlay;

                htcMusic = new HtmlTableCell();
                htcPlay = new HtmlTableCell();

                string sMusicFile = string.Empty;
                string sSingerName = string.Empty;
                
                // 노래 이름과 가수 이름을 Tokenize 합니다.
                if (NBUtil.StrEmptyChk(saSongNames[iMIdx]))
                    sMusicFile = saSongFiles[i].Split('|')[2];
                else
                    sMusicFile = saSongNames[iMIdx];

                if (NBUtil.StrEmptyChk(saSingers[iMIdx]))
                    sSingerName = "어떤 가수";
                else
                    sSingerName = saSingers[iMIdx];

                htcMusic.Attributes["class"] = "music_list_subject";
                // The marker is chosen by row position i, not by iMIdx; unmarked rows get three
                // spaces so the titles align. Both texts are HTML-encoded before being put into
                // the markup.
                htcMusic.InnerHtml = "<NOBR style=\"width:285px;DISPLAY: block; OVERFLOW: hidden;\">" + ((i == iPlayIdx) ? "<font color='#C0E0FF'><b>♬</b></font>&nbsp;" : "&nbsp;&nbsp;&nbsp;") + HttpUtility.HtmlEncode(sMusicFile) + " - <font class=\"music_list_artist\">" + HttpUtility.HtmlEncode(sSingerName) + "</font></NOBR>";
                htcPlay.Attributes["class"] = "listen_icon_right";
                // The row position is passed as a quoted string to the client-side PlayMusic.
                htcPlay.InnerHtml = "<img src=\"images/icon_listen.gif\" width=\"40\" height=\"18\" border=\"0\" onclick=\"PlayMusic('" + i.ToString() + "')\" style=\"cursor:hand\">";

                htrSongInfo.Cells.Add(htcMusic);
                htrSongInfo.Cells.Add(htcPlay);

                HTTblPlayList.Rows.Add(htrSongInfo);

                HtmlTableRow htrLineInfo = new HtmlTableRow();
                HtmlTableCell htcLine = new HtmlTableCell();

                // 라인 테이블 정보 구성
                htcLine.ColSpan = 2;
                // The separator row is one pixel high and spans both columns, drawn by the dotted
                // background image.
                htcLine.Height = "1";
                htcLine.Attributes["background"] = "images/dotline_01.gif";

                htrLineInfo.Cells.Add(htcLine);

                HTTblPlayList.Rows.Add(htrLineInfo);
            }
        }
    } // PelmeLorPlayList Class End
} // PelmeLor Namespace End
