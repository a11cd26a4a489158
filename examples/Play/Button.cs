using System;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// Stands in for Unity's button OnClick binding that the inspector would hold: the host runs
    /// onClick when the player clicks the object.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public Action onClick;
    }
}
