/*
 * Shows and saves the SMTP server name held in the XML settings file whose path
 * NBLib.PelmeLorSettingFilePath returns. On first load the text box is filled from the
 * SMTP/ServerName node; on postbacks it keeps what the user typed. The save button validates the
 * box, then rewrites the whole settings file as an SMTP root holding one ServerName element, so
 * the path that is read and the layout that is written must stay in step.
 */
using System;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Xml;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using BoardLib;
using SydeNix.Body.BoardMng;

namespace SydeNix.Body.MngPages.AppCfg {
	/// <summary>
	///		BoardSetEdit에 대한 요약 설명입니다.
	/// </summary>
	public class BoardSetEdit : System.Web.UI.UserControl {
		protected System.Web.UI.WebControls.TextBox txt_smtp_server;
		protected System.Web.UI.WebControls.ImageButton imgbtn_design_save;
	
		private void Page_Load(object sender, System.EventArgs e) {
			// The cast requires the hosting page to be a BoardMng page, and the title label is
			// looked up on that page.
			BoardMng.BoardMng BoardMngPg = (BoardMng.BoardMng)Parent.Page;
			NBAdminUtil.view_pagetitle((Label)BoardMngPg.FindControl("lbl_page_name"), "환경 설정", false);
			if(!IsPostBack){
				BindStr();
			}
		}

		private void BindStr(){
			txt_smtp_server.Text = GetXmlNodeData("SMTP/ServerName");
		}

		private string GetXmlNodeData(string sXPath){
			string strRtn = string.Empty;
			string g_sWebSettingFilePath = NBLib.PelmeLorSettingFilePath();
			XmlDocument srcxml = new XmlDocument();
			// With no resolver, external DTDs or entities that the file references are not
			// fetched.
			srcxml.XmlResolver = null;
			srcxml.Load(g_sWebSettingFilePath);
			XmlNodeList xmlNode = srcxml.SelectNodes(sXPath);
			strRtn = xmlNode[0].InnerText;

			return strRtn;
		}

		private bool bValidChk(){
			if(NBUtil.StrEmptyChk(txt_smtp_server.Text)){
				NBCmnUtil.ViewAlertMsg(this.Page,"SMTP Server를 입력해 주세요.");
				return false;
			}
			return true;
		}

		#region Web Form 디자이너에서 생성한 코드

		override protected void OnInit(EventArgs e)	{
			//
			// CODEGEN: 이 호출은 ASP.NET 웹 폼 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		디자이너 지원에 필요한 메서드입니다.
		///		이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent() {
			imgbtn_design_save.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_design_save_Click);
			Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		private void imgbtn_design_save_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
			try {
				if(bValidChk()){
					// The writer replaces the file's contents, so anything else in the settings
					// file is not kept.
					System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(NBLib.PelmeLorSettingFilePath(), System.Text.Encoding.UTF8);
					writer.WriteStartDocument ();

					writer.WriteStartElement ("SMTP");

					writer.WriteStartElement("ServerName");
					writer.WriteString(Server.HtmlEncode(txt_smtp_server.Text.Trim()));
					writer.WriteEndElement();

					writer.WriteEndElement ();

					writer.WriteEndDocument ();
					writer.Flush();
					writer.Close ();
					NBCmnUtil.ViewAlertMsg(this.Page,"수정 완료");
				}
			} catch(Exception Err) {
				NBCmnUtil.ViewAlertMsg(this.Page,Err.Message);
			}
		}
	}
}
