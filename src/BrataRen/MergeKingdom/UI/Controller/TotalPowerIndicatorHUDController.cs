/*
 * The HUD's total power: the sum of the power of the heroes in the world.
 */
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Helpers;

namespace BrataRen.MergeKingdom.UI.Controller
{
    public class TotalPowerIndicatorHUDController
    {
        public const string TOTAL_POWER = "game.ui.player.totalPower";

        private WorldController worldController;
        private DataProvider dataProvider;

        public TotalPowerIndicatorHUDController(WorldController worldController)
        {
            this.worldController = worldController;
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
        }

        public void RefreshTotalPower()
        {
            // With no heroes in the scene the published total stays 0.
            int totalPower = 0;
            foreach (GameEntity hero in worldController.GetAllHeroesInScene())
            {
                // Each hero's power comes from DataProvider using that hero's calculation data, so
                // heroes of power 120 and 80 give 200.
                totalPower += dataProvider.GetHeroPower(HeroHelpers.GetHeroCalculationData(hero));
            }
            // The top bar's "totalPower" text is bound to this key in MergeKingdomGUILayout.
            UIDataContext.instance.SetValue(TOTAL_POWER, totalPower, false);
        }
    }
}
