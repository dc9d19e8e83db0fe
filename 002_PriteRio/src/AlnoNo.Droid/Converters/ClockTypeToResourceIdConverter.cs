/*
 * Maps a clock type to one of two icons: one when IsSupported returns true and one for all other
 * types. Size.Normal yields the 64 variants, and any other Size yields the 96 variants.
 */
using AlnoNo.Core.Arp;

namespace AlnoNo.Droid.Converters
{
    public class ClockTypeToResourceIdConverter
    {
        public int Convert(ClockType clockType, Size size = Size.Normal)
        {
            if (size == Size.Normal)
            {
                return clockType switch
                {
                    _ when clockType.IsSupported() => Resource.Drawable.icon_64_ic_horloge_miniinterrupteur,
                    _ => Resource.Drawable.icon_64_ic_horloge_autres,
                };
            }

            return clockType switch
            {
                _ when clockType.IsSupported() => Resource.Drawable.icon_96_ic_horloge_miniinterrupteur,
                _ => Resource.Drawable.icon_96_ic_horloge_autres,
            };
        }
    }
}
