namespace Main
{
    partial class Main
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
            this.button_start = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.combox_address = new System.Windows.Forms.ComboBox();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.button_forward = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_start
            // 
            this.button_start.Location = new System.Drawing.Point(478, 12);
            this.button_start.Name = "button_start";
            this.button_start.Size = new System.Drawing.Size(94, 73);
            this.button_start.TabIndex = 0;
            this.button_start.Text = "Start";
            this.button_start.UseVisualStyleBackColor = true;
            this.button_start.Click += new System.EventHandler(this.button_start_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Destination";
            // 
            // combox_address
            // 
            this.combox_address.FormattingEnabled = true;
            this.combox_address.Items.AddRange(new object[] {
            "Clough",
            "CRC"});
            this.combox_address.Location = new System.Drawing.Point(99, 12);
            this.combox_address.Name = "combox_address";
            this.combox_address.Size = new System.Drawing.Size(171, 21);
            this.combox_address.TabIndex = 2;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(12, 115);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(700, 400);
            this.webBrowser1.TabIndex = 3;
            this.webBrowser1.Url = new System.Uri("http://robot-map.example/ece4180", System.UriKind.Absolute);
            // 
            // button_forward
            // 
            this.button_forward.Location = new System.Drawing.Point(578, 12);
            this.button_forward.Name = "button_forward";
            this.button_forward.Size = new System.Drawing.Size(94, 73);
            this.button_forward.TabIndex = 4;
            this.button_forward.Text = "Forward";
            this.button_forward.UseVisualStyleBackColor = true;
            this.button_forward.Click += new System.EventHandler(this.button_forward_Click);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(728, 561);
            this.Controls.Add(this.button_forward);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.combox_address);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_start);
            this.Name = "Main";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Main_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_start;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox combox_address;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Button button_forward;
    }
}
