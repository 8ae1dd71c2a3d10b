/*
 * Serves a poll's title and option texts as an XML response. Page_Load runs GetQryStr to take the
 * board id and post index from the query string. It then runs GetXmlDoc, which calls a stored
 * procedure whose name ends with the board id and parses the returned content XML. GetXmlDoc then
 * writes a reduced document, without counts, directly to the response and ends it. When either
 * query value is empty, this code writes nothing.
 */
namespace PelmeLor.Common {
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.IO;
    using System.Xml;
    using EeekSoft.Web;
    using BoardLib;

    /// <summary>
    /// Summary description for NBVoteXML.
    /// </summary>
    public class NBVoteXML : System.Web.UI.Page {
        /// <summary>
        /// Board id. It is appended to a stored procedure name, so GetQryStr clears it unless it
        /// holds only letters, digits and underscores.
        /// </summary>
        private string sBoardNo = string.Empty;
        private string sIdxNo = string.Empty;

        private void Page_Load(object sender, System.EventArgs e) {
            GetQryStr();
            GetXmlDoc();
        }

        /// <summary>
        /// 전달된 querystring 값 받음
        /// </summary>
        private void GetQryStr() {
            this.sBoardNo = NBCmnUtil.QStrLoad("bno");
            if (this.sBoardNo != null && !Regex.IsMatch(this.sBoardNo, "^[0-9A-Za-z_]*$")) {
                this.sBoardNo = string.Empty;
            }
            this.sIdxNo = NBCmnUtil.QStrLoad("idxno");
        }

        /// <summary>
        /// Xml 전달
        /// </summary>
        private void GetXmlDoc() {
            // Both values are required; otherwise the method does nothing.
            if (!NBUtil.StrEmptyChk( this.sBoardNo ) && !NBUtil.StrEmptyChk( this.sIdxNo )) {
                SqlConnection cn = null;

                string sVote_yn = string.Empty;
                string sVoteXML = string.Empty;
                SqlDataReader drd;

                try {
                    DBUtil.DBConnection(ref cn);

                    // Each board has its own procedure, so bno=free calls
                    // nbsp_get_vote_content_free. The post index is passed as a parameter.
                    drd = SqlHelper.ExecuteReader(cn, CommandType.StoredProcedure, "nbsp_get_vote_content_" + this.sBoardNo,
                        new SqlParameter("@idx_no", this.sIdxNo));

                    // Only the first row is used. With no row, both strings stay empty.
                    if (drd.Read()) {
                        sVote_yn = drd["vote_yn"].ToString();
                        sVoteXML = drd["content"].ToString();
                    }
                } catch (Exception exp) {
                    // A database error is written to the response, and execution then continues
                    // into parsing.
                    Response.Write(exp.Message);
                } finally {
                    DBUtil.DBConnDispose(ref cn);
                }

                StringReader myStringReader = new StringReader(sVoteXML);
                XmlTextReader myXmlReader = new XmlTextReader(myStringReader);
                myXmlReader.WhitespaceHandling = WhitespaceHandling.None;
                myXmlReader.XmlResolver = null;

                string sTitle = string.Empty;
                ArrayList arrItem = new ArrayList();

                // Only the text of content and item elements is kept. The sepitem text and the
                // count attributes are dropped.
                while (myXmlReader.Read()) {
                    if (myXmlReader.LocalName.Equals("content"))
                        sTitle = myXmlReader.ReadString();
                    if (myXmlReader.LocalName.Equals("item"))
                        arrItem.Add(myXmlReader.ReadString());
                }

                myXmlReader.Close();
                myStringReader.Close();

                Response.Clear(); 
                Response.ContentType = "text/xml";

                // The writer targets the response stream with the system default encoding, which
                // XmlTextWriter also names in the XML declaration.
                XmlTextWriter myXmlWriter = new XmlTextWriter(Response.OutputStream, Encoding.Default);
                myXmlWriter.WriteStartDocument();
                myXmlWriter.WriteStartElement("vote");
                myXmlWriter.WriteStartElement("title");
                myXmlWriter.WriteCData(sTitle);
                myXmlWriter.WriteEndElement();

                // All options go inside one item element as title children. Two options produce
                // <item><title>A</title><title>B</title></item>.
                myXmlWriter.WriteStartElement("item");
                for (int i = 0; i < arrItem.Count; i++) {
                    myXmlWriter.WriteStartElement("title");
                    myXmlWriter.WriteCData(arrItem[i].ToString());
                    myXmlWriter.WriteEndElement();
                }
                myXmlWriter.WriteEndElement();

                myXmlWriter.WriteEndElement();
                myXmlWriter.WriteEndDocument();

                myXmlWriter.Flush();
                myXmlWriter.Close();

                // Ends the response so that no page markup is appended after the XML.
                Response.End();
            }
        }

        #region 웹 폼 디자이너에서 생성한 코드
        override protected void OnInit(EventArgs e) {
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
        private void InitializeComponent() {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
