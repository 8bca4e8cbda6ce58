/*
 * Empty class with only a parameterless constructor; it holds no state.
 */
using System.IO.Ports;

namespace PmmDriver
{
    public class GPIBdevice
    {
        public GPIBdevice()
        {

        }
    }
}
