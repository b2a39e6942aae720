using MelreRo.FenneVex.Resources;
using MelreRo.FenneVex.Application;
namespace MelreRo.FenneVex.Module.MobilePay
{
    partial class uc_ScanCode
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uc_ScanCode));
            this.plPayTypeResultContainer = new System.Windows.Forms.Panel();
            this.pnlPaySupport = new System.Windows.Forms.Panel();
            this.lblPayTypeResultDescription = new System.Windows.Forms.Label();
            this.txtBarCode = new ScanCodeTextBoxEx();
            this.pbPayTypeResult = new System.Windows.Forms.PictureBox();
            this.plPayTypeResultContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPayTypeResult)).BeginInit();
            this.SuspendLayout();
            
            // 
            // plPayTypeResultContainer
            // 
            this.plPayTypeResultContainer.AccessibleDescription = null;
            this.plPayTypeResultContainer.AccessibleName = null;
            resources.ApplyResources(this.plPayTypeResultContainer, "plPayTypeResultContainer");
            this.plPayTypeResultContainer.BackColor = System.Drawing.Color.Transparent;
            this.plPayTypeResultContainer.BackgroundImage = null;
            this.plPayTypeResultContainer.Controls.Add(this.pnlPaySupport);
            this.plPayTypeResultContainer.Controls.Add(this.lblPayTypeResultDescription);
            this.plPayTypeResultContainer.Controls.Add(this.txtBarCode);
            this.plPayTypeResultContainer.Controls.Add(this.pbPayTypeResult);
            this.plPayTypeResultContainer.Font = null;
            this.plPayTypeResultContainer.Name = "plPayTypeResultContainer";
            
            // 
            // pnlPaySupport
            // 
            this.pnlPaySupport.AccessibleDescription = null;
            this.pnlPaySupport.AccessibleName = null;
            resources.ApplyResources(this.pnlPaySupport, "pnlPaySupport");
            this.pnlPaySupport.BackColor = System.Drawing.Color.Transparent;
            this.pnlPaySupport.BackgroundImage = null;
            this.pnlPaySupport.Font = null;
            this.pnlPaySupport.Name = "pnlPaySupport";
            
            // 
            // lblPayTypeResultDescription
            // 
            this.lblPayTypeResultDescription.AccessibleDescription = null;
            this.lblPayTypeResultDescription.AccessibleName = null;
            resources.ApplyResources(this.lblPayTypeResultDescription, "lblPayTypeResultDescription");
            this.lblPayTypeResultDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblPayTypeResultDescription.Font = null;
            this.lblPayTypeResultDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(39)))), ((int)(((byte)(39)))));
            this.lblPayTypeResultDescription.Name = "lblPayTypeResultDescription";
            
            // 
            // txtBarCode
            // 
            this.txtBarCode.AccessibleDescription = null;
            this.txtBarCode.AccessibleName = null;
            resources.ApplyResources(this.txtBarCode, "txtBarCode");
            this.txtBarCode.BackColor = System.Drawing.Color.Tan;
            this.txtBarCode.BackgroundImage = null;
            this.txtBarCode.Font = null;
            this.txtBarCode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(254)))), ((int)(((byte)(253)))));
            this.txtBarCode.Name = "txtBarCode";
            
            // 
            // pbPayTypeResult
            // 
            this.pbPayTypeResult.AccessibleDescription = null;
            this.pbPayTypeResult.AccessibleName = null;
            resources.ApplyResources(this.pbPayTypeResult, "pbPayTypeResult");
            this.pbPayTypeResult.BackColor = System.Drawing.Color.Transparent;
            this.pbPayTypeResult.BackgroundImage = null;
            this.pbPayTypeResult.Font = null;
            this.pbPayTypeResult.Name = "pbPayTypeResult";
            
            // 
            // uc_ScanCode
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.plPayTypeResultContainer);
            this.Font = null;
            this.Name = "uc_ScanCode";
            this.plPayTypeResultContainer.ResumeLayout(false);
            this.plPayTypeResultContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPayTypeResult)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel plPayTypeResultContainer;
        private System.Windows.Forms.PictureBox pbPayTypeResult;
        private ScanCodeTextBoxEx txtBarCode;
        private System.Windows.Forms.Label lblPayTypeResultDescription;
        private System.Windows.Forms.Panel pnlPaySupport;
    }
}
