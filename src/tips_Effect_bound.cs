/*
 * Computes a bouncing y position one step per call: bound keeps one bounce in fields and bounds
 * keeps up to 50 independent ones indexed by id. Each call returns the current y; the motion
 * starts w pixels above y, falls with growing speed, and each rebound loses height until it rests
 * on y.
 */
using UnityEngine;

public class tips_Effect_bound {
	tips_Doja35_draw tDd = new tips_Doja35_draw();
	tips_CLDC1_work tCw = new tips_CLDC1_work();

	public int bound_y;
	public int bound_sene;
	public int bound_speed;
	public int bound_time;

	public static int boundsMax = 50;
	public int[] bounds_y = new int[boundsMax];
	public int[] bounds_sene = new int[boundsMax];
	public int[] bounds_speed = new int[boundsMax];
	public int[] bounds_time = new int[boundsMax];

	public int bounds(int y, int w, int id){
		//終点とバウンドの振り幅の入力重力
		int G = 2;
		if (bounds_sene [id] == 0) {
			bounds_time [id] = 0;
			bounds_speed [id] = 0;
			bounds_y [id] = y - w;
			bounds_sene [id] = 1;

		} else if (bounds_sene [id] == 1) {
			// Fall speed grows by G per call from 0: from w = 20 the drops are 0, 2, 4, 6, 8,
			// landing with speed 8.
			bounds_speed [id] = G * (bounds_time [id] - 1);
			bounds_y [id] += bounds_speed [id];
			if (bounds_y [id] >= y) {
				bounds_time [id] = 0;
				bounds_y [id] = y;
				bounds_sene [id] = 2;
				// Landing with no downward speed ends the effect, leaving y fixed and the time
				// counter stopped.
				if (bounds_speed [id] <= 0) {
					bounds_sene [id] = 3; //ストップ
				}
			}
		} else if (bounds_sene [id] == 2) {
			// The rebound loses 2, 4, 6 and so on per call: a landing at 8 rises 6, then 2, then
			// drops 4 on the call that ends the rise.
			bounds_speed [id] -= G * bounds_time [id];
			bounds_y [id] -= bounds_speed [id];
			if (bounds_speed [id] <= 0) {
				bounds_speed [id] = 0;
				bounds_time [id] = 0;
				bounds_sene [id] = 1;
			}
		} else if (bounds_sene [id] == 3) {
			//fin
		}
		if (bounds_sene [id] != 3) {
			bounds_time [id]++;
		}
		return bounds_y [id];
	}

	/// <summary>
	/// Resets this id so its next bounds call starts over from y - w.
	/// </summary>
	public void boundsReset(int id){
		bounds_sene [id] = 0;
	}

	public int bound(int y, int w){
		//終点とバウンドの振り幅の入力重力
		int G = 2;
		if (bound_sene == 0) {
			bound_time = 0;
			bound_speed = 0;
			bound_y = y - w;
			bound_sene = 1;

		} else if (bound_sene == 1) {
			bound_speed = G * (bound_time - 1);
			bound_y += bound_speed;
			if (bound_y >= y) {
				bound_time = 0;
				bound_y = y;
				bound_sene = 2;
				if (bound_speed <= 0) {
					bound_sene = 3; //ストップ
				}
			}
		} else if (bound_sene == 2) {
			bound_speed -= G * bound_time;
			bound_y -= bound_speed;
			if (bound_speed <= 0) {
				bound_speed = 0;
				bound_time = 0;
				bound_sene = 1;
			}
		} else if (bound_sene == 3) {
			//fin
		}
		if (bound_sene != 3) {
			bound_time++;
		}
		return bound_y;
	}

	/// <summary>
	/// Resets the single bound state; id is not used.
	/// </summary>
	public void boundReset(int id){
		bound_sene = 0;
	}
}
