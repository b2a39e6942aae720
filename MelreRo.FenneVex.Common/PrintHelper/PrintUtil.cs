/*
 * Prints receipts by laying out the same element list twice: first on a 100 dpi bitmap with
 * nothing drawn, to measure total height, then in PrintPage to draw. The measured height sets a
 * custom paper length that fits the content. On Mono the text is drawn shrunk to undo the canvas's
 * enlargement. Any exception is logged and returned as a failure naming the printer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using MelreRo.FenneVex.Domain;
using MelreRo.FenneVex.Domain.Enum;

namespace MelreRo.FenneVex.Common.PrintHelper
{
    /// <summary>
    /// 小票打印：把打印元素自上而下画在 80mm 宽的小票纸上，送到指定打印机
    /// </summary>
    public static class PrintUtil
    {
        #region 纸张

        /// <summary>
        /// 纸宽 80mm（单位 1/100 英寸，即打印画布的 Display 单位）
        /// </summary>
        private const int PaperWidth = 315;

        /// <summary>
        /// 四边留白 4mm，可打印宽度 72mm
        /// </summary>
        private const int PaperMargin = 16;

        /// <summary>
        /// Mono 的打印画布把文字的位置和字号都放大 100/72 倍（线条、图片不受影响），画文字时按 72/100 缩回
        /// </summary>
        private static readonly float _textScale = Type.GetType("Mono.Runtime") != null ? 0.72f : 1f;

        #endregion

        /// <summary>
        /// 打印小票：纸长按内容量出，文本按纸宽折行，分割线用其字符铺满一行，图片按 ImageSize 和 Left 画出
        /// </summary>
        /// <param name="printName">打印机名称</param>
        /// <param name="printSource">打印元素，按顺序自上而下</param>
        /// <returns>成功，或失败并以打印机的错误为 Message</returns>
        public static ResultModel<string> Print(string printName, List<ContentProperty> printSource)
        {
            var result = new ResultModel<string>();
            try
            {
                // 排版统一在 100dpi 的位图上量（与打印画布的 1/100 英寸一致）
                using (var bitmap = new Bitmap(1, 1))
                {
                    // At 100 dpi, measurements are in hundredths of an inch, the units of
                    // PaperSize and Margins.
                    bitmap.SetResolution(100, 100);
                    using (var measure = Graphics.FromImage(bitmap))
                    using (var document = new PrintDocument())
                    {
                        // Measuring pass with draw null; the printable width is 315 - 2×16 = 283.
                        var height = Layout(measure, null, printSource, 0, 0, PaperWidth - PaperMargin * 2);
                        document.PrintController = new StandardPrintController();
                        document.PrinterSettings.PrinterName = printName;
                        document.DefaultPageSettings.Margins = new Margins(PaperMargin, PaperMargin, PaperMargin, PaperMargin);
                        // Paper length is the content height rounded up plus both margins; a
                        // height of 400.2 gives 401 + 32 = 433.
                        document.DefaultPageSettings.PaperSize = new PaperSize("Receipt", PaperWidth, (int)Math.Ceiling(height) + PaperMargin * 2);
                        document.PrintPage += (sender, e) =>
                        {
                            // Reuses the same measure graphics, so line heights match those behind
                            // the paper length; drawing starts at the margin bounds.
                            Layout(measure, e.Graphics, printSource, e.MarginBounds.Left, e.MarginBounds.Top, e.MarginBounds.Width);
                        };
                        document.Print();
                    }
                }
                result.Result = ResultCode.成功;
            }
            catch (Exception ex)
            {
                LogUtil.ErrorLog(string.Format("打印机[{0}]打印失败", printName), ex);
                result.Result = ResultCode.失败;
                result.Message = string.Format("打印机[{0}]打印失败：{1}", printName, ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 自上而下排版，draw 不为空时画出；返回最后一个元素的下沿
        /// </summary>
        private static float Layout(Graphics measure, Graphics draw, List<ContentProperty> printSource, float left, float top, float width)
        {
            foreach (var item in printSource)
            {
                // Left indents the element and narrows its usable width by the same amount.
                var x = left + item.Left;
                var itemWidth = width - item.Left;
                switch (item.ContentType)
                {
                    case ContentTypeEnum.图片:
                        if (draw != null)
                        {
                            draw.DrawImage(item.Image, x, top, item.ImageSize.Width, item.ImageSize.Height);
                        }
                        // Images advance by ImageSize height, whatever the image's own pixel size.
                        top += item.ImageSize.Height;
                        break;
                    case ContentTypeEnum.分割线:
                        var line = item.Content;
                        // Adds whole copies of Content while the next one still fits, so "-"
                        // repeats across the width; one copy is kept even if it is too wide.
                        while (measure.MeasureString(line + item.Content, item.Font).Width <= itemWidth)
                        {
                            line += item.Content;
                        }
                        top += DrawLine(measure, draw, line, item, x, top);
                        break;
                    default:
                        // Null content prints as one empty line.
                        foreach (var text in Wrap(measure, item.Content ?? string.Empty, item.Font, itemWidth))
                        {
                            top += DrawLine(measure, draw, text, item, x, top);
                        }
                        break;
                }
            }
            return top;
        }

        /// <summary>
        /// 按宽度逐字折行（中文没有空格可断），遇换行符另起一行
        /// </summary>
        private static List<string> Wrap(Graphics measure, string content, Font font, float width)
        {
            var lines = new List<string>();
            var line = string.Empty;
            foreach (var c in content)
            {
                // A char that would overflow starts a new line; the length check puts a single
                // over-wide char on its own line instead of emitting an empty one. '\n' always
                // breaks and '\r' is dropped, so "a\r\nb" gives "a" and "b".
                if (c == '\n' || (line.Length > 0 && measure.MeasureString(line + c, font).Width > width))
                {
                    lines.Add(line);
                    line = string.Empty;
                }
                if (c != '\n' && c != '\r')
                {
                    line += c;
                }
            }
            // Added even when empty, so "" gives one blank line and a trailing '\n' ends with a
            // blank line.
            lines.Add(line);
            return lines;
        }

        /// <summary>
        /// 画一行文本，返回行高（空行也占一行）
        /// </summary>
        private static float DrawLine(Graphics measure, Graphics draw, string text, ContentProperty item, float x, float top)
        {
            if (draw != null)
            {
                // Font size and position are both multiplied by _textScale; Mono's canvas then
                // enlarges them by 100/72, putting the text back at x, top at its measured size.
                using (var font = new Font(item.Font.FontFamily, item.Font.SizeInPoints * _textScale, item.Font.Style, GraphicsUnit.Point))
                {
                    draw.DrawString(text, font, item.Brush, x * _textScale, top * _textScale);
                }
            }
            // Height comes from the unscaled font on measure, matching the measuring pass; an
            // empty line is measured as a space so it keeps a line's height.
            return measure.MeasureString(text.Length == 0 ? " " : text, item.Font).Height;
        }
    }
}
