/*
 * Turns player commands into avatar actions, dropping most of them while the avatar is in a
 * modified state that blocks commands. Movement is also dropped when movement is disabled, and
 * combo abilities are let through despite the command block. Server area events are routed to
 * overhead chat on the client side.
 */
using UnityEngine;

namespace AlsaRa.Server
{
	public class ServerPlayer
	{
		public PlayerStateId MyState { get; set; }

		public Avatar MyAvatar;
		public void MoveTowardsDirection(Vector2 direction)
		{
			if (MyAvatar.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI))
			{
				return;
			}

			if (MyAvatar.IsInModifiedState(ModifiedStateId.DisabledMovement))
			{
				return;
			}

			MyAvatar.MoveBasedOnDirection(direction);
		}

		public void StopMoving()
		{
			// This runs before the command gates, so a channel that allows movement still halts
			// its directional movement, and notifies the last cast ability, even while commands
			// are blocked.
			if (MyAvatar.State == StateId.UseAbility &&
				MyAvatar.SubState == CreatureSubStateId.Channeling &&
				MyAvatar.SpellToCast_MemorySlot.DataRef.CanMoveWhileChanneling)
			{
				MyAvatar.DirectionMovement.StopMoving();

				if (MyAvatar.LastAbilityCasted != null)
				{
					MyAvatar.LastAbilityCasted.OnStopMovingDuringChanneling();
				}
			}

			if (MyAvatar.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI))
			{
				return;
			}

			if (MyAvatar.IsInModifiedState(ModifiedStateId.DisabledMovement))
			{
				return;
			}

			// Only plain or directional movement is stopped, so an ability in progress is not cut
			// off by releasing movement input.
			if (MyAvatar.State == StateId.Move || MyAvatar.State == StateId.DirectionalMove)
			{
				MyAvatar.Stop();
			}
		}

		public void MakeForwardAttack(CreatureForwardDirectionId? newDirection = null)
		{
			if (MyAvatar.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI))
			{
				return;
			}

			MyAvatar.AttackForward(true, null, newDirection);
		}

		public void UseUltimate()
		{
			if (MyAvatar.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI))
			{
				return;
			}

			MyAvatar.CastUltimateAbility();
		}

		public void StopChannelingAbility()
		{
			if (MyAvatar.State == StateId.UseAbility && MyAvatar.SubState == CreatureSubStateId.Channeling)
			{
                MyAvatar.Stop();
			}
		}

		public void UseAbility(int slotIndex, ServerAbilityCastTargetData p)
		{
			var isComboAbility = false;
			MemorizedAbility slot = null;
			// An out-of-range index leaves the slot null and the cast non-combo, but the index is
			// still passed to the avatar unchanged.
			if (slotIndex >= 0 && slotIndex < MyAvatar.MemorizedAbilities.Count)
			{
				slot = MyAvatar.MemorizedAbilities[slotIndex];
				if (slot != null && slot.DataRef.TriggersAsCombo != ComboHotkeyId.None)
				{
					isComboAbility = true;
				}
			}

			//for ability combos, let this pass even if character cannot take any action
			if (!isComboAbility)
			{
				if (MyAvatar.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI))
				{
					return;
				}
			}

			MyAvatar.UseAbility(slotIndex, p);
		}

		public void NotifyPresentation(AreaEventDataParams p)
		{
			// The payload is cast to the concrete data type that matches the id; any other id is
			// only logged.
			switch (p.Id)
			{
				case ServerEventId.CreatureSpeak:
					{
						AreaEvent_CreatureSpeakData d = p as AreaEvent_CreatureSpeakData;
						var cl = d.CreatureRef.GetComponent<CreatureClientObject>();
						if (cl != null)
						{
							cl.OverheadChatInstance.Speak(d.Message);
						}
						break;
					}
				case ServerEventId.ReportToClientMessage:
					{
						ReportToClientMessage_Data d = p as ReportToClientMessage_Data;
						InputManager.Instance.MyActiveCharacter.GetComponent<AvatarClientObject>().OverheadChatInstance.SpeakShort(d.Message.ToString());
						break;
					}
				default:
					Debug.Log("Event from server not handled: " + p.Id);
					break;
			}
		}
	}
}
