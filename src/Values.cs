/*
 * Static colours shared by other classes: one set for item rarities and four reward tints for
 * opponent levels.
 */
using UnityEngine;

public class Values : MonoBehaviour {

    public static Color casualCommonColor = new Color(0.992f, 0.772f, 0.443f);
    public static Color commonColor = new Color(0.75f, 0.48f, 0.23f);
    public static Color heroicColor = new Color(0.53f, 0.21f, 0.09f);
    public static Color epicColor = new Color(0.9f, 0.66f, 0.24f);
    public static Color legendaryColor = new Color(1f, 0f, 0f);
    public static Color godnessColor = new Color(0f, 0.51f, 1f);

    /// <summary>
    /// PvPPlayerSlot uses these four for opponents two or more levels below the player, one below,
    /// level with the player and above.
    /// </summary>
    public static Color noRewardColor = new Color(0.657f, 0.657f, 0.657f);
    public static Color lowRewardColor = new Color(0f, 0.788f, 0.427f);
    public static Color medRewardColor = new Color(0.807f, 0.486f, 0f);
    public static Color highRewardColor = new Color(0.807f, 0f, 0f);
}
