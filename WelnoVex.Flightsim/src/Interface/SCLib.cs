/*
 * Keeps a copy of the user aircraft's position, heights, heading and magnetic variation read
 * through SimConnect, and can move that aircraft. SetDataDefinitions must run first: it builds the
 * AIRCRAFT_INFO definition one variable at a time, registers the struct with the managed
 * marshaller and requests the data every second. onRecvSimobjectData, when called with received
 * object data, replaces aircraftInfo. MoveAircraft writes that same struct back through the same
 * definition, so the struct's fields must keep the order and types of the AddToDataDefinition
 * calls.
 */
using System.Runtime.InteropServices;

using Microsoft.FlightSimulator.SimConnect;

namespace WelnoVex.Flightsim.Interface
{
    public class SCLib
    {
        public SIMCONNECT_DATA_INITPOSITION init;
        public AIRCRAFT_INFO aircraftInfo;

        public SCLib()
        {
            aircraftInfo = new AIRCRAFT_INFO();
        }

        private enum DATA_DEFINE_ID
        {
            DEFINITION_6,
        };

        private enum DATA_DEFINITIONS
        {
            AIRCRAFT_INFO,
        }

        private enum DATA_REQUESTS
        {
            AIRCRAFT_INFO,
        }

        private enum DATA_REQUEST_ID
        {
            REQUEST_6,
        };
        private enum EVENT_ID
        {
            EVENT_SIM_START,
            EVENT_6,
        };
        private enum GROUP_ID
        {
            GROUP_6,
        };
        private enum INPUT_ID
        {
            INPUT_6,
        };

        /// <summary>
        /// Pack=1 leaves no padding between fields; without it the int heading between doubles
        /// would be followed by four padding bytes, and magVar would no longer line up with the
        /// data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct AIRCRAFT_INFO
        {
            /// <summary>
            /// Fields follow the order of the AddToDataDefinition calls in SetDataDefinitions; a
            /// field moved here must move there too.
            /// </summary>
            public double Latitude;
            public double Longitude;
            public double Altitude;
            public double AltitudeAboveGround;
            /// <summary>
            /// In metres, unlike Altitude and AltitudeAboveGround, which are in feet.
            /// </summary>
            public double GroundAltitude;
            /// <summary>
            /// Declared int because the definition requests heading as INT32; a double
            /// here would shift every byte after it.
            /// </summary>
            public int heading;
            public double magVar;
        };

        public void onRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            switch ((DATA_REQUESTS)data.dwRequestID)
            {
                case DATA_REQUESTS.AIRCRAFT_INFO:
                    // The whole struct is replaced by the newest reading; replies with other
                    // request ids are ignored.
                    aircraftInfo = (AIRCRAFT_INFO)data.dwData[0];
                    break;
            }
        }

        public void SetDataDefinitions(SimConnect sc)
        {
            // AIRCRAFT_INFO Data Definition defines data request for primary flight parameters

            sc.AddToDataDefinition(DATA_DEFINITIONS.AIRCRAFT_INFO, "Plane latitude", "degree", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition( DATA_DEFINITIONS.AIRCRAFT_INFO, "Plane longitude", "degree", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition( DATA_DEFINITIONS.AIRCRAFT_INFO, "Plane altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition( DATA_DEFINITIONS.AIRCRAFT_INFO, "Plane alt above ground", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition( DATA_DEFINITIONS.AIRCRAFT_INFO, "Ground altitude", "meters", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition( DATA_DEFINITIONS.AIRCRAFT_INFO, "Plane heading degrees true", "Degrees", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition( DATA_DEFINITIONS.AIRCRAFT_INFO, "Magvar", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // IMPORTANT: Register it with the simconnect managed wrapper marshaller
            // If you skip this step, you will only receive a uint in the .dwData field.
            sc.RegisterDataDefineStruct<AIRCRAFT_INFO>(DATA_DEFINITIONS.AIRCRAFT_INFO);
            // Primary Flight Parameters Request
            sc.RequestDataOnSimObject(DATA_REQUESTS.AIRCRAFT_INFO, DATA_DEFINITIONS.AIRCRAFT_INFO, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
        }

        /// <summary>
        /// Only latitude, longitude, height above ground (0) and heading (0) are set; the other
        /// fields keep the values from the last reading and are sent with them.
        /// </summary>
        public void MoveAircraft(SimConnect sc, double latitude,double longitude)
        {
            this.aircraftInfo.AltitudeAboveGround = 0.0;
            this.aircraftInfo.Latitude = latitude;
            this.aircraftInfo.Longitude = longitude;
            this.aircraftInfo.heading = 0;
            sc.SetDataOnSimObject(DATA_DEFINITIONS.AIRCRAFT_INFO, SimConnect.SIMCONNECT_OBJECT_ID_USER, 0, this.aircraftInfo);
        }
    }
}
