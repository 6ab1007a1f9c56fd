/*
 * The player's experience bar as bound to the HUD: the bar's fill (0..1) and how to animate it.
 */
using System.Globalization;

namespace BrataRen.Framework.DataBinding.UnityComponents
{
    public class BindingExperienceData
    {
        public float currentValue;
        public bool levelUp;
        public bool tween;
        public float animationTime;
        public int gainedExperience;

        public override string ToString()
        {
            return (currentValue * 100f).ToString("0", CultureInfo.InvariantCulture) + "%";
        }
    }
}
