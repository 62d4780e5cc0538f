using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace AirportScanner.Tests
{
    /// <summary>
    /// Writes small FSX BGL files for the tests (layout of shared/bgl-format.md): a 56-byte header,
    /// one 20-byte section pointer per section, one 16-byte subsection entry per section, then the
    /// records. The record builders fill the offsets the library's decoders read.
    /// </summary>
    public static class BglWriter
    {
        /// <summary>A section type with the records of its one subsection.</summary>
        public class SectionData
        {
            public int Type;
            public byte[][] Records;
        }

        public static SectionData Section(int type, params byte[][] records)
        {
            return new SectionData { Type = type, Records = records };
        }

        /// <summary>The whole file.</summary>
        public static byte[] File(params SectionData[] sections)
        {
            int entries = 56 + 20 * sections.Length;
            int data = entries + 16 * sections.Length;
            var header = new List<byte[]> { W(0x0201), W(0x1992), D(56), D(0), D(0), D(0x08051803), D(sections.Length), new byte[32] };
            var pointers = new List<byte[]>();
            var subsections = new List<byte[]>();
            var records = new List<byte[]>();
            for (int i = 0; i < sections.Length; i++)
            {
                byte[] body = Cat(sections[i].Records);
                pointers.Add(Cat(D(sections[i].Type), D(1), D(1), D(entries + 16 * i), D(16)));
                subsections.Add(Cat(D(0), D(sections[i].Records.Length), D(data), D(body.Length)));
                records.Add(body);
                data += body.Length;
            }
            return Cat(Cat(header.ToArray()), Cat(pointers.ToArray()), Cat(subsections.ToArray()), Cat(records.ToArray()));
        }

        /// <summary>Writes the file into the folder and returns its path.</summary>
        public static string Write(string folder, string fileName, params SectionData[] sections)
        {
            string path = Path.Combine(folder, fileName);
            System.IO.File.WriteAllBytes(path, File(sections));
            return path;
        }

        #region Records

        /// <summary>
        /// An FSX airport record (id 0x3C) with its name and the given sub-records; the runway,
        /// com and start counts are taken from the sub-records.
        /// </summary>
        public static byte[] Airport(string icao, string name, double lat, double lon, double altMeters, params byte[][] subRecords)
        {
            Func<int, byte> count = id => (byte)subRecords.Count(r => BitConverter.ToInt16(r, 0) == id);
            byte[] fixedPart = Cat(new[] { count(0x04), count(0x12), count(0x11), (byte)0, (byte)0, (byte)0 },
                D(Lon(lon)), D(Lat(lat)), D((int)(altMeters * 1000)), D(Lon(lon)), D(Lat(lat)), D(0),
                F(0), D((int)FullIdent(icao)), D(0), D(0), D(45875));
            return Rec(0x3C, Cat(fixedPart, Rec(0x19, Text(name)), Cat(subRecords)));
        }

        /// <summary>A runway (id 0x04, 52 bytes); the ILS idents are those of the ILS records.</summary>
        public static byte[] Runway(int number, int designator, double lengthMeters, double widthMeters, double heading,
            double lat, double lon, string primaryIls = "", string secondaryIls = "")
        {
            return Rec(0x04, Cat(W(4), new[] { (byte)number, (byte)designator, (byte)((number + 17) % 36 + 1), (byte)designator },
                D((int)FullIdent(primaryIls)), D((int)FullIdent(secondaryIls)), D(Lon(lon)), D(Lat(lat)), D(0),
                F(lengthMeters), F(widthMeters), F(heading), F(300), W(0), new byte[] { 1, 0 }));
        }

        /// <summary>A runway start (id 0x11).</summary>
        public static byte[] Start(int runwayNumber, double lat, double lon, double heading)
        {
            return Rec(0x11, Cat(new[] { (byte)runwayNumber, (byte)0x10 }, D(Lon(lon)), D(Lat(lat)), D(0), F(heading)));
        }

        /// <summary>A com frequency (id 0x12) of the ComType value.</summary>
        public static byte[] Com(int comType, double mhz, string name)
        {
            return Rec(0x12, Cat(new[] { (byte)comType, (byte)0 }, D((int)Math.Round(mhz * 1000000)), Text(name)));
        }

        /// <summary>Normal taxi points (id 0x1A, 12 bytes each), indexed from 0.</summary>
        public static byte[] TaxiPoints(params double[] latLon)
        {
            var points = new List<byte[]>();
            for (int i = 0; i < latLon.Length; i += 2)
                points.Add(Cat(new byte[] { 1, 0, 0, 0 }, D(Lon(latLon[i + 1])), D(Lat(latLon[i]))));
            return Rec(0x1A, Cat(W(points.Count), Cat(points.ToArray())));
        }

        /// <summary>FSX gate parkings (id 0x3D, 36 bytes each, GATE_SMALL with pushback BOTH, no airline codes), numbered from 1.</summary>
        public static byte[] Parkings(params double[] latLon)
        {
            var spots = new List<byte[]>();
            for (int i = 0; i < latLon.Length; i += 2)
                spots.Add(Cat(D(12 | (3 << 6) | (8 << 8) | ((spots.Count + 1) << 12)), F(20), F(90), F(0), F(0), F(0), F(0),
                    D(Lon(latLon[i + 1])), D(Lat(latLon[i]))));
            return Rec(0x3D, Cat(W(spots.Count), Cat(spots.ToArray())));
        }

        /// <summary>Taxi names (id 0x1D, 8 bytes each).</summary>
        public static byte[] TaxiNames(params string[] names)
        {
            return Rec(0x1D, Cat(W(names.Length), Cat(names.Select(n => Fixed(n, 8)).ToArray())));
        }

        /// <summary>Taxi paths (id 0x1C, 20 bytes each, dashed edges) given as start, end, TaxiPathType, name index.</summary>
        public static byte[] TaxiPaths(params int[] startEndTypeName)
        {
            var paths = new List<byte[]>();
            for (int i = 0; i < startEndTypeName.Length; i += 4)
                paths.Add(Cat(W(startEndTypeName[i]), W(startEndTypeName[i + 1]),
                    new[] { (byte)startEndTypeName[i + 2], (byte)startEndTypeName[i + 3], (byte)0x49, (byte)1 }, F(20), D(0), D(0)));
            return Rec(0x1C, Cat(W(paths.Count), Cat(paths.ToArray())));
        }

        /// <summary>
        /// A name list (section 0x27) with one entry per airport, each given as region, country,
        /// state, city, airport name, ICAO; every name gets its own slot in its table.
        /// </summary>
        public static byte[] NameList(params string[] entries)
        {
            int n = entries.Length / 6;
            var tables = new List<byte[]>();
            int listStart = 42;
            var offsets = new List<int>();
            for (int column = 0; column < 5; column++)
            {
                var names = Enumerable.Range(0, n).Select(i => entries[i * 6 + column]).ToArray();
                var text = new List<byte[]>();
                var starts = new List<byte[]>();
                int at = 0;
                foreach (string name in names)
                {
                    starts.Add(D(at));
                    text.Add(Text(name + "\0"));
                    at += name.Length + 1;
                }
                byte[] table = Cat(Cat(starts.ToArray()), Cat(text.ToArray()));
                offsets.Add(listStart);
                tables.Add(table);
                listStart += table.Length;
            }
            offsets.Add(listStart);
            var icaos = Enumerable.Range(0, n).Select(i => Cat(new[] { (byte)i, (byte)i }, W(i << 4), W(i), W(i),
                D((int)FullIdent(entries[i * 6 + 5])), D(0), D(0))).ToArray();
            byte[] counts = Cat(Enumerable.Repeat(W(n), 6).ToArray());
            return Rec(0x27, Cat(counts, Cat(offsets.Select(D).ToArray()), Cat(tables.ToArray()), Cat(icaos)));
        }

        /// <summary>
        /// A VOR (VorType 1-3) or, with VorType 4, an ILS whose localizer points along the heading;
        /// airport and region are packed beside each other as the decoders read them.
        /// </summary>
        public static byte[] Vor(int vorType, string ident, string name, double lat, double lon, double mhz,
            string airport = "", string region = "", double heading = 0)
        {
            byte[] localizer = vorType == 4 ? Rec(0x14, Cat(W(0), F(heading), F(5))) : new byte[0];
            return Rec(0x13, Cat(new[] { (byte)vorType, (byte)0x20 }, D(Lon(lon)), D(Lat(lat)), D(0),
                D((int)Math.Round(mhz * 1000000)), F(40000), F(0), D((int)FullIdent(ident)), D((int)RegionAirport(region, airport)),
                localizer, Rec(0x19, Text(name))));
        }

        /// <summary>An NDB (id 0x17) with its name sub-record.</summary>
        public static byte[] Ndb(string ident, string name, double lat, double lon, double khz, string airport = "", string region = "")
        {
            return Rec(0x17, Cat(W(1), D((int)Math.Round(khz * 1000)), D(Lon(lon)), D(Lat(lat)), D(0), F(30000), F(0),
                D((int)FullIdent(ident)), D((int)RegionAirport(region, airport)), Rec(0x19, Text(name))));
        }

        /// <summary>An exclusion rectangle (section 0x2E, 20 bytes) with its flags word.</summary>
        public static byte[] Exclusion(double north, double west, double south, double east, int flags)
        {
            return Cat(W(flags), W(0), D(Lon(west)), D(Lat(north)), D(Lon(east)), D(Lat(south)));
        }

        /// <summary>
        /// An FSX scenery object (section 0x25, id 0x0B) holding a library object: the 44-byte
        /// object header, then the library object's name GUID and scale.
        /// </summary>
        public static byte[] LibraryObject(Guid libraryGuid, double lat, double lon, double heading, double scale)
        {
            byte[] body = Cat(D(Lon(lon)), D(Lat(lat)), D(0), W(0), W(0), W(0), W((int)(heading * 0x10000 / 360)), W(1), W(0),
                Guid.NewGuid().ToByteArray(), libraryGuid.ToByteArray(), F(scale));
            return Cat(W(0x0B), W(body.Length + 4), body);
        }

        /// <summary>
        /// One FSX model in a model data subsection (section 0x2B): its 24-byte index entry (GUID,
        /// offset from the subsection data, size), then the MDL file with its name, bounding box
        /// (x width, z height, y length, centred) and GUID chunks.
        /// </summary>
        public static byte[] ModelData(Guid guid, string name, double width, double length, double height)
        {
            byte[] riff = Chunk("RIFF", Cat(Encoding.ASCII.GetBytes("MDLX"), Chunk("MDLN", Text(name + "\0")),
                Chunk("BBOX", Cat(F(-width / 2), F(0), F(-length / 2), F(width / 2), F(height), F(length / 2))),
                Chunk("MDLG", guid.ToByteArray())));
            return Cat(guid.ToByteArray(), D(24), D(riff.Length), riff);
        }

        /// <summary>A RIFF chunk: four-letter tag, dword size, data.</summary>
        public static byte[] Chunk(string tag, byte[] data) { return Cat(Encoding.ASCII.GetBytes(tag), D(data.Length), data); }

        #endregion

        #region Encodings

        public static int Lon(double lon) { return (int)Math.Round((lon + 180.0) * (3.0 * 0x10000000) / 360.0); }

        public static int Lat(double lat) { return (int)Math.Round((90.0 - lat) * (2.0 * 0x10000000) / 180.0); }

        /// <summary>The ident number: blank 0, '0'-'9' 2-11, 'A'-'Z' 12-37, base 38 from the left.</summary>
        public static uint Ident(string id)
        {
            uint n = 0;
            foreach (char c in id)
                n = n * 38 + (uint)(c == ' ' ? 0 : char.IsDigit(c) ? c - '0' + 2 : c - 'A' + 12);
            return n;
        }

        /// <summary>A whole ident dword: the number above shifted left 5 bits.</summary>
        public static uint FullIdent(string id) { return Ident(id) << 5; }

        /// <summary>An airport ident in bits 11-31 beside a region in bits 0-10.</summary>
        public static uint RegionAirport(string region, string airport) { return (Ident(airport) << 11) | Ident(region); }

        #endregion

        #region Bytes

        /// <summary>A record: word id, dword size (header included), payload.</summary>
        public static byte[] Rec(int id, byte[] payload) { return Cat(W(id), D(payload.Length + 6), payload); }

        public static byte[] W(int v) { return BitConverter.GetBytes((short)v); }

        public static byte[] D(int v) { return BitConverter.GetBytes(v); }

        public static byte[] F(double v) { return BitConverter.GetBytes((float)v); }

        public static byte[] Text(string s) { return Encoding.ASCII.GetBytes(s); }

        public static byte[] Fixed(string s, int length) { return Encoding.ASCII.GetBytes(s.PadRight(length, '\0').Substring(0, length)); }

        public static byte[] Cat(params byte[][] parts) { return parts.SelectMany(p => p).ToArray(); }

        #endregion
    }
}
