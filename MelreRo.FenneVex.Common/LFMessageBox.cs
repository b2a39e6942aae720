/*
 * Shows modal notices in a small fixed dialog with centred text above an OK button. The public
 * overloads all go through one private Show, which builds a MessageForm, shows it modally (over an
 * owner when given) and disposes it on return. With autoClose the form closes itself after three
 * seconds with OK, the same result as the button or Enter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Common
{
    /// <summary>
    /// 程序统一的消息提示框
    /// </summary>
    public static class LFMessageBox
    {
        #region 显示

        /// <summary>
        /// 显示提示
        /// </summary>
        public static DialogResult Show(string text)
        {
            // Default caption 提示, no owner, stays open until dismissed.
            return Show(null, text, "提示", false);
        }

        /// <summary>
        /// 显示提示（指定所有者）
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text)
        {
            return Show(owner, text, "提示", false);
        }

        /// <summary>
        /// 显示提示（指定标题）
        /// </summary>
        public static DialogResult Show(string text, string caption)
        {
            return Show(null, text, caption, false);
        }

        /// <summary>
        /// 显示提示，autoClose 为 true 时几秒后自动关闭
        /// </summary>
        public static DialogResult Show(string text, string caption, bool autoClose)
        {
            return Show(null, text, caption, autoClose);
        }

        private static DialogResult Show(IWin32Window owner, string text, string caption, bool autoClose)
        {
            // Disposing the form after ShowDialog returns also disposes the auto-close timer
            // through the overridden Dispose.
            using (var form = new MessageForm(text, caption, autoClose))
            {
                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
            }
        }

        #endregion

        /// <summary>
        /// 提示框窗体：文字和确定按钮
        /// </summary>
        private class MessageForm : Form
        {
            /// <summary>
            /// Created only when autoClose is true; otherwise null.
            /// </summary>
            private Timer _closeTimer;

            public MessageForm(string text, string caption, bool autoClose)
            {
                this.Text = caption;
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.StartPosition = FormStartPosition.CenterScreen;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.ShowInTaskbar = false;
                // Fixed 320 by 150 client area; text wraps inside the 300 by 90 label.
                this.ClientSize = new Size(320, 150);

                var lblText = new Label()
                {
                    Text = text,
                    Font = new Font("微软雅黑", 10),
                    TextAlign = ContentAlignment.MiddleCenter,
                    Location = new Point(10, 10),
                    Size = new Size(300, 90)
                };
                // Its DialogResult of OK closes the modal form with OK when clicked.
                var btnOk = new Button()
                {
                    Text = "确定",
                    DialogResult = DialogResult.OK,
                    Location = new Point(120, 108),
                    Size = new Size(80, 30)
                };
                this.Controls.Add(lblText);
                this.Controls.Add(btnOk);
                // Enter presses the OK button.
                this.AcceptButton = btnOk;

                if (autoClose)
                {
                    _closeTimer = new Timer() { Interval = 3000 };
                    _closeTimer.Tick += delegate(object sender, EventArgs e)
                    {
                        // Stopped first so the tick acts at most once.
                        _closeTimer.Stop();
                        // Setting DialogResult on a modally shown form closes it, so ShowDialog
                        // returns OK.
                        this.DialogResult = DialogResult.OK;
                    };
                    _closeTimer.Start();
                }
            }

            protected override void Dispose(bool disposing)
            {
                // The timer exists only with autoClose, and is disposed only on a managed dispose.
                if (disposing && _closeTimer != null)
                {
                    _closeTimer.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
