/*
 * Draws a gizmo sphere at the object's position with the circle collider's radius, and returns
 * early when col is null.
 */
using UnityEngine;

namespace VellaDor.Zombie.Battle.Debug{
	public class DrawCircleCollider : DrawCollider
	{
		public override void OnDrawCollider ()
		{
			CircleCollider dcol = (CircleCollider)col;

			if (dcol == null) {
				return;
			}

			Gizmos.DrawSphere (transform.position, dcol.radius);
		}
	}
}
