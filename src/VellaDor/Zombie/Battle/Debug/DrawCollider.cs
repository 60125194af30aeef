/*
 * Base for collider gizmos: OnDrawGizmos applies debugColor and then calls the subclass's
 * OnDrawCollider for the assigned collider.
 */
using UnityEngine;

namespace VellaDor.Zombie.Battle.Debug{
	public abstract class DrawCollider : MonoBehaviour {

		public ICollider col;
		public Color debugColor = Color.green;
		public bool IsAllowedDrawing = true;
		public abstract void OnDrawCollider();

		public void OnDrawGizmos(){
			if(!IsAllowedDrawing && col != null)
				return;

			Gizmos.color = debugColor;

			OnDrawCollider ();
		}
	}
}
