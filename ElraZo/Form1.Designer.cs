namespace ElraZo
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.cmbBxFontName = new System.Windows.Forms.ComboBox();
            this.lblFontName = new System.Windows.Forms.Label();
            this.checkBoxBold = new System.Windows.Forms.CheckBox();
            this.checkBoxItalic = new System.Windows.Forms.CheckBox();
            this.cmbBoxFontSize = new System.Windows.Forms.ComboBox();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.cmbBoxOutputFormat = new System.Windows.Forms.ComboBox();
            this.lblOutputFormat = new System.Windows.Forms.Label();
            this.btnExport = new System.Windows.Forms.Button();
            this.lblTextSample = new System.Windows.Forms.Label();
            this.chckBoxAntialiased = new System.Windows.Forms.CheckBox();
            this.lblFirstChar = new System.Windows.Forms.Label();
            this.lblNumChars = new System.Windows.Forms.Label();
            this.txtBoxFirstChar = new System.Windows.Forms.TextBox();
            this.txtBoxNumChars = new System.Windows.Forms.TextBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.chckBoxMono = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cmbBxFontName
            // 
            this.cmbBxFontName.FormattingEnabled = true;
            this.cmbBxFontName.Location = new System.Drawing.Point(90, 10);
            this.cmbBxFontName.Name = "cmbBxFontName";
            this.cmbBxFontName.Size = new System.Drawing.Size(152, 21);
            this.cmbBxFontName.TabIndex = 0;
            this.cmbBxFontName.Text = "Microsoft Sans Serif";
            this.cmbBxFontName.SelectedIndexChanged += new System.EventHandler(this.cmbBxFontName_SelectedIndexChanged);
            // 
            // lblFontName
            // 
            this.lblFontName.AutoSize = true;
            this.lblFontName.Location = new System.Drawing.Point(55, 13);
            this.lblFontName.Name = "lblFontName";
            this.lblFontName.Size = new System.Drawing.Size(31, 13);
            this.lblFontName.TabIndex = 1;
            this.lblFontName.Text = "Font:";
            // 
            // checkBoxBold
            // 
            this.checkBoxBold.AutoSize = true;
            this.checkBoxBold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxBold.Location = new System.Drawing.Point(260, 15);
            this.checkBoxBold.Name = "checkBoxBold";
            this.checkBoxBold.Size = new System.Drawing.Size(51, 17);
            this.checkBoxBold.TabIndex = 2;
            this.checkBoxBold.Text = "Bold";
            this.checkBoxBold.UseVisualStyleBackColor = true;
            this.checkBoxBold.CheckedChanged += new System.EventHandler(this.checkBoxBold_CheckedChanged);
            // 
            // checkBoxItalic
            // 
            this.checkBoxItalic.AutoSize = true;
            this.checkBoxItalic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxItalic.Location = new System.Drawing.Point(260, 35);
            this.checkBoxItalic.Name = "checkBoxItalic";
            this.checkBoxItalic.Size = new System.Drawing.Size(48, 17);
            this.checkBoxItalic.TabIndex = 3;
            this.checkBoxItalic.Text = "Italic";
            this.checkBoxItalic.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxItalic.UseVisualStyleBackColor = true;
            this.checkBoxItalic.CheckedChanged += new System.EventHandler(this.checkBoxItalic_CheckedChanged);
            // 
            // cmbBoxFontSize
            // 
            this.cmbBoxFontSize.FormattingEnabled = true;
            this.cmbBoxFontSize.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "11",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "23",
            "24",
            "26",
            "28",
            "36",
            "48",
            "72"});
            this.cmbBoxFontSize.Location = new System.Drawing.Point(90, 40);
            this.cmbBoxFontSize.Name = "cmbBoxFontSize";
            this.cmbBoxFontSize.Size = new System.Drawing.Size(152, 21);
            this.cmbBoxFontSize.TabIndex = 4;
            this.cmbBoxFontSize.Text = "8";
            this.cmbBoxFontSize.SelectedIndexChanged += new System.EventHandler(this.cmbBoxFontSize_SelectedIndexChanged);
            this.cmbBoxFontSize.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbBoxFontSize_KeyDown);
            // 
            // lblFontSize
            // 
            this.lblFontSize.AutoSize = true;
            this.lblFontSize.Location = new System.Drawing.Point(55, 43);
            this.lblFontSize.Name = "lblFontSize";
            this.lblFontSize.Size = new System.Drawing.Size(30, 13);
            this.lblFontSize.TabIndex = 5;
            this.lblFontSize.Text = "Size:";
            // 
            // cmbBoxOutputFormat
            // 
            this.cmbBoxOutputFormat.FormattingEnabled = true;
            this.cmbBoxOutputFormat.Items.AddRange(new object[] {
            "1-Bit Bitmap",
            "2-Bit Bitmap"});
            this.cmbBoxOutputFormat.Location = new System.Drawing.Point(90, 70);
            this.cmbBoxOutputFormat.Name = "cmbBoxOutputFormat";
            this.cmbBoxOutputFormat.Size = new System.Drawing.Size(152, 21);
            this.cmbBoxOutputFormat.TabIndex = 6;
            this.cmbBoxOutputFormat.Text = "1-Bit Bitmap";
            // 
            // lblOutputFormat
            // 
            this.lblOutputFormat.AutoSize = true;
            this.lblOutputFormat.Location = new System.Drawing.Point(11, 73);
            this.lblOutputFormat.Name = "lblOutputFormat";
            this.lblOutputFormat.Size = new System.Drawing.Size(74, 13);
            this.lblOutputFormat.TabIndex = 7;
            this.lblOutputFormat.Text = "Output format:";
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(373, 70);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(80, 25);
            this.btnExport.TabIndex = 8;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // lblTextSample
            // 
            this.lblTextSample.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTextSample.BackColor = System.Drawing.SystemColors.Control;
            this.lblTextSample.Location = new System.Drawing.Point(16, 107);
            this.lblTextSample.Name = "lblTextSample";
            this.lblTextSample.Size = new System.Drawing.Size(436, 20);
            this.lblTextSample.TabIndex = 9;
            this.lblTextSample.Text = "Text Sample";
            this.lblTextSample.FontChanged += new System.EventHandler(this.lblTextSample_FontChanged);
            this.lblTextSample.SizeChanged += new System.EventHandler(this.lblTextSample_SizeChanged);
            this.lblTextSample.TextChanged += new System.EventHandler(this.lblTextSample_TextChanged);
            // 
            // chckBoxAntialiased
            // 
            this.chckBoxAntialiased.AutoSize = true;
            this.chckBoxAntialiased.Checked = true;
            this.chckBoxAntialiased.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chckBoxAntialiased.Location = new System.Drawing.Point(260, 55);
            this.chckBoxAntialiased.Name = "chckBoxAntialiased";
            this.chckBoxAntialiased.Size = new System.Drawing.Size(80, 17);
            this.chckBoxAntialiased.TabIndex = 10;
            this.chckBoxAntialiased.Text = "Anti-aliased";
            this.chckBoxAntialiased.UseVisualStyleBackColor = true;
            // 
            // lblFirstChar
            // 
            this.lblFirstChar.AutoSize = true;
            this.lblFirstChar.Location = new System.Drawing.Point(328, 13);
            this.lblFirstChar.Name = "lblFirstChar";
            this.lblFirstChar.Size = new System.Drawing.Size(53, 13);
            this.lblFirstChar.TabIndex = 11;
            this.lblFirstChar.Text = "Unicode Start:";
            // 
            // lblNumChars
            // 
            this.lblNumChars.AutoSize = true;
            this.lblNumChars.Location = new System.Drawing.Point(312, 43);
            this.lblNumChars.Name = "lblNumChars";
            this.lblNumChars.Size = new System.Drawing.Size(51, 13);
            this.lblNumChars.TabIndex = 12;
            this.lblNumChars.Text = "Number of Chars:";
            // 
            // txtBoxFirstChar
            // 
            this.txtBoxFirstChar.AcceptsTab = true;
            this.txtBoxFirstChar.Location = new System.Drawing.Point(400, 10);
            this.txtBoxFirstChar.Name = "txtBoxFirstChar";
            this.txtBoxFirstChar.Size = new System.Drawing.Size(82, 20);
            this.txtBoxFirstChar.TabIndex = 13;
            this.txtBoxFirstChar.Text = "0x0020";
            this.txtBoxFirstChar.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBoxFirstChar_KeyDown);
            // 
            // txtBoxNumChars
            // 
            this.txtBoxNumChars.Location = new System.Drawing.Point(400, 40);
            this.txtBoxNumChars.Name = "txtBoxNumChars";
            this.txtBoxNumChars.Size = new System.Drawing.Size(82, 20);
            this.txtBoxNumChars.TabIndex = 14;
            this.txtBoxNumChars.Text = "95";
            this.txtBoxNumChars.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBoxNumChars_KeyDown);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "h";
            this.saveFileDialog1.Filter = "C Header file|*.h|MDCFONT file|*.mdcfont";
            this.saveFileDialog1.Title = "Export Font";
            // 
            // chckBoxMono
            // 
            this.chckBoxMono.AutoSize = true;
            this.chckBoxMono.Location = new System.Drawing.Point(260, 75);
            this.chckBoxMono.Name = "chckBoxMono";
            this.chckBoxMono.Size = new System.Drawing.Size(88, 17);
            this.chckBoxMono.TabIndex = 15;
            this.chckBoxMono.Text = "Monospaced";
            this.chckBoxMono.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 201);
            this.Controls.Add(this.chckBoxMono);
            this.Controls.Add(this.txtBoxNumChars);
            this.Controls.Add(this.txtBoxFirstChar);
            this.Controls.Add(this.lblNumChars);
            this.Controls.Add(this.lblFirstChar);
            this.Controls.Add(this.chckBoxAntialiased);
            this.Controls.Add(this.lblTextSample);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.lblOutputFormat);
            this.Controls.Add(this.cmbBoxOutputFormat);
            this.Controls.Add(this.lblFontSize);
            this.Controls.Add(this.cmbBoxFontSize);
            this.Controls.Add(this.checkBoxItalic);
            this.Controls.Add(this.checkBoxBold);
            this.Controls.Add(this.lblFontName);
            this.Controls.Add(this.cmbBxFontName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(510, 200);
            this.Name = "Form1";
            this.Text = "ElraZo";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbBxFontName;
        private System.Windows.Forms.Label lblFontName;
        private System.Windows.Forms.CheckBox checkBoxBold;
        private System.Windows.Forms.CheckBox checkBoxItalic;
        private System.Windows.Forms.Label lblFontSize;
        private System.Windows.Forms.ComboBox cmbBoxOutputFormat;
        private System.Windows.Forms.Label lblOutputFormat;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Label lblTextSample;
        private System.Windows.Forms.ComboBox cmbBoxFontSize;
        private System.Windows.Forms.CheckBox chckBoxAntialiased;
        private System.Windows.Forms.Label lblFirstChar;
        private System.Windows.Forms.Label lblNumChars;
        private System.Windows.Forms.TextBox txtBoxFirstChar;
        private System.Windows.Forms.TextBox txtBoxNumChars;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.CheckBox chckBoxMono;
    }
}
