using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// The game's touch dispatch: reads the mouse (the touch) each frame, finds the entity under
    /// it, and hands the touch to the registered tap and drag handlers in the order they were
    /// registered until one reports it handled. A press released near where it began is a tap
    /// (TapDown, then TapUp); one that moves further is a drag (StartDrag, Drag while it moves,
    /// EndDrag on release). The entity under a touch is a free-standing object (no grid cell)
    /// whose view is within pickRadius of it, else the occupant of the cell under it unless a tap
    /// has already collected or sent it.
    /// </summary>
    public class InputController : IExecuteSystem
    {
        public float dragThreshold = 20f;
        public float pickRadius = 0.25f;

        private readonly WorldController worldController;
        private readonly List<TapHandler> tapHandlers = new List<TapHandler>();
        private readonly List<DragHandler> dragHandlers = new List<DragHandler>();

        private bool pressed;
        private bool dragging;
        private Vector2 downPos;
        private Vector2 lastPos;
        private GameEntity touched;

        public InputController(WorldController worldController)
        {
            this.worldController = worldController;
        }

        /// <summary>
        /// Adds the system to the tap handlers and/or the drag handlers, as it implements them.
        /// </summary>
        public void Register(object handler)
        {
            if (handler is TapHandler tapHandler)
            {
                tapHandlers.Add(tapHandler);
            }

            if (handler is DragHandler dragHandler)
            {
                dragHandlers.Add(dragHandler);
            }
        }

        public void Execute()
        {
            Vector2 touchPos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                pressed = true;
                dragging = false;
                downPos = touchPos;
                lastPos = touchPos;
                touched = GetEntityAt(touchPos);
                Dispatch(tapHandlers, handler => handler.TapDown(touchPos, touched));
            }

            if (!pressed)
            {
                return;
            }

            if (!dragging && (touchPos - downPos).magnitude > dragThreshold)
            {
                dragging = true;
                Dispatch(dragHandlers, handler => handler.StartDrag(downPos, touched));
            }

            if (dragging && (touchPos - lastPos).sqrMagnitude > 0f)
            {
                lastPos = touchPos;
                Dispatch(dragHandlers, handler => handler.Drag(touchPos, touched));
            }

            if (Input.GetMouseButtonUp(0))
            {
                GameEntity released = touched;
                pressed = false;
                touched = null;
                if (dragging)
                {
                    Dispatch(dragHandlers, handler => handler.EndDrag(touchPos, released));
                }
                else
                {
                    Dispatch(tapHandlers, handler => handler.TapUp(touchPos, released));
                }
            }
        }

        // Offers the touch to each handler in order until one handles it.
        private static void Dispatch<T>(List<T> i_handlers, Func<T, bool> i_handle)
        {
            foreach (T handler in i_handlers)
            {
                if (i_handle(handler))
                {
                    break;
                }
            }
        }

        public GameEntity GetEntityAt(Vector2 touchPos)
        {
            Vector3 world = Camera.main.ScreenToWorldPoint(touchPos);
            world.z = 0f;
            GameEntity closest = null;
            float closestDistance = pickRadius;
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.AllOf(GameMatcher.GameObject, GameMatcher.View)))
            {
                if (entity.hasGrid && entity.grid.cell != null)
                {
                    continue;
                }

                Vector3 position = entity.GetPosition();
                position.z = 0f;
                float distance = Vector3.Distance(position, world);
                if (distance <= closestDistance)
                {
                    closest = entity;
                    closestDistance = distance;
                }
            }

            if (closest != null)
            {
                return closest;
            }

            // An item already paid and flying off (left out of the save) is not handed on again.
            var cell = worldController.GetCell(world);
            GameEntity occupant = cell != null ? cell.GetOccupant() : null;
            return occupant != null && occupant.hasGameObject && occupant.gameObject.excludeFromSave ? null : occupant;
        }
    }
}
