/*
 * Streams an uploaded image from a board's upload folder, optionally resized. Page_Load sets up
 * the thumbnail callback, GetQryStr reads bno, img, tf, iw and ih into fields, and DoDrawPic does
 * the rest. DoDrawPic builds the file path, checks that it stays inside the upload folder, picks
 * the output size and writes the encoded bytes to the response. The ratio helpers keep the aspect
 * ratio when only one dimension is given.
 */
namespace PelmeLor.Common
{
    using BoardLib;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Web;
    using EeekSoft.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// Target width and height for a resize. Both stay zero until DoDrawPic chooses a size.
    /// </summary>
    public struct stImgSize
    {
        public int Width;
        public int Height;

        public stImgSize(int dfltWidth, int dfltHeight)
        {
            Width = dfltWidth;
            Height = dfltHeight;
        }
    }

    public class DrawImage : System.Web.UI.Page 
	{
        private string mBoardNo = string.Empty;
        private string mImgName = string.Empty;
        private bool mThumbFlag = false;
        private int mImgWidth = 0;
        private int mImgHeight = 0;

        private System.Drawing.Image.GetThumbnailImageAbort thumbCB;

        private void Page_Load(object sender, System.EventArgs e)
        {
            thumbCB = new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback);
            GetQryStr();
            DoDrawPic();
        }

        private void GetQryStr()
        {
            this.mBoardNo = NBCmnUtil.QStrLoad("bno");
            this.mImgName = NBCmnUtil.QStrLoad("img");
            this.mThumbFlag = NBUtil.ConvStrToBool(NBCmnUtil.QStrLoad("tf"));
            this.mImgWidth = NBUtil.ConvStrToInt(NBCmnUtil.QStrLoad("iw"));
            this.mImgHeight = NBUtil.ConvStrToInt(NBCmnUtil.QStrLoad("ih"));
        }

