/*
 * Holds the folder and file name of a scenery project file and of a BGL file, and joins each
 * folder with its file name to give full paths. The five stored strings are protobuf members
 * tagged 1 to 5.
 */
using System;
using System.IO;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
	[Serializable]
	[ProtoContract]
	public class ProjectFileRecord
	{
		/// <summary>
		/// Every string starts empty rather than null, so ProjectFullPath and BglFullPath can call
		/// Path.Combine before any value is assigned.
		/// </summary>
		public ProjectFileRecord()
		{
			BglFileName = String.Empty;
			BglFolder = String.Empty;
			ProjectFileName = String.Empty;
			ProjectFolder = String.Empty;
			RootName = String.Empty;
		}
		
		[ProtoMember(1)]
		public String RootName { get; set; }

		[ProtoMember(2)]
		public String ProjectFolder { get; set; }

		[ProtoMember(3)]
		public String ProjectFileName { get; set; }

		[ProtoMember(4)]
		public String BglFolder { get; set; }

		[ProtoMember(5)]
		public String BglFileName { get; set; }

		public String ProjectFullPath { get { return Path.Combine(ProjectFolder, ProjectFileName); } }
		public String BglFullPath { get { return Path.Combine(BglFolder, BglFileName); } }
	}
}
