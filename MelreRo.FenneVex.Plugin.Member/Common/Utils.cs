/*
 * Downloads an image and re-encodes it as a fixed-size JPEG thumbnail, and turns stored member
 * codes and Unix timestamps into display text. The methods are independent, share no state and can
 * be called in any order. The text helpers map any unlisted code to a fallback string instead of
 * throwing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Domain.Enum;

namespace MelreRo.FenneVex.Plugin.Member.Common
{
    /// <summary>
    /// 会员插件帮助类
    /// </summary>
    public static class Utils
    {
        #region 图片

        /// <summary>
        /// 下载图片并生成缩略图（按 quality 压成 JPEG），失败时 image 为 null
        /// </summary>
        /// <param name="url">图片地址</param>
        /// <param name="width">缩略图宽</param>
        /// <param name="height">缩略图高</param>
        /// <param name="quality">JPEG 质量 1-100</param>
        /// <param name="image">缩略图</param>
        public static bool GetPicThumbnail(string url, int width, int height, int quality, out Image image)
        {
            // image is cleared first so that every failure path, including the exceptions caught
            // below, leaves it null.
            image = null;
            try
            {
                byte[] bytes;
                using (WebClient client = new WebClient())
                {
                    // A bad URL, a network error or an HTTP error status throws here, and the
                    // catch logs it and returns false.
                    bytes = client.DownloadData(url);
                }
                using (MemoryStream source = new MemoryStream(bytes))
                using (Image sourceImage = Image.FromStream(source))
                using (Bitmap thumbnail = new Bitmap(width, height))
                {
                    using (Graphics g = Graphics.FromImage(thumbnail))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        // The source is stretched over the whole width×height rectangle, so aspect
                        // ratio is not kept: a 400×200 picture drawn into 100×100 is shrunk by 4
                        // horizontally and by 2 vertically.
                        g.DrawImage(sourceImage, new Rectangle(0, 0, width, height));
                    }
                    // First throws if no JPEG encoder is available, and that also ends in the
                    // catch.
                    ImageCodecInfo jpegCodec = ImageCodecInfo.GetImageEncoders().First(x => x.FormatID == ImageFormat.Jpeg.Guid);
                    EncoderParameters parameters = new EncoderParameters(1);
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
                    // result is not disposed here because an Image created by FromStream reads
                    // from its stream for its whole lifetime, so the stream must outlive the
                    // returned image.
                    MemoryStream result = new MemoryStream();
                    thumbnail.Save(result, jpegCodec, parameters);
                    result.Position = 0;
                    // Decoding the re-encoded bytes gives an image that does not depend on the
                    // source and thumbnail bitmaps, which the using blocks dispose when this block
                    // ends.
                    image = Image.FromStream(result);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogUtil.ErrorLog("会员头像下载失败:" + url, ex);
                return false;
            }
        }

        #endregion

        #region 文字转换

        /// <summary>
        /// 性别：1 男，2 女，其他 未知
        /// </summary>
        public static string GetSexInfo(int sex)
        {
            switch (sex)
            {
                case 1:
                    return "男";
                case 2:
                    return "女";
                default:
                    return "未知";
            }
        }

        /// <summary>
        /// 会员状态：1 正常，2 已冻结，3 已挂失，其他 未激活
        /// </summary>
        public static string GetMemberStatus(int status)
        {
            switch (status)
            {
                case 1:
                    return "正常";
                case 2:
                    return "已冻结";
                case 3:
                    return "已挂失";
                default:
                    return "未激活";
            }
        }

        /// <summary>
        /// 卡类型名称
        /// </summary>
        public static string GetCardTypeInfo(int cardType)
        {
            switch (cardType)
            {
                case (int)CardType.Normal:
                    return "普通卡";
                case (int)CardType.Timing:
                    return "计次卡";
                case (int)CardType.Period:
                    return "期限卡";
                default:
                    // Codes outside the three CardType values give an empty string rather than a
                    // placeholder word.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Unix 秒转本地时间文字，0 或未设置时返回 emptyText
        /// </summary>
        public static string ConvertTimeToString(int unixTime, string emptyText)
        {
            // Zero and negative values both count as unset: 0 or -5 returns emptyText unchanged,
            // and any positive value goes to UnixTimeUtil.
            return unixTime <= 0 ? emptyText : UnixTimeUtil.ToTimeString(unixTime);
        }

        #endregion
    }
}
