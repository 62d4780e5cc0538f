namespace Airport_Scanner
{
    partial class MainForm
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
            this.cfgPath = new System.Windows.Forms.TextBox();
            this.setCfgPath = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.scan = new System.Windows.Forms.Button();
            this.matchList = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.setFsxPath = new System.Windows.Forms.Button();
            this.fsxPath = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.close = new System.Windows.Forms.Button();
            this.path = new System.Windows.Forms.TextBox();
            this.airportName = new System.Windows.Forms.TextBox();
            this.layer = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.airportType = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.multipleAirports = new System.Windows.Forms.CheckBox();
            this.excludes = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sceneryElements = new System.Windows.Forms.CheckBox();
            this.naviads = new System.Windows.Forms.CheckBox();
            this.approaches = new System.Windows.Forms.CheckBox();
            this.move = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.deleteRecord = new System.Windows.Forms.CheckBox();
            this.helipads = new System.Windows.Forms.CheckBox();
            this.runways = new System.Windows.Forms.CheckBox();
            this.includeInactive = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.airports = new System.Windows.Forms.ListBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.showDuplicates = new System.Windows.Forms.RadioButton();
            this.showAll = new System.Windows.Forms.RadioButton();
            this.detail = new System.Windows.Forms.Button();
            this.includeParked = new System.Windows.Forms.CheckBox();
            this.includeActive = new System.Windows.Forms.CheckBox();
            this.areaActive = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.ignoreInactive = new System.Windows.Forms.CheckBox();
            this.autoFindFsxPath = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // cfgPath
            // 
            this.cfgPath.BackColor = System.Drawing.SystemColors.Info;
            this.cfgPath.Location = new System.Drawing.Point(100, 46);
            this.cfgPath.Name = "cfgPath";
            this.cfgPath.ReadOnly = true;
            this.cfgPath.Size = new System.Drawing.Size(517, 20);
            this.cfgPath.TabIndex = 0;
            // 
            // setCfgPath
            // 
            this.setCfgPath.Location = new System.Drawing.Point(623, 44);
            this.setCfgPath.Name = "setCfgPath";
            this.setCfgPath.Size = new System.Drawing.Size(30, 23);
            this.setCfgPath.TabIndex = 1;
            this.setCfgPath.Text = "...";
            this.setCfgPath.UseVisualStyleBackColor = true;
            this.setCfgPath.Click += new System.EventHandler(this.setCfgPath_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Scenery.cfg Path";
            // 
            // scan
            // 
            this.scan.Location = new System.Drawing.Point(629, 137);
            this.scan.Name = "scan";
            this.scan.Size = new System.Drawing.Size(75, 23);
            this.scan.TabIndex = 6;
            this.scan.Text = "Scan";
            this.scan.UseVisualStyleBackColor = true;
            this.scan.Click += new System.EventHandler(this.search_Click);
            // 
            // matchList
            // 
            this.matchList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.matchList.FormattingEnabled = true;
            this.matchList.Location = new System.Drawing.Point(234, 199);
            this.matchList.Name = "matchList";
            this.matchList.Size = new System.Drawing.Size(224, 199);
            this.matchList.TabIndex = 7;
            this.matchList.SelectedIndexChanged += new System.EventHandler(this.matchList_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(40, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "FSX Path";
            // 
            // setFsxPath
            // 
            this.setFsxPath.Location = new System.Drawing.Point(623, 15);
            this.setFsxPath.Name = "setFsxPath";
            this.setFsxPath.Size = new System.Drawing.Size(30, 23);
            this.setFsxPath.TabIndex = 9;
            this.setFsxPath.Text = "...";
            this.setFsxPath.UseVisualStyleBackColor = true;
            this.setFsxPath.Click += new System.EventHandler(this.setFsxPath_Click);
            // 
            // fsxPath
            // 
            this.fsxPath.BackColor = System.Drawing.SystemColors.Info;
            this.fsxPath.Location = new System.Drawing.Point(100, 17);
            this.fsxPath.Name = "fsxPath";
            this.fsxPath.ReadOnly = true;
            this.fsxPath.Size = new System.Drawing.Size(517, 20);
            this.fsxPath.TabIndex = 8;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(629, 161);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(75, 10);
            this.progressBar1.TabIndex = 11;
            // 
            // close
            // 
            this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.close.Location = new System.Drawing.Point(629, 434);
            this.close.Name = "close";
            this.close.Size = new System.Drawing.Size(75, 23);
            this.close.TabIndex = 14;
            this.close.Text = "Close";
            this.close.UseVisualStyleBackColor = true;
            this.close.Click += new System.EventHandler(this.close_Click);
            // 
            // path
            // 
            this.path.BackColor = System.Drawing.SystemColors.Info;
            this.path.Location = new System.Drawing.Point(102, 408);
            this.path.Name = "path";
            this.path.ReadOnly = true;
            this.path.Size = new System.Drawing.Size(602, 20);
            this.path.TabIndex = 15;
            this.path.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // airportName
            // 
            this.airportName.BackColor = System.Drawing.SystemColors.Info;
            this.airportName.Location = new System.Drawing.Point(503, 198);
            this.airportName.Name = "airportName";
            this.airportName.ReadOnly = true;
            this.airportName.Size = new System.Drawing.Size(137, 20);
            this.airportName.TabIndex = 16;
            this.airportName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // layer
            // 
            this.layer.BackColor = System.Drawing.SystemColors.Info;
            this.layer.Location = new System.Drawing.Point(503, 225);
            this.layer.Name = "layer";
            this.layer.ReadOnly = true;
            this.layer.Size = new System.Drawing.Size(137, 20);
            this.layer.TabIndex = 17;
            this.layer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(465, 202);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "Name";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(465, 228);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(33, 13);
            this.label5.TabIndex = 19;
            this.label5.Text = "Layer";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(64, 413);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 13);
            this.label6.TabIndex = 20;
            this.label6.Text = "Path";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(465, 256);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(31, 13);
            this.label7.TabIndex = 22;
            this.label7.Text = "Type";
            // 
            // airportType
            // 
            this.airportType.BackColor = System.Drawing.SystemColors.Info;
            this.airportType.Location = new System.Drawing.Point(503, 253);
            this.airportType.Name = "airportType";
            this.airportType.ReadOnly = true;
            this.airportType.Size = new System.Drawing.Size(137, 20);
            this.airportType.TabIndex = 21;
            this.airportType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(234, 182);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(159, 13);
            this.label8.TabIndex = 23;
            this.label8.Text = "Files Containing Selected Airport";
            // 
            // multipleAirports
            // 
            this.multipleAirports.AutoSize = true;
            this.multipleAirports.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.multipleAirports.Location = new System.Drawing.Point(10, 18);
            this.multipleAirports.Name = "multipleAirports";
            this.multipleAirports.Size = new System.Drawing.Size(100, 17);
            this.multipleAirports.TabIndex = 24;
            this.multipleAirports.Text = "Multiple Airports";
            this.multipleAirports.UseVisualStyleBackColor = true;
            // 
            // excludes
            // 
            this.excludes.AutoSize = true;
            this.excludes.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.excludes.Location = new System.Drawing.Point(9, 35);
            this.excludes.Name = "excludes";
            this.excludes.Size = new System.Drawing.Size(101, 17);
            this.excludes.TabIndex = 25;
            this.excludes.Text = "Exc Rectangles";
            this.excludes.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.sceneryElements);
            this.groupBox1.Controls.Add(this.naviads);
            this.groupBox1.Controls.Add(this.multipleAirports);
            this.groupBox1.Controls.Add(this.excludes);
            this.groupBox1.Location = new System.Drawing.Point(464, 299);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(118, 98);
            this.groupBox1.TabIndex = 26;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "File Contains:";
            // 
            // sceneryElements
            // 
            this.sceneryElements.AutoSize = true;
            this.sceneryElements.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.sceneryElements.Location = new System.Drawing.Point(17, 69);
            this.sceneryElements.Name = "sceneryElements";
            this.sceneryElements.Size = new System.Drawing.Size(93, 17);
            this.sceneryElements.TabIndex = 28;
            this.sceneryElements.Text = "Scenery Items";
            this.sceneryElements.UseVisualStyleBackColor = true;
            // 
            // naviads
            // 
            this.naviads.AutoSize = true;
            this.naviads.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.naviads.Location = new System.Drawing.Point(45, 52);
            this.naviads.Name = "naviads";
            this.naviads.Size = new System.Drawing.Size(65, 17);
            this.naviads.TabIndex = 26;
            this.naviads.Text = "Navaids";
            this.naviads.UseVisualStyleBackColor = true;
            // 
            // approaches
            // 
            this.approaches.AutoSize = true;
            this.approaches.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.approaches.Location = new System.Drawing.Point(20, 19);
            this.approaches.Name = "approaches";
            this.approaches.Size = new System.Drawing.Size(83, 17);
            this.approaches.TabIndex = 27;
            this.approaches.Text = "Approaches";
            this.approaches.UseVisualStyleBackColor = true;
            // 
            // move
            // 
            this.move.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.move.Location = new System.Drawing.Point(103, 434);
            this.move.Name = "move";
            this.move.Size = new System.Drawing.Size(75, 23);
            this.move.TabIndex = 28;
            this.move.Text = "Remove";
            this.move.UseVisualStyleBackColor = true;
            this.move.Click += new System.EventHandler(this.move_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.deleteRecord);
            this.groupBox2.Controls.Add(this.helipads);
            this.groupBox2.Controls.Add(this.runways);
            this.groupBox2.Controls.Add(this.approaches);
            this.groupBox2.Location = new System.Drawing.Point(590, 299);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(114, 98);
            this.groupBox2.TabIndex = 29;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Airport Contains:";
            // 
            // deleteRecord
            // 
            this.deleteRecord.AutoSize = true;
            this.deleteRecord.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.deleteRecord.Location = new System.Drawing.Point(8, 70);
            this.deleteRecord.Name = "deleteRecord";
            this.deleteRecord.Size = new System.Drawing.Size(95, 17);
            this.deleteRecord.TabIndex = 30;
            this.deleteRecord.Text = "Delete Record";
            this.deleteRecord.UseVisualStyleBackColor = true;
            // 
            // helipads
            // 
            this.helipads.AutoSize = true;
            this.helipads.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.helipads.Location = new System.Drawing.Point(36, 53);
            this.helipads.Name = "helipads";
            this.helipads.Size = new System.Drawing.Size(67, 17);
            this.helipads.TabIndex = 29;
            this.helipads.Text = "Helipads";
            this.helipads.UseVisualStyleBackColor = true;
            // 
            // runways
            // 
            this.runways.AutoSize = true;
            this.runways.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.runways.Location = new System.Drawing.Point(33, 36);
            this.runways.Name = "runways";
            this.runways.Size = new System.Drawing.Size(70, 17);
            this.runways.TabIndex = 28;
            this.runways.Text = "Runways";
            this.runways.UseVisualStyleBackColor = true;
            // 
            // includeInactive
            // 
            this.includeInactive.AutoSize = true;
            this.includeInactive.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.includeInactive.Location = new System.Drawing.Point(284, 141);
            this.includeInactive.Name = "includeInactive";
            this.includeInactive.Size = new System.Drawing.Size(174, 17);
            this.includeInactive.TabIndex = 32;
            this.includeInactive.Text = "Include Inactive Scenery Areas";
            this.includeInactive.UseVisualStyleBackColor = true;
            this.includeInactive.CheckedChanged += new System.EventHandler(this.includeInactive_CheckedChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(102, 182);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(42, 13);
            this.label9.TabIndex = 34;
            this.label9.Text = "Airports";
            // 
            // airports
            // 
            this.airports.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.airports.FormattingEnabled = true;
            this.airports.Location = new System.Drawing.Point(103, 198);
            this.airports.Name = "airports";
            this.airports.Size = new System.Drawing.Size(125, 199);
            this.airports.TabIndex = 33;
            this.airports.SelectedIndexChanged += new System.EventHandler(this.airports_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.showDuplicates);
            this.groupBox3.Controls.Add(this.showAll);
            this.groupBox3.Location = new System.Drawing.Point(102, 118);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(126, 60);
            this.groupBox3.TabIndex = 35;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Filter";
            // 
            // showDuplicates
            // 
            this.showDuplicates.AutoSize = true;
            this.showDuplicates.Location = new System.Drawing.Point(10, 35);
            this.showDuplicates.Name = "showDuplicates";
            this.showDuplicates.Size = new System.Drawing.Size(105, 17);
            this.showDuplicates.TabIndex = 1;
            this.showDuplicates.TabStop = true;
            this.showDuplicates.Text = "Show Duplicates";
            this.showDuplicates.UseVisualStyleBackColor = true;
            this.showDuplicates.CheckedChanged += new System.EventHandler(this.showDuplicates_CheckedChanged);
            // 
            // showAll
            // 
            this.showAll.AutoSize = true;
            this.showAll.Location = new System.Drawing.Point(10, 17);
            this.showAll.Name = "showAll";
            this.showAll.Size = new System.Drawing.Size(66, 17);
            this.showAll.TabIndex = 0;
            this.showAll.TabStop = true;
            this.showAll.Text = "Show All";
            this.showAll.UseVisualStyleBackColor = true;
            this.showAll.CheckedChanged += new System.EventHandler(this.showAll_CheckedChanged);
            // 
            // detail
            // 
            this.detail.Location = new System.Drawing.Point(647, 225);
            this.detail.Name = "detail";
            this.detail.Size = new System.Drawing.Size(52, 23);
            this.detail.TabIndex = 36;
            this.detail.Text = "Details";
            this.detail.UseVisualStyleBackColor = true;
            this.detail.Click += new System.EventHandler(this.detail_Click);
            // 
            // includeParked
            // 
            this.includeParked.AutoSize = true;
            this.includeParked.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.includeParked.Location = new System.Drawing.Point(324, 159);
            this.includeParked.Name = "includeParked";
            this.includeParked.Size = new System.Drawing.Size(134, 17);
            this.includeParked.TabIndex = 38;
            this.includeParked.Text = "Include Removed Files";
            this.includeParked.UseVisualStyleBackColor = true;
            this.includeParked.CheckedChanged += new System.EventHandler(this.includeParked_CheckedChanged);
            // 
            // includeActive
            // 
            this.includeActive.AutoSize = true;
            this.includeActive.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.includeActive.Checked = true;
            this.includeActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.includeActive.Location = new System.Drawing.Point(292, 123);
            this.includeActive.Name = "includeActive";
            this.includeActive.Size = new System.Drawing.Size(166, 17);
            this.includeActive.TabIndex = 39;
            this.includeActive.Text = "Include Active Scenery Areas";
            this.includeActive.UseVisualStyleBackColor = true;
            this.includeActive.CheckedChanged += new System.EventHandler(this.includeActive_CheckedChanged);
            // 
            // areaActive
            // 
            this.areaActive.AutoSize = true;
            this.areaActive.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.areaActive.Location = new System.Drawing.Point(517, 279);
            this.areaActive.Name = "areaActive";
            this.areaActive.Size = new System.Drawing.Size(123, 17);
            this.areaActive.TabIndex = 29;
            this.areaActive.Text = "Scenery Area Active";
            this.areaActive.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.autoFindFsxPath);
            this.groupBox4.Controls.Add(this.ignoreInactive);
            this.groupBox4.Controls.Add(this.cfgPath);
            this.groupBox4.Controls.Add(this.setCfgPath);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.fsxPath);
            this.groupBox4.Controls.Add(this.setFsxPath);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Location = new System.Drawing.Point(12, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(702, 100);
            this.groupBox4.TabIndex = 40;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Options";
            // 
            // ignoreInactive
            // 
            this.ignoreInactive.AutoSize = true;
            this.ignoreInactive.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ignoreInactive.Location = new System.Drawing.Point(100, 72);
            this.ignoreInactive.Name = "ignoreInactive";
            this.ignoreInactive.Size = new System.Drawing.Size(201, 17);
            this.ignoreInactive.TabIndex = 11;
            this.ignoreInactive.Text = "Do Not Scan Inactive Scenery Areas";
            this.ignoreInactive.UseVisualStyleBackColor = true;
            this.ignoreInactive.CheckedChanged += new System.EventHandler(this.ignoreInactive_CheckedChanged);
            // 
            // autoFindFsxPath
            // 
            this.autoFindFsxPath.Location = new System.Drawing.Point(657, 15);
            this.autoFindFsxPath.Name = "autoFindFsxPath";
            this.autoFindFsxPath.Size = new System.Drawing.Size(39, 23);
            this.autoFindFsxPath.TabIndex = 12;
            this.autoFindFsxPath.Text = "Find";
            this.autoFindFsxPath.UseVisualStyleBackColor = true;
            this.autoFindFsxPath.Click += new System.EventHandler(this.autoFindFsxPath_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.close;
            this.ClientSize = new System.Drawing.Size(726, 480);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.areaActive);
            this.Controls.Add(this.includeActive);
            this.Controls.Add(this.includeParked);
            this.Controls.Add(this.detail);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.airports);
            this.Controls.Add(this.includeInactive);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.move);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.airportType);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.layer);
            this.Controls.Add(this.airportName);
            this.Controls.Add(this.path);
            this.Controls.Add(this.close);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.matchList);
            this.Controls.Add(this.scan);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "MainForm";
            this.Text = "FSX Airport Scanner";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox cfgPath;
        private System.Windows.Forms.Button setCfgPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button scan;
        private System.Windows.Forms.ListBox matchList;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button setFsxPath;
        private System.Windows.Forms.TextBox fsxPath;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button close;
        private System.Windows.Forms.TextBox path;
        private System.Windows.Forms.TextBox airportName;
        private System.Windows.Forms.TextBox layer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox airportType;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox multipleAirports;
        private System.Windows.Forms.CheckBox excludes;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox sceneryElements;
        private System.Windows.Forms.CheckBox approaches;
        private System.Windows.Forms.CheckBox naviads;
        private System.Windows.Forms.Button move;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox deleteRecord;
        private System.Windows.Forms.CheckBox helipads;
        private System.Windows.Forms.CheckBox runways;
        private System.Windows.Forms.CheckBox includeInactive;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ListBox airports;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton showDuplicates;
        private System.Windows.Forms.RadioButton showAll;
        private System.Windows.Forms.Button detail;
        private System.Windows.Forms.CheckBox includeParked;
        private System.Windows.Forms.CheckBox includeActive;
        private System.Windows.Forms.CheckBox areaActive;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox ignoreInactive;
        private System.Windows.Forms.Button autoFindFsxPath;
    }
}
