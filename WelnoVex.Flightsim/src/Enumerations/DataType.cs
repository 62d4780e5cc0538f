/*
 * Lists data kinds with explicit values 0 to 10. Byte at 0 is the default, and NA is 9.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum DataType
    {
        Byte = 0,
        Word = 1,
        Float = 2,
        DWord = 3,
        Guid = 4,

        PackedByte = 5,
        PackedWord = 6,
        PackedDWord = 7,
        String = 8,
        NA = 9,
        ByteArray = 10
    }
}
