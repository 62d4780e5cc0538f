using System.Collections.Generic;
using WelnoVex.General;
using WelnoVex.General.Messaging;
using Xunit;

namespace AirportScanner.Tests
{
    public class GeneralTests
    {
        [Fact]
        public void NthFieldGivesTheKeyAndTheValueOfASceneryCfgLine()
        {
            // The program and PersistSceneryConfigRepository ask field 0 for the key and 999 for the value.
            Assert.Equal("Title", Common.NthField("Title=Addon Scenery", "=", 0));
            Assert.Equal("Addon Scenery", Common.NthField("Title=Addon Scenery", "=", 999));
        }

        [Fact]
        public void NewMessageReachesTheProcessorOfACreatedService()
        {
            MessageService service = MessageService.CreateNewService(new DefaultMessageProcessor(new List<string>(), "FWIA"));
            MessageArgs args = new MessageArgs { Status = MessageType.Warning, Message = @"C:\X\scenery\ cannot be found" };

            Message.NewMessage(args);

            Assert.Contains(args, service.Messages);
        }

        [Fact]
        public void UnpackSplitsAnAirportIdentFromItsRegion()
        {
            // Route, Leg and Approach read the region from bits 0-10 and the airport ident from bits 11-31.
            uint packed = (1234567u << 11) | 0x2A5u;

            Assert.Equal(1234567u, BitMath.Unpack(packed, 11, 31));
            Assert.Equal(0x2A5u, BitMath.Unpack(packed, 0, 10));
        }
    }
}
