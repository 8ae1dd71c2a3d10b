/*
 * Answers a site-wide search with an RSS 2.0 feed. Page_Load normalizes the query-string options,
 * then RssCreate loops over every board in NB_BoardSet, loads that board's settings from either
 * the group or the per-board config table, runs a TOP-limited search on the board's data table and
 * merges each result into one DataSet. It then writes the channel and one item per merged row,
 * calling DoEncDisplayText to turn each stored body into HTML. The settings fields are shared
 * state: the query loop overwrites them per board, the output loop per row, and the feed encoding
 * comes from whichever board was read last.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.Mail;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Security.Cryptography;
using System.Xml;
using BoardLib;

namespace PelmeLor.Common
{
	/// <summary>
	/// GlobalSearch에 대한 요약 설명입니다.
	/// </summary>
	public class GlobalSearch : System.Web.UI.Page
	{
        private string reqTopCnt = string.Empty;
        private string reqOptType = string.Empty;
        private string reqSrchType = string.Empty;
        private string reqSrchText = string.Empty;

        /// <summary>
        /// Settings of the board currently being handled; RssCreate overwrites them for each board
        /// and again for each output row, and DoEncDisplayText reads sAutoLinkUse and the thumbnail
        /// size from here, not from its arguments.
        /// </summary>
        private string sBoardName = string.Empty;
        private string sNewIconTerm = string.Empty;
        private string sRssEncoding = string.Empty;
        private string sAutoLinkUse = string.Empty;
        private string sImgThumbWidth = string.Empty;
        private string sImgThumbHeight = string.Empty;
        private bool bVoteUse = false;
        
		private void Page_Load(object sender, System.EventArgs e)
		{
            try
            {
                //----- 검색관련 정보 얻기
                reqTopCnt = NBCmnUtil.QStrLoad("tcnt");
                // A missing count defaults to 5.
                if(NBUtil.StrEmptyChk(reqTopCnt))
                {
                    reqTopCnt = "5";
                }
                int nTopCnt;
                // Only a non-negative integer passes and is rewritten in canonical form, e.g.
                // "007" becomes "7"; "abc" or "-3" fall back to "5", so the TOP clause always gets
                // a plain number.
                if(int.TryParse(reqTopCnt, out nTopCnt) && nTopCnt >= 0)
                {
                    reqTopCnt = nTopCnt.ToString();
                }
                else
                {
                    reqTopCnt = "5";
                }
                // Upper-casing lets IndexOf find the option letters C (comment count) and R (reply
                // count) whatever case the request used.
                reqOptType = NBCmnUtil.QStrLoad("type").ToUpper();
                reqSrchType = NBCmnUtil.QStrLoad("stype").ToUpper();
                // The search text is URL-decoded here and is later bound only as @stxt.
                reqSrchText = Server.UrlDecode(NBCmnUtil.QStrLoad("stxt"));

                //----- RSS Feed 생성하기
                RssCreate();
            }
            catch
            {}
		}

        /// <summary>
        /// Maps the stored encoding name to an Encoding: an empty setting and a name GetEncoding
        /// rejects both fall back to UTF-8, so the caller never gets null.
        /// </summary>
        private System.Text.Encoding GetRssEncoding(string sEncStr)
        {
            //--------------------------------------------------------------
            //'RSS 출력의 Encoding값 Setting하기 > 이곳을 추가하면 됨
            //--------------------------------------------------------------
            System.Text.Encoding retEnc = null;
            try
            {
                //'----- RSS 속성중 Encoding값 설정
                if(!NBUtil.StrEmptyChk(sEncStr))
                {
                    retEnc = System.Text.Encoding.GetEncoding(sEncStr);
                }
                else
                {
                    //'Encoding구분이 없으면 UTF-8로 처리함.
                    retEnc = System.Text.Encoding.UTF8;
                }
            }
            catch
            {
                //'----- Exception이 발생하면 UTF-8로 처리함.
                retEnc = System.Text.Encoding.UTF8;
            }

            return retEnc;
        }

        private void RssCreate()
        {
            // oDataSet collects the merged per-board results; with no boards it stays null, and
            // reading Tables[0] in the output part then lands in that part's catch.
            DataSet oDataSet = null;
            SqlConnection oDBCnn = null;
            try
            {
                DBUtil.DBConnection(ref oDBCnn);

                //----- 전체 통합 검색
                StringWriter sbQuery = new StringWriter();
                string sParam1 = string.Empty;
                string sParam2 = string.Empty;
                // One row per board in board_no order, which is also the order of items in the
                // feed, since results are merged without re-sorting.
                sbQuery.WriteLine("SELECT board_no, board_name, groupboardcfg_use FROM NB_BoardSet ORDER BY board_no ASC");
                DataSet oDataSet2 = SqlHelper.ExecuteDataset(oDBCnn, CommandType.Text, sbQuery.ToString());
                foreach(DataRow dr in oDataSet2.Tables[0].Rows)
                {
                    //----- 게시판 설정 정보 얻기
                    sParam1 = dr["groupboardcfg_use"].ToString();
                    // Group boards take settings from NB_GroupBoardCfg matched on the first three
                    // characters of board_no; other boards take them from NB_BoardCfg matched on
                    // the full board_no.
                    if(NBUtil.isUseChk(sParam1))
                    {
                        //----- 그룹웨어 게시판 설정 조회
                        sParam2 = "NB_GroupBoardCfg";
                        // Clearing the underlying StringBuilder lets the one StringWriter be
                        // reused for every query.
                        sbQuery.GetStringBuilder().Length = 0;
                        sbQuery.WriteLine("SELECT a.board_name, b.newicon_term, b.rss_encoding, b.autolink_use, b.img_thumb_width, b.img_thumb_height, b.voteboard_use ");
                        sbQuery.WriteLine("FROM NB_BoardSet a, " + sParam2 + " b WHERE substring(a.board_no, 1, 3) = b.group_code AND a.board_no = '" + dr["board_no"].ToString() + "'");
                    }
                    else
                    {
                        //----- 일반게시판 설정 조회
                        sParam2 = "NB_BoardCfg";
                        sbQuery.GetStringBuilder().Length = 0;
                        sbQuery.WriteLine("SELECT a.board_name, b.newicon_term, b.rss_encoding, b.autolink_use, b.img_thumb_width, b.img_thumb_height, b.voteboard_use ");
                        sbQuery.WriteLine("FROM NB_BoardSet a, " + sParam2 + " b WHERE a.board_no = b.board_no AND b.board_no = '" + dr["board_no"].ToString() + "'");
                    }

                    oDBCnn.Close();
                    SqlDataReader oDR = SqlHelper.ExecuteReader(oDBCnn, CommandType.Text, sbQuery.ToString());
                    // Only the first settings row is read; if a board has no config row the column
                    // reads throw, RssCreate rethrows and no feed is written.
                    oDR.Read();
                    sBoardName = oDR["board_name"].ToString();
                    sNewIconTerm = oDR["newicon_term"].ToString();
                    sRssEncoding = oDR["rss_encoding"].ToString();
                    sAutoLinkUse = oDR["autolink_use"].ToString();
                    sImgThumbWidth = oDR["img_thumb_width"].ToString();
                    sImgThumbHeight = oDR["img_thumb_height"].ToString();
                    bVoteUse = NBUtil.ConvStrToBool(oDR["voteboard_use"].ToString());

                    //----- 검색 쿼리 작성
                    sbQuery.GetStringBuilder().Length = 0;
                    // Board number and name are written in as literals (quotes doubled in the
                    // name) and the board's settings are bound as parameters and echoed as
                    // columns, so every merged row still carries its own board's identity and
                    // settings for the output loop.
                    sbQuery.WriteLine("select top " + reqTopCnt + " '" + dr["board_no"].ToString() + "' as board_no, '" + dr["board_name"].ToString().Replace("'", "''") + "' as board_name, " +
                    " a.idx_no, a.subject, a.writer, a.cat_code, b.cat_name, a.write_date, a.content, a.sum_content, a.private_yn, a.html_use, a.sum_html_use, a.vote_yn, a.sum_yn, " +
                    " @newicon_term as newicon_term, @autolink_use as autolink_use, @img_thumb_width as img_thumb_width, @img_thumb_height as img_thumb_height, @voteboard_use as voteboard_use ");
                    //----- 답변수, 댓글수 표시 여부옵션에 따라 쿼리를 발생시킨다.
                    if(reqOptType.IndexOf("C") > -1)
                    {
                        // The C option adds a comment count; isnull turns posts with no comments
                        // into 0, which the int.Parse in the title step relies on.
                        sbQuery.WriteLine(", isnull(cmmt_cnt, 0) as cmmt_cnt ");
                    }
                    if(reqOptType.IndexOf("R") > -1)
                    {
                        sbQuery.WriteLine(", isnull(ref_cnt, 0) as ref_cnt ");
                    }
                    sbQuery.WriteLine("from NB_BoardData_" + dr["board_no"].ToString() + " a, NB_CategoryData b ");
                    if(reqOptType.IndexOf("C") > -1)
                    {
                        // Subquery c counts comments per idx_no in the board's comment table.
                        sbQuery.WriteLine(", (select idx_no, count(cmmt_idx) as cmmt_cnt from NB_CommentData_" + dr["board_no"].ToString() + " group by idx_no) c ");
                    }
                    if(reqOptType.IndexOf("R") > -1)
                    {
                        // Subquery d counts the rows of the board's own table that share each
                        // ref_no.
                        sbQuery.WriteLine(", (select ref_no, count(ref_no) as ref_cnt from NB_BoardData_" + dr["board_no"].ToString() + " group by ref_no) d ");
                    }
                    // The *= operator is SQL Server's outer join, so posts without a category
                    // still appear; only rows with agree_yn null or '1' and both level numbers 0
                    // are kept.
                    sbQuery.WriteLine("where  a.cat_code *= b.cat_code and b.board_no = '" + dr["board_no"].ToString() + "' and isnull(a.agree_yn, '1') = '1' and a.level_no1 = 0 and a.level_no2 = 0 ");
                    //----- 답변수, 댓글수 표시 여부옵션에 따라 쿼리를 발생시킨다.
                    if(reqOptType.IndexOf("C") > -1)
                    {
                        // Outer joins keep posts that have no row in the count subqueries.
                        sbQuery.WriteLine("and a.idx_no *= c.idx_no ");
                    }
                    if(reqOptType.IndexOf("R") > -1)
                    {
                        sbQuery.WriteLine("and a.ref_no *= d.ref_no ");
                    }
                    //----- 쿼리 검색 조건이 있을 경우 쿼리 추가
                    if(NBCmnUtil.ChkBitFlag(reqSrchType, 1) || NBCmnUtil.ChkBitFlag(reqSrchType, 2) || NBCmnUtil.ChkBitFlag(reqSrchType, 4))
                    {
                        sbQuery.WriteLine("and (");                        
                        if(NBCmnUtil.ChkBitFlag(reqSrchType, 1))
                        {
                            sbQuery.WriteLine("(a.writer LIKE '%' + @stxt + '%' AND LEN(@stxt) > 0) OR ");
                        }
                        else
                        {
                            sbQuery.WriteLine("(a.writer LIKE '' AND LEN('') > 0) OR ");
                        }
                        if(NBCmnUtil.ChkBitFlag(reqSrchType, 2))
                        {
                            sbQuery.WriteLine("(a.subject LIKE '%' + @stxt + '%' AND LEN(@stxt) > 0) OR ");
                        }
                        else
                        {
                            sbQuery.WriteLine("(a.subject LIKE '' AND LEN('') > 0) OR ");
                        }
                        if(NBCmnUtil.ChkBitFlag(reqSrchType, 4))
                        {
                            sbQuery.WriteLine("(a.content LIKE '%' + @stxt + '%' AND LEN(@stxt) > 0)");
                        }
                        else
                        {
                            sbQuery.WriteLine("(a.subject LIKE '' AND LEN('') > 0)");
                        }
                        sbQuery.WriteLine(")");
                    }
                    // Notices first, then newest ref_no; TOP applies per board, so the feed can
                    // hold up to the top count times the number of boards.
                    sbQuery.WriteLine("order by isnull(a.notice_yn, '0') desc, a.ref_no desc");
                    oDBCnn.Close();
                    SqlCommand oSrchCmd = new SqlCommand(sbQuery.ToString(), oDBCnn);
                    oSrchCmd.CommandType = CommandType.Text;
                    // All values are bound as NVarChar; @stxt is added even when no search flag
                    // uses it.
                    oSrchCmd.Parameters.Add("@stxt", SqlDbType.NVarChar).Value = reqSrchText;
                    oSrchCmd.Parameters.Add("@newicon_term", SqlDbType.NVarChar).Value = sNewIconTerm;
                    oSrchCmd.Parameters.Add("@autolink_use", SqlDbType.NVarChar).Value = sAutoLinkUse;
                    oSrchCmd.Parameters.Add("@img_thumb_width", SqlDbType.NVarChar).Value = sImgThumbWidth;
                    oSrchCmd.Parameters.Add("@img_thumb_height", SqlDbType.NVarChar).Value = sImgThumbHeight;
                    oSrchCmd.Parameters.Add("@voteboard_use", SqlDbType.NVarChar).Value = NBUtil.ConvBoolToStr(bVoteUse);
                    DataSet oDataSet3 = new DataSet();
                    SqlDataAdapter oSrchAdapter = new SqlDataAdapter(oSrchCmd);
                    oSrchAdapter.Fill(oDataSet3);
                    // The first board's result becomes the accumulator and later ones are merged
                    // into it; the tables share a name, so their rows end up in one table.
                    if(oDataSet == null)
                    {
                        oDataSet = oDataSet3;
                    }
                    else
                    {
                        oDataSet.Merge(oDataSet3);
                    }
                }
            }
            catch (Exception exq)
            {
                throw exq;
            }
            finally
            {
                // DBConnDispose runs in finally so the connection is released whether or not a
                // board's query failed.
                DBUtil.DBConnDispose(ref oDBCnn);
            }

            //------------------------------------------
            // 공통부분 START
            //------------------------------------------
            try
            {
                //----- Default 설정
                Response.Clear();
                // Clear drops any output already buffered so the XML is the whole response.
                Response.ContentType = "text/xml";

                //----- RSS 생성 정보 준비
                int iPort = Request.Url.Port; //--> 포트번호를 얻는다.
                string sPort = "";
                // Port 80 is left out of the host, e.g. port 8080 gives host:8080; links always
                // use http.
                if(iPort != 80)
                {
                    sPort = ":" + iPort.ToString();
                }
                string sUrlHost = Request.Url.Host + sPort;

                XmlTextWriter xWriter;
                //'RSS 출력의 Encoding값 Setting하기
                xWriter = new XmlTextWriter(Response.OutputStream, GetRssEncoding(sRssEncoding));
                xWriter.WriteStartDocument();

                //'----- <rss> 태그 생성
                xWriter.WriteStartElement("rss");
                xWriter.WriteAttributeString("version", "2.0");
                xWriter.WriteStartElement("channel");

                //'----- <channel>의 기본속성 생성
                xWriter.WriteStartElement("title");
                xWriter.WriteString("통합 검색");
                xWriter.WriteEndElement();
                xWriter.WriteStartElement("link");
                xWriter.WriteString("http://" + sUrlHost);
                xWriter.WriteEndElement();
                xWriter.WriteStartElement("description");
                xWriter.WriteString("전체 게시판 검색 입니다.");
                xWriter.WriteEndElement();
                xWriter.WriteStartElement("language");
                xWriter.WriteString("ko-KO");
                xWriter.WriteEndElement();
                xWriter.WriteStartElement("webMaster");
                xWriter.WriteString("");
                xWriter.WriteEndElement();
                xWriter.WriteStartElement("lastBuildDate");
                // The "r" format gives the RFC 1123 pattern.
                xWriter.WriteString(System.DateTime.Now.ToString("r"));
                xWriter.WriteEndElement();

                //'----- <item> 태그 생성 및 데이터 출력
                foreach (DataRow dr in oDataSet.Tables[0].Rows)
                {
                    xWriter.WriteStartElement("item");

                    //----- 게시물이 속한 게시판의 설정 적용
                    sNewIconTerm = dr["newicon_term"].ToString();
                    sAutoLinkUse = dr["autolink_use"].ToString();
                    sImgThumbWidth = dr["img_thumb_width"].ToString();
                    sImgThumbHeight = dr["img_thumb_height"].ToString();
                    bVoteUse = NBUtil.ConvStrToBool(dr["voteboard_use"].ToString());

                    //----- Item-title 태그 생성 (답변수, 댓글수 표시 옵션과 #NEW# 표시 옵션을 체크한다.)
                    string sTitleNm = "[" + dr["board_name"].ToString() + "] " + dr["subject"].ToString();
                    if(reqOptType.IndexOf("C") > -1)
                    {
                        //----- rdoRssItemOptC --> [RadioButton]: 제목뒤에 코멘트수 출력
                        if(int.Parse(dr["cmmt_cnt"].ToString()) > 0)
                        {
                            sTitleNm += " C:" + dr["cmmt_cnt"].ToString();
                        }
                    }
                    if(reqOptType.IndexOf("R") > -1)
                    {
                        //----- rdoRssItemOptR --> [RadioButton]: 제목뒤에 답변수 출력
                        if(int.Parse(dr["ref_cnt"].ToString()) > 1)
                        {
                            sTitleNm += " R:" + dr["ref_cnt"].ToString();
                        }
                    }

                    //-->NewIcon 표시 설정 체크 
                    string sNewIconCd = string.Empty;
                    // A positive new-icon term marks posts written within that many days, e.g.
                    // term 3 flags anything newer than now minus 3 days; a non-numeric term throws
                    // and ends in the output catch.
                    if(sNewIconTerm.Trim().Length > 0 && int.Parse(sNewIconTerm.Trim()) > 0)
                    {
                        int iNewIconTerm = int.Parse(sNewIconTerm.Trim() == "" ? "1" : sNewIconTerm);
                        if(DateTime.Parse(dr["write_date"].ToString()) > DateTime.Now.AddDays(-1 * iNewIconTerm))
                        {
                            sNewIconCd = " #NEW#";
                        }
                    }

                    //'----- <title> 태그 생성, #NEW# 표시 옵션 추가 생성
                    xWriter.WriteStartElement("title");
                    xWriter.WriteString(sTitleNm + sNewIconCd);
                    xWriter.WriteEndElement();

                    //'----- <link> 태그 생성 (게시물 view 링크)
                    xWriter.WriteStartElement("link");
                    xWriter.WriteString("http://" + sUrlHost + NBUtil.GetBoardTransLink(dr["board_no"].ToString(), "VIEW", "", "", "", "", dr["idx_no"].ToString(), "", dr["cat_code"].ToString()));
                    xWriter.WriteEndElement();

                    //'----- <author> 태그 : 작성자(등록자) 속성 생성
                    xWriter.WriteStartElement("author");
                    xWriter.WriteString(dr["writer"].ToString());
                    xWriter.WriteEndElement();

                    //'----- <category> 태그 : 카테고리명 속성 생성
                    xWriter.WriteStartElement("category");
                    xWriter.WriteString(dr["cat_name"].ToString());
                    xWriter.WriteEndElement();

                    //'----- <pubdate> 태그 : ( RSS Item 생성일자, 타임존 +9 보정 ) 속성 생성
                    xWriter.WriteStartElement("pubDate");
                    // The "r" format labels the value GMT without converting it, so subtracting 9
                    // hours treats write_date as UTC+9 local time, e.g. 18:00 stored is written as
                    // 09:00 GMT.
                    xWriter.WriteString(DateTime.Parse(dr["write_date"].ToString()).AddHours(-9).ToString("r"));
                    xWriter.WriteEndElement();

                    //'----- <description> 태그 : ( 본문 ) 속성 생성
                    xWriter.WriteStartElement("description");
                    // Private posts expose only a fixed notice instead of their body.
                    if(NBUtil.isUseChk(dr["private_yn"].ToString()))
                    {
                        //'----- 비밀글
                        xWriter.WriteCData("비밀글 입니다.");
                    }
                    else
                    {
                        //'----- 본문/요약문, AutoLink, 첨부파일 Tag replace 기능
                        if(NBUtil.isUseChk(dr["sum_yn"].ToString()))
                        {
                            // Summaries use their own html flag and never go through vote XML
                            // extraction.
                            xWriter.WriteCData(DoEncDisplayText(dr["board_no"].ToString(), dr["sum_content"].ToString(), dr["sum_html_use"].ToString(), dr["idx_no"].ToString(), false, false));
                        }
                        else
                        {
                            xWriter.WriteCData(DoEncDisplayText(dr["board_no"].ToString(), dr["content"].ToString(), dr["html_use"].ToString(), dr["idx_no"].ToString(), bVoteUse, NBUtil.ConvStrToBool(dr["vote_yn"].ToString())));
                        }
                    }
                    xWriter.WriteEndElement();

                    xWriter.WriteEndElement();
                }
                // These two close channel and rss.
                xWriter.WriteEndElement();
                xWriter.WriteEndElement();
                xWriter.WriteEndDocument();
                xWriter.Flush();
                xWriter.Close();

                Response.Flush();
                // SuppressContent and CompleteRequest keep the page's own markup and the rest of
                // the pipeline from adding to the XML.
                Response.SuppressContent = true;
                Context.ApplicationInstance.CompleteRequest();

            }
            catch (Exception exq)
            {
                // Any failure while writing is handed to ViewAlertMsg with the exception message.
                NBCmnUtil.ViewAlertMsg(this.Page, exq.Message);
            }
        }

        /// <summary>
        /// Turns stored post text into HTML for a feed item in a fixed order: vote XML is
        /// unwrapped, plain text is HTML-encoded, URLs are auto-linked, then attachment tags are
        /// replaced. Encoding comes before the tag replacement so the inserted img and a markup is
        /// not escaped, and auto-linking comes before it so generated attachment URLs are not
        /// linked again.
        /// </summary>
        private string DoEncDisplayText(string sBoardNo, string sSrcText, string bHtmlUse, string sIdxNo, bool bVoteUse, bool bVoteYn)
        {
            string retValue;
            try
            {
                //----- 기본 설정
                string sDispText = sSrcText;

                //----- 게시판 투표 사용 여부 설정에 따라 xml 데이타 일경우 원문 처리
                if(bVoteUse)
                {
                    // Only vote posts on boards with voting whose text starts with an XML
                    // declaration are parsed; the text of the last element named content replaces
                    // the display text.
                    if(bVoteYn && sSrcText.StartsWith("<?xml"))
                    {
                        //----- XML 문서에서 추출 해온다.
                        StringReader tr = new StringReader(sSrcText);
                        // Whitespace nodes are skipped and with no resolver the reader does not
                        // fetch external resources.
                        XmlReader reader = new XmlTextReader(tr);
                        ((XmlTextReader)reader).WhitespaceHandling = WhitespaceHandling.None;
                        ((XmlTextReader)reader).XmlResolver = null;
                        while (reader.Read())
                        {
                            switch (reader.LocalName)
                            {
                                case "content":
                                    sDispText  = reader.ReadString(); //--> 게시판 투표 원문
                                    break;
                            }
                        }
                        reader.Close();
                        tr.Close();
                    }
                }
                
                //-------------------------------------------------------
                //----- DisplayText 처리 START
                //-------------------------------------------------------
                //----- DisplayText - html 사용 Check
                if (!NBUtil.isUseChk(bHtmlUse))
                {
                    // Non-HTML text is encoded first, then each CRLF gets a <br/> so line breaks
                    // survive as HTML.
                    sDispText = Server.HtmlEncode(sDispText);
                    sDispText = sDispText.Replace("\r\n", "<br/>\r\n");                    
                }

                //----- DisplayText - AutoLink 사용 Check
                if(NBUtil.isUseChk(sAutoLinkUse))
                {
                    // Matches http, ftp and https URLs with a dotted host; each match is rewritten
                    // by NBUtil.CapText.
                    String sPattern1 = "((http|ftp|https)):\\/\\/[\\w]+(\\.[\\w]+)+([\\w\\-\\.,@?^=%&:/~\\+#]*[\\w\\-\\@?^=%&/~\\+#])(\\s+)?";
                    sDispText = Regex.Replace(sDispText, sPattern1, new MatchEvaluator(NBUtil.CapText));
                }

                //----- DisplayText - 이미지 및 첨부파일 Tag 찾기("##UpFile_FIdxno##")  --> DB작업
                MatchCollection Matches = NBUtil.GetUpFileTag(sDispText);
                if (Matches != null && Matches.Count > 0)
                {
                    //----- 이미지 Thumb 얻기
                    string sFIdxNo = string.Empty;
                    string bImage = string.Empty;
                    // The post's attachments, sorted by fidx_no, are looked up once and searched
                    // for each tag.
                    DataTable oDataTable = NBUtil.GetUpFileCnt(sBoardNo, sIdxNo);
                    DataRow[] dr = oDataTable.Select("", "fidx_no ASC");

                    //----- 호스트 정보 체크
                    int iPort = Request.Url.Port; //--> 포트번호를 얻는다.
                    string sPort = "";
                    if (iPort != 80)
                    {
                        sPort = ":" + iPort.ToString();
                    }
                    string sUrlHost = Request.Url.Host + sPort;

                    //----- sDispText 내 원하는 문자열 치환
                    foreach (Match oMatch in Matches)
                    {
                        //----- Image Tag 및 첨부파일 링크 Tag 생성
                        if (dr.Length > 0)
                        {
                            // bImage is reset per tag, so a tag with no matching file is replaced
                            // by an empty string; with no attachments at all it stays empty and
                            // every tag is removed.
                            bImage = string.Empty;
                            // The file index is the text after the first underscore with its last
                            // character dropped, compared as a string with fidx_no.
                            sFIdxNo = oMatch.Value.Split('_')[1].Substring(0, oMatch.Value.Split('_')[1].Length - 1);
                            for (int jj = 0; jj < dr.Length; jj++)
                            {
                                if (sFIdxNo.Equals(dr[jj]["fidx_no"].ToString()))
                                {
                                    string sFileNm = dr[jj]["file_name"].ToString() + dr[jj]["file_ext"].ToString();
                                    // Image files become a thumbnail img tag served by
                                    // DrawImage.aspx with the board's thumbnail size; other files
                                    // become a download link.
                                    if (NBUtil.isImgType(dr[jj]["file_ext"].ToString()))
                                    {
                                        //----- 포트와 가상경로를 포함한 썸네일 이미지 Tag 생성
                                        bImage = "<img src=\"http://" + sUrlHost + System.Configuration.ConfigurationSettings.AppSettings["PelmeLorPath"] + "/Common/DrawImage.aspx?bno=" + sBoardNo + "&img=" + Server.UrlEncode(sFileNm) + "&tf=1&iw=" + sImgThumbWidth + "&ih=" + sImgThumbHeight + "\" align=\"absmiddle\">";
                                    }
                                    else
                                    {
                                        bImage = "<a href=\"http://" + sUrlHost + System.Configuration.ConfigurationSettings.AppSettings["PelmeLorPath"] + "/Common/NB_FileDown.aspx?bno=" + sBoardNo + "&bidx=" + sIdxNo + "&fidx=" + dr[jj]["fidx_no"].ToString() + "&fname=" + Server.UrlEncode(sFileNm) + "\" target=\"_self\">";
                                        bImage += sFileNm;
                                        bImage += "</a>";
                                    }
                                    if (!NBUtil.StrEmptyChk(dr[jj]["file_desc"].ToString()))
                                    {
                                        // A description becomes a hover title with quotes removed
                                        // and <br> turned into line breaks.
                                        bImage = "<span title=\"" + dr[jj]["file_desc"].ToString().Replace("'", "").Replace("\"", "").Replace("<br>", "\r\n") + "\">" + bImage + "</span>";
                                    }
                                    break;
                                }
                            }
                        }
                        // Replace swaps every occurrence of the same tag text at once.
                        sDispText = sDispText.Replace(oMatch.Value, bImage);
                    }
                }
                //-------------------------------------------------------
                //----- DisplayText 처리 END
                //-------------------------------------------------------

                retValue  = sDispText;
            }
            catch (Exception exq)
            {
                // Failures go back to the caller and end up in RssCreate's output catch.
                throw exq;
            }
            return retValue;
        }

		#region 웹 폼 디자이너에서 생성한 코드
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET 웹 폼 디자이너에 필요합니다.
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
