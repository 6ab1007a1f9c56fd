/*
 * Runs a spin-the-wheel battle. The player's chosen heroes and the opponent's top defenders become
 * wheel segments sized by their share of the total segment value. The spin button picks a random
 * segment weighted by that share, and Update waits for the spin animation to end. The chosen
 * hero's strike power and skill then change playerPower or opponentPower. When the spins run out,
 * the two powers decide victory, and the rewards are given one step at a time. All methods share
 * segmentUnits, the two power fields, the winner, the spin count and the reward state. The
 * expected order is: set memberAttack, call InitCombatData, deploy heroes, press spin, and call
 * Update repeatedly so each spin can finish.
 */
using Entitas;
using BrataRen.Framework.DataBinding;
using BrataRen.Framework.DataBinding.UnityComponents;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Math;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.Framework.Services.No4CP;
using BrataRen.Framework.Tutorial;
using BrataRen.MergeKingdom.Contexts;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.DataBinding.UnityComponents;
using BrataRen.MergeKingdom.HeroSkill;
using BrataRen.MergeKingdom.Tracker;
using BrataRen.MergeKingdom.View;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.Controllers
{
  /// <summary>
  /// One instance binds itself to the "attack_wheel" panel view in its constructor. It keeps all
  /// battle state in fields until ResetPanel clears them.
  /// </summary>
  public class WheelAttackPanelController : IGramGUIController, TapHandler
  {
    /// <summary>
    /// StartWheel sets SPINNING. Update only checks the stop time while SPINNING, and sets STOPPED
    /// once it has placed the wheel on the winner, so each spin is resolved once.
    /// </summary>
    public enum WheelState
    {
      STOPPED,
      SPINNING
    }

    /// <summary>
    /// The divider, hero image and skill-effect prefabs are loaded with Resources.Load the first
    /// time a segment lacks that object, and the copies are parented under innerWheel.
    /// </summary>
    public const string DIVIDER_PREFAB_PATH = "Prefabs/UI/Panels/AttackWheel/Divider";
    public const string HERO_IMAGE_PREFAB_PATH = "Prefabs/UI/Panels/AttackWheel/HeroImage";
    public const string SKILL_IMAGE_PREFAB_PATH = "Prefabs/UI/Panels/AttackWheel/SkillImage";
    public const string SKILL_EFFECT_IMAGE_PREFAB_PATH = "Prefabs/UI/Panels/AttackWheel/SkillEffectImage";

    /// <summary>
    /// Must be set before InitCombatData. A null value makes InitCombatData leave the panel. It
    /// supplies the towers, keep, defending units, displayName, trophiesReward and the opponent id
    /// used for backend calls.
    /// </summary>
    public MemberAttackDetails memberAttack { get; set; }

    private WheelState wheelState;
    /// <summary>
    /// The Time.time at which Update treats the spin as finished. It equals the moment of the press
    /// plus startAnimTime plus spinAnimTime.
    /// </summary>
    private float wheelStopTime;

    private GramGUI gramGUI;
    private IsoTransform isoTransform;
    private ObjectFactory objectFactory;
    private DataProvider dataProvider;
    private GameConfig gameConfig;

    private GramGUIPanelView panelView;
    private Image playerSegment;
    private Image neutralSegment;
    private Image enemySegment;
    private RectTransform wheel;
    private RectTransform innerWheel;

    /// <summary>
    /// Handle of the running neutral-fill tween, so the next layout update can cancel it before
    /// starting another.
    /// </summary>
    private LTDescr neutralSegmentAnimation;
    /// <summary>
    /// After each RecalculateSegments, player units come first and opponent units follow. This
    /// order is the clockwise layout of the wheel: each unit's cummulatedWheelPerc is the end edge
    /// of its segment. The field is replaced by a new list object on every recalculation.
    /// </summary>
    public List<SegmentUnit> segmentUnits = new List<SegmentUnit>();

    /// <summary>
    /// Spins left. InitCombatData sets it from config (1 in mock mode) and StartWheel decrements
    /// it. When it reaches 0, the end of the turn resolves the battle.
    /// </summary>
    private int spinCount;
    /// <summary>
    /// Id of the highest-level enemy tower, chosen in SetupAttackPanel. It is reported as damaged
    /// on victory. An empty value hides the tower image in the meter.
    /// </summary>
    private string selectedTowerToDestroy;
    /// <summary>
    /// Segment picked by StartWheel. Update only stops the wheel while this is non-null.
    /// </summary>
    private SegmentUnit winner;
    /// <summary>
    /// Set in SetupAttackPanel to tower plus keep plus defender power. It grows by strikePower when
    /// an opponent hero strikes.
    /// </summary>
    public float opponentPower;
    /// <summary>
    /// Sum of the attack power of the deployed player heroes, kept by AddSegmentUnit and
    /// RemoveSegmentUnit. It grows by strikePower when a player hero strikes.
    /// </summary>
    public float playerPower;

    private ActionController actionController;
    private RegionMapSlotController regionMapSlotController;
    private PersistenceManager persistenceManager;
    private WorldController worldController;

    /// <summary>
    /// In mock mode there is one spin, the first player segment always wins, and a fixed three-step
    /// reward is used. The combat result and tower damage are not sent and chest tracking is
    /// skipped. OnDisappear clears it.
    /// </summary>
    public bool mock;
    /// <summary>
    /// False until the first spin of a battle has put the deployed heroes on cooldown. It is reset
    /// in InitCombatData, so cooldown happens once per battle.
    /// </summary>
    private bool firstSpin;

    private CombatSkillIconController playerSkillIconController;
    private CombatSkillIconController opponentSkillIconController;

    /// <summary>
    /// Position in the reward lists of the step being shown or collected. ResetPanel returns it to
    /// 0.
    /// </summary>
    private int sequenceIndex;
    /// <summary>
    /// Chosen lazily by the first ShowBattleRewards call of a battle and kept until ResetPanel sets
    /// it back to null.
    /// </summary>
    private BattleReward reward;

    /// <summary>
    /// Takes the collaborators used for rewards, cooldown and saving, fetches the rest from the
    /// service locator, caches the panel's views and wires its buttons.
    /// </summary>
    public WheelAttackPanelController(ActionController actionController, RegionMapSlotController regionMapSlotController, WorldController worldController, PersistenceManager persistenceManager)
    {
      this.actionController = actionController;
      this.regionMapSlotController = regionMapSlotController;
      this.persistenceManager = persistenceManager;
      this.worldController = worldController;

      isoTransform = ServiceLocator.Instance.GetService<IsoTransform>();
      gramGUI = ServiceLocator.Instance.GetService<GramGUI>();
      dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
      objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>();

      // The segment images and innerWheel must be looked up before ResetPanel runs below, because
      // ResetPanel writes to them.
      panelView = gramGUI.GetPanelView("attack_wheel");
      panelView.AssignController(this);
      playerSegment = panelView.GetView<GramGUIRectView>("playerSegment").GetComponent<Image>();
      enemySegment = panelView.GetView<GramGUIRectView>("enemySegment").GetComponent<Image>();
      neutralSegment = panelView.GetView<GramGUIRectView>("neutralSegment").GetComponent<Image>();
      wheel = panelView.GetView<GramGUIRectView>("wheel").rectTransform;
      innerWheel = panelView.GetView<GramGUIRectView>("innerWheel").rectTransform;
      panelView.GetView<GramGUIButtonView>("spin").AddListener(StartWheel);
      panelView.GetView<GramGUIButtonView>("reload").AddListener(OnRefresh);
      // bl_close steps through the rewards through CollectReward. end_close and close both return
      // to the "game" state.
      panelView.GetView<GramGUIButtonView>("bl_close").AddListener(CollectReward);
      panelView.GetView<GramGUIButtonView>("end_close").AddListener(Close);
      panelView.GetView<GramGUIButtonView>("close").AddListener(Close);
      panelView.GetView<GramGUIButtonView>("respinOpponent").AddListener(OnRespinOpponent);

      playerSkillIconController = panelView.GetView<GramGUIRectView>("playerSkillCombatEffect").GetComponent<CombatSkillIconController>();
      opponentSkillIconController = panelView.GetView<GramGUIRectView>("opponentSkillCombatEffect").GetComponent<CombatSkillIconController>();

      gameConfig = dataProvider.GetGameConfig();

      ResetPanel();

      ListComponentBinding listComponentBinding = panelView.GetView<GramGUIRectView>("listComponentBinding").rectTransform.GetComponent<ListComponentBinding>();
      listComponentBinding.OnListItemsCreatedEvent += () =>
      {
      };
    }

    /// <summary>
    /// Opens the opponent-search panel over this one without closing it.
    /// </summary>
    private void OnRespinOpponent()
    {
      gramGUI.OpenPanelView("find_opponent_panel", false);
    }

    /// <summary>
    /// Leaves the wheel by switching the GUI to its "game" state.
    /// </summary>
    private void Close()
    {
      gramGUI.ChangeState("game");
    }

    /// <summary>
    /// Grants the reward step at sequenceIndex, then moves on. The panel closes when the lists end
    /// or the next display object or action is empty; otherwise the next step is shown. With three
    /// steps, the first two presses show the next reward and the third press closes. Without a
    /// reward, the panel just closes.
    /// </summary>
    private void CollectReward()
    {
      if (reward != null && sequenceIndex < reward.displayObject.Count)
      {
        GiveBattleRewards();

        sequenceIndex += 1;
        if (sequenceIndex >= reward.displayObject.Count ||
            String.IsNullOrEmpty(reward.displayObject[sequenceIndex]) ||
            String.IsNullOrEmpty(reward.rewardAction[sequenceIndex]))
        {
          Close();
        }
        else
        {
          ShowBattleRewards();
        }
      }
      else
      {
        Close();
      }
    }

    /// <summary>
    /// Neither tap handler acts on taps; both return false.
    /// </summary>
    public bool TapDown(Vector2 touchPos, Entity tapped)
    {
      return false;
    }

    public bool TapUp(Vector2 touchPos, Entity tapped)
    {
      return false;
    }

    /// <summary>
    /// Clears mock mode and then resets the panel, so a refreshed panel has no segments, zero
    /// powers, no reward and mock mode off.
    /// </summary>
    public void OnRefresh()
    {
      OnDisappear();
      OnAppear();
    }

    /// <summary>
    /// Only clears the wheel. The battle data is loaded separately by InitCombatData.
    /// </summary>
    public void OnAppear()
    {
      ResetPanel();
    }

    /// <summary>
    /// Prepares a new battle. It resets the spin state and bound UI values, lists the player's
    /// heroes, then builds the opponent segments and the opponent power.
    /// </summary>
    public void InitCombatData()
    {
      // Init panel again if MemberAttackDetails are defined (no battle in progress)
      if (memberAttack != null)
      {
        firstSpin = false;

        panelView.GetView<GramGUIButtonView>("close").gameObject.SetActive(true);

        UIDataContext.SetRegionAttackPopupState(UIDataContext.RegionMapPopupState.LOADING);

        // Example: with mock set, the label shows "x1" and the battle ends after one spin.
        spinCount = (mock)? 1 : dataProvider.GetGameConfig().defaultSpinCount;
        UIDataContext.instance.SetValue("game.ui.wheel.spinCount", string.Format("x{0}", spinCount));
        // Spin stays disabled until UpdateSlotCountAndButtonState sees at least one deployed
        // player hero.
        UIDataContext.instance.SetValue("game.ui.wheel.spin", false);
        UIDataContext.instance.SetValue("game.ui.wheel.spin.trigger", false);
        UIDataContext.instance.SetValue("game.ui.wheel.slotCount", string.Format("{0}/{1}", 0, dataProvider.GetGameConfig().maxAssignedAttackHeroes));

        PopulateHeroList();

        LoadEnemyDataAndBattleMeter();
      }
      // Close panel otherwise (means, an attack is on the way and race is not finished yet)
      else
      {
        SystemsAdapter.SetCurrent("camp");
        gramGUI.ChangeState("game");
      }
    }

    public void OnDisappear()
    {
      mock = false;
    }

    /// <summary>
    /// Destroys every segment's divider, hero image, skill icon and effect icon. It empties the
    /// list and zeroes both powers, the tower choice, the reward and the reward step. The wheel
    /// rotation and the segment fills return to zero.
    /// </summary>
    private void ResetPanel()
    {
      playerPower = 0;
      opponentPower = 0;
      innerWheel.transform.localEulerAngles = Vector3.zero;
      playerSegment.fillAmount = 0;
      neutralSegment.fillAmount = 0;
      foreach (SegmentUnit unit in segmentUnits)
      {
        GameObject.Destroy(unit.divider);
      }
      foreach (SegmentUnit unit in segmentUnits)
      {
        GameObject.Destroy(unit.heroImage);
      }
      foreach (SegmentUnit unit in segmentUnits)
      {
        GameObject.Destroy(unit.skillIcon);
        if (unit.skillIconEffect != null)
        {
          GameObject.Destroy(unit.skillIconEffect.gameObject);
        }
      }
      segmentUnits.Clear();
      selectedTowerToDestroy = String.Empty;
      sequenceIndex = 0;
      reward = null;
    }

    /// <summary>
    /// Only player units add power here. Opponent units are counted in one pass when
    /// SetupAttackPanel assigns opponentPower after its loop. Each addition re-lays out the whole
    /// wheel and refreshes the meter and slot count.
    /// </summary>
    public void AddSegmentUnit(SegmentUnit unit)
    {
      segmentUnits.Add(unit);

      if (!unit.isOpponent)
      {
        playerPower += dataProvider.GetAttackPower(unit.id);
      }

      RecalculateSegments();
      UpdateDividersPositionAndSegmentColor();
      UpdateBattleMeter();
      UpdateSlotCountAndButtonState();
    }

    /// <summary>
    /// Removes every unit matching both the unique id and the hero id. Its on-wheel objects are
    /// hidden rather than destroyed, and its power is subtracted from its side. Iterating over the
    /// FindAll copy lets segmentUnits be changed inside the loop. The wheel is then laid out again
    /// for the remaining units.
    /// </summary>
    public void RemoveSegmentUnit(long uniqueId, string heroId)
    {
      List<SegmentUnit> units = segmentUnits.FindAll(s => s.uniqueId == uniqueId && s.id == heroId);
      foreach (SegmentUnit unit in units)
      {
        if (unit.divider != null)
        {
          unit.divider.SetActive(false);
        }
        if (unit.heroImage != null)
        {
          unit.heroImage.SetActive(false);
        }
        if (unit.skillIconEffect != null)
        {
          unit.skillIconEffect.gameObject.SetActive(false);
        }

        if (unit.isOpponent)
        {
          opponentPower -= dataProvider.GetDefencePower(unit.id);
        }
        else
        {
          playerPower -= dataProvider.GetAttackPower(unit.id);
        }

        segmentUnits.Remove(unit);
      }

      RecalculateSegments();
      UpdateDividersPositionAndSegmentColor();
      UpdateBattleMeter();
      UpdateSlotCountAndButtonState();
    }

    /// <summary>
    /// Uses one spin. It hides close, disables spin, starts the start animation and then the spin
    /// animation after startAnimTime, and picks the winner up front. Update reveals the winner once
    /// the animations have had time to play.
    /// </summary>
    private void StartWheel()
    {
      string playerId = GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID();

      spinCount--;
      UIDataContext.instance.SetValue("game.ui.wheel.spinCount", string.Format("x{0}", spinCount));
      panelView.GetView<GramGUIButtonView>("close").gameObject.SetActive(false);
      UIDataContext.instance.SetValue("game.ui.wheel.spin", false);
      UIDataContext.instance.SetValue("game.ui.wheel.spin.trigger", true);
      wheel.GetComponent<Animator>().SetTrigger(gameConfig.wheelStartAnimTrigger);
      Utils.DelayedCall(gameConfig.startAnimTime, () =>
      {
        wheel.GetComponent<Animator>().SetTrigger(gameConfig.wheelSpinAnimTrigger);
      });

      SegmentUnit selectedUnit = null;
      if (mock)
      {
        selectedUnit = segmentUnits.Find(s => s.isOpponent == false);
      }
      else
      {
        // The random value is compared with each segment's end edge in list order. Example: shares
        // 0.5, 0.3 and 0.2 give edges 0.5, 0.8 and 1.0, so 0.65 selects the second unit. Bigger
        // segments are hit more often.
        float currentAmmount = UnityEngine.Random.Range(0f, 1.0f);
        foreach (var unit in segmentUnits)
        {
          if (currentAmmount - Mathf.Epsilon < unit.cummulatedWheelPerc)
          {
            selectedUnit = unit;
            break;
          }
        }
      }

      // The winner is only applied when Update sees that this time has passed and winner is set.
      wheelStopTime = Time.time + gameConfig.startAnimTime + gameConfig.spinAnimTime;
      wheelState = WheelState.SPINNING;
      winner = selectedUnit;

      // The first spin of a battle puts every deployed hero on cooldown and reports it to the
      // backend. Later spins skip this.
      if (!firstSpin)
      {
        SetAssignedHeroesInCooldown();

        firstSpin = true;
      }
    }

    /// <summary>
    /// Polled from outside. It acts once per spin, when the stop time has passed, and switches to
    /// STOPPED so the winner is not applied twice.
    /// </summary>
    public void Update()
    {
      if (wheelState == WheelState.SPINNING && Time.time >= wheelStopTime && winner != null)
      {
        RepositionWheelOn(winner);
        wheelState = WheelState.STOPPED;
      }
    }

    /// <summary>
    /// Places the wheel on the winner, then after startAnimTime applies its strike and skill. The
    /// callback either re-enables spin or, with no spins left, decides the battle and clears stuns,
    /// shields' icons and wheel skill icons. Last, it tells the skill trigger, if any, that the
    /// turn ended.
    /// </summary>
    private void RepositionWheelOn(SegmentUnit targetUnit)
    {
      wheel.GetComponent<Animator>().SetTrigger(gameConfig.wheelEndAnimTrigger);
      // The offset is 5% to 95% of the segment width back from its end edge, so the pointer lands
      // inside the segment rather than on a divider. Example: edge 0.8, share 0.3 gives a rotation
      // between -185.4 and -282.6 degrees.
      float angleToSubtract = (UnityEngine.Random.Range(0.1f, 1.9f) * targetUnit.wheelPerc / 2);
      innerWheel.transform.localEulerAngles = new Vector3(0, 0, -360 * (targetUnit.cummulatedWheelPerc - angleToSubtract));
      Utils.DelayedCall(gameConfig.startAnimTime, () =>
      {
        ApplyTargetSelection(targetUnit, usedTrigger =>
        {
          if (spinCount > 0)
          {
            Debug.Log("WHEEL - Is in spin count");
            UIDataContext.instance.SetValue("game.ui.wheel.spin", true);
          }
          else
          {
            Debug.Log("WHEEL - Is in game end");

            // A tie counts as a win (share 0.5). If both powers are 0, the divisor falls back to 1
            // and the share of 0 is a loss.
            float divisor = playerPower + opponentPower;
            float playerPowerPerc = playerPower / ((divisor > 0f) ? divisor : 1f);

            ShowBattleResult(playerPowerPerc >= 0.5f);
            SetAllStunEffects(false);
            SetSkillIconActiveOnPlayer(true, false);
            SetSkillIconActiveOnPlayer(false, false);
            SetAllWheelSkillEffectIconsActive(false);
          }

          if (usedTrigger != null)
          {
            usedTrigger.OnWheelTurnEnd();
          }
        });
      });
    }

    /// <summary>
    /// Plays the selection and side effects at the hero image. A sparkle flies to the battle icon
    /// in 0.3 s, and only on arrival is the meter refreshed to show the power just added. The
    /// sparkle is hidden after 3 s.
    /// </summary>
    private void DoAttackEffects(SegmentUnit targetUnit)
    {
      GameObject wheelAnimation = objectFactory.CreateParticleFX("segmentSelectedFX", targetUnit.heroImage.transform.position);
      wheelAnimation.transform.rotation = targetUnit.heroImage.transform.rotation;

      RectTransform battleIcon = panelView.GetView<GramGUIRectView>("battleIcon").rectTransform;
      GameObject pushToPower = objectFactory.CreateParticleFX((targetUnit.isOpponent) ? "opponentEffectFX" : "playerEffectFX", targetUnit.heroImage.transform.position);
      GameObject sparkleFx = objectFactory.CreateParticleFX("addPowerMeterFX", targetUnit.heroImage.transform.position);
      LeanTween.move(sparkleFx, battleIcon.transform.position, 0.3f).setOnComplete(() =>
      {
        objectFactory.CreateParticleFX("baseAttackFX", battleIcon.transform.position);
        UpdateBattleMeter();
      });
      LeanTween.delayedCall(3, () =>
      {
        sparkleFx.SetActive(false);
      });
    }

    /// <summary>
    /// A particle flies from fromPos to toPos over 0.45 s. On arrival it removes every shield on
    /// the side opposite the striking unit and hides that side's skill icon, so one block uses up
    /// the shield.
    /// </summary>
    private void DoShieldedEffect(SegmentUnit targetUnity, Vector3 fromPos, Vector3 toPos)
    {
      GameObject shield = objectFactory.CreateParticleFX("addPowerMeterFX", fromPos);
      LeanTween.move(shield, toPos, 0.45f).setOnComplete(() =>
      {
        SetAllShielded(!targetUnity.isOpponent, false);
        SetSkillIconActiveOnPlayer(!targetUnity.isOpponent, false);
      });
    }

    /// <summary>
    /// A striking, unstunned hero adds its strikePower to its own side, unless the other side has a
    /// shielded segment. In that case the SHIELD_WALL skill runs and no power is added. Next, an
    /// unstunned hero with skill data fires its skill, after 0.5 s if it struck so the strike
    /// effects show first. In the other cases the callback gets null.
    /// </summary>
    private void ApplyTargetSelection(SegmentUnit targetUnit, Action<HeroSkillTrigger> callback)
    {
      HeroData heroData = dataProvider.GetHeroData(targetUnit.id);
      HeroSkillData skillData = dataProvider.GetHeroSkillData(heroData.skill);

      if (heroData.doesStrike && !targetUnit.isStunned)
      {
        // The check uses !isOpponent, so it looks at the shields of the side being struck, not the
        // striker's own.
        if (AreAnySegmentsShielded(!targetUnit.isOpponent))
        {
          HeroSkillTrigger skill = HeroSkillProvider.GetSkill(SkillType.SHIELD_WALL);
          skill.OnActive(this, targetUnit, skillData, callback);
          DoShieldedEffect(targetUnit, innerWheel.transform.position, GetSkillIconPos(!targetUnit.isOpponent));
        }
        else
        {
          // Power goes to the striker's own side. An opponent hit raises opponentPower and lowers
          // the player's meter share.
          if (targetUnit.isOpponent)
          {
            opponentPower += dataProvider.GetHeroData(targetUnit.id).strikePower;
          }
          else
          {
            playerPower += dataProvider.GetHeroData(targetUnit.id).strikePower;
          }

          DoAttackEffects(targetUnit);
        }
      }

      // A stunned unit neither strikes nor triggers its skill; the turn goes straight to the
      // callback.
      if (!targetUnit.isStunned && skillData != null)
      {
        HeroSkillTrigger triggeredSkill = HeroSkillProvider.GetSkill(skillData.type);
        if (triggeredSkill == null)
        {
          callback.Invoke(null);
        }
        else
        {
          LeanTween.delayedCall((heroData.doesStrike) ? 0.5f : 0, () =>
                  {
                    triggeredSkill.Trigger(this, targetUnit, skillData, callback);
                  });
        }
      }
      else
      {
        callback.Invoke(null);
      }
    }

    /// <summary>
    /// Sets the same stun flag on every segment of both sides. It is used to clear all stuns when
    /// the battle ends.
    /// </summary>
    private void SetAllStunEffects(bool isStunned)
    {
      foreach (var unit in segmentUnits)
      {
        unit.isStunned = isStunned;
      }
    }

    /// <summary>
    /// Returns a new list, so callers can change the flags of its units but not the wheel's
    /// membership.
    /// </summary>
    public List<SegmentUnit> GetAllSegments(bool isOpponent)
    {
      return segmentUnits.FindAll(o => o.isOpponent == isOpponent);
    }

    public bool AreAnySegmentsShielded(bool isOpponent)
    {
      var units = GetAllSegments(isOpponent);
      var item = units.Find(o => o.isShielded);
      return (item != null);
    }

    /// <summary>
    /// Turns segment values into wheel shares, each unit's value over the total of all values.
    /// Example: player values 3 and 1 and opponent value 4 give 0.375, 0.125 and 0.5. It then
    /// rebuilds segmentUnits as players followed by opponents, keeping each side's order, so the
    /// player segments form one arc starting at 0.
    /// </summary>
    public void RecalculateSegments()
    {
      float totalPower = 0;
      foreach (SegmentUnit unit in segmentUnits)
      {
        totalPower += unit.segmentValue;
      }

      var opponentSegmentUnits = segmentUnits.FindAll(s => s.isOpponent == true);
      var playerSegmentUnits = segmentUnits.FindAll(s => s.isOpponent == false);

      foreach (SegmentUnit unit in opponentSegmentUnits)
      {
        unit.wheelPerc = unit.segmentValue / totalPower;
      }

      foreach (SegmentUnit unit in playerSegmentUnits)
      {
        unit.wheelPerc = unit.segmentValue / totalPower;
      }

      // Move player units to before
      segmentUnits = playerSegmentUnits;

      // Merge all segments again
      segmentUnits.AddRange(opponentSegmentUnits);
    }

    /// <summary>
    /// Lays out the wheel after the list changes. Dividers go first because they write each unit's
    /// cummulatedWheelPerc, which the hero and skill icons use. Hero images must come before skill
    /// icons, which copy their position. The player fill then jumps to the player share while the
    /// neutral fill tweens to it and fades out.
    /// </summary>
    public void UpdateDividersPositionAndSegmentColor()
    {
      float cummulatedPerc = 0;
      float playerPerc = 0;

      playerPerc = CreateDividers(cummulatedPerc, playerPerc);

      CreateHeroImages();

      CreateSkillIcons();

      // An earlier tween is cancelled and the neutral color reset to opaque white, because the
      // previous run's completion fades its alpha to 0.
      if (neutralSegmentAnimation != null)
      {
        LeanTween.cancel(neutralSegment.gameObject);
        LeanTween.cancel(neutralSegmentAnimation.uniqueId);
        neutralSegment.color = Color.white;
      }
      // Works as one fill only because RecalculateSegments placed every player segment before the
      // opponents' segments.
      playerSegment.fillAmount = playerPerc;
      // Uses setIgnoreTimeScale, so the tween still runs while the game's time scale is changed.
      neutralSegmentAnimation = LeanTween.value(neutralSegment.fillAmount, playerPerc, 0.3f).setIgnoreTimeScale(true).setOnUpdate(value =>
      {
        neutralSegment.fillAmount = value;
      }).setOnComplete(() =>
      {
        LeanTween.alpha(neutralSegment.GetComponent<RectTransform>(), 0, 0.3f);
      });
    }

    /// <summary>
    /// Gives every segment a skill-effect icon, creating one on first need. Each call parents it to
    /// innerWheel and moves it onto that segment's hero image, so hero images must exist first.
    /// </summary>
    private void CreateSkillIcons()
    {
      for (int i = 0; i < segmentUnits.Count; i++)
      {
        string skillName = dataProvider.GetHeroData(segmentUnits[i].id).skill;

        // Middle of the segment in degrees: end edge minus half the share. Example: edge 0.5 and
        // share 0.5 give 90 degrees.
        float angle = 360 * (segmentUnits[i].cummulatedWheelPerc - segmentUnits[i].wheelPerc / 2);

        if (segmentUnits[i].skillIconEffect == null)
        {
          GameObject skillIconEffectPrefab = Resources.Load<GameObject>(SKILL_EFFECT_IMAGE_PREFAB_PATH);
          GameObject skillIconEffect = GameObject.Instantiate(skillIconEffectPrefab);
          skillIconEffect.transform.localPosition = new Vector3(0, 450, 0);
          skillIconEffect.transform.RotateAround(innerWheel.transform.position, Vector3.forward, angle);
          segmentUnits[i].skillIconEffect = skillIconEffect.GetComponent<CombatSkillIconController>();
        }

        segmentUnits[i].skillIconEffect.transform.SetParent(innerWheel.transform, false);
        segmentUnits[i].skillIconEffect.transform.localPosition = segmentUnits[i].heroImage.transform.localPosition;
      }
    }

    /// <summary>
    /// Creates or reactivates each segment's hero image and places it at radius 300 from the wheel
    /// center, rotated to the middle of its segment.
    /// </summary>
    private void CreateHeroImages()
    {
      for (int i = 0; i < segmentUnits.Count; i++)
      {
        bool isNewImage = false;
        if (segmentUnits[i].heroImage == null)
        {
          GameObject heroImageObjectPrefab = Resources.Load<GameObject>(HERO_IMAGE_PREFAB_PATH);
          GameObject heroImageObject = GameObject.Instantiate(heroImageObjectPrefab);
          heroImageObject.transform.SetParent(innerWheel.transform, false);
          string path = dataProvider.GetObject(segmentUnits[i].id).imagePath;
          // The first character of the configured image path is dropped before loading the sprite
          // from Resources.
          heroImageObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(path.Substring(1));
          segmentUnits[i].heroImage = heroImageObject;
          isNewImage = true;
        }
        else
        {
          segmentUnits[i].heroImage.SetActive(true);
        }

        GameObject heroImage = segmentUnits[i].heroImage;
        // The position is reset before RotateAround because the rotation is applied on top of the
        // current position. Repeated layouts would otherwise pile up rotations.
        heroImage.transform.localPosition = new Vector3(0, 300, 0);
        float angle = 360 * (segmentUnits[i].cummulatedWheelPerc - segmentUnits[i].wheelPerc / 2);
        heroImage.transform.RotateAround(innerWheel.transform.position, Vector3.forward, angle);
        heroImage.transform.localEulerAngles = new Vector3(0, 0, angle);
      }
    }

    /// <summary>
    /// Both arguments start at 0. It walks the list in order, adding each share, and places each
    /// divider at its segment's end edge. It stores that edge on the unit and returns the total
    /// share of the player segments.
    /// </summary>
    private float CreateDividers(float cummulatedPerc, float playerPerc)
    {
      for (int i = 0; i < segmentUnits.Count; i++)
      {
        // Example: shares 0.375, 0.125 and 0.5 put the dividers at 135, 180 and 360 degrees.
        cummulatedPerc += segmentUnits[i].wheelPerc;
        if (segmentUnits[i].divider == null)
        {
          GameObject heroDividerPrefab = Resources.Load<GameObject>(DIVIDER_PREFAB_PATH);
          GameObject heroDivider = GameObject.Instantiate(heroDividerPrefab);
          heroDivider.transform.SetParent(innerWheel.transform, false);
          heroDivider.transform.localPosition = Vector3.zero;
          segmentUnits[i].divider = heroDivider;
        }
        else
        {
          // Dividers hidden by RemoveSegmentUnit are shown again when reused.
          segmentUnits[i].divider.SetActive(true);
        }

        GameObject divider = segmentUnits[i].divider;
        divider.transform.localEulerAngles = new Vector3(0, 0, cummulatedPerc * 360);

        if (!segmentUnits[i].isOpponent)
        {
          playerPerc += segmentUnits[i].wheelPerc;
        }

        segmentUnits[i].cummulatedWheelPerc = cummulatedPerc;
      }

      return playerPerc;
    }

    /// <summary>
    /// Writes one data-bound entry per hero entity in the game pool, sorted by level from highest
    /// to lowest. Each entry holds id, image, attack power, level, unique id and whether a player
    /// segment already uses that unique id. It then publishes the comma-separated list of index
    /// paths that drives the hero list.
    /// </summary>
    public void PopulateHeroList()
    {
      List<Entity> knights = new List<Entity>();

      // Loads owned heroes
      foreach (var entity in Pools.sharedInstance.game.GetEntities(GameMatcher.GameObject))
      {
        if (dataProvider.IsHero(entity.gameObject.id))
        {
          knights.Add(entity);
        }
      }
      // Sort the array by knight level, higher level at the first
      knights.Sort((e1, e2) =>
      {
        if (e1.gameObject.level > e2.gameObject.level)
        {
          return -1;
        }
        else if (e1.gameObject.level < e2.gameObject.level)
        {
          return 1;
        }

        return 0;
      });

      int index = 0;
      foreach (var entity in knights)
      {
        string id = "game.ui.wheel.playerUnits.item_list." + index + ".id";
        string imagePath = "game.ui.wheel.playerUnits.item_list." + index + ".imagePath";
        string powerPath = "game.ui.wheel.playerUnits.item_list." + index + ".powerPath";
        string selected = "game.ui.wheel.playerUnits.item_list." + index + ".selected";
        string uniqueId = "game.ui.wheel.playerUnits.item_list." + index + ".uniqueId";
        string level = "game.ui.wheel.playerUnits.item_list." + index + ".level";

        UIDataContext.instance.SetValue(id, entity.gameObject.id);
        UIDataContext.instance.SetValue(imagePath, dataProvider.GetObject(entity.gameObject.id).imagePath);
        UIDataContext.instance.SetValue(powerPath, dataProvider.GetAttackPower(entity.gameObject.id));
        UIDataContext.instance.SetValue(level, entity.gameObject.level);

        // Matching on uniqueId means two copies of the same hero type are selected separately.
        UIDataContext.instance.SetValue(selected, segmentUnits.FindAll(s => s.uniqueId == entity.gameObject.uniqueId && s.isOpponent == false).Count != 0);
        UIDataContext.instance.SetValue(uniqueId, entity.gameObject.uniqueId);

        index++;
      }

      string comaSeparatedList = UIDataContext.BuildCommaSeparatedList("game.ui.wheel.playerUnits.item_list", index);
      UIDataContext.instance.SetValue("game.ui.wheel.playerUnits.item", comaSeparatedList);
    }

    /// <summary>
    /// Toggles a hero from the list. An unselected hero is added as a player segment only while
    /// fewer than maxAssignedAttackHeroes are deployed; otherwise the press does nothing. A
    /// selected hero is removed. The list is rebuilt after either change so its selected flags stay
    /// current.
    /// </summary>
    private void OnDeploy(HeroSelectionItemBindingComponent item)
    {
      int unitCount = segmentUnits.FindAll(s => s.isOpponent == false ).Count;
      string id = UIDataContext.instance.GetValue<string>(item.ContextPath + ".id");
      long uniqueId = UIDataContext.instance.GetValue<long>(item.ContextPath + ".uniqueId");
      bool isSelected = segmentUnits.FindAll(s => s.uniqueId == uniqueId && s.isOpponent == false).Count != 0;

      if (!isSelected)
      {
        if (unitCount < dataProvider.GetGameConfig().maxAssignedAttackHeroes)
        {
          // The segment size comes from config for the hero id and becomes the unit's weight on
          // the wheel.
          SegmentUnit unit = new SegmentUnit(uniqueId, id, dataProvider.GetSegmentSize(id), false);
          AddSegmentUnit(unit);
          PopulateHeroList();
          UpdateSlotCountAndButtonState();
        }
      }
      else
      {
        RemoveSegmentUnit(uniqueId, id);
        PopulateHeroList();
        UpdateSlotCountAndButtonState();
      }
    }

    /// <summary>
    /// Spin is enabled whenever at least one player hero is deployed. The slot label shows deployed
    /// over maximum, for example "2/5".
    /// </summary>
    public void UpdateSlotCountAndButtonState()
    {
      int unitCount = segmentUnits.FindAll(s => s.isOpponent == false).Count;
      bool canStartGame = unitCount > 0;
      UIDataContext.instance.SetValue("game.ui.wheel.spin", canStartGame);
      UIDataContext.instance.SetValue("game.ui.wheel.slotCount", string.Format("{0}/{1}", unitCount, dataProvider.GetGameConfig().maxAssignedAttackHeroes));
    }

    /// <summary>
    /// Passes the hero's id and unique id through the data context and opens its card over the
    /// wheel.
    /// </summary>
    private void OnInfo(HeroSelectionItemBindingComponent item)
    {
      string id = UIDataContext.instance.GetValue<string>(item.ContextPath + ".id");
      long uniqueId = UIDataContext.instance.GetValue<long>(item.ContextPath + ".uniqueId");
      UIDataContext.instance.SetValue("game.ui.hero.id", id);
      UIDataContext.instance.SetValue("game.ui.hero.uniqueId", uniqueId);
      gramGUI.OpenPanelView("hero_card", false);
    }

    private void LoadEnemyDataAndBattleMeter()
    {
      SetupAttackPanel();
    }

    /// <summary>
    /// Picks the highest-level tower as the target; on a tie the earlier tower is kept because the
    /// comparison is strict. It adds the defenders, sorted by level, up to maxAssignedDefenceHeroes
    /// as opponent segments with unique id -1. Example: tower 100, keep 200 and defenders 50 and 30
    /// give opponentPower 380.
    /// </summary>
    private void SetupAttackPanel()
    {
      string mostPowerfulTower = String.Empty;
      int bestLevel = -1;
      foreach (var tower in memberAttack.towers)
      {
        var objectData = dataProvider.GetObject(tower);
        if (bestLevel < objectData.level)
        {
          mostPowerfulTower = objectData.id;
          bestLevel = objectData.level;
        }
      }
      selectedTowerToDestroy = mostPowerfulTower;
      float towerPower = dataProvider.GetDefencePower(mostPowerfulTower);
      float keepPower = dataProvider.GetDefencePower(memberAttack.keepId);
      List<ObjectDataVO> heroObjectDataVOs = new List<ObjectDataVO>();
      foreach (var unit in memberAttack.units)
      {
        heroObjectDataVOs.Add(dataProvider.GetObject(unit));
      }

      // Sort heroes by level, higher level at the first
      heroObjectDataVOs.Sort((e1, e2) =>
      {
        if (e1.level > e2.level)
        {
          return -1;
        }
        else if (e1.level < e2.level)
        {
          return 1;
        }

        return 0;
      });

      float heroesPower = 0f;
      for (int i = 0; i < (heroObjectDataVOs.Count > gameConfig.maxAssignedDefenceHeroes ? gameConfig.maxAssignedDefenceHeroes : heroObjectDataVOs.Count); i++)
      {
        ObjectDataVO entity = heroObjectDataVOs[i];
        int segmentSize = dataProvider.GetSegmentSize(entity.id);
        SegmentUnit unit = new SegmentUnit(-1, entity.id, segmentSize, true);
        AddSegmentUnit(unit);
        heroesPower += dataProvider.GetDefencePower(entity.id);
      }

      // This replaces any earlier value. Opponent units added by AddSegmentUnit above did not
      // change opponentPower.
      opponentPower = towerPower + keepPower + heroesPower;

      UpdateBattleMeter();
      UIDataContext.SetRegionAttackPopupState(UIDataContext.RegionMapPopupState.ATTACK);
    }

    /// <summary>
    /// Pushes opponent details, both powers and the player share to the data context, and bounces
    /// the battle icon up the meter to that share over 0.8 s. It can run before memberAttack is
    /// set; then only the shares and tower state are written.
    /// </summary>
    public void UpdateBattleMeter()
    {
      if (memberAttack != null && !String.IsNullOrEmpty(memberAttack.keepId))
      {
        UIDataContext.instance.SetValue("game.ui.wheel.opponent.keep", dataProvider.GetObject(memberAttack.keepId).imagePath);
      }

      if (memberAttack != null)
      {
        UIDataContext.instance.SetValue("game.ui.wheel.opponent.name", memberAttack.displayName);
        // The displayed trophies are a tenth of trophiesReward, truncated. For example, 250 shows
        // as 25, the same formula ShowBattleResult awards on victory.
        UIDataContext.instance.SetValue("game.ui.wheel.opponent.trophies", (int)(memberAttack.trophiesReward * 0.1f));
        UIDataContext.instance.SetValue("game.ui.wheel.player.power", playerPower);
        UIDataContext.instance.SetValue("game.ui.wheel.opponent.power", opponentPower);
      }

      UIDataContext.instance.SetValue("game.ui.wheel.opponent.tower.enable", !String.IsNullOrEmpty(selectedTowerToDestroy));
      if (!String.IsNullOrEmpty(selectedTowerToDestroy))
      {
        UIDataContext.instance.SetValue("game.ui.wheel.opponent.tower", dataProvider.GetObject(selectedTowerToDestroy).imagePath);
      }
      UIDataContext.instance.SetValue("game.ui.wheel.power.opponent", opponentPower);
      float divisor = playerPower + opponentPower;
      float playerPowerPerc = playerPower / ((divisor > 0f) ? divisor : 1f);
      UIDataContext.instance.SetValue("game.ui.wheel.meter", playerPowerPerc);

      float percentage = playerPowerPerc * 100;
      // A share of 0.0734 shows "7%". A share of 0.456 is rounded by ToString to "46%".
      String percString = (percentage < 10) ? percentage.ToString("0") : percentage.ToString("00");
      UIDataContext.instance.SetValue("game.ui.wheel.power.player", percString + "%");

      RectTransform meterImage = panelView.GetView<GramGUIRectView>("meter").rectTransform;
      RectTransform battleIcon = panelView.GetView<GramGUIRectView>("battleIcon").rectTransform;
      LeanTween.move(battleIcon, new Vector2(battleIcon.anchoredPosition.x, meterImage.GetHeight() * playerPowerPerc), 0.8f).setEase(LeanTweenType.easeOutBounce);

      Entity keepEntity = Utils.GetKeepObject();
      if (keepEntity != null)
      {
        UIDataContext.instance.SetValue("game.ui.wheel.player.keep", dataProvider.GetObject(keepEntity.gameObject.id).imagePath);
      }
    }

    /// <summary>
    /// Refreshes the meter, then after 1 s shows the result. A win marks the target tower damaged,
    /// shows the first reward and zeroes opponentPower; a loss zeroes playerPower. Outside mock
    /// mode the outcome is sent to the backend, and a failure is only logged.
    /// </summary>
    private void ShowBattleResult(bool win)
    {
      UpdateBattleMeter();

      float timerToShowPopup = 1f;

      LeanTween.delayedCall(timerToShowPopup, () =>
      {
        string playerId = GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID();
        // On a loss no trophies are shown.
        int trophyChange = (win) ? (int)(memberAttack.trophiesReward * 0.1f) : 0;
        string enemyPlayerId = (mock) ? "tut_bot" : memberAttack.id;

        UIDataContext.SetRegionAttackPopupState(UIDataContext.RegionMapPopupState.BATTLERESULT);
        if (win)
        {
          // Damage tower if won
          DamageOppentTower();

          ShowBattleRewards();

          UIDataContext.instance.SetValue("ui.popup.attack.trophiesReward", 100);
          Vector3 worldPosition = panelView.GetView<GramGUIRectView>("trophies").transform.position;

          opponentPower = 0f;
        }
        else
        {
          playerPower = 0f;
        }

        GramGUIRectView battleResult = panelView.GetView<GramGUIRectView>("battleResult");
        battleResult.GetComponent<Animator>().SetTrigger(win ? gameConfig.wheelVictoryTrigger : gameConfig.wheelDefeatTrigger);

        UIDataContext.instance.SetValue("ui.popup.attack.battle.success", win);
        // This value replaces the trophiesReward written earlier in the win branch.
        UIDataContext.instance.SetValue("ui.popup.attack.trophiesReward", trophyChange);

        if (!mock)
        {
          string winnerPlayerId = win ? playerId : memberAttack.id;
          string loserPlayerId = !win ? playerId : memberAttack.id;
          // The attacker gains trophyChange on a win and 1 on a loss. The defender loses
          // trophyChange on a loss and 0 on a win.
          int attackerSkillChange = win ? trophyChange : 1;
          int defenderSkillChange = !win ? 0 : -trophyChange;
          RemoteMessageController.SendCombatResult(winnerPlayerId, loserPlayerId, attackerSkillChange, defenderSkillChange, playerId,
          memberAttack.id, gsData =>
          {
          }, (GameBackendServiceException exception) =>
          {
            Debug.Log(exception.Message);
          });
        }
      });
    }

    /// <summary>
    /// Reports only the one selected tower as damaged for the opponent; the result is only logged.
    /// Mock mode sends nothing.
    /// </summary>
    private void DamageOppentTower()
    {
      if (!mock)
      {
        RemoteMessageController.SetTowersDamaged(memberAttack.id, new List<string>() { selectedTowerToDestroy }, gsData =>
        {
          Debug.Log("Successfully destroyed " + selectedTowerToDestroy);
        }, exception =>
        {
          Debug.LogError("Could not destroy " + selectedTowerToDestroy + " " + exception.Message);
        });
      }
    }

    /// <summary>
    /// Chooses the battle's reward once, a fixed list in mock mode or a weighted pick from the data
    /// provider otherwise. It shows the step at sequenceIndex. Nothing is shown if that object has
    /// no data.
    /// </summary>
    private void ShowBattleRewards()
    {
      if (reward == null)
      {
        reward = (mock) ? new BattleReward()
        {
          displayObject = new List<string>()
          {
            "trophy_0",
            "locked_timed_chest_wooden",
            "gold_box"
          },
          rewardAction = new List<string>()
          {
            "spawn_trophy_0",
            "spawn_locked_timed_chest_wooden",
            "spawn_gold_box"
          },
          rewardDescription = "COMMON"
        } : dataProvider.GetWeightedBattleReward();
      }

      string displayObject = reward.displayObject[sequenceIndex];
      ObjectDataVO displayObjectData = dataProvider.GetObject(displayObject);
      if (displayObjectData != null)
      {
        UIDataContext.instance.SetValue("game.ui.wheel.reward.image", displayObjectData.imagePath);
        UIDataContext.instance.SetValue("ui.popup.region.battle_reward.description", displayObjectData.displayName);
      }
    }

    /// <summary>
    /// Runs the step's reward action at a fixed world position. Outside mock mode it tracks
    /// received chests that have an HC unlock cost above 0, as premium for CHEST and timed_bundle
    /// for TIME_CHEST.
    /// </summary>
    private void GiveBattleRewards()
    {
      string displayObject = reward.displayObject[sequenceIndex];
      string customAction = reward.rewardAction[sequenceIndex];
      actionController.HandleAction(customAction, null, new Vector3(-9, 25, 0), null, null);

      ObjectDataVO displayObjectData = dataProvider.GetObject(displayObject);
      if (!mock)
      {
        if (displayObjectData.objectType.Equals(GameObjectType.CHEST) && displayObjectData.HCunlockCost > 0)
        {
          GameTracker.TrackChest("premium", "received", displayObjectData.id, "victory");
        }
        else if (displayObjectData.objectType.Equals(GameObjectType.TIME_CHEST) && displayObjectData.HCunlockCost > 0)
        {
          GameTracker.TrackChest("timed_bundle", "received", displayObjectData.id, "victory");
        }
      }
    }

    /// <summary>
    /// For each deployed player hero, a "disable_knight" SPAWN action at the hero's hut turns it
    /// into the empty form of the hero's home object. Each player segment's unique id must match a
    /// Knight entity, or First throws. The hero ids are then reported as damaged and the player
    /// data saved.
    /// </summary>
    private void SetAssignedHeroesInCooldown()
    {
      List<string> assignedHeroIds = new List<string>();
      List<SegmentUnit> heroSegmentUnits = segmentUnits.FindAll(s => s.isOpponent == false);

      foreach (var heroSegment in heroSegmentUnits)
      {
        bool isCold = true;
        assignedHeroIds.Add(heroSegment.id);
        ObjectDataVO hero = dataProvider.GetObject(heroSegment.id);
        // Ensure that home was emptied
        ObjectDataVO home = dataProvider.GetObject(hero.homeObjectId);

        Entity knight = Pools.sharedInstance.game.GetEntities(GameMatcher.Knight).First(e => e.gameObject.uniqueId == heroSegment.uniqueId);

        ActionData data = new ActionData();
        data.type = ActionType.SPAWN;
        data.resultCount = 1;
        data.id = "disable_knight";
        data.resultId = "empty_" + home.id;
        data.destroyTrigger = isCold;

        // The hut is looked up through the knight's stored hut unique id, and its grid cell gives
        // the iso position for the action.
        Entity hut = worldController.GetEntityByUniqueId(knight.knight.hutUniqueId);

        Vector2 isoPos = isoTransform.CartToIsoCenter(hut.row, hut.col);

        actionController.HandleAction(data, hut.row, hut.col, isoPos, hut, null);

      }

      string playerId = GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID();
      RemoteMessageController.SetKnightsDamaged(playerId, assignedHeroIds, (gsData) =>
      {
        Debug.Log("Successfully update heroes");
      }, () =>
      {
        Debug.Log("Errot on updating heroes");
      });

      persistenceManager.SavePlayerData();
    }

    /// <summary>
    /// Returns the unit of that side with the largest segment value, keeping the earliest on ties,
    /// or null when the side has none.
    /// </summary>
    public SegmentUnit GetLargestSegmentUnit(bool isOpponent)
    {
      List<SegmentUnit> all = GetAllSegments(isOpponent);

      if (all.Count <= 0)
      {
        return null;
      }

      SegmentUnit target = all[0];
      foreach (var potentialTarget in all)
      {
        if (isOpponent && potentialTarget.isOpponent == false)
        {
          continue;
        }
        if (potentialTarget.segmentValue > target.segmentValue)
        {
          target = potentialTarget;
        }
      }

      return target;
    }

    /// <summary>
    /// Mirror of GetLargestSegmentUnit: the smallest segment value of that side, earliest on ties,
    /// or null when empty.
    /// </summary>
    public SegmentUnit GetSmallestSegmentUnit(bool isOpponent)
    {
      List<SegmentUnit> all = GetAllSegments(isOpponent);

      if (all.Count <= 0)
      {
        return null;
      }

      SegmentUnit target = all[0];
      foreach (var potentialTarget in all)
      {
        if (isOpponent && potentialTarget.isOpponent == false)
        {
          continue;
        }
        if (potentialTarget.segmentValue < target.segmentValue)
        {
          target = potentialTarget;
        }
      }

      return target;
    }

    /// <summary>
    /// true picks the opponent's skill icon, false the player's. The same flag convention is used
    /// by the public methods below.
    /// </summary>
    private CombatSkillIconController GetSkillIconController(bool isOpponent)
    {
      return (isOpponent) ? opponentSkillIconController : playerSkillIconController;
    }

    /// <summary>
    /// Shows the skill type of skillData on that side's combat icon. skillData must not be null.
    /// </summary>
    public void SetSkillIconOnPlayer(bool isOpponent, HeroSkillData skillData)
    {
      var controller = GetSkillIconController(isOpponent);
      controller.SetSkillEffect(skillData.type);
    }

    public void SetSkillIconActiveOnPlayer(bool isOpponent, bool active)
    {
      var controller = GetSkillIconController(isOpponent);
      controller.SetSkillIconActive(active);
    }

    /// <summary>
    /// Sets the shield flag on every segment of one side. A strike into a shielded side is blocked
    /// by ApplyTargetSelection until DoShieldedEffect clears the flag.
    /// </summary>
    public void SetAllShielded(bool isOpponent, bool isShielded)
    {
      var units = GetAllSegments(isOpponent);
      foreach (var unit in units)
      {
        unit.isShielded = isShielded;
      }
    }

    /// <summary>
    /// World position of that side's combat icon. DoShieldedEffect uses it as the target of its
    /// particle.
    /// </summary>
    public Vector3 GetSkillIconPos(bool isOpponent)
    {
      var controller = GetSkillIconController(isOpponent);
      return controller.transform.position;
    }

    /// <summary>
    /// Each segment must already have its effect icon, which CreateSkillIcons creates during every
    /// layout update.
    /// </summary>
    public void SetAllWheelSkillEffectIconsActive(bool active)
    {
      foreach (var unit in segmentUnits)
      {
        unit.skillIconEffect.SetSkillIconActive(active);
      }
    }
  }
}
