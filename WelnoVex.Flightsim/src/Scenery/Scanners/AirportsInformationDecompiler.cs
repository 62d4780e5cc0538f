using System;
using System.Collections.Generic;
using System.IO;
using WelnoVex.General.IO;
using WelnoVex.General.Messaging;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Interface;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;


namespace WelnoVex.Flightsim.Scenery.Scanners
{
	public class AirportsInformationDecompiler : IAirportsListDecompiler
	{
		public List<FSNameRecord> DecompileAirportsList(string fullFileName)
		{
            // A file that cannot be read is reported as a warning, not an error, so a scan can
            // move on to the next file.
            if (CheckFileIO.OKToReadFile(fullFileName).Status == MessageType.Error)
            {

                Message.NewMessage(new MessageArgs
                                       {
                                           Status = MessageType.Warning,
                                           Message = fullFileName + " cannot be read"
                                       });
                return new List<FSNameRecord>();
            }
			// Both fields are reset at the start of each call, so records from an earlier file are
			// not returned again.
			fileInfo = new FileInfo(fullFileName);
			nameRecords = new List<FSNameRecord>();
		    using (FileStream f = File.OpenRead(fullFileName))
		    {
		        // Only the fixed-size header is read at first; the section pointer table follows
		        // it directly at byte 56.
		        int headerSize = 56; 
		        var rData = new byte[headerSize];
		        f.Read(rData, 0, headerSize);
				// The header must carry exactly these ID and version values, and the declared
				// header size must be 56, or the file is rejected.
				header.BglID = BitConverter.ToInt16(rData, 0);
				if (header.BglID != 513)
				{
                    f.Close();
                    Message.NewMessage(new MessageArgs
						                   {
							                   Status = MessageType.Warning,
							                   Message = fullFileName + " incorrect header ID"
						                   });
                    return new List<FSNameRecord>();
				}
				header.BglVersion = BitConverter.ToInt16(rData, 2);
				if (header.BglVersion != 6546)
				{
                    f.Close();
                    Message.NewMessage(new MessageArgs
					{
						Status = MessageType.Warning,
						Message = fullFileName + " incorrect bgl version"
					});
                    return new List<FSNameRecord>();
				}
				header.SizeOfHeader = BitConverter.ToInt32(rData, 4);
				if (header.SizeOfHeader != 56)
				{
                    f.Close();
                    Message.NewMessage(new MessageArgs
					{
						Status = MessageType.Warning,
						Message = fullFileName + " incorrect header size"
					});
                    return new List<FSNameRecord>();
				}
				// The section count sits at byte 20 of the header.
				header.SectionCount = BitConverter.ToInt32(rData, 20);
				// Each pointer entry is 20 bytes, so the count can never exceed what fits after
				// the header; for a 256-byte file the limit is (256 - 56) / 20 = 10. This also
				// stops a negative or huge count from sizing the buffer below.
				if (header.SectionCount < 0 || header.SectionCount > (f.Length - 56) / 20)
				{
                    f.Close();
                    Message.NewMessage(new MessageArgs
					{
						Status = MessageType.Warning,
						Message = fullFileName + " incorrect section count"
					});
                    return new List<FSNameRecord>();
				}
				int pointerTableSize = 20 * header.SectionCount;
				
				rData = new byte[pointerTableSize];
				f.Read(rData, 0, pointerTableSize);
				var bPos = 0;
				for (var i = 0; i < header.SectionCount; ++i)
				{
					// Each 20-byte entry holds, in order, the type, ID, subsection count, data
					// offset and data size.
					var sp = new SectionPointer
					         	{
					         		SectionType = (SceneryElementID) BitConverter.ToInt32(rData, bPos),
					         		SectionID = BitConverter.ToInt32(rData, bPos + 4),
					         		subSectionCount = BitConverter.ToInt32(rData, bPos + 8),
					         		sectionOffset = BitConverter.ToInt32(rData, bPos + 12),
					         		sectionSize = BitConverter.ToInt32(rData, bPos + 16)
					         	};
					
					sectionPointers.Add(sp);

					// Only name-list sections are parsed; every other section type is recorded in
					// sectionPointers and skipped.
					if (sp.SectionType == SceneryElementID.NameList)
					{
						// The whole file is read so later offsets, which are absolute file
						// positions, index straight into rawData.
						rawData = File.ReadAllBytes(fullFileName);
						ProcessGeneralSection(sp);
						f.Close();
					}

					bPos += 20;
				}
			}
			return nameRecords;
		}

		private void ProcessGeneralSection(SectionPointer currentSection)
		{
			// Subsection headers run back to back from the section's offset, 16 bytes apart; for a
			// section at 400 they sit at 400, 416, 432 and so on.
			int offset = currentSection.sectionOffset;
			for (var i = 0; i < currentSection.subSectionCount; ++i)
			{
				// Each subsection header is 16 bytes: the data offset sits 8 bytes in and the data
				// size 12 bytes in, so the bounds check stops before reading past the header.
				if (offset < 0 || offset > rawData.Length - 16)
				{
					break;
				}
				var gsh = new GeneralSectionHeader();
				gsh.sectionOffset = BitConverter.ToInt32(rawData, offset + 8);
				gsh.sectionSize = BitConverter.ToInt32(rawData, offset + 12);
				offset += 16;
				ProcessNamelist(gsh.sectionOffset, gsh.sectionSize);
			}
		}

        private void ProcessNamelist(int offset, int size)
		{
            // Rejects blocks that start before the file, are shorter than 2 bytes, or run past its
            // end. Comparing against Length - size avoids overflowing offset + size; with 1000
            // bytes and size 100, an offset of 950 fails because 950 > 900.
            if (offset < 0 || size < 2 || offset > rawData.Length - size)
            {
                return;
            }
            BitConverter.ToInt16(rawData, offset);
			// The name list is given its subsection's data; each subsection adds its entries to
			// the list.
			recordSize = size;
			var nameList = new NameList(string.Empty, ByteArray.Get(rawData, offset, recordSize));
			nameRecords.AddRange(nameList.NameRecords);
			foreach (var record in nameList.NameRecords)
			{
				// Records carry the file they came from so callers can build per-file entries from
				// them.
				record.FileData = fileInfo;
			}
		}
	    private BglFileHeader header;
	    private readonly List<SectionPointer> sectionPointers = new List<SectionPointer>();
	    private List<FSNameRecord> nameRecords = new List<FSNameRecord>();
		private byte[] rawData;
		private int recordSize;
		private FileInfo fileInfo;
	}
}
