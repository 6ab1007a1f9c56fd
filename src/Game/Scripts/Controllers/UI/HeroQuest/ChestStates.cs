/*
 * Open or closed state of a hero quest artifact chest.
 */
using UnityEngine;

namespace Game.Scripts.Controllers.UI.HeroQuest
{
    public enum ChestStates
    {
        OPEN,
        CLOSED,
    }
}
