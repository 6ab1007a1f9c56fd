/*
 * Equips a gear on a hero entity and shows the resulting stat change as a floating effect. Stats
 * and power are measured once before and once after AddOrReplaceGear, both with the extra slots
 * ignored. The order matters, because the "before" values must be read before the gear holder
 * changes. The equip sound plays first, and an "addedStats" particle at the hero's position then
 * displays both stat sets. The id returned by AddOrReplaceGear is passed back to the caller.
 */
using UnityEngine;

using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Battle;
using BrataRen.Framework.Services;
using BrataRen.Framework.Audio;

namespace Game.Scripts
{
    public class HeroStatCalcHelpers
    {
        public HeroStatCalcHelpers()
        {
        }

        public static string CalcAndShowGearUpgradePopup(GameEntity gearHolder, GearData gearData, DataProvider dataProvider, ObjectFactory objectFactory, AudioService audioService)
        {
            ObjectDataVO heroObjectData = dataProvider.GetObject(gearHolder.hut.harvestersId);
            HeroStats preEquipStats = dataProvider.CalculateHeroStats(heroObjectData.objectType, gearHolder.heroLevel.experience, gearHolder.heroLevel.promotionLevel, gearHolder.heroLevel.starLevel, gearHolder.gearHolder.GetAllGearsId(ignoreExtraSlots : true));

            int currentPower = dataProvider.GetHeroPower(heroObjectData.objectType, gearHolder.heroLevel.experience, gearHolder.heroLevel.promotionLevel, gearHolder.heroLevel.starLevel, gearHolder.gearHolder.GetAllGearsId(ignoreExtraSlots: true));

            audioService.PlayEffect(gearData.onEquipAudioClipId);
            string resultGearId = gearHolder.gearHolder.AddOrReplaceGear(gearData.gearId, gearData.type);
            HeroStats postEquipStats = dataProvider.CalculateHeroStats(heroObjectData.objectType, gearHolder.heroLevel.experience, gearHolder.heroLevel.promotionLevel, gearHolder.heroLevel.starLevel, gearHolder.gearHolder.GetAllGearsId(ignoreExtraSlots: true));

            int postPower = dataProvider.GetHeroPower(heroObjectData.objectType, gearHolder.heroLevel.experience, gearHolder.heroLevel.promotionLevel, gearHolder.heroLevel.starLevel, gearHolder.gearHolder.GetAllGearsId(ignoreExtraSlots: true));

            // Example: a power of 900 before and 960 after gives a gain of 60, shown as a
            // formatted ceiling value. No gain, or a drop, leaves the power text empty.
            postPower = postPower - currentPower;
            GameObject particleObject = objectFactory.CreateParticleFX("addedStats", gearHolder.GetPosition());
            particleObject.GetComponent<AddedStatFX>().DisplayStats("equip", preEquipStats, postEquipStats, postPower > 0 ? MergeKingdomUtils.GetFormattedCeilingValue(postPower) : string.Empty, false);

            return resultGearId;
        }
    }
}
