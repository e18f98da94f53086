using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Strikes every active white obstacle at once.
/// </summary>
public class ThunderboltEffect : PickupBehavior {

	public override void ApplyEffect() {
		// Gathered first, so obstacles spawned while these explode are not struck too.
		List<Obstacle> targets = new List<Obstacle>();
		foreach (GameObject go in PoolManager.obstaclePool.ObjectList) {
			if (go && go.activeInHierarchy) {
				Obstacle obstacle = go.GetComponent<Obstacle>();
				if (!obstacle.isSuperBlack) {
					targets.Add(obstacle);
				}
			}
		}
		foreach (Obstacle obstacle in targets) {
			obstacle.Explode(true);
		}
	}
}
