namespace Valmebex.EurekaDigital.Host
{
	partial class Options
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Options));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_tbDBLocation = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_cmbUnits = new System.Windows.Forms.ComboBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = null;
			this.groupBox1.AccessibleName = null;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackgroundImage = null;
			this.groupBox1.Controls.Add(this.m_tbDBLocation);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Font = null;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// m_tbDBLocation
			// 
			this.m_tbDBLocation.AccessibleDescription = null;
			this.m_tbDBLocation.AccessibleName = null;
			resources.ApplyResources(this.m_tbDBLocation, "m_tbDBLocation");
			this.m_tbDBLocation.BackgroundImage = null;
			this.m_tbDBLocation.Font = null;
			this.m_tbDBLocation.Name = "m_tbDBLocation";
			this.m_tbDBLocation.ReadOnly = true;
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// groupBox2
			// 
			this.groupBox2.AccessibleDescription = null;
			this.groupBox2.AccessibleName = null;
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.BackgroundImage = null;
			this.groupBox2.Controls.Add(this.m_cmbUnits);
			this.groupBox2.Font = null;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// m_cmbUnits
			// 
			this.m_cmbUnits.AccessibleDescription = null;
			this.m_cmbUnits.AccessibleName = null;
			resources.ApplyResources(this.m_cmbUnits, "m_cmbUnits");
			this.m_cmbUnits.BackgroundImage = null;
			this.m_cmbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cmbUnits.Font = null;
			this.m_cmbUnits.FormattingEnabled = true;
			this.m_cmbUnits.Name = "m_cmbUnits";
			// 
			// m_btnOK
			// 
			this.m_btnOK.AccessibleDescription = null;
			this.m_btnOK.AccessibleName = null;
			resources.ApplyResources(this.m_btnOK, "m_btnOK");
			this.m_btnOK.BackgroundImage = null;
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Font = null;
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.UseVisualStyleBackColor = true;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.AccessibleDescription = null;
			this.m_btnCancel.AccessibleName = null;
			resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
			this.m_btnCancel.BackgroundImage = null;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Font = null;
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			// 
			// Options
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Font = null;
			this.Name = "Options";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ComboBox m_cmbUnits;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox m_tbDBLocation;
	}
}
