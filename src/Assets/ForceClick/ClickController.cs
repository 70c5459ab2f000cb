/*
 * Copies the mouse's screen position into the base class's stored initial, hold and end positions
 * whenever its click down, hold and up events fire.
 */
using UnityEngine;

namespace ForceClick
{
    public class ClickController : ClickEventsController
    {
        private void Start()
        {
            // Subscribed in Start, after the base Awake adds its IsHolded handlers, so those
            // handlers run first on each event.
            this.OnClickDown += SetInitialMousePosition;
            this.OnClickHold += SetHoldMousePosition;
            this.OnClickUp += SetEndMousePosition;
        }

        private void SetInitialMousePosition()
        {
            SetInitialPosition(Input.mousePosition);
        }

        private void SetEndMousePosition()
        {
            SetEndPosition(Input.mousePosition);
        }

        private void SetHoldMousePosition()
        {
            SetHoldPosition(Input.mousePosition);
        }
    }
}
