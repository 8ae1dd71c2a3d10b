/*
 * Edits the board configuration file through a web form. On first load it reads the existing XML
 * config and fills four text boxes from the value attribute of its uploadRootPath, dbserver,
 * dbname and dbuid elements. On submit, the button handler checks that the file can be opened for
 * writing, then validates every field, confirms the upload directory exists and that a SQL Server
 * connection with the entered credentials opens. Only after that does it write the file through
 * NBUtil.MKBoardCfgFile, and any exception on either path is shown as a page alert.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using BoardLib;
using System.Xml;
using System.IO;

namespace SydeNix.PelmeLorUpgrade
{
	/// <summary>
	/// PelmeLorConfig에 대한 요약 설명입니다.
	/// </summary>
	public class PelmeLorConfig : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_fileupload_path;
		protected System.Web.UI.WebControls.TextBox txt_dbsvr_name;
		protected System.Web.UI.WebControls.TextBox txt_db_name;
		protected System.Web.UI.WebControls.TextBox txt_db_uid;
		protected System.Web.UI.WebControls.TextBox txt_db_upwd;
		protected System.Web.UI.WebControls.ImageButton imgbtn_start_proc;
		/// <summary>
		/// Physical path of the site root, set on every request in Page_Load.
		/// </summary>
		public string WebRootPhyPath;
		
		#region ASP.NET Init
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				WebRootPhyPath = Server.MapPath("/");

				if( !IsPostBack )
				{
					// Skipped on postback so the config file does not overwrite what the user
					// typed.
					LoadBoardConfigFile();
				}
			}
			catch( Exception E )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,E.Message);
			}
		}
		private void LoadBoardConfigFile()
		{
			XmlDocument myXmlDoc=NBUtil.GetFileToXmlDoc(NBLib.BoardCfgFilePath());
			if( myXmlDoc!=null )
			{
				XmlNodeList myXmlNodeList;
				myXmlNodeList=myXmlDoc.GetElementsByTagName("uploadRootPath");
				// If an element is missing, Item(0) returns null and this lookup throws; the catch
				// in Page_Load shows that message as an alert.
				txt_fileupload_path.Text=myXmlNodeList.Item(0).Attributes["value"].Value;
				myXmlNodeList=myXmlDoc.GetElementsByTagName("dbserver");
				txt_dbsvr_name.Text=myXmlNodeList.Item(0).Attributes["value"].Value;
				myXmlNodeList=myXmlDoc.GetElementsByTagName("dbname");
				txt_db_name.Text=myXmlNodeList.Item(0).Attributes["value"].Value;
				myXmlNodeList=myXmlDoc.GetElementsByTagName("dbuid");
				txt_db_uid.Text=myXmlNodeList.Item(0).Attributes["value"].Value;
			}
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET 디자이너에 필요합니다.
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
			this.imgbtn_start_proc.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_start_proc_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region Controller Event
		private void imgbtn_start_proc_Click(object sender,System.Web.UI.ImageClickEventArgs e)
		{
			try
			{
				// OpenOrCreate creates an empty file if none exists; a path that cannot be written
				// throws here and is reported by the catch below before any validation runs.
				FileStream myFS=new FileStream(NBLib.BoardCfgFilePath(),FileMode.OpenOrCreate,FileAccess.Write);
				myFS.Close();	

				if( this.bValidForm() )
				{
					if( NBUtil.MKBoardCfgFile(txt_fileupload_path.Text,txt_dbsvr_name.Text,
						txt_db_name.Text,txt_db_uid.Text,txt_db_upwd.Text,true) )
					{
						NBCmnUtil.ViewMsgGoUrl(this.Page,"../Default.aspx","저장되었습니다.");
					}
					else
					{
						throw new Exception("환경설정 파일 저장 중 오류가 있습니다.");
					}
				}
			}
			catch( Exception E )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,E.Message);
			}
		}
		#endregion

		#region Function
		/// <summary>
		/// Checks run in order and stop at the first failure, so the user sees one alert per
		/// submit; true means every field is filled, the directory exists and a test connection
		/// opened.
		/// </summary>
		private bool bValidForm()
		{
			if( NBUtil.StrEmptyChk(txt_fileupload_path.Text) )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"파일 업로드 디렉터리 경로를 입력해 주세요.");
				return false;
			}
			if( NBUtil.StrEmptyChk(txt_dbsvr_name.Text) )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"데이타베이스 서버를 입력해 주세요.");
				return false;
			}
			if( NBUtil.StrEmptyChk(txt_db_name.Text) )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"데이타베이스 이름을 입력해 주세요.");
				return false;
			}
			if( NBUtil.StrEmptyChk(txt_db_uid.Text) )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"데이타베이스 로그인 계정 아이디를 입력해 주세요.");
				return false;
			}
			if( NBUtil.StrEmptyChk(txt_db_upwd.Text) )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"데이타베이스 로그인 계정 비밀번호를 입력해 주세요.");
				return false;
			}
			if( !System.IO.Directory.Exists(txt_fileupload_path.Text) )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"입력하신 업로드 디렉터리를 찾을 수 없습니다.");
				return false;
			}

			System.Data.SqlClient.SqlConnection myDbConn=new System.Data.SqlClient.SqlConnection();
			System.Data.SqlClient.SqlConnectionStringBuilder myConnBuilder=new System.Data.SqlClient.SqlConnectionStringBuilder();
			myConnBuilder.DataSource=txt_dbsvr_name.Text;
			myConnBuilder.InitialCatalog=txt_db_name.Text;
			myConnBuilder.UserID=txt_db_uid.Text;
			myConnBuilder.Password=txt_db_upwd.Text;
			// The builder quotes each value, so characters such as a semicolon in the password do
			// not break the connection string.
			myDbConn.ConnectionString=myConnBuilder.ConnectionString;

			try
			{
				myDbConn.Open();
			}
			catch( Exception E )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,E.Message);
				return false;
			}
			finally
			{
				// Runs on success and failure alike, so the test connection is closed either way;
				// the return value is already decided before this runs.
				myDbConn.Close();
				myDbConn.Dispose();
			}
			return true;
		}
		#endregion
	}
}
