using System;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// The engine's physics for the wheel's pointer: when PrizeChecker wakes the slot colliders, the
    /// pointer touches the slot that the wheel's turn has brought under it. The pointer stands at
    /// angle 0; a slot's z angle is its place on the wheel.
    /// </summary>
    internal class PointerContact : MonoBehaviour
    {
        public PrizeChecker checker;
        public Transform wheel;

        private bool awake;

        void Update()
        {
            bool active = checker.colliders.activeSelf;
            if (active && !awake) Engine.Trigger(checker.gameObject, SlotUnderPointer().GetComponent<Collider>());
            awake = active;
        }

        GameObject SlotUnderPointer()
        {
            GameObject under = null;
            float nearest = 360f;
            for (int i = 0; i < checker.colliders.transform.childCount; i++)
            {
                Transform slot = checker.colliders.transform.GetChild(i);
                float angle = (wheel.eulerAngles.z + slot.eulerAngles.z) % 360f;
                float distance = Math.Min(angle, 360f - angle);
                if (distance < nearest) { nearest = distance; under = slot.gameObject; }
            }
            return under;
        }
    }
}
