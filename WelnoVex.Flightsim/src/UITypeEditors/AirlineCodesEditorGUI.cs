/*
 * Builds a comma-separated airline code string from double-clicked entries of a shared static
 * list, which a filter box narrows; Done closes with OK so the caller can read Value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Linq;

using WelnoVex.Flightsim.Helpers;

namespace WelnoVex.Flightsim.UITypeEditors
{
	public partial class AirlineCodesEditorGUI : Form
	{
		/// <summary>
		/// Must be assigned before any instance is constructed, because the constructor copies it
		/// into the list.
		/// </summary>
		public static ArrayList Airlines { get; set; }

		public AirlineCodesEditorGUI()
		{
			InitializeComponent();

			airlineCodesList.Items.AddRange(Airlines.ToArray());
			airlineCodesList.Sorted = true;
		}

		public string Value
		{
			get { return airlineCodes.Text; }
			set { airlineCodes.Text = value; }
		}

		private void OnCloseButtonClick(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			Close();
		}

		private void AddAirlineCode(object sender, EventArgs e)
		{
			if (airlineCodesList.SelectedIndex == -1)
				return;

			ParkingSpec spec = (ParkingSpec)airlineCodesList.SelectedItem;
			// Appends with a separator, so picking "AB" then "CD" gives "AB, CD".
			if (airlineCodes.Text == String.Empty)
				airlineCodes.Text = spec.Code;
			else
				airlineCodes.Text += ", " + spec.Code;
		}

		private void OnFilterTextChanged(object sender, EventArgs e)
		{
			this.airlineCodesList.Items.Clear();
			// The filter is a case-sensitive substring match on each entry's text, so empty text
			// shows every entry; Sorted stays true and the new items are sorted.
			this.airlineCodesList.Items.AddRange(Airlines.ToArray().Where(X => X.ToString().Contains(this.filter.Text)).ToArray());
		}
	}
}
