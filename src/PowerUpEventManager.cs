/*
 * Relays the adding and removing of moveable power-up items to subscribers through two events;
 * with no subscribers, a call does nothing. Instance looks the component up in the scene on first
 * use and caches it, and tries again on later calls while none is found.
 */
using UnityEngine;

public class PowerUpEventManager : MonoBehaviour 
{
		public delegate void MoveablePowerUpItemAddingDelegate(PowerUpItem item);
		public event MoveablePowerUpItemAddingDelegate MoveableItemAdded;
		public event MoveablePowerUpItemAddingDelegate MoveableItemRemoved;

	
		public void AddMoveAblePowerUpItem (PowerUpItem item)
		{
			if(MoveableItemAdded != null)
			{
				MoveableItemAdded.Invoke(item);
			}
		}

		public void RemoveMoveAblePowerUpItem (PowerUpItem item)
		{
			if(MoveableItemRemoved != null)
			{
				MoveableItemRemoved.Invoke(item);
			}
		}

		private static PowerUpEventManager instance;

		public static PowerUpEventManager Instance {
			get {
				if (instance == null) {
					instance = (PowerUpEventManager)FindObjectOfType (typeof(PowerUpEventManager));
				}
						return instance;
				}
		}
}
