/*
 * Holds one shape polygon record as four pipe-separated fields, read by Deserialize and written
 * back in the same order by Serialize.
 */
using System;

namespace WelnoVex.Flightsim.Types
{
	public class FSShapePolyRecord
	{
		private string type;
		private string typeCodeName;
		private string tagName;
		private System.Guid guid;
		
		public FSShapePolyRecord()
		{
		}
		
		public FSShapePolyRecord(string data)
		{
			Deserialize(data);
		}
		
		public void Deserialize(string data)
		{
			// Fields are taken by position, so input with fewer than four pieces throws
			// IndexOutOfRangeException, and a stray pipe inside a field shifts every later field.
			string[] arr = data.Split('|');
			type = arr[0];
			tagName = arr[1];
			// The third field goes through ConvertOldGuid before parsing, while Serialize writes
			// the standard Guid.ToString() form, so the round-tripped text can differ from the
			// input.
			guid = new Guid(Helpers.FSConvert.ConvertOldGuid(arr[2]));
			typeCodeName = arr[3];
		}
		
		public string Serialize()
		{
			// String.Join writes any null field as an empty string between the pipes.
			return String.Join("|", new string[] { type, tagName, guid.ToString(), typeCodeName });
		}
		
		public string Type {
			get { return type; }
			set { type = value; }
		}
		
		public string TagName {
			get { return tagName; }
			set { tagName = value; }
		}
		
		public Guid GUID {
			get { return guid; }
			set { guid = value; }
		}
		
		public string TypeCodeName {
			get { return typeCodeName; }
			set { typeCodeName = value; }
		}
	}	
}
