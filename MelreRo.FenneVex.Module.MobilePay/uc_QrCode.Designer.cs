namespace MelreRo.FenneVex.Module.MobilePay
{
    partial class uc_QrCode
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel plPayTypeContainer;
        private System.Windows.Forms.PictureBox pbBD;
        private System.Windows.Forms.PictureBox pbWX;
        private System.Windows.Forms.PictureBox pbAlipay;
        private System.Windows.Forms.Panel plPayTypeResultContainer;
        private System.Windows.Forms.Label lblPayTypeResultDescription;
        private System.Windows.Forms.PictureBox pbPayTypeResult;
    }
}
