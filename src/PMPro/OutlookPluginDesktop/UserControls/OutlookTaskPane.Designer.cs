namespace PMPro.OutlookPluginDesktop.UserControls
{
    partial class OutlookTaskPane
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
            this.grdFiles = new System.Windows.Forms.DataGridView();
            this.chkUseEmailAddress = new System.Windows.Forms.CheckBox();
            this.lblFeeEarner = new System.Windows.Forms.Label();
            this.cboFeeEarners = new System.Windows.Forms.ComboBox();
            this.lblSearchFiles = new System.Windows.Forms.Label();
            this.chkIncludeClosedFiles = new System.Windows.Forms.CheckBox();
            this.txtSearchFiles = new System.Windows.Forms.TextBox();
            this.btnSearchFiles = new System.Windows.Forms.Button();
            this.btnLinkEmailToFile = new System.Windows.Forms.Button();
            this.gbxSearch = new System.Windows.Forms.GroupBox();
            this.gbxLink = new System.Windows.Forms.GroupBox();
            this.gbxFiles = new System.Windows.Forms.GroupBox();
            this.gbxDatabaseName = new System.Windows.Forms.GroupBox();
            this.lblDatabaseName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grdFiles)).BeginInit();
            this.gbxSearch.SuspendLayout();
            this.gbxLink.SuspendLayout();
            this.gbxFiles.SuspendLayout();
            this.gbxDatabaseName.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdFiles
            // 
            this.grdFiles.AllowDrop = true;
            this.grdFiles.AllowUserToAddRows = false;
            this.grdFiles.AllowUserToDeleteRows = false;
            this.grdFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdFiles.Location = new System.Drawing.Point(3, 16);
            this.grdFiles.Name = "grdFiles";
            this.grdFiles.ReadOnly = true;
            this.grdFiles.RowHeadersVisible = false;
            this.grdFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdFiles.Size = new System.Drawing.Size(294, 31);
            this.grdFiles.TabIndex = 1;
            this.grdFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.grdFiles_DragDrop);
            this.grdFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.grdFiles_DragEnter);
            // 
            // chkUseEmailAddress
            // 
            this.chkUseEmailAddress.AutoSize = true;
            this.chkUseEmailAddress.Location = new System.Drawing.Point(9, 130);
            this.chkUseEmailAddress.Name = "chkUseEmailAddress";
            this.chkUseEmailAddress.Size = new System.Drawing.Size(265, 17);
            this.chkUseEmailAddress.TabIndex = 4;
            this.chkUseEmailAddress.Text = "Only Files Associated With Selected Email Address";
            this.chkUseEmailAddress.UseVisualStyleBackColor = true;
            // 
            // lblFeeEarner
            // 
            this.lblFeeEarner.AutoSize = true;
            this.lblFeeEarner.Location = new System.Drawing.Point(6, 83);
            this.lblFeeEarner.Name = "lblFeeEarner";
            this.lblFeeEarner.Size = new System.Drawing.Size(59, 13);
            this.lblFeeEarner.TabIndex = 6;
            this.lblFeeEarner.Text = "Fee Earner";
            // 
            // cboFeeEarners
            // 
            this.cboFeeEarners.FormattingEnabled = true;
            this.cboFeeEarners.Location = new System.Drawing.Point(71, 80);
            this.cboFeeEarners.Name = "cboFeeEarners";
            this.cboFeeEarners.Size = new System.Drawing.Size(180, 21);
            this.cboFeeEarners.TabIndex = 2;
            // 
            // lblSearchFiles
            // 
            this.lblSearchFiles.AutoSize = true;
            this.lblSearchFiles.Location = new System.Drawing.Point(6, 16);
            this.lblSearchFiles.MaximumSize = new System.Drawing.Size(275, 0);
            this.lblSearchFiles.Name = "lblSearchFiles";
            this.lblSearchFiles.Size = new System.Drawing.Size(254, 26);
            this.lblSearchFiles.TabIndex = 4;
            this.lblSearchFiles.Text = "Search Files (File Number, File Name, MatterDetails, Email Address)";
            // 
            // chkIncludeClosedFiles
            // 
            this.chkIncludeClosedFiles.AutoSize = true;
            this.chkIncludeClosedFiles.Location = new System.Drawing.Point(9, 107);
            this.chkIncludeClosedFiles.Name = "chkIncludeClosedFiles";
            this.chkIncludeClosedFiles.Size = new System.Drawing.Size(120, 17);
            this.chkIncludeClosedFiles.TabIndex = 3;
            this.chkIncludeClosedFiles.Text = "Include Closed Files";
            this.chkIncludeClosedFiles.UseVisualStyleBackColor = true;
            // 
            // txtSearchFiles
            // 
            this.txtSearchFiles.Location = new System.Drawing.Point(6, 57);
            this.txtSearchFiles.Name = "txtSearchFiles";
            this.txtSearchFiles.Size = new System.Drawing.Size(245, 20);
            this.txtSearchFiles.TabIndex = 1;
            this.txtSearchFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearchFiles_KeyDown);
            // 
            // btnSearchFiles
            // 
            this.btnSearchFiles.Image = global::PMPro.OutlookPluginDesktop.Properties.Resources.Search16;
            this.btnSearchFiles.Location = new System.Drawing.Point(257, 54);
            this.btnSearchFiles.Name = "btnSearchFiles";
            this.btnSearchFiles.Size = new System.Drawing.Size(23, 23);
            this.btnSearchFiles.TabIndex = 5;
            this.btnSearchFiles.UseVisualStyleBackColor = true;
            this.btnSearchFiles.Click += new System.EventHandler(this.btnSearchFiles_Click);
            // 
            // btnLinkEmailToFile
            // 
            this.btnLinkEmailToFile.Location = new System.Drawing.Point(9, 16);
            this.btnLinkEmailToFile.Name = "btnLinkEmailToFile";
            this.btnLinkEmailToFile.Size = new System.Drawing.Size(143, 23);
            this.btnLinkEmailToFile.TabIndex = 1;
            this.btnLinkEmailToFile.Text = "Link Email to File";
            this.btnLinkEmailToFile.UseVisualStyleBackColor = true;
            this.btnLinkEmailToFile.Click += new System.EventHandler(this.btnLinkEmailToFile_Click);
            // 
            // gbxSearch
            // 
            this.gbxSearch.Controls.Add(this.lblSearchFiles);
            this.gbxSearch.Controls.Add(this.chkUseEmailAddress);
            this.gbxSearch.Controls.Add(this.cboFeeEarners);
            this.gbxSearch.Controls.Add(this.chkIncludeClosedFiles);
            this.gbxSearch.Controls.Add(this.btnSearchFiles);
            this.gbxSearch.Controls.Add(this.txtSearchFiles);
            this.gbxSearch.Controls.Add(this.lblFeeEarner);
            this.gbxSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbxSearch.Location = new System.Drawing.Point(0, 43);
            this.gbxSearch.Name = "gbxSearch";
            this.gbxSearch.Size = new System.Drawing.Size(300, 162);
            this.gbxSearch.TabIndex = 8;
            this.gbxSearch.TabStop = false;
            this.gbxSearch.Text = "Search";
            this.gbxSearch.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBoxes_Paint);
            // 
            // gbxLink
            // 
            this.gbxLink.Controls.Add(this.btnLinkEmailToFile);
            this.gbxLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbxLink.Location = new System.Drawing.Point(0, 205);
            this.gbxLink.Name = "gbxLink";
            this.gbxLink.Size = new System.Drawing.Size(300, 45);
            this.gbxLink.TabIndex = 9;
            this.gbxLink.TabStop = false;
            this.gbxLink.Text = "Link";
            this.gbxLink.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBoxes_Paint);
            // 
            // gbxFiles
            // 
            this.gbxFiles.Controls.Add(this.grdFiles);
            this.gbxFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxFiles.Location = new System.Drawing.Point(0, 250);
            this.gbxFiles.Name = "gbxFiles";
            this.gbxFiles.Size = new System.Drawing.Size(300, 50);
            this.gbxFiles.TabIndex = 10;
            this.gbxFiles.TabStop = false;
            this.gbxFiles.Text = "Files";
            this.gbxFiles.Paint += new System.Windows.Forms.PaintEventHandler(this.GroupBoxes_Paint);
            // 
            // gbxDatabaseName
            // 
            this.gbxDatabaseName.Controls.Add(this.lblDatabaseName);
            this.gbxDatabaseName.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbxDatabaseName.Location = new System.Drawing.Point(0, 0);
            this.gbxDatabaseName.Name = "gbxDatabaseName";
            this.gbxDatabaseName.Size = new System.Drawing.Size(300, 43);
            this.gbxDatabaseName.TabIndex = 11;
            this.gbxDatabaseName.TabStop = false;
            this.gbxDatabaseName.Text = "Current Database";
            // 
            // lblDatabaseName
            // 
            this.lblDatabaseName.AutoSize = true;
            this.lblDatabaseName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDatabaseName.Location = new System.Drawing.Point(6, 16);
            this.lblDatabaseName.MaximumSize = new System.Drawing.Size(275, 0);
            this.lblDatabaseName.Name = "lblDatabaseName";
            this.lblDatabaseName.Size = new System.Drawing.Size(163, 17);
            this.lblDatabaseName.TabIndex = 4;
            this.lblDatabaseName.Text = "No Database Connected";
            // 
            // OutlookTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxFiles);
            this.Controls.Add(this.gbxLink);
            this.Controls.Add(this.gbxSearch);
            this.Controls.Add(this.gbxDatabaseName);
            this.Name = "OutlookTaskPane";
            this.Size = new System.Drawing.Size(300, 300);
            ((System.ComponentModel.ISupportInitialize)(this.grdFiles)).EndInit();
            this.gbxSearch.ResumeLayout(false);
            this.gbxSearch.PerformLayout();
            this.gbxLink.ResumeLayout(false);
            this.gbxFiles.ResumeLayout(false);
            this.gbxDatabaseName.ResumeLayout(false);
            this.gbxDatabaseName.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView grdFiles;
        private System.Windows.Forms.Button btnLinkEmailToFile;
        private System.Windows.Forms.Button btnSearchFiles;
        private System.Windows.Forms.CheckBox chkIncludeClosedFiles;
        private System.Windows.Forms.TextBox txtSearchFiles;
        private System.Windows.Forms.Label lblSearchFiles;
        private System.Windows.Forms.ComboBox cboFeeEarners;
        private System.Windows.Forms.Label lblFeeEarner;
        private System.Windows.Forms.CheckBox chkUseEmailAddress;
        private System.Windows.Forms.GroupBox gbxSearch;
        private System.Windows.Forms.GroupBox gbxLink;
        private System.Windows.Forms.GroupBox gbxFiles;
        private System.Windows.Forms.GroupBox gbxDatabaseName;
        private System.Windows.Forms.Label lblDatabaseName;
    }
}
