/*
 * Serves a board's recent posts as an RSS 2.0 XML feed. Page_Load reads the board number, item
 * count and option letters from the query string. When the board number has only word characters,
 * it calls RssCreate. RssCreate loads the board's settings into the page fields, queries the top
 * posts and writes the channel and one item per row straight to the response with an
 * XmlTextWriter. DoEncDisplayText turns each post body into feed HTML using the autolink and
 * thumbnail fields that RssCreate fills first, so it must only run after those settings are
 * loaded.
 */
namespace PelmeLor.Common
{
    using BoardLib;
    using System;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Xml;

    public class BoardRss : System.Web.UI.Page 
	{
		#region 변수설정
		/// <summary>
		/// Raw query values: board number (bno), item count (tcnt) and option letters (type). The
		/// board number and count are built into SQL text, and Page_Load checks both against
		/// regexes before any query runs.
		/// </summary>
		private  string  reqBoardNo = string.Empty;
        private  string  reqTopCnt = string.Empty;
        private  string  reqOptType = string.Empty;

        /// <summary>
        /// Board settings copied by RssCreate from the first row of the settings query.
        /// DoEncDisplayText reads sAutoLinkUse and the thumbnail sizes, so these stay empty until
        /// that query has run.
        /// </summary>
        private string sBoardName = string.Empty;
        private string sNewIconTerm = string.Empty;
        private string sUpdateIconTerm = string.Empty;
        private string sRssEncoding = string.Empty;
        private string sAutoLinkUse = string.Empty;
        private string sImgThumbWidth = string.Empty;
        private string sImgThumbHeight = string.Empty;
        private bool bVoteUse = false;
		#endregion

		/// <summary>
		/// Any exception here, including one rethrown by RssCreate, is swallowed. A bad request
		/// therefore ends with whatever was written so far rather than an error page.
		/// </summary>
		private void Page_Load(object sender, EventArgs e)
		{
            try
            {
                this.reqBoardNo = NBCmnUtil.QStrLoad("bno");
                this.reqTopCnt = NBCmnUtil.QStrLoad("tcnt");
                // A missing or non-digit count falls back to 5. For example, tcnt=abc or tcnt=-3
                // gives 5, while tcnt=20 is kept.
                if (NBUtil.StrEmptyChk(this.reqTopCnt) || !Regex.IsMatch(this.reqTopCnt, @"^\d+$"))
                {
                    this.reqTopCnt = "5";
                }
                // The option letters are upper-cased so they match in either case: C adds comment
                // counts, R adds counts of rows sharing a ref_no, and U adds an update marker. For
                // example, type=cu turns on C and U.
                this.reqOptType = NBCmnUtil.QStrLoad("type").ToUpper();
                // Without a board number made only of word characters, no feed is written at all.
                if (!NBUtil.StrEmptyChk(this.reqBoardNo) && Regex.IsMatch(this.reqBoardNo, @"^\w+$")) RssCreate();
            }
            catch
            {}
        }

        /// <summary>
        /// Resolves the configured encoding name. An empty name, or one GetEncoding rejects (its
        /// exception is caught here), falls back to UTF-8. It is called twice so the response
        /// charset and the writer's encoding agree.
        /// </summary>
        private System.Text.Encoding GetRssEncoding(string sEncStr)
        {
            System.Text.Encoding encAscii = null;
            try
            {
                if (!BoardLib.NBUtil.StrEmptyChk(sEncStr))
                {
                    encAscii = System.Text.Encoding.GetEncoding(sEncStr);
                }
            }
            catch
            { }
            if (encAscii == null)
            {
                encAscii = System.Text.Encoding.UTF8;
            }
            return encAscii;
        }

