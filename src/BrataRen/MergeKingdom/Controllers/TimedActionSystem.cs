using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;
using Entitas;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Runs the objects' timed actions. While an entity's timed action is enabled, initTime counts
    /// the game time of its current wait; once it reaches targetTime (seconds) the object's
    /// timedAction runs through ActionController and the next wait begins, loops times (-1:
    /// endlessly). A container that is full waits no more until ActionController enables its timed
    /// action again on emptying it. The save keeps the fields, so a wait goes on after a restart.
    /// </summary>
    public class TimedActionSystem : IExecuteSystem
    {
        private readonly ActionController actionController;
        private readonly DataProvider dataProvider;

        public TimedActionSystem(ActionController i_actionController)
        {
            actionController = i_actionController;
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
        }

        public void Execute()
        {
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.TimedAction))
            {
                if (!entity.hasTimedAction || !entity.timedAction.enabled || entity.timedAction.loops == 0)
                {
                    continue;
                }

                var timedAction = entity.timedAction;
                timedAction.initTime += Time.deltaTime;
                if (timedAction.initTime < timedAction.targetTime)
                {
                    continue;
                }

                timedAction.initTime = 0f;
                if (timedAction.loops > 0)
                {
                    timedAction.loops--;
                }

                actionController.HandleAction(dataProvider.GetObject(entity.gameObject.id).timedAction, entity);
                if (entity.hasObjectContainer && entity.objectContainer.IsFull())
                {
                    timedAction.enabled = false;
                }
            }
        }
    }
}
