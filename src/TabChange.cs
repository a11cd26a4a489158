/*
 * Switches the visible main panel and refreshes its data from the server. Start registers the
 * static instance, hides the feedback canvas, opens tab7 and asks the inventory, PvP list and
 * quest threads for data. TabChangeB starts the refresh for each button name and then calls
 * tabChangeLogic, which activates exactly one of nine panels. Opening tab1 or tab7 also starts
 * one-second countdowns on the Timers statics. Each countdown keeps running only while its own
 * panel stays active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Server;

public class TabChange : MonoBehaviour {

    public static TabChange tabChange;
    public Canvas feedbackCanvas;
    /// <summary>
    /// At least nine entries are needed: 0 to 5 for tab1 to tab6, 6 for premium, 7 for tab7 and 8
    /// for about.
    /// </summary>
    public GameObject[] tabs;
    public Image[] tabs_button;

    /// <summary>
    /// This records the panel now shown. tab1 to tab7 skip the panel switch when they are already
    /// current, while premium and about always redo it.
    /// </summary>
    public static string currentTab;

    // Whether a countdown is already running, so a click does not start a second one beside it.
    private bool countingTimers;
    /// <summary>
    /// This is the same guard for the action point countdown.
    /// </summary>
    private bool countingApTimer;

    void Start() {
        tabChange = this;

        feedbackCanvas.enabled = false;

        // Opening tab7 here also fetches locations and starts the main countdown.
        TabChangeB("tab7");
        MultiThreadingManager.InventoryThread.GetData();
        MultiThreadingManager.PvPListThread.GetData();
        MultiThreadingManager.QuestThread.getData();
    }

    /// <summary>
    /// Each name matches at most one of these checks, and an unknown name changes nothing. The data
    /// request is started before the panel switches.
    /// </summary>
    public void TabChangeB(string name) {

        if (name == "premium") {
            tabChangeLogic(name);
        }

        if (name == "about") {
            tabChangeLogic(name);
        }

        if (name == "tab1") {
            MultiThreadingManager.CharacterThread.GetData();
            tabChangeLogic(name);
            // Started only when none runs, so repeat clicks do not make the AP timer drop faster.
            if (!countingApTimer) {
                StartCoroutine(countApTimer());
            }
        }

        if (name == "tab2") {
            MultiThreadingManager.InventoryThread.GetData();
            tabChangeLogic(name);
        }

        if (name == "tab3") {
            MultiThreadingManager.LocationsThread.GetData();
            tabChangeLogic(name);
        }

        // PvP opens only when pvpTimer is exactly 0. A running countdown, or -1 before the timers
        // load, keeps the current panel.
        if (name == "tab4" && Timers.pvpTimer == 0) {
            MultiThreadingManager.PvPListThread.GetData();
            tabChangeLogic(name);

            // Players below level 5 open the PvP panel without starting the countdown.
            if (GameLogic.playerBase["Level"] >= 5 && !countingTimers) {
                StartCoroutine(countTimers());
            }
        }

        if (name == "tab5") {
            MultiThreadingManager.QuestThread.getData();
            tabChangeLogic(name);
        }

        if (name == "tab6") {
            MultiThreadingManager.SpinThread.getData();
            PrizeSlot.ID = 0;
            tabChangeLogic(name);
        }

        if (name == "tab7") {
            MultiThreadingManager.LocationsThread.GetData();
            tabChangeLogic(name);
            if (!countingTimers) {
                StartCoroutine(countTimers());
            }
        }
    }

    /// <summary>
    /// It activates the panel for the given name and deactivates the other eight. For tab1 to tab7
    /// it does nothing when that tab is already current, so clicking tab2 twice refetches the
    /// inventory but leaves the panels alone.
    /// </summary>
    private void tabChangeLogic(string tab) {
        switch (tab) {
            case "premium":
                tabs[0].SetActive(false);
                tabs[1].SetActive(false);
                tabs[2].SetActive(false);
                tabs[3].SetActive(false);
                tabs[4].SetActive(false);
                tabs[5].SetActive(false);
                tabs[6].SetActive(true);
                tabs[7].SetActive(false);
                tabs[8].SetActive(false);

                currentTab = tab;

                break;

            case "about":
                tabs[0].SetActive(false);
                tabs[1].SetActive(false);
                tabs[2].SetActive(false);
                tabs[3].SetActive(false);
                tabs[4].SetActive(false);
                tabs[5].SetActive(false);
                tabs[6].SetActive(false);
                tabs[7].SetActive(false);
                tabs[8].SetActive(true);

                currentTab = tab;

                break;

            case "tab1":
                if (currentTab != tab) {
                    tabs[0].SetActive(true);
                    tabs[1].SetActive(false);
                    tabs[2].SetActive(false);
                    tabs[3].SetActive(false);
                    tabs[4].SetActive(false);
                    tabs[5].SetActive(false);
                    tabs[6].SetActive(false);
                    tabs[7].SetActive(false);
                    tabs[8].SetActive(false);

                    currentTab = tab;
                }

                break;

            case "tab2":
                if (currentTab != tab) {
                    tabs[0].SetActive(false);
                    tabs[1].SetActive(true);
                    tabs[2].SetActive(false);
                    tabs[3].SetActive(false);
                    tabs[4].SetActive(false);
                    tabs[5].SetActive(false);
                    tabs[6].SetActive(false);
                    tabs[7].SetActive(false);
                    tabs[8].SetActive(false);

                    currentTab = tab;
                }

                break;

            case "tab3":
                if (currentTab != tab) {
                    tabs[0].SetActive(false);
                    tabs[1].SetActive(false);
                    tabs[2].SetActive(true);
                    tabs[3].SetActive(false);
                    tabs[4].SetActive(false);
                    tabs[5].SetActive(false);
                    tabs[6].SetActive(false);
                    tabs[7].SetActive(false);
                    tabs[8].SetActive(false);

                    currentTab = tab;
                }

                break;

            case "tab4":
                if (currentTab != tab) {
                    tabs[0].SetActive(false);
                    tabs[1].SetActive(false);
                    tabs[2].SetActive(false);
                    tabs[3].SetActive(true);
                    tabs[4].SetActive(false);
                    tabs[5].SetActive(false);
                    tabs[6].SetActive(false);
                    tabs[7].SetActive(false);
                    tabs[8].SetActive(false);

                    currentTab = tab;
                }

                break;

            case "tab5":
                if (currentTab != tab) {
                    tabs[0].SetActive(false);
                    tabs[1].SetActive(false);
                    tabs[2].SetActive(false);
                    tabs[3].SetActive(false);
                    tabs[4].SetActive(true);
                    tabs[5].SetActive(false);
                    tabs[6].SetActive(false);
                    tabs[7].SetActive(false);
                    tabs[8].SetActive(false);

                    currentTab = tab;
                }

                break;

            case "tab6":
                if (currentTab != tab) {
                    tabs[0].SetActive(false);
                    tabs[1].SetActive(false);
                    tabs[2].SetActive(false);
                    tabs[3].SetActive(false);
                    tabs[4].SetActive(false);
                    tabs[5].SetActive(true);
                    tabs[6].SetActive(false);
                    tabs[7].SetActive(false);
                    tabs[8].SetActive(false);

                    currentTab = tab;
                }

                break;

            case "tab7":
                if (currentTab != tab) {
                    tabs[0].SetActive(false);
                    tabs[1].SetActive(false);
                    tabs[2].SetActive(false);
                    tabs[3].SetActive(false);
                    tabs[4].SetActive(false);
                    tabs[5].SetActive(false);
                    tabs[6].SetActive(false);
                    tabs[7].SetActive(true);
                    tabs[8].SetActive(false);

                    currentTab = tab;
                }

                break;
        }
    }

    /// <summary>
    /// Once a second this lowers each positive timer by one, so comTimer 3 reaches 0 after three
    /// ticks. Values of 0 and -1 are left as they are.
    /// </summary>
    private IEnumerator countTimers() {
        countingTimers = true;
        yield return new WaitForSeconds(1);

        if (Timers.comTimer >= 1) {
            --Timers.comTimer;
        }

        if (Timers.dunTimer >= 1) {
            --Timers.dunTimer;
        }

        if (Timers.pvpTimer >= 1) {
            --Timers.pvpTimer;
        }

        // The chain goes on only while tabs[7] is active. Otherwise it clears the flag so that a
        // later visit can start a new one.
        if (tabs[7].active) {
            StartCoroutine(countTimers());
        } else {
            countingTimers = false;
        }
    }

    /// <summary>
    /// This is the same one-second chain for apTimer. It continues while tabs[0] is active.
    /// </summary>
    private IEnumerator countApTimer() {
        countingApTimer = true;
        yield return new WaitForSeconds(1);

        if (Timers.apTimer >= 1) {
            --Timers.apTimer;
        }

        if (tabs[0].active) {
            StartCoroutine(countApTimer());
        } else {
            countingApTimer = false;
        }
    }

    /// <summary>
    /// Shows the feedback canvas for one second, then hides it.
    /// </summary>
    private IEnumerator openFeedback() {
        feedbackCanvas.enabled = true;
        yield return new WaitForSeconds(1f);
        feedbackCanvas.enabled = false;
    }
}
