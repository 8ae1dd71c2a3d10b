/*
 * Records one vote on a poll that is stored as XML in a board post's content column. Page_Load
 * first runs GetQryStrLoad, which fills the fields from the query string. It then runs ChkReVote,
 * which reads the REVOTE_IDX cookie and may extend it. If the post is already listed in that
 * cookie, the page stops with a message. Otherwise DoVote reads the post's XML, rebuilds it with
 * the chosen item's count raised by one, and writes it back. Outcomes are reported through
 * DoEndProc, so the fields must be filled before either later step runs.
 */
namespace PelmeLor.Common {
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Xml;
    using EeekSoft.Web;
    using BoardLib;

    public class NBVoteChk : System.Web.UI.Page {
        /// <summary>
        /// Board id. It is appended to the NB_BoardData_ table name in DoVote, which is why
        /// GetQryStrLoad clears it unless it holds only letters, digits and underscores.
        /// </summary>
        private string sBoardNo = string.Empty;
        private string sIdxNo = string.Empty;
        /// <summary>
        /// Zero-based position of the chosen option among the poll's item elements.
        /// </summary>
        private string sVoteIdx = string.Empty;
        /// <summary>
        /// Re-vote window from the "revote" parameter. The cookie lifetime passed on is this value
        /// times 60, so 10 gives 600. Zero or less means no cookie entry is written.
        /// </summary>
        private int nReVoteTime = 0;

        private void Page_Load(object sender, System.EventArgs e) {
            GetQryStrLoad();
            // The cookie check runs before any database access, so a repeated vote never reads or
            // rewrites the post.
            if (ChkReVote()) {
                this.DoEndProc("이미 참여한 투표 입니다.");
                return;
            }

            DoVote();
        }

        /// <summary>
        /// QueryString 값 읽음
        /// </summary>
        /// <returns></returns>
        private void GetQryStrLoad() {
            this.sBoardNo = NBCmnUtil.QStrLoad("bno");
            // The pattern uses *, so an empty value passes, and a null value skips the check. A
            // value such as "free-1" fails and is cleared to empty.
            if (this.sBoardNo != null && !Regex.IsMatch(this.sBoardNo, "^[0-9A-Za-z_]*$")) {
                this.sBoardNo = string.Empty;
            }
            this.sIdxNo = NBCmnUtil.QStrLoad("bidx");
            this.sVoteIdx = NBCmnUtil.QStrLoad("voteidx");
            this.nReVoteTime = NBUtil.ConvStrToInt(NBCmnUtil.QStrLoad("revote"));
        }

        /// <summary>
        /// 재투표 체크
        /// </summary>
        /// <returns></returns>
        private bool ChkReVote() {
            bool breVote = false;

            //NB_Cookie 에서 지정된 쿠기 값 읽음
            string strReVoteID = NBCmnUtil.GetCookieValue("REVOTE_IDX");
            string[] arrReVote;			//잃어온 문자열 Array 담기 위한 변수
            string strKey;
            string strReVoteValue = string.Empty;

            // The cookie holds "board^idx" pairs joined by '|', for example "free^12|qna^7".
            // Finding this post's pair means the visitor has already voted here.
            if(!NBUtil.StrEmptyChk(strReVoteID)) {
                //읽어온 쿠키 배열화
                arrReVote = strReVoteID.Split('|');
                foreach (string Key in arrReVote) {
                    // Empty segments are skipped. One appears before the first '|' when the list
                    // was first saved from an empty cookie.
                    if (!NBUtil.StrEmptyChk(Key)) {
                        //실제 체크될 값 분리
                        if (Key.Equals(this.sBoardNo + "^" + this.sIdxNo)) {
                            breVote = true;
                            break;
                        }
                    }
                }
            }

            //재투표가 가능한 기간이 있는 경우
            if (!breVote && this.nReVoteTime > 0) {
                //재투표 체크시 저장할 값
                strReVoteValue = NBCmnUtil.GetCookieValue("REVOTE_IDX") + "|" + this.sBoardNo + "^" + this.sIdxNo;
                // The whole list is saved again with one lifetime, which is taken from this
                // request's re-vote value.
                NBCmnUtil.SaveCookiValue("REVOTE_IDX", strReVoteValue, this.nReVoteTime * 60);
            }
            // Returns true only when the pair was already present. A pair added just now still
            // yields false, so this request goes on to vote.
            return breVote;
        }

