/*
 * Keeps the list of moveable power-up items that need updating. The list is fed by
 * PowerUpEventManager's add and remove events, which the constructor subscribes to, so a
 * PowerUpEventManager must exist in the scene by then. Duplicate adds are ignored, and CallUpdates
 * runs PowerUpItemUpdate on each item in the order it was added.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpItemUpdateCaller : object
{
		private List<PowerUpItem> _powerUpItems;

		public PowerUpItemUpdateCaller ()
		{
				_powerUpItems = new List<PowerUpItem> ();
				PowerUpEventManager.Instance.MoveableItemAdded += new PowerUpEventManager.MoveablePowerUpItemAddingDelegate (AddToUpdateCallList);
				PowerUpEventManager.Instance.MoveableItemRemoved += new PowerUpEventManager.MoveablePowerUpItemAddingDelegate (RemoveUpdateCallList);
		}

		public void AddToUpdateCallList (PowerUpItem item)
		{
				if (!_powerUpItems.Contains (item)) {
						_powerUpItems.Add (item);
				}
		}

		public void RemoveUpdateCallList (PowerUpItem item)
		{
				if (_powerUpItems.Contains (item)) {
						_powerUpItems.Remove (item);
				}
		}

		public void CallUpdates ()
		{
				for (int i = 0; i < _powerUpItems.Count; i++) {
						_powerUpItems [i].PowerUpItemUpdate ();
				}
		}
}
