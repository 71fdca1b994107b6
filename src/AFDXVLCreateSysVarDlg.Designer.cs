namespace Vector.CANalyzer.AFDX.StatisticsMonitor
{
    partial class AFDXVLCreateSysVarDlg
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            AFDXVLSysVarManagerDlg.UndefineSVEventHandler -= UpdateSysVarPreview;
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFDXVLCreateSysVarDlg));
            this.btnApply = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.cbESSelection = new System.Windows.Forms.ComboBox();
            this.cbVLSelection = new System.Windows.Forms.ComboBox();
            this.cbCHSelection = new System.Windows.Forms.ComboBox();
            this.cbSVSelection = new System.Windows.Forms.ComboBox();
            this.lblStat = new System.Windows.Forms.Label();
            this.lblAFDXChannel = new System.Windows.Forms.Label();
            this.lblES = new System.Windows.Forms.Label();
            this.lblVL = new System.Windows.Forms.Label();
            this.lblSysVar = new System.Windows.Forms.Label();
            this.lblReslt = new System.Windows.Forms.Label();
            this.cbxAll = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.BtnApply_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.BtnHelp_Click);
            this.btnHelp.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AFDXVLCreateSysVarDlg_HelpRequested);
            // 
            // cbESSelection
            // 
            this.cbESSelection.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cbESSelection.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbESSelection.FormattingEnabled = true;
            resources.ApplyResources(this.cbESSelection, "cbESSelection");
            this.cbESSelection.Name = "cbESSelection";
            this.cbESSelection.Sorted = true;
            this.cbESSelection.SelectedIndexChanged += new System.EventHandler(this.CbESSelection_SelectedIndexChanged);
            this.cbESSelection.TextUpdate += new System.EventHandler(this.CbESSelection_TextUpdate);
            // 
            // cbVLSelection
            // 
            this.cbVLSelection.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cbVLSelection.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbVLSelection.FormattingEnabled = true;
            resources.ApplyResources(this.cbVLSelection, "cbVLSelection");
            this.cbVLSelection.Name = "cbVLSelection";
            this.cbVLSelection.Sorted = true;
            this.cbVLSelection.SelectedIndexChanged += new System.EventHandler(this.CbVLSelection_SelectedIndexChanged);
            this.cbVLSelection.TextUpdate += new System.EventHandler(this.CbVLSelection_TextUpdate);
            // 
            // cbCHSelection
            // 
            this.cbCHSelection.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cbCHSelection.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbCHSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCHSelection.FormattingEnabled = true;
            resources.ApplyResources(this.cbCHSelection, "cbCHSelection");
            this.cbCHSelection.Name = "cbCHSelection";
            this.cbCHSelection.Sorted = true;
            this.cbCHSelection.SelectedIndexChanged += new System.EventHandler(this.CbNetworkSelection_SelectedIndexChanged);
            // 
            // cbSVSelection
            // 
            this.cbSVSelection.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cbSVSelection.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbSVSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbSVSelection, "cbSVSelection");
            this.cbSVSelection.Name = "cbSVSelection";
            this.cbSVSelection.Sorted = true;
            this.cbSVSelection.SelectedIndexChanged += new System.EventHandler(this.CbSVSelection_SelectedIndexChanged);
            // 
            // lblStat
            // 
            resources.ApplyResources(this.lblStat, "lblStat");
            this.lblStat.Name = "lblStat";
            // 
            // lblAFDXChannel
            // 
            resources.ApplyResources(this.lblAFDXChannel, "lblAFDXChannel");
            this.lblAFDXChannel.Name = "lblAFDXChannel";
            // 
            // lblES
            // 
            resources.ApplyResources(this.lblES, "lblES");
            this.lblES.Name = "lblES";
            // 
            // lblVL
            // 
            resources.ApplyResources(this.lblVL, "lblVL");
            this.lblVL.Name = "lblVL";
            // 
            // lblSysVar
            // 
            this.lblSysVar.AutoEllipsis = true;
            this.lblSysVar.BackColor = System.Drawing.SystemColors.Control;
            this.lblSysVar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblSysVar, "lblSysVar");
            this.lblSysVar.Name = "lblSysVar";
            // 
            // lblReslt
            // 
            resources.ApplyResources(this.lblReslt, "lblReslt");
            this.lblReslt.Name = "lblReslt";
            // 
            // cbxAll
            // 
            resources.ApplyResources(this.cbxAll, "cbxAll");
            this.cbxAll.Name = "cbxAll";
            this.cbxAll.UseVisualStyleBackColor = true;
            this.cbxAll.CheckedChanged += new System.EventHandler(this.CbxAll_CheckedChanged);
            // 
            // AFDXVLCreateSysVarDlg
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cbxAll);
            this.Controls.Add(this.lblReslt);
            this.Controls.Add(this.lblSysVar);
            this.Controls.Add(this.lblVL);
            this.Controls.Add(this.lblES);
            this.Controls.Add(this.lblAFDXChannel);
            this.Controls.Add(this.lblStat);
            this.Controls.Add(this.cbSVSelection);
            this.Controls.Add(this.cbCHSelection);
            this.Controls.Add(this.cbVLSelection);
            this.Controls.Add(this.cbESSelection);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnApply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AFDXVLCreateSysVarDlg";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AFDXVLCreateSysVarDlg_FormClosed);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AFDXVLCreateSysVarDlg_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.ComboBox cbESSelection;
        private System.Windows.Forms.ComboBox cbVLSelection;
        private System.Windows.Forms.ComboBox cbCHSelection;
        private System.Windows.Forms.Label lblStat;
        private System.Windows.Forms.Label lblAFDXChannel;
        private System.Windows.Forms.Label lblES;
        private System.Windows.Forms.Label lblVL;
        private System.Windows.Forms.ComboBox cbSVSelection;
        private System.Windows.Forms.Label lblSysVar;
        private System.Windows.Forms.Label lblReslt;
        private System.Windows.Forms.CheckBox cbxAll;
    }
}
