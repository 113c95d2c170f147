/*
 * Declares the HxHelper class, which has no members or state.
 */
namespace ParkConfig
{
    public class HxHelper
    {
    }
}
