/*
 * Object change stages, numbered 0 to 4 in declared order.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ObjectChangedType
    {
        Created,
        Changing,
        Changed,
        Deleting,
        Deleted
    }
}
