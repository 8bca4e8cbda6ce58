/*
 * Declares an empty class whose constructor does nothing.
 */
using PmmDriver;

namespace PMM2.WPF.Classes
{
    public class DetectedInstrument
    {
        public DetectedInstrument()
        {
            
        }
    }
}
