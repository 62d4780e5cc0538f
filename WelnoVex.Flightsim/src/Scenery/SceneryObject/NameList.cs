/*
 * Reads a name list record into FSNameRecord entries. The parser takes six counts and six list
 * offsets from the header and uses getNames to turn the region, country, state, city and airport
 * tables into string arrays. getICAO then resolves each 20-byte ident entry's indexes against
 * those arrays, so the tables must be read first. Only nameRecords is in the protobuf contract.
 * The counts, offsets and arrays serve parsing alone, and Code returns an empty string.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    using global::WelnoVex.Flightsim.Enumerations;
    using global::WelnoVex.Flightsim.Helpers;
    using global::WelnoVex.Flightsim.Scenery.SceneryFile;
    using WelnoVex.General;
    using WelnoVex.Flightsim.Types;
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using WelnoVex.Flightsim.Scenery;

    [Serializable, ProtoContract]
    public sealed class NameList : SceneryBase
    {
        /// <summary>
        /// Offset just past the last ident entry, set by the parser; an ident list at 500 with 10
        /// entries gives 500 + 10 * 20 = 700.
        /// </summary>
        public int ReturnPointer;

        // Counts
        short numberRegionNames;
        short numberCountryNames;
        short numberStateNames;
        short numberCityNames;
        short numberAirportNames;
        short numberICAOIdents;

        // Addresses
        int offsetRegionList;
        int offsetCountryList;
        int offsetStateList;
        int offsetCityList;
        int offsetAirportList;
        int offsetICAOIdentList;

        string[] regions;
        string[] countries;
        string[] states;
        string[] cities;
        string[] airports;

        int recordStart;

        [ProtoMember(1)]
        private System.Collections.Generic.List<FSNameRecord> nameRecords = new System.Collections.Generic.List<FSNameRecord>();

        /// <summary>
        /// Sets no parent or offset, and keeps the name exactly as given, even when it is empty.
        /// </summary>
        public NameList(string objectName, byte[] rawData)
        {
            this.type = SceneryObjectType.NameList;
            this.name = objectName;
            if ( rawData.Length > 1 ) 
            {
                this.Decompile( rawData );
            }
            this.compiler = FSCompiler.BGLComp;

        }

        public NameList() { }

        #region Public Methods
        /// <summary>
        /// Always returns an empty string, so the list produces no XML.
        /// </summary>
        public override string Code(WelnoVex.Flightsim.Scenery.SceneryFile.FileType fileType)
        {
            var sb = new StringBuilder();
            return sb.ToString();
        }

        /// <summary>
        /// Name List Decompiler
        /// </summary>
        /// <param name="rawData">Block of binary data</param>
        public override void Decompile(byte[] rawData)
        {
            // Header layout: six 16-bit counts at 6 to 16, then six 32-bit list offsets at 18 to
            // 38, each in the order region, country, state, city, airport, ident.
            this.numberRegionNames = BitConverter.ToInt16(rawData, 6);
            this.numberCountryNames = BitConverter.ToInt16(rawData, 8);
            this.numberStateNames = BitConverter.ToInt16(rawData, 10);
            this.numberCityNames = BitConverter.ToInt16(rawData, 12);
            this.numberAirportNames = BitConverter.ToInt16(rawData, 14);
            this.numberICAOIdents = BitConverter.ToInt16(rawData, 16);

            this.offsetRegionList = BitConverter.ToInt32(rawData, 18);
            this.offsetCountryList = BitConverter.ToInt32(rawData, 22);
            this.offsetStateList = BitConverter.ToInt32(rawData, 26);
            this.offsetCityList = BitConverter.ToInt32(rawData, 30);
            this.offsetAirportList = BitConverter.ToInt32(rawData, 34);
            this.offsetICAOIdentList = BitConverter.ToInt32(rawData, 38);

            this.regions = this.getNames(rawData, this.numberRegionNames, this.offsetRegionList);
            this.countries = this.getNames( rawData, this.numberCountryNames, this.offsetCountryList);
            this.states = this.getNames( rawData, this.numberStateNames, this.offsetStateList );
            this.cities = this.getNames( rawData, this.numberCityNames, this.offsetCityList );
            this.airports = this.getNames( rawData, this.numberAirportNames, this.offsetAirportList );

            // Runs after the five tables are read, because each ident entry stores indexes into
            // them.
            this.getICAO(rawData);
            
            // Set the pointer to where we should return to.
            this.ReturnPointer = this.offsetICAOIdentList + (this.numberICAOIdents * 20);
        }
        private void getICAO(byte[] rawData)
        {
            int currentOffset = this.offsetICAOIdentList;

            for( int i=0; i < this.numberICAOIdents; i++ )
            {
                FSNameRecord nameRecord = new FSNameRecord();

                // Entry layout: region index in byte 0, country index in byte 1, state index in
                // bits 4 to 15 of the word at 2, city and airport indexes as words at 4 and 6,
                // ident at 8. Bytes 12 to 19 are not read. Region and state become empty when
                // their tables are empty.
                nameRecord.Region = (this.regions.Length>0) ? this.regions[rawData[currentOffset]] : String.Empty;
                nameRecord.Country = this.countries[rawData[currentOffset + 1]];
                nameRecord.State = (this.states.Length > 0) 
                    ? this.states[BitMath.Unpack(BitConverter.ToInt16(rawData, currentOffset + 2), 4, 15)] 
                    : string.Empty;
                nameRecord.City = this.cities[BitConverter.ToInt16(rawData, currentOffset + 4)];
                nameRecord.Airport = this.airports[BitConverter.ToInt16(rawData, currentOffset + 6)];
                nameRecord.ICAO.Bgl = BitConverter.ToUInt32(rawData, currentOffset + 8);
                this.nameRecords.Add(nameRecord);
                currentOffset += 20;
            }
            
        }

        private string[] getNames(byte[] rawData, int count, int start)
        {
            // Table layout: count 32-bit offsets at start, then the strings. With count 3 and
            // start 100 the text begins at 112, and each offset counts characters from that point.
            string[] names = new string[count];
            var strStart = start + count * 4;
            // Everything from the text start to the end of rawData is converted; the offsets pick
            // where each name begins.
            var length = rawData.Length - strStart;
            var strings = FSConvert.Bytes2String(rawData, strStart, length);
            // With no text, the array is returned as created, so its entries are null rather than
            // empty.
            if (string.Empty == strings) return names;

            // A terminator is added so that the scan of the last name stops inside the string.
            if (!strings.EndsWith("\0"))
            {
                strings += "\0";
            }

            for (int i = 0; i < count; i++)
            {
                var currentName = string.Empty;
                var strCount = BitConverter.ToInt32(rawData, start + i * 4);
                var strChar = strings.Substring(strCount, 1);

                // The terminator itself is appended before the loop ends, which is why the last
                // character is cut off below. A name whose first character is the terminator never
                // enters the loop and becomes empty.
                while (strChar != "\0")
                {
                    strChar = strings.Substring(strCount, 1);
                    currentName += strChar;
                    strCount++;
                }
                if (currentName.Length > 0)
                {
                    names[i] = currentName.Substring(0, currentName.Length - 1);
                }
                else
                {
                    names[i] = string.Empty;
                }
            }
            return names;
        }

        #endregion

        public List<FSNameRecord> NameRecords
        {
            get { return this.nameRecords; }
        }
    }
}
