/*
 * Shows a title-and-description context panel for tapped entities that carry a hero boost but no
 * recipe, titled with the looked-up display name and described by the average boost followed by a
 * percent sign.
 */
namespace BrataRen.MergeKingdom.Controllers
{
    public class HeroBoostContextUIController : TitleDescriptionContextUIController
    {
        #region Construct

        public HeroBoostContextUIController(ContextUIController contextUIController, CameraContainerController cameraContainerController) : base(contextUIController, cameraContainerController) { }

        #endregion

        #region Overrides

        /// <summary>
        /// Recipe entities are excluded even when they also carry a hero boost.
        /// </summary>
        protected override bool EvaluateCustomConditionToShow(GameEntity tapped) => tapped.hasHeroBoostObject && !tapped.hasRecipe;


        protected override string GetContextId() => "heroBoostContextUI";

        protected override string GetTitle() => dataProvider.GetObject(selected.gameObject.id).displayName;

        /// <summary>
        /// An average boost of 15 is shown as "15%".
        /// </summary>
        protected override string GetDescription() => selected.heroBoostObject.data.GetAverageHeroBoost().ToString() + "%";

        #endregion
    }
}
