/*
 * Compiler kinds with fixed codes 0 to 3; SceneryFile sets BGLComp.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    public enum FSCompiler
    {
        BGLComp=0,
        Shp2Vec=1,
        Resample=2,
        BglC_9=3
    }
}
