/*
 * Holds one airline parking entry parsed from a comma-separated line of name, alpha, red, green,
 * blue and code, and writes it back in the same order. GetColor combines the four channel values
 * into a Color, and GoodRecord reports whether parsing got past all six tokens.
 */
using System;
using System.Drawing;

namespace WelnoVex.Flightsim.Helpers {
    public class ParkingSpec {
        public ParkingSpec ( String data ) {
            DeSerialize ( data );
        }

        public Color GetColor () {
            // Color.FromArgb accepts only 0 to 255 for each channel and throws ArgumentException
            // otherwise, while DeSerialize and the setters take any Int32.
            return Color.FromArgb ( alpha, red, green, blue );
        }

        public String Serialize () {
            // A record that failed to parse serializes to an empty string instead of partial data.
            if ( !goodRecord ) return String.Empty;
            return airlineName + "," + alpha + "," + red + "," + green + "," + blue + "," + code;
        }

        public void DeSerialize ( String data ) {
            try {
                // Fewer than six tokens make an index throw, which is caught below; tokens past
                // the sixth are ignored.
                String[] tokens = data.Split(',');
                airlineName = tokens[0];
                // TryParse sets a channel to 0 when its token is not a number, yet the record
                // still counts as good; for example, "Air,x,10,20,30,AB" gives an alpha of 0.
                Int32.TryParse ( tokens[1], out alpha );
                Int32.TryParse ( tokens[2], out red );
                Int32.TryParse ( tokens[3], out green );
                Int32.TryParse ( tokens[4], out blue );
                code = tokens[5];

                goodRecord = true;
            } catch ( System.Exception ) {
                // Fields assigned before the failing token keep their new values, so a bad record
                // can still hold a name and some channels.
                goodRecord = false;
            }
        }

        public String AirlineName {
            get { return airlineName; }
            set { airlineName = value; }
        }

        public Int32 Alpha {
            get { return alpha; }
            set { alpha = value; }
        }

        public Int32 Blue {
            get { return blue; }
            set { blue = value; }
        }

        public String Code {
            get { return code; }
            set { code = value; }
        }

        public Int32 Green {
            get { return green; }
            set { green = value; }
        }

        public Int32 Red {
            get { return red; }
            set { red = value; }
        }

        public Boolean GoodRecord {
            get { return goodRecord; }
        }

        public override String ToString() {
            return airlineName;
        }

        private String airlineName;
        private bool goodRecord;
        private int alpha;
        private int blue;
        private String code;
        private int green;
        private int red;
    }
}
