using MelreRo.FenneVex.Resources;
using MelreRo.FenneVex.Application;
namespace MelreRo.FenneVex.Module.MobilePay
{
    partial class uc_ScanCode
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel plPayTypeResultContainer;
        private System.Windows.Forms.PictureBox pbPayTypeResult;
        private ScanCodeTextBoxEx txtBarCode;
        private System.Windows.Forms.Label lblPayTypeResultDescription;
        private System.Windows.Forms.Panel pnlPaySupport;
    }
}