        /// <summary>
        /// Works in two phases. The first try block reads settings and posts into fields and a
        /// DataTable, and its finally disposes the connection. The second block writes the XML. A
        /// failure in the first phase is rethrown to Page_Load, while one in the second is shown as
        /// an alert.
        /// </summary>
        private void RssCreate()
        {
            System.Data.DataTable dt = null;

            System.Data.SqlClient.SqlConnection conn = null;
            try
            {
                DBUtil.DBConnection(ref conn);

                string sQry = string.Empty;
                string sQryGv_FileCount = string.Empty;
                string sGroupConfig = string.Empty;
                // groupboardcfg_use decides where the settings come from. When set, they come from
                // the group table, keyed by the first three characters of the board number;
                // otherwise they come from the per-board table.
                sQry = "SELECT groupboardcfg_use FROM NB_BoardSet WHERE board_no = '" + this.reqBoardNo + "'";
                sGroupConfig = SqlHelper.ExecuteScalar(conn, System.Data.CommandType.Text, sQry).ToString();

                if (NBUtil.isUseChk(sGroupConfig))
                {
                    sGroupConfig = "NB_GroupBoardCfg";
                    // For example, board number ABC001 joins the group row whose group_code is
                    // ABC.
                    sQry = "SELECT a.board_name, b.newicon_term, b.updateicon_term, b.rss_encoding, b.autolink_use, b.img_thumb_width, b.img_thumb_height, b.voteboard_use FROM NB_BoardSet a, " + sGroupConfig + " b WHERE substring(a.board_no, 1, 3) = b.group_code AND a.board_no = '" + this.reqBoardNo + "'";
                }
                else
                {
                    sGroupConfig = "NB_BoardCfg";
                    sQry = "SELECT a.board_name, b.newicon_term, b.updateicon_term, b.rss_encoding, b.autolink_use, b.img_thumb_width, b.img_thumb_height, b.voteboard_use FROM NB_BoardSet a, " + sGroupConfig + " b WHERE a.board_no = b.board_no AND b.board_no = '" + this.reqBoardNo + "'";
                }
                System.Data.SqlClient.SqlDataReader dr = SqlHelper.ExecuteReader(conn, System.Data.CommandType.Text, sQry);
                // Only the first row's values are copied into the fields below.
                dr.Read();
                this.sBoardName = dr["board_name"].ToString();
                this.sNewIconTerm = dr["newicon_term"].ToString();
                this.sUpdateIconTerm = dr["updateicon_term"].ToString();
                this.sRssEncoding = dr["rss_encoding"].ToString();
                this.sAutoLinkUse = dr["autolink_use"].ToString();
                this.sImgThumbWidth = dr["img_thumb_width"].ToString();
                this.sImgThumbHeight = dr["img_thumb_height"].ToString();
                this.bVoteUse = NBUtil.ConvStrToBool(dr["voteboard_use"].ToString());
                // The same connection object is passed again to ExecuteDataset for the post query.
                conn.Close();

                System.IO.StringWriter stw = new System.IO.StringWriter();
                // The select list grows with the options. C appends cmmt_cnt and R appends
                // ref_cnt, each defaulting to 0 through isnull. The FROM and WHERE parts below add
                // matching derived tables c and d and their joins, so the option checks must stay
                // in step across all three places.
                stw.WriteLine("select top " + this.reqTopCnt + " a.idx_no, a.subject, a.writer, a.cat_code, b.cat_name, a.write_date, a.content, a.sum_content, a.private_yn, a.html_use, a.sum_html_use, a.vote_yn, a.sum_yn, a.last_update ");
                if (this.reqOptType.IndexOf("C") > -1)
                {
                    stw.WriteLine(", isnull(cmmt_cnt, 0) as cmmt_cnt ");
                }
                if (this.reqOptType.IndexOf("R") > -1)
                {
                    stw.WriteLine(", isnull(ref_cnt, 0) as ref_cnt ");
                }

                // Posts live in a per-board table whose name ends with the board number.
                stw.WriteLine("from NB_BoardData_" + this.reqBoardNo + " a, NB_CategoryData b ");
                if (this.reqOptType.IndexOf("C") > -1)
                {
                    stw.WriteLine(", (select idx_no, count(cmmt_idx) as cmmt_cnt from NB_CommentData_" + this.reqBoardNo + " group by idx_no) c ");
                }
                if (this.reqOptType.IndexOf("R") > -1)
                {
                    stw.WriteLine(", (select ref_no, count(ref_no) as ref_cnt from NB_BoardData_" + this.reqBoardNo + " group by ref_no) d ");
                }
                // *= is the outer-join form, so posts without a matching category are kept. A null
                // agree_yn counts as '1'. Only rows with level_no1 and level_no2 both 0 are taken.
                stw.WriteLine("where  a.cat_code *= b.cat_code and b.board_no = '" + this.reqBoardNo + "' and isnull(a.agree_yn, '1') = '1' and a.level_no1 = 0 and a.level_no2 = 0 ");
                if (this.reqOptType.IndexOf("C") > -1)
                {
                    stw.WriteLine("and a.idx_no *= c.idx_no ");
                }
                if (this.reqOptType.IndexOf("R") > -1)
                {
                    stw.WriteLine("and a.ref_no *= d.ref_no ");
                }
                // Rows are ordered by notice_yn descending, with null treated as '0', then by
                // ref_no descending. TOP takes its count from reqTopCnt.
                stw.WriteLine("order by isnull(a.notice_yn, '0') desc, a.ref_no desc");

                System.Data.DataSet ds = SqlHelper.ExecuteDataset(conn, System.Data.CommandType.Text, stw.ToString());
                dt = ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                DBUtil.DBConnDispose(ref conn);
            }

            try
            {
                // The response is cleared and the XML is written straight to its output stream.
                // SuppressContent and CompleteRequest at the end stop the page's own markup from
                // following it.
                this.Response.Clear();
                this.Response.ContentType = "text/xml";
                this.Response.ContentEncoding = GetRssEncoding(this.sRssEncoding);

                // Absolute links take host and port from the request URL and always use the http
                // scheme. Port 80 is left out, so a request on 8080 yields host:8080.
                int itmpPort = this.Request.Url.Port;
                string sHostPort = "";
                if (itmpPort != 80)
                {
                    sHostPort = ":" + itmpPort.ToString();
                }
                string sHostName = this.Request.Url.Host + sHostPort;
                XmlTextWriter writer = new XmlTextWriter(this.Response.OutputStream, GetRssEncoding(this.sRssEncoding));
                writer.WriteStartDocument();
                writer.WriteStartElement("rss");
                writer.WriteAttributeString("version", "2.0");
                writer.WriteStartElement("channel");

                writer.WriteStartElement("title");
                writer.WriteString(this.sBoardName);
                writer.WriteEndElement();

                writer.WriteStartElement("link");
                writer.WriteString("http://" + sHostName + NBUtil.GetBoardTransLink(this.reqBoardNo, "LIST"));
                writer.WriteEndElement();

                writer.WriteStartElement("description");
                writer.WriteString(this.sBoardName + "게시판의 업데이트된 게시물 목록 입니다.");
                writer.WriteEndElement();

                writer.WriteStartElement("language");
                writer.WriteString("ko-KO");
                writer.WriteEndElement();

                writer.WriteStartElement("webMaster");
                writer.WriteString(this.sBoardName);
                writer.WriteEndElement();

                writer.WriteStartElement("lastBuildDate");
                // The "r" pattern formats the server's local time as given and labels it GMT,
                // without converting it.
                writer.WriteString(DateTime.Now.ToString("r"));
                writer.WriteEndElement();

                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    writer.WriteStartElement("item");

                    // The title gains suffixes: " C:n" when comments exist, " R:n" only when more
                    // than one row shares the ref_no (the post itself is one of them), " U:1" for
                    // recent updates and " #NEW#" for recent posts. For example, subject Hi with 3
                    // comments and ref_cnt 2 gives "Hi C:3 R:2".
                    string sTitle = dr["subject"].ToString();
                    if (this.reqOptType.IndexOf("C") > -1 && int.Parse(dr["cmmt_cnt"].ToString()) > 0)
                    {
                        sTitle = sTitle+" C:" + dr["cmmt_cnt"].ToString();
                    }
                    if (this.reqOptType.IndexOf("R") > -1 && int.Parse(dr["ref_cnt"].ToString()) > 1)
                    {
                        sTitle = sTitle + " R:" + dr["ref_cnt"].ToString();
                    }
                    // U needs a positive numeric update term. A non-numeric term makes int.Parse
                    // throw, and the outer catch turns that into an alert.
                    if (this.reqOptType.IndexOf("U") > -1 && this.sUpdateIconTerm.Trim().Length > 0 && int.Parse(this.sUpdateIconTerm.Trim()) > 0 && !NBUtil.StrEmptyChk(dr["last_update"].ToString()))
                    {
                        System.DateTime dtLastUpdate = System.DateTime.Parse(dr["last_update"].ToString());
                        // The term is in hours. For example, with term 24, a last_update later
                        // than 24 hours before now adds " U:1".
                        if (dtLastUpdate > System.DateTime.Now.AddHours(Convert.ToInt32("-1") * int.Parse(this.sUpdateIconTerm)))
                        {
                            sTitle += " U:1";
                        }
                    }

                    string sNewSubject = string.Empty;
                    // The new-post term is in days. For example, term 3 marks posts whose
                    // write_date falls within the last 3 days.
                    if (this.sNewIconTerm.Trim().Length > 0 && int.Parse(this.sNewIconTerm.Trim()) > 0)
                    {
                        int nNewIconTerm = int.Parse((this.sNewIconTerm.Trim() == "") ? "1" : this.sNewIconTerm);
                        if (System.DateTime.Parse(dr["write_date"].ToString()) > System.DateTime.Now.AddDays(Convert.ToInt32("-1") * nNewIconTerm))
                        {
                            sNewSubject = " #NEW#";
                        }
                    }

                    writer.WriteStartElement("title");
                    writer.WriteString(sTitle + sNewSubject);
                    writer.WriteEndElement();

                    writer.WriteStartElement("link");
                    // Each item links to the board's VIEW page for the post's idx_no and cat_code.
                    writer.WriteString("http://" + sHostName + NBUtil.GetBoardTransLink(this.reqBoardNo, "VIEW", "", "", "", "", dr["idx_no"].ToString(), "", dr["cat_code"].ToString()));
                    writer.WriteEndElement();

                    writer.WriteStartElement("author");
                    writer.WriteString(dr["writer"].ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("category");
                    writer.WriteString(dr["cat_name"].ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("pubDate");
                    // pubDate shifts write_date back nine hours before applying the "r" pattern,
                    // unlike lastBuildDate, which is written unshifted.
                    writer.WriteString(System.DateTime.Parse(dr["write_date"].ToString()).AddHours(-9).ToString("r"));
                    writer.WriteEndElement();

                    writer.WriteStartElement("description");
                    // Private posts show only a fixed notice. Posts with sum_yn use the summary
                    // and its own HTML flag, with vote parsing off. All others use the full
                    // content with the board's vote setting and the post's vote_yn. CDATA keeps
                    // the generated HTML unescaped.
                    if (NBUtil.isUseChk(dr["private_yn"].ToString()))
                    {
                        writer.WriteCData("비밀글 입니다.");
                    }
                    else if (NBUtil.isUseChk(dr["sum_yn"].ToString()))
                    {
                        writer.WriteCData(DoEncDisplayText(dr["sum_content"].ToString(), dr["sum_html_use"].ToString(), dr["idx_no"].ToString(), false, false));
                    }
                    else
                    {
                        writer.WriteCData(DoEncDisplayText(dr["content"].ToString(), dr["html_use"].ToString(), dr["idx_no"].ToString(), this.bVoteUse, NBUtil.ConvStrToBool(dr["vote_yn"].ToString())));
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                // Closes channel, then rss.
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();

                this.Response.Flush();
                this.Response.SuppressContent = true;
                this.Context.ApplicationInstance.CompleteRequest();
            }
            catch (System.Exception ex)
            {
                // Errors while writing the XML are shown through ViewAlertMsg with the exception
                // message.
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
        }

        /// <summary>
        /// Builds one body's feed HTML in a fixed order: take the vote XML's content, HTML-encode
        /// plain text, auto-link URLs, then replace upload placeholders. Encoding has to come
        /// first, or it would escape the link and file tags added after it.
        /// </summary>
        private string DoEncDisplayText(string sSrcText, string bHtmlUse, string sIdxNo, bool bVoteUse, bool bVoteYn)
        {
            #region 내용 출력을 위한 변환 처리 부분
            string sEncText;
            try
            {
                sEncText = sSrcText;
                if (bVoteUse == true)
                {
                    if (bVoteYn == true)
                    {
                        // For vote posts stored as an XML document, the text of each content
                        // element replaces the body, so with several the last one wins. A null
                        // XmlResolver stops external resources from being fetched.
                        if (sSrcText.StartsWith("<?xml"))
                        {
                            System.IO.StringReader xrLoad = new System.IO.StringReader(sSrcText);
                            XmlTextReader xmlReader1 = new XmlTextReader(xrLoad);
                            xmlReader1.XmlResolver = null;
                            xmlReader1.WhitespaceHandling = WhitespaceHandling.None;
                            while (xmlReader1.Read())
                            {
                                switch (xmlReader1.LocalName)
                                {
                                    case "content":
                                        sEncText = xmlReader1.ReadString();
                                        break;
                                }
                            }
                            xmlReader1.Close();
                            xrLoad.Close();
                        }
                    }
                }

                // When html_use is off, the text is HTML-encoded and each CRLF is preceded by
                // <br/>. For example, "a<b\r\nc" becomes "a&lt;b<br/>\r\nc".
                if (!NBUtil.isUseChk(bHtmlUse))
                {
                    sEncText = this.Server.HtmlEncode(sEncText);
                    sEncText = sEncText.Replace("\r\n", "<br/>\r\n");
                }

                if (NBUtil.isUseChk(this.sAutoLinkUse))
                {
                    // Matches http, ftp or https URLs with a dotted host and at least one more
                    // character, plus any trailing whitespace. Each match is rewritten by
                    // NBUtil.CapText.
                    string pattern = @"((http|ftp|https)):\/\/[\w]+(\.[\w]+)+([\w\-\.,@?^=%&:/~\+#]*[\w\-\@?^=%&/~\+#])(\s+)?";
                    sEncText = System.Text.RegularExpressions.Regex.Replace(sEncText, pattern, new System.Text.RegularExpressions.MatchEvaluator(BoardLib.NBUtil.CapText));
                }

                System.Text.RegularExpressions.MatchCollection matches;
                // Each placeholder found by GetUpFileTag is matched to the post's file rows by the
                // text after its first underscore, minus that part's last character. For example,
                // a match X_12Y gives 12.
                matches = NBUtil.GetUpFileTag(sEncText);

                if (matches != null && matches.Count > 0)
                {
                    string sFileIdx = string.Empty;
                    string sFileName = string.Empty;
                    string sTagItem = string.Empty;
                    int iLoop;
                    DataTable dt = NBUtil.GetUpFileCnt(reqBoardNo, sIdxNo);
                    // File rows are sorted by fidx_no, and host and port are built the same way as
                    // in RssCreate.
                    DataRow[] drCnt = dt.Select("", "fidx_no ASC");
                    int itmpPort2 = this.Request.Url.Port;
                    string sHostPort2 = "";
                    if (itmpPort2 != 80)
                    {
                        sHostPort2 = ":" + itmpPort2.ToString();
                    }
                    string sHostName2 = this.Request.Url.Host + sHostPort2;
                    foreach (System.Text.RegularExpressions.Match m in matches)
                    {
                        // A placeholder with no matching file row, or in a post with no files, is
                        // replaced by an empty string and so disappears.
                        if (drCnt.Length > 0)
                        {
                            sTagItem = string.Empty;
                            sFileIdx = m.Value.Split('_')[1].Substring(0, m.Value.Split('_')[1].Length - 1);
                            for (iLoop = 0; iLoop < drCnt.Length; iLoop++)
                            {
                                if (sFileIdx.Equals(drCnt[iLoop]["fidx_no"].ToString()))
                                {
                                    sFileName = drCnt[iLoop]["file_name"].ToString() + drCnt[iLoop]["file_ext"].ToString();
                                    if (NBUtil.isImgType(drCnt[iLoop]["file_ext"].ToString()))
                                    {
                                        // An image becomes an img tag pointing at DrawImage.aspx
                                        // with tf=1 and the board's thumbnail width and height, so
                                        // the feed shows a resized copy. Any other file becomes a
                                        // link to NB_FileDown.aspx, under the PelmeLorPath app
                                        // setting.
                                        sTagItem = "<img src=\"http://" + sHostName2 + System.Configuration.ConfigurationSettings.AppSettings["PelmeLorPath"] + "/Common/DrawImage.aspx?bno=" + this.reqBoardNo + "&img=" + this.Server.UrlEncode(sFileName) + "&tf=1&iw=" + this.sImgThumbWidth + "&ih=" + this.sImgThumbHeight + "\" align=\"absmiddle\">";
                                    }
                                    else
                                    {
                                        sTagItem = "<a href=\"http://" + sHostName2 + System.Configuration.ConfigurationSettings.AppSettings["PelmeLorPath"] + "/Common/NB_FileDown.aspx?bno=" + this.reqBoardNo + "&bidx=" + sIdxNo + "&fidx=" + drCnt[iLoop]["fidx_no"].ToString() + "&fname=" + this.Server.UrlEncode(sFileName) + "\" target=\"_self\">";
                                        sTagItem += sFileName + "</a>";
                                    }
                                    if (!BoardLib.NBUtil.StrEmptyChk(drCnt[iLoop]["file_desc"].ToString()))
                                    {
                                        // A file description wraps the tag in a span title, with
                                        // quote characters removed and <br> turned into CRLF.
                                        sTagItem = "<span title=\"" + drCnt[iLoop]["file_desc"].ToString().Replace("\'","").Replace("\"", "").Replace("<br>", "\r\n") + "\">" + sTagItem + "</span>";
                                    }
                                    break;
                                }
                            }
                        }
                        // Replace swaps every occurrence of the matched text, so a repeated
                        // placeholder is handled on its first pass.
                        sEncText = sEncText.Replace(m.Value, sTagItem);
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return sEncText;
            #endregion  
        }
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
