using UnityEngine;

/// <summary>
/// Shared game state and the per-state tables that towers, enemies and skills read. Sun is
/// totalPrice, coins are totalCoin (kept in PlayerPrefs under kw.coin).
/// </summary>
public class Global
{
    public static int map;
    public static int totalPrice;
    public static int totalCoin;
    public static int totalPower;
    /// <summary>
    /// 0 playing, 1 lost, 2 won, 3 win shown, 4 loss shown.
    /// </summary>
    public static int statePlayer;
    public static bool isGameOver;
    public static bool isPause;
    public static bool isSurvival;
    public static int survivalMode;
    /// <summary>
    /// Auto-collect of suns, bought once per level with bottom slot 5.
    /// </summary>
    public static bool isMargetPoo;
    public static int newTower;
    public static int[] initEnemy;
    /// <summary>
    /// Half-width and half-height of the camera view.
    /// </summary>
    public static Vector2 CamPos;
    public static Vector2 sunPos;

    // Per tower state 0-37; 33-35 are the explosions of 14, 15 and 13, and 31, 36, 37 are placed
    // by the level, not bought.
    public static int[] towerPrice = { 0,
        20, 10, 25, 30, 35, 40, 45, 40, 35, 45,
        20, 15, 50, 40, 45, 35, 40, 35, 50, 30,
        30, 50, 25, 30, 30, 25, 25, 40, 30, 20,
        0, 50, 0, 0, 0, 0, 0 };
    public static int[] towerHeath = { 0,
        10, 8, 10, 10, 10, 10, 10, 10, 10, 10,
        8, 60, 10, 10, 10, 10, 10, 10, 10, 10,
        10, 10, 60, 10, 10, 10, 10, 10, 10, 40,
        1, 10, 1, 1, 1, 100, 100 };
    public static float[] towerWating = { 0,
        1.5f, 10, 1.2f, 1, 1.5f, 1.5f, 1.5f, 2, 2, 2,
        10, 1, 3, 2.5f, 2.5f, 2, 2, 1.5f, 2, 1,
        1, 2, 1, 1, 1, 1, 1, 1, 1, 1,
        1, 1, 1, 1, 1, 1, 1 };
    public static int[] towerWatingBuild = { 0,
        5, 5, 5, 5, 8, 8, 8, 8, 8, 8,
        5, 10, 10, 8, 8, 8, 8, 8, 10, 8,
        8, 10, 10, 15, 15, 10, 15, 15, 15, 10,
        0, 15, 0, 0, 0, 0, 0 };
    public static int[] towerDame = { 0,
        20, 0, 25, 30, 15, 20, 20, 20, 30, 25,
        0, 30, 60, 40, 45, 25, 20, 20, 15, 40,
        40, 30, 30, 300, 300, 30, 150, 300, 300, 0,
        1000, 300, 60, 60, 60, 0, 0 };
    public static int[] towerSuperDame = { 0,
        40, 0, 50, 60, 30, 40, 40, 40, 60, 50,
        0, 60, 120, 80, 90, 50, 40, 40, 30, 80,
        80, 60, 60, 300, 300, 60, 150, 300, 300, 0,
        1000, 300, 120, 120, 120, 0, 0 };
    public static string[] towerName = { "",
        "Shooter", "Sun Maker", "Bomb Thrower", "Heavy Shooter", "Ice Shooter", "Fan Shooter", "Triple Shooter", "Bouncer", "Rock Roller", "Splitter",
        "Sun Twin", "Guard", "Catapult", "Lobber", "Ice Lobber", "Boomerang", "Piercer", "Chain Shooter", "Star Shooter", "Puncher",
        "Hammer", "Radar", "Big Guard", "Cherry", "Mine", "Trap", "Frost", "Sky Bomb", "Spike", "Shield",
        "Mower", "Big Sky Bomb", "", "", "", "Bug", "Hostage" };

    // Per bottom slot 1-7: shovel, towers 32, 28, 11, auto-collect, super skill; slot 7 costs power.
    public static int[] skillPrice = { 0, 15, 10, 5, 20, 5, 0 };

    // Per enemy state 0-13: the walking force and full health.
    public static float[] enemySpeed = { 0, 25, 25, 25, 25, 25, 30, 35, 20, 40, 20, 30, 15, 20 };
    public static int[] enemyHeath = { 0, 100, 200, 300, 400, 600, 80, 150, 500, 150, 400, 100, 800, 300 };

    /// <summary>
    /// Lane base heights, lane 1 at the top; towers and enemies stand 1 above them.
    /// </summary>
    public static float[] posY = { 0, 1.4f, 0.2f, -1f, -2.2f, -3.4f };
    public static float skillSpeed = 300;
    public static Color gray = new Color(0.5f, 0.5f, 0.5f);
    public static Color blue = new Color(0.5f, 0.7f, 1f);
}
