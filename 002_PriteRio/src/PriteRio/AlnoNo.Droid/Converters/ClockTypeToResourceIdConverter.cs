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
                    ClockType.TimeSwitch or ClockType.Blind => Resource.Drawable.icon_64_ic_horloge_miniinterrupteur,
                    ClockType.Socket => Resource.Drawable.icon_64_ic_horloge_prise,
                    ClockType.LableHeclazTimeSwitch or ClockType.LableHeclazCalibrationTimeSwitch or ClockType.LableStanTimeSwitch or ClockType.ContrastorIPTimeSwitch or ClockType.ContrastorIPCalibrationTimeSwitch => Resource.Drawable.icon_64_ic_horloge_lable_hg_gs_sc_chg,
                    ClockType.DistributorCalibrationSocket => Resource.Drawable.icon_64_ic_horloge_distributeur_tension_commande,
                    ClockType.LableHeclazCalibrationSocket or ClockType.LableStanSocket or ClockType.ContrastorIPCalibrationSocket => Resource.Drawable.icon_64_ic_horloge_lable_hg_gs_sc_chg_prise,
                    ClockType.XY or ClockType.XYCalibrate or ClockType.XYBattery => Resource.Drawable.icon_64_ic_horloge_prog_ouv,
                    _ => Resource.Drawable.icon_64_ic_horloge_autres,
                };
            }

            return clockType switch
            {
                ClockType.TimeSwitch or ClockType.Blind => Resource.Drawable.icon_96_ic_horloge_miniinterrupteur,
                ClockType.Socket => Resource.Drawable.icon_96_ic_horloge_prise,
                ClockType.LableHeclazTimeSwitch or ClockType.LableHeclazCalibrationTimeSwitch or ClockType.LableStanTimeSwitch or ClockType.ContrastorIPTimeSwitch or ClockType.ContrastorIPCalibrationTimeSwitch => Resource.Drawable.icon_96_ic_horloge_lable_hg_gs_sc_chg,
                ClockType.DistributorCalibrationSocket => Resource.Drawable.icon_96_ic_horloge_distributeur_tension_commande,
                ClockType.LableHeclazCalibrationSocket or ClockType.LableStanSocket or ClockType.ContrastorIPCalibrationSocket => Resource.Drawable.icon_96_ic_horloge_lable_hg_gs_sc_chg_prise,
                ClockType.XY or ClockType.XYCalibrate or ClockType.XYBattery => Resource.Drawable.icon_96_ic_horloge_prog_ouv,
                _ => Resource.Drawable.icon_96_ic_horloge_autres,
            };
        }
    }
}