        /// <summary>
        /// 투표 처리 실행
        /// </summary>
        private void DoVote() {
            SqlConnection cn = null;

            try {
                DBUtil.DBConnection(ref cn);
                // The poll XML lives in the content column of the post's row, in the board's own
                // table.
                string sXmlContent = "SELECT content FROM NB_BoardData_" + this.sBoardNo + " WHERE idx_no = " + DBUtil.QryConvInt(this.sIdxNo, "0", false);
                // If no row matches, ExecuteScalar yields null and ToString throws. The catch
                // below then shows that message.
                sXmlContent = SqlHelper.ExecuteScalar(cn, CommandType.Text, sXmlContent).ToString();

                // Empty content writes nothing and shows no message.
                if (!NBUtil.StrEmptyChk(sXmlContent)) {
                    ArrayList arrVoteItem = new ArrayList();
                    ArrayList arrVoteCnt = new ArrayList();
                    string strVoteTitle = string.Empty;
                    string strVoteSep = string.Empty;
                    string strWriteXml;

                    StringReader myStringReader = new StringReader(sXmlContent);
                    XmlTextReader myXmlReader = new XmlTextReader(myStringReader);
                    myXmlReader.WhitespaceHandling = WhitespaceHandling.None;
                    // With no resolver, no external DTDs or entities are fetched while parsing.
                    myXmlReader.XmlResolver = null;

                    // Elements are matched by local name at any depth. arrVoteCnt and arrVoteItem
                    // grow together, so index i names the same option in both lists.
                    while (myXmlReader.Read()) {
                        switch (myXmlReader.LocalName) { 
                            case "content" : 
                                strVoteTitle = myXmlReader.ReadString();
                                break;
                            case "sepitem" : 
                                strVoteSep = myXmlReader.ReadString();
                                break;
                            case "item" : 
                                // The count must be read before ReadString, because ReadString
                                // moves the reader off the start tag that carries the attribute.
                                arrVoteCnt.Add(myXmlReader.GetAttribute("count"));
                                arrVoteItem.Add(myXmlReader.ReadString());
                                break;
                            default : 
                                break;
                        }
                    }

                    myXmlReader.Close();
                    myStringReader.Close();

                    // Rebuilds the same vote/content/sepitem/voteitems/item layout, with the texts
                    // written as CDATA.
                    StringWriter  myStringWriter     = new StringWriter();
                    XmlTextWriter myXmlWriter        = new XmlTextWriter(myStringWriter);
                    myXmlWriter.Formatting           = Formatting.Indented;

                    myXmlWriter.WriteStartDocument();
                    myXmlWriter.WriteStartElement("vote");
                    myXmlWriter.WriteStartElement("content");
                    myXmlWriter.WriteCData(strVoteTitle);
                    myXmlWriter.WriteEndElement();
                    myXmlWriter.WriteStartElement("sepitem");
                    myXmlWriter.WriteCData(strVoteSep);
                    myXmlWriter.WriteEndElement();
                    myXmlWriter.WriteStartElement("voteitems");

                    int i = 0;
                    foreach (string Item in arrVoteItem) {
                        myXmlWriter.WriteStartElement("item");
                        // With voteidx=1 and counts 3,5,2, the output counts are 3,6,2. An index
                        // that matches no item leaves every count unchanged, but the row is still
                        // rewritten.
                        if (i.Equals(NBUtil.ConvStrToInt(this.sVoteIdx))) {
                            // A missing or non-numeric count throws here, and the catch message
                            // ends the request.
                            myXmlWriter.WriteAttributeString("count", Convert.ToString(int.Parse(arrVoteCnt[i].ToString()) + 1));
                        } else {
                            myXmlWriter.WriteAttributeString("count", arrVoteCnt[i].ToString());
                        }
                        myXmlWriter.WriteCData(Item);
                        myXmlWriter.WriteEndElement();
                        i++;
                    }

                    myXmlWriter.WriteEndElement();
                    myXmlWriter.WriteEndElement();
                    myXmlWriter.WriteEndDocument();

                    // StringWriter keeps its text after Close, so the serialized XML is still
                    // available for the UPDATE that follows.
                    myXmlWriter.Flush();
                    myXmlWriter.Close();
                    myStringWriter.Close();

                    //투표 결과 반영
                    strWriteXml = "UPDATE NB_BoardData_" + this.sBoardNo + " SET content = " + DBUtil.QryConvStr(myStringWriter.ToString(), false) + " WHERE idx_no = " + DBUtil.QryConvInt(this.sIdxNo, "0", false);

                    // Success is judged by at least one updated row.
                    if (SqlHelper.ExecuteNonQuery(cn, CommandType.Text, strWriteXml) > 0) {
                        this.DoEndProc("투표에 성공하였습니다.");
                    } else {
                        this.DoEndProc("투표 중 오류가 발생했습니다.");
                    }
                }
            } catch (Exception exp) {
                // Any failure along the way ends through the same message-and-reload path, using
                // the exception text.
                this.DoEndProc(exp.Message);
            } finally {
                // Runs on every path, so the connection is released even after an exception.
                DBUtil.DBConnDispose(ref cn);
            }
        }

        /// <summary>
        /// Opener 갱신과 동시에 창 닫음
        /// </summary>
        /// <param name="sErrMsg"></param>
        private void DoEndProc(string sErrMsg) {
            NBCmnUtil.ViewMsgOpenerReLoad(this, sErrMsg, true);
        }

        #region 웹폼 디자이너에서 생성한 코드
        override protected void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }
		
        private void InitializeComponent() {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
