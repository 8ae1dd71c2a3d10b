using System;
using System.Web.UI.WebControls;
using System.Xml;
using BoardLib;

namespace SydeNix.Body.MngPages.MemberPage
{
    /// <summary>
    /// Summary description for AddMemberExamData.
    /// </summary>
    public class AddMemberExamData : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DropDownList ddlExamList;

        public string reqVal = string.Empty;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                // Options are loaded only on the first request, and postbacks keep them through
                // view state.
                GetExamValue();
            }

            // reqVal로 view/form 구분됨
            reqVal = NBCmnUtil.QStrLoad("tarid");
        }

        private void GetExamValue()
        {
            XmlDocument xdoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            xdoc.XmlResolver = null;
            // Whitespace is kept, so the inner text includes indentation that the Trim and tab
            // removal below strip.
            xdoc.PreserveWhitespace = true;

            //load the file
            xdoc.Load(Server.MapPath("../../../CfgXml/ExamData.xml"));

            // --[Exam] 가입추가항목--------------------
            ddlExamList.Items.Clear();

            // Each Items node gives one option, with its name attribute as the text and its
            // trimmed inner text, minus tabs, as the value. A node without a name attribute throws
            // NullReferenceException.
            XmlNodeList inode = xdoc.SelectNodes("/ExamData/JoinAddData/Items");
            foreach (XmlNode xin in inode)
            {
                ddlExamList.Items.Add(new ListItem(xin.Attributes["name"].Value, xin.InnerText.Trim().Replace("\t", "")));
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new EventHandler(this.Page_Load);
        }
        #endregion
    }
}
