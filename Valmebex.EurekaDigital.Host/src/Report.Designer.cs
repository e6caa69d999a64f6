namespace Valmebex.EurekaDigital.Host
{
    partial class Report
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Report));
            this.panel1 = new System.Windows.Forms.Panel();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.buttonClose = new System.Windows.Forms.Button();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.valmebexButtonSave = new ValmebexButton();
            this.valmebexButtonPrint = new ValmebexButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.valmebexButtonExportToWord = new ValmebexButton();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.webBrowser1);
            this.panel1.Name = "panel1";
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowNavigation = false;
            this.webBrowser1.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Header.jpg");
            // 
            // valmebexButtonSave
            // 
            this.valmebexButtonSave.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonSave.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonSave.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.valmebexButtonSave, "valmebexButtonSave");
            this.valmebexButtonSave.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Save_161;
            this.valmebexButtonSave.Name = "valmebexButtonSave";
            this.valmebexButtonSave.UseVisualStyleBackColor = false;
            this.valmebexButtonSave.Click += new System.EventHandler(this.valmebexButtonSave_Click);
            // 
            // valmebexButtonPrint
            // 
            this.valmebexButtonPrint.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonPrint.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonPrint.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.valmebexButtonPrint, "valmebexButtonPrint");
            this.valmebexButtonPrint.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.print16x16;
            this.valmebexButtonPrint.Name = "valmebexButtonPrint";
            this.valmebexButtonPrint.UseVisualStyleBackColor = false;
            this.valmebexButtonPrint.Click += new System.EventHandler(this.valmebexButtonPrint_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.valmebexButtonExportToWord);
            this.panel2.Controls.Add(this.valmebexButtonPrint);
            this.panel2.Controls.Add(this.valmebexButtonSave);
            this.panel2.Name = "panel2";
            // 
            // valmebexButtonExportToWord
            // 
            this.valmebexButtonExportToWord.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonExportToWord.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonExportToWord.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.valmebexButtonExportToWord, "valmebexButtonExportToWord");
            this.valmebexButtonExportToWord.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Word200316x16;
            this.valmebexButtonExportToWord.Name = "valmebexButtonExportToWord";
            this.valmebexButtonExportToWord.UseVisualStyleBackColor = false;
            this.valmebexButtonExportToWord.Click += new System.EventHandler(this.valmebexButtonExportToWord_Click);
            // 
            // Report
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "Report";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Button buttonClose;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.ImageList imageList1;
        private ValmebexButton valmebexButtonSave;
        private ValmebexButton valmebexButtonPrint;
        private System.Windows.Forms.Panel panel2;
        private ValmebexButton valmebexButtonExportToWord;
    }
}
