/*
 * Switches between two groups of location screens, each with its own timer. switchLocations shows
 * one group and its timer and hides the other. Update keeps the two buttons' sprites matching the
 * active group.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LocationsLogic : MonoBehaviour {


    public GameObject commonLocations;
    public GameObject dungeonLocations;

    public Image commonBtn;
    public Image dungeonBtn;

    public Sprite[] commonSprite;
    public Sprite[] dungeonSprite;

    public Text comTimer;
    public Text dunTimer;

    /// <summary>
    /// Static, so every instance shares the choice made by the last switchLocations call.
    /// </summary>
    private static string currentLocation;

    void Start()
    {
        switchLocations("common");
    }

    void Update()
    {
        // The active group's button gets sprite index 0 and the other button index 1.
        switch(currentLocation)
        {
            case "common":
                commonBtn.sprite = commonSprite[0];
                dungeonBtn.sprite = dungeonSprite[1];
                break;

            case "dungeon":
                commonBtn.sprite = commonSprite[1];
                dungeonBtn.sprite = dungeonSprite[0];
                break;
        }
    }

    public void switchLocations(string type)
    {
        // Stored before the switch, so an unknown type is still recorded, yet it toggles nothing
        // and Update leaves the sprites as they are.
        currentLocation = type;

        switch (type)
        {
            case "common":
                commonLocations.SetActive(true);
                comTimer.enabled = true;

                dungeonLocations.SetActive(false);
                dunTimer.enabled = false;
                break;

            case "dungeon":
                dungeonLocations.SetActive(true);
                dunTimer.enabled = true;

                commonLocations.SetActive(false);
                comTimer.enabled = false;
                break;
        }
    }
}
