/*
 * Ids of runway child records, using codes 5 to 16 with none missing. Thresholds, blastpads,
 * overruns and approach lights go primary then secondary, while the four VASI ids run primary
 * left, primary right, secondary left, secondary right.
 */
using System;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable]
    public enum RunwayElementID
    {
        PrimaryOffsetThreshold=0x0005,
        SecondaryOffsetThreshold=0x0006,
        PrimaryBlastpad=0x0007,
        SecondaryBlastpad=0x0008,
        PrimaryOverrun=0x0009,
        SecondaryOverrun=0x000A,
        PrimaryVasiLeft=0x000B,
        PrimaryVasiRight=0x000C,
        SecondaryVasiLeft=0x000D,
        SecondaryVasiRight=0x000E,
        PrimaryApproachLights=0x000F,
        SecondaryApproachLights=0x0010
    }
}
