/*
 * Unity click handler: a click calls AddStat.sendStatBtn when type is "ok" and AddStat.resetStats
 * when it is "x"; any other type does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Server;

public class StatButton : MonoBehaviour, IPointerClickHandler
{
    public string type;
    public void OnPointerClick(PointerEventData eventData)
    {
        switch (type)
        {
            case "ok":
                {
                    AddStat.sendStatBtn();
                    break;
                }
            case "x":
                {
                    AddStat.resetStats();
                    break;
                }
        }
    }
}
