using System.Windows.Forms;

namespace WelnoVex.Flightsim.UITypeEditors
{
	partial class AirlineCodesEditorGUI
	{
		private System.ComponentModel.IContainer components = null;
		private TextBox airlineCodes;
		private ListBox airlineCodesList;
		private Button closeButton;
		private Label airlineCodesLabel;
		private Label airlineListLabel;
		private TextBox filter;
		private Label filterLabel;
		private Label messageLabel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.airlineCodes = new System.Windows.Forms.TextBox();
			this.airlineCodesList = new System.Windows.Forms.ListBox();
			this.closeButton = new System.Windows.Forms.Button();
			this.airlineCodesLabel = new System.Windows.Forms.Label();
			this.airlineListLabel = new System.Windows.Forms.Label();
			this.filter = new System.Windows.Forms.TextBox();
			this.filterLabel = new System.Windows.Forms.Label();
			this.messageLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// airlineCodes
			// 
			this.airlineCodes.Location = new System.Drawing.Point(12, 34);
			this.airlineCodes.Name = "airlineCodes";
			this.airlineCodes.Size = new System.Drawing.Size(359, 22);
			this.airlineCodes.TabIndex = 0;
			// 
			// airlineCodesList
			// 
			this.airlineCodesList.FormattingEnabled = true;
			this.airlineCodesList.ItemHeight = 16;
			this.airlineCodesList.Location = new System.Drawing.Point(12, 83);
			this.airlineCodesList.Name = "airlineCodesList";
			this.airlineCodesList.Size = new System.Drawing.Size(359, 132);
			this.airlineCodesList.TabIndex = 1;
			this.airlineCodesList.DoubleClick += new System.EventHandler(this.AddAirlineCode);
			// 
			// closeButton
			// 
			this.closeButton.Location = new System.Drawing.Point(296, 258);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 25);
			this.closeButton.TabIndex = 2;
			this.closeButton.Text = "Done";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new System.EventHandler(this.OnCloseButtonClick);
			// 
			// airlineCodesLabel
			// 
			this.airlineCodesLabel.Location = new System.Drawing.Point(13, 10);
			this.airlineCodesLabel.Name = "airlineCodesLabel";
			this.airlineCodesLabel.Size = new System.Drawing.Size(100, 23);
			this.airlineCodesLabel.TabIndex = 4;
			this.airlineCodesLabel.Text = "Airline Codes";
			// 
			// airlineListLabel
			// 
			this.airlineListLabel.Location = new System.Drawing.Point(13, 59);
			this.airlineListLabel.Name = "airlineListLabel";
			this.airlineListLabel.Size = new System.Drawing.Size(100, 23);
			this.airlineListLabel.TabIndex = 5;
			this.airlineListLabel.Text = "Airline List";
			// 
			// filter
			// 
			this.filter.Location = new System.Drawing.Point(97, 259);
			this.filter.Name = "filter";
			this.filter.Size = new System.Drawing.Size(173, 22);
			this.filter.TabIndex = 6;
			this.filter.TextChanged += new System.EventHandler(this.OnFilterTextChanged);
			// 
			// filterLabel
			// 
			this.filterLabel.Location = new System.Drawing.Point(18, 259);
			this.filterLabel.Name = "filterLabel";
			this.filterLabel.Size = new System.Drawing.Size(73, 23);
			this.filterLabel.TabIndex = 7;
			this.filterLabel.Text = "Filter Text";
			// 
			// messageLabel
			// 
			this.messageLabel.Location = new System.Drawing.Point(9, 218);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(362, 23);
			this.messageLabel.TabIndex = 8;
			this.messageLabel.Text = "Double click an entry in the list to add the airline";
			// 
			// AirlineCodesEditorGUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(383, 319);
			this.ControlBox = false;
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.filterLabel);
			this.Controls.Add(this.filter);
			this.Controls.Add(this.airlineListLabel);
			this.Controls.Add(this.airlineCodesLabel);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.airlineCodesList);
			this.Controls.Add(this.airlineCodes);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "AirlineCodesEditorGUI";
			this.Text = "Airline Codes Editor";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