        private void DoDrawPic()
        {
            // Returns without writing anything if the board number or image name is empty, or if
            // the board number has characters other than word characters.
            if (NBUtil.StrEmptyChk(this.mBoardNo) || NBUtil.StrEmptyChk(this.mImgName)) return;
            if (!Regex.IsMatch(this.mBoardNo, @"^\w+$")) return;
            stImgSize ptSize = new stImgSize(0, 0);
            System.Drawing.Image NewImg = null;
            bool mUseImgSize = false;
            string sUpFilepath = string.Empty;
            string sFilePath2 = string.Empty;
            System.IO.MemoryStream ms = null;

            // Board number 1000000 reads from NB_MemPic. Every other board reads from
            // NB_BoardData_ followed by its number, under the upload root.
            if (this.mBoardNo.Equals("1000000"))
            {
                sUpFilepath = NBUtil.GetUploadRootPath() + Path.DirectorySeparatorChar + "NB_MemPic";
            }
            else
            {
                sUpFilepath = NBUtil.GetUploadRootPath() + Path.DirectorySeparatorChar + "NB_BoardData_" + this.mBoardNo;
            }
            sFilePath2 = sUpFilepath.Trim() + Path.DirectorySeparatorChar + this.mImgName;
            try
            {
                // The joined path must still lie inside the upload folder after normalizing. A
                // name such as ..\x that climbs out returns with nothing written.
                if (!IsInsideFolder(sUpFilepath.Trim(), sFilePath2)) return;
                NewImg = System.Drawing.Image.FromFile(sFilePath2);
                if (this.mThumbFlag)
                {
                    // With tf set, both iw and ih positive force that exact size. Only iw shrinks
                    // to that width with proportional height, and only ih does the same for
                    // height; each applies only when smaller than the original. Any negative value
                    // reaches the final else and returns with no output. With neither given, or tf
                    // off, the original is sent unchanged.
                    if (this.mImgWidth != 0 || this.mImgHeight != 0)
                    {
                        int iWidth = 0;
                        int iHeight = 0;
                        iWidth = NewImg.Width;
                        iHeight = NewImg.Height;
                        if (this.mImgWidth > 0 && this.mImgHeight > 0)
                        {
                            ptSize.Width = this.mImgWidth;
                            ptSize.Height = this.mImgHeight;
                            mUseImgSize = true;
                        }
                        else if (this.mImgWidth > 0 && this.mImgHeight == 0)
                        {
                            if (this.mImgWidth < NewImg.Width)
                            {
                                ptSize.Width = this.mImgWidth;
                                // For example, an 800x600 image with iw=200 becomes 200x150.
                                ptSize.Height = GetRatioHeight(iWidth, iHeight, this.mImgWidth);
                                mUseImgSize = true;
                            }
                        }
                        else if (this.mImgWidth == 0 && this.mImgHeight > 0)
                        {
                            if (this.mImgHeight < NewImg.Height)
                            {
                                ptSize.Width = GetRatioWidth(iWidth, iHeight, this.mImgHeight);
                                ptSize.Height = this.mImgHeight;
                                mUseImgSize = true;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // The MIME type comes from the extension; for example, photo.jpg gives Image/JPEG.
                // The image is sent as an attachment under its requested name.
                this.Response.ContentType = "Image/" + GetImageFormat(sFilePath2);
                this.Response.AddHeader("Content-Disposition", "attachment;filename=" + Server.UrlPathEncode(this.mImgName));
                ms = new System.IO.MemoryStream();

                if (mUseImgSize)
                {
                    // The resize draws into a new Bitmap, which is saved in the source image's own
                    // format.
                    System.Drawing.Bitmap NewBmp = new System.Drawing.Bitmap(NewImg, ptSize.Width, ptSize.Height);
                    NewBmp.Save(ms, NewImg.RawFormat);
                    NewBmp.Dispose();
                    NewImg.Dispose();
                }
                else
                {
                    NewImg.Save(ms, NewImg.RawFormat);
                    NewImg.Dispose();
                }
                this.Response.BinaryWrite(ms.ToArray());
            }
            catch (System.Exception ex)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
            finally
            {
                if (NewImg != null)
                {
                    NewImg.Dispose();
                }
                ms = null;
            }
        }

        /// <summary>
        /// Returns the first installed encoder whose MIME type matches exactly, or null when none
        /// does.
        /// </summary>
        private ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (int j = 0; j < encoders.Length; j++)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Abort callback for thumbnail generation; it returns false in every case.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }

        private static bool IsInsideFolder(string sBaseDir, string sPath)
        {
            string sFullBase = Path.GetFullPath(sBaseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string sFullPath = Path.GetFullPath(sPath);
            return sFullPath.StartsWith(sFullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Unknown extensions, .bmp included, fall back to PNG for the content type only. The bytes
        /// keep the file's own format.
        /// </summary>
        private string GetImageFormat(string sFilePath)
        {
            string sImgFormat = string.Empty;

            switch (Path.GetExtension(sFilePath).ToUpper())
            {
                case ".JPG":
                case ".JPEG":
                    sImgFormat = "JPEG";
                    break;
                case ".GIF":
                    sImgFormat = "GIF";
                    break;
                case ".PNG":
                    sImgFormat = "PNG";
                    break;
                default:
                    sImgFormat = "PNG";
                    break;
            }

            return sImgFormat;
        }

        /// <summary>
        /// Width for a given height, keeping the aspect ratio and rounding. For example, 800x600
        /// scaled to height 150 gives 200.
        /// </summary>
        private int GetRatioWidth(int nOrigWidth, int OrigHeight, int nHeight)  // 높이 비율 맞추기
        {
            int nCalWidth = 0;
            nCalWidth = Convert.ToInt32(Math.Round(((Convert.ToDouble(nHeight) / Convert.ToDouble(OrigHeight)) * Convert.ToDouble(nOrigWidth)), 0));
            return nCalWidth;
        }


        /// <summary>
        /// Height for a given width, keeping the aspect ratio and rounding. For example, 640x480
        /// scaled to width 100 gives 75.
        /// </summary>
        private int GetRatioHeight(int nOrigWidth, int OrigHeight, int nWidth)  // 넓이 비율 높이 맞추기
        {
            int nCalHeight = 0;
            nCalHeight = Convert.ToInt32(Math.Round(((Convert.ToDouble(nWidth) / Convert.ToDouble(nOrigWidth)) * Convert.ToDouble(OrigHeight)), 0));
            return nCalHeight;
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
