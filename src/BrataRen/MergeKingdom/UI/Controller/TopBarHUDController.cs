/*
 * The top bar HUD's values: at start the player's experience, level, currencies, total power and
 * whether crafting is available (from the save); then the currencies each time they change.
 */
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;
using Entitas;

namespace BrataRen.MergeKingdom.UI.Controller
{
    public class TopBarHUDController : IInitializeSystem
    {
        private DataProvider dataProvider;
        private TotalPowerIndicatorHUDController totalPowerIndicatorHUDController;

        public TopBarHUDController(TotalPowerIndicatorHUDController totalPowerIndicatorHUDController)
        {
            this.totalPowerIndicatorHUDController = totalPowerIndicatorHUDController;
        }

        public void Initialize()
        {
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            dataProvider.OnSoftCurrencyChanged += UIDataContext.SetAvailableSoftCurr;
            dataProvider.OnHardCurrencyChanged += UIDataContext.SetAvailableHardCurr;

            UIDataContext.UpdatePlayerExperience();
            UIDataContext.UpdateAvailableSoftCurrState();
            UIDataContext.SetAvailableSoftCurr(dataProvider.GetSoftCurrency());
            UIDataContext.SetAvailableHardCurr(dataProvider.GetHardCurrency());
            totalPowerIndicatorHUDController.RefreshTotalPower();
            UIDataContext.UpdateCraftingAvailable();
        }
    }
}
