/*
 * Declares a contract that produces a list of LedData from display text, voice text and a car
 * number.
 */
using System.Collections.Generic;
namespace ParkConfig
{
    public interface iLed
    {
        List<LedData> GetData(string display, string voice, string carNo);
    }
}
