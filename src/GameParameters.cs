/*
 * Holds static state shared across the scripts. resetParameters restores the run values but leaves
 * inMenu, pause, muted and Record unchanged.
 */
using UnityEngine;

public static class GameParameters {
	public static int diffculty = 3;
	public static bool dead = false;
	public static float Record;
	public static bool inMenu = true;
    public static bool start = false;
    public static bool showbutton;
    public static float speed = 4;
    public static bool pause=false;
    public static bool muted=false;

    public static void resetParameters() {
        diffculty = 3;
        dead = false;
        start = false;
        showbutton = false;
        speed = 4;
    }
}
