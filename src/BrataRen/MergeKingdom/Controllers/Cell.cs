/*
 * Holds one grid cell's state: type, position, occupant and a dead-HP value that healing wears
 * down. The cell counts as dead while that value is above zero and Healed is unset.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers.Grid
{
	[Serializable]
	public class Cell
	{
		public List<GameEntity> footprintObjects = new List<GameEntity>();

		public int typeId;
		public long uniqueId;
		public int row;
		public int column;
		public GameEntity occupant;
		public int deadLevel;
		public bool isHealing;
		public bool Healed;
		public bool isDirty;
		public float deadHP { get; private set; }
		public bool IsLocked { get; set; }

		public void SetDeadHP(float amount)
		{
			deadHP = amount;

			// Only the lower bound matters here, so negative input is stored as 0.
			deadHP = Mathf.Clamp(deadHP, 0, float.MaxValue);
		}

		public void Heal(float amount)
		{
			// Healing past the remainder stops at zero: 5 healed by 8 gives 0.
			deadHP -= amount;
			deadHP = Mathf.Clamp(deadHP, 0, float.MaxValue);
		}

		public bool IsVoidCell()
		{
			return typeId < 0;
		}

		public bool IsDead()
		{
			// Setting Healed makes this false even while deadHP is still positive.
			return deadHP > 0f && !Healed;
		}

		public bool IsEmpty()
		{
			return occupant == null;
		}

		public GameEntity GetOccupant()
		{
			return occupant;
		}
	}
}
