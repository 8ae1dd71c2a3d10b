// Stand-in for EeekSoft.Web.PopupWin, an outside pop-up control that no package registry serves.
// It keeps only the members this project uses and renders the message as a plain visible box.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EeekSoft.Web {
	public class PopupWin : WebControl {
		public string Title = "";
		public string Message = "";

		public PopupWin() {
			Visible = false;
		}

		protected override void Render(HtmlTextWriter writer) {
			writer.Write("<div id=\"{0}\" class=\"popupwin\" style=\"border:1px solid #999;padding:4px\"><div>{1}</div><div>{2}</div></div>",
				ClientID, Title, Message);
		}
	}
}
