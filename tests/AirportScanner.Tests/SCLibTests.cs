/*
 * Checks MoveAircraft against the data-receive path: one SCLib subscribes to the SimConnect
 * object's data event and sets the data definitions before a second SCLib moves the aircraft. The
 * first one's aircraftInfo must then hold the new position.
 */
using Microsoft.FlightSimulator.SimConnect;
using WelnoVex.Flightsim.Interface;
using Xunit;

namespace AirportScanner.Tests
{
    public class SCLibTests
    {
        [Fact]
        public void MoveAircraftPutsTheUserAircraftWhereItsPositionIsReadBack()
        {
            SimConnect simulator = new SimConnect();
            SCLib reader = new SCLib();
            simulator.OnRecvSimobjectData += reader.onRecvSimobjectData;
            reader.SetDataDefinitions(simulator);

            new SCLib().MoveAircraft(simulator, 47.449, -122.309);

            Assert.Equal(47.449, reader.aircraftInfo.Latitude);
            Assert.Equal(-122.309, reader.aircraftInfo.Longitude);
        }
    }
}
