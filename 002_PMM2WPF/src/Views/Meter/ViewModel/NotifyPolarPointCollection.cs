/*
 * Wraps an observable collection of polar points and derives how to rotate and place a label from
 * the last point in it. Rotation follows that point's tick angle, and TextRotation follows its
 * text angle, flipped so the text stays upright. Margin shifts the label to one side or the other
 * by the same half-circle test. Whenever the collection raises CollectionChanged, all three
 * derived values are announced again.
 */
using PMM2.WPF.Classes.Helpers;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace PMM2.WPF.Views.Meter.ViewModel
{
    public class NotifyPolarPointCollection : NotifyPropertyChangedBase
    {
        /// <summary>
        /// This is a public field and is created in the constructor. The derived getters still
        /// check it for null.
        /// </summary>
        public NotifyCollection<NotifyPolarPoint> Collection;
        public double Rotation
        {
            get
            {
                double rslt = 0;
                if (Collection != null && Collection.Count > 0)
                {
                    // Only the last point matters. With an empty collection, the result is 0.
                    rslt = Collection.Last().TickPhase;
                }
                return rslt;
            }
        }
        public double TextRotation
        {
            get
            {
                double rslt = 0;
                if (Collection != null && Collection.Count > 0)
                {
                    // C# % keeps the sign, so -30 stays -30 and is not treated as 330.
                    rslt = Collection.Last().TextPhase%360;
                    // Text pointing into the left half, above 90 and up to 270, is turned a
                    // further 180 degrees so it does not read upside down. For example, 200
                    // becomes 380.
                    if (rslt>90 && rslt<=270)
                    {
                        rslt= rslt + 180;
                    }
                }
                return rslt;
            }
        }
        public Thickness Margin
        {
            get
            {
                // This uses the same half-circle test as TextRotation, but on the tick angle.
                double rotation = Rotation % 360;
                int vMargin = 12;
                int hMargin = 38;
                if (rotation > 90 && rotation <= 270)
                {
                    // In the left half, the label is pushed 38 to the right, giving Thickness(38,
                    // -12, -38, 12). Otherwise it is pushed 38 to the left. Both cases raise it by
                    // 12.
                    return new Thickness(hMargin, (vMargin * -1), (hMargin * -1), vMargin);
                }
                else
                {
                    return new Thickness((hMargin * -1), (vMargin * -1), hMargin, vMargin);
                }
                
            }
        }
        public NotifyPolarPointCollection()
        {
            Collection = new NotifyCollection<NotifyPolarPoint>();
            Collection.CollectionChanged += Collection_CollectionChanged;
        }
        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged("Rotation");
            NotifyPropertyChanged("TextRotation");
            NotifyPropertyChanged("Margin");
        }
        public double ConvertToRadians(double angle)
        {
            // Converts degrees to radians. For example, 180 gives π and 90 gives π/2.
            return (Math.PI / 180) * angle;
        }
    }

}
