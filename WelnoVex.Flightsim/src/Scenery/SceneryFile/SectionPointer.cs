/*
 * Describes one section of a scenery file by element type, ID, offset, size and subsection count,
 * and holds a list of section headers whose record counts ItemCount adds up.
 */
using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Interface;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
	[Serializable]
	public class SectionPointer
	{
		#region Variables
		public System.Collections.ArrayList mySections = new System.Collections.ArrayList();
		private SceneryElementID sectionType;
		private int sectionID;
		public int subSectionCount = 0;
		public int sectionOffset = 0;
		public int sectionSize = 0;
		#endregion

		#region Properties Public
		public SceneryElementID SectionType
		{
			get { return sectionType; }
			set { sectionType = value; }
		}

		public int SectionID
		{
			get { return sectionID; }
			set { sectionID = value; }
		}

		public int ItemCount
		{
			get
			{
				int count = 0;
				// Every element must be a GeneralSectionHeader or the foreach cast throws
				// InvalidCastException; an empty list gives 0, and headers with 4 and 6 records
				// give 10.
				foreach (GeneralSectionHeader genericHeader in mySections)
				{
					count += genericHeader.recordCount;
				}

				return count;
			}
		}
		#endregion
	}
}
