/*
 * Shows one coupon entry as a selectable row, with the item name, the SKU name and a check image.
 * A click on the control or on any of its three labels flips IsChecked, whose setter repaints the
 * row through SetChecked, and then raises OnCheckedChanged with the coupon and its new state.
 * Mouse hover lightly shades the row only while it is unchecked. When the app theme color changes,
 * InitControlColor re-applies the theme background to a checked row.
 */
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain.Model;
using MelreRo.FenneVex.Resources;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Module.MobilePay
{
    public partial class uc_SkuItem : UserControl
    {
        private AliCouponInfo info;

        public AliCouponInfo Info
        {
            get { return info; }
            set { info = value; }
        }

        private bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // Setting the same value does nothing, so no repaint happens and the images are
                // not reloaded.
                if (isChecked != value)
                {
                    isChecked = value;
                    SetChecked(IsChecked);
                }
            }
        }

        /// <summary>
        /// Raised only from a click; setting IsChecked in code changes the look without raising
        /// this event.
        /// </summary>
        public event EventHandler<SkuItemCheckedChanged> OnCheckedChanged;

        public uc_SkuItem(AliCouponInfo info)
        {
            InitializeComponent();
            this.info = info;
            this.BackColor = System.Drawing.Color.White;

            this.lblChk.Image = ImagesContainer.GetImage("checkbox_frame.png");
            this.lblName.Text = info.ItemName;
            this.lblBrandName.Text = info.SkuName;
            this.lblChk.Image = ImagesContainer.GetImage("icon_check.png");

            // The designer wires Click only on the control itself, so each label needs the same
            // handler; otherwise clicks landing on a label would not toggle the row.
            this.lblChk.Click += new System.EventHandler(this.uc_SkuItem_Click);
            this.lblName.Click += new System.EventHandler(this.uc_SkuItem_Click);
            this.lblBrandName.Click += new System.EventHandler(this.uc_SkuItem_Click);

            InitControlColor();
            ColorService.Instance.OnAppColorChanged += Instance_OnAppColorChanged;
        }

        private void uc_SkuItem_Click(object sender, EventArgs e)
        {
            // Toggling through the property repaints first, so by the time the event fires
            // isChecked already holds the new value, e.g. false becomes true and args.IsChecked is
            // true.
            IsChecked = !IsChecked;
            if (this.OnCheckedChanged != null)
            {
                SkuItemCheckedChanged args = new SkuItemCheckedChanged();
                args.Data = this.info;
                args.IsChecked = this.isChecked;
                this.OnCheckedChanged(this, args);
            }
        }

        private void SetChecked(bool isChecked)
        {
            if (isChecked)
            {
                this.lblChk.Image = ImagesContainer.GetImage("icon_checked.png");
                this.BackColor = ColorService.Instance.NormalColor;
                this.lblName.ForeColor = Color.White;
                this.lblBrandName.ForeColor = Color.White;

            }
            else
            {
                this.lblChk.Image = ImagesContainer.GetImage("icon_check.png");
                this.BackColor = System.Drawing.Color.White;
                this.lblName.ForeColor = System.Drawing.Color.Black;
                this.lblBrandName.ForeColor = System.Drawing.Color.Black;
            }
        }

        private void uc_SkuItem_MouseEnter(object sender, EventArgs e)
        {
            // Skipped when checked so that hovering never replaces the theme color of a selected
            // row.
            if (IsChecked == false)
            {
                this.BackColor = Color.FromArgb(248, 248, 248);
            }
        }
        private void uc_SkuItem_MouseLeave(object sender, EventArgs e)
        {
            if (IsChecked == false)
            {
                this.BackColor = System.Drawing.Color.White;
            }
        }

        /// <summary>
        /// 初始化控件颜色
        /// </summary>
        private void InitControlColor()
        {
            // Touches only the background, not the label colors or the image; in the constructor
            // isChecked is still false, so nothing changes there.
            if (isChecked)
            {
                this.BackColor = ColorService.Instance.NormalColor;
            }
        }

        /// <summary>
        /// 关于主题颜色
        /// </summary>
        private void Instance_OnAppColorChanged(object sender, EventArgs e)
        {
            InitControlColor();
        }
    }

    /// <summary>
    /// Carries the clicked coupon and its state after the toggle.
    /// </summary>
    public class SkuItemCheckedChanged : EventArgs
    {
        private AliCouponInfo data;

        public AliCouponInfo Data
        {
            get { return data; }
            set { data = value; }
        }
        private bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; }
        }

    }
}
