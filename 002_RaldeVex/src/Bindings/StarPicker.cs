/*
 * Rounds a score to the nearest half star, clamps it to the 0–5 range and turns it into an image
 * file name.
 */
using System.Globalization;

namespace elvotor.Bindings
{
    // Picks the stars image for a rating score (0 to 5, in half stars).
    public class StarPicker : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value counts as 0. For example, 3.74 doubles to 7.48, rounds to 7 and halves
            // to 3.5; Math.Round rounds halves to even, so 3.25 becomes 6.5, then 6, then 3.0.
            double score = Math.Round(System.Convert.ToDouble(value ?? 0.0, CultureInfo.InvariantCulture) * 2) / 2;
            score = Math.Clamp(score, 0, 5);
            // The score 3.5 formats as "3.5" and becomes stars3_5.png; 5 becomes stars5_0.png.
            return ImageSource.FromFile("stars" + score.ToString("0.0", CultureInfo.InvariantCulture).Replace('.', '_') + ".png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
