namespace Airport_Scanner
{
    partial class AirportDetail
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
            this.contents = new System.Windows.Forms.TreeView();
            this.properties = new System.Windows.Forms.PropertyGrid();
            this.close = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Contents";
            // 
            // contents
            // 
            this.contents.HideSelection = false;
            this.contents.Location = new System.Drawing.Point(12, 25);
            this.contents.Name = "contents";
            this.contents.Size = new System.Drawing.Size(250, 400);
            this.contents.TabIndex = 1;
            this.contents.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.contents_AfterSelect);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(265, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Properties";
            // 
            // properties
            // 
            this.properties.HelpVisible = false;
            this.properties.Location = new System.Drawing.Point(268, 25);
            this.properties.Name = "properties";
            this.properties.Size = new System.Drawing.Size(350, 400);
            this.properties.TabIndex = 3;
            this.properties.ToolbarVisible = false;
            // 
            // close
            // 
            this.close.Location = new System.Drawing.Point(543, 433);
            this.close.Name = "close";
            this.close.Size = new System.Drawing.Size(75, 23);
            this.close.TabIndex = 4;
            this.close.Text = "Close";
            this.close.UseVisualStyleBackColor = true;
            this.close.Click += new System.EventHandler(this.close_Click);
            // 
            // AirportDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.close;
            this.ClientSize = new System.Drawing.Size(630, 466);
            this.Controls.Add(this.close);
            this.Controls.Add(this.properties);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.contents);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AirportDetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Airport Details";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TreeView contents;
        private System.Windows.Forms.PropertyGrid properties;
        private System.Windows.Forms.Button close;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
