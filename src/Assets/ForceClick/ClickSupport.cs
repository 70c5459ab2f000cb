using System;
using UnityEngine;

namespace ForceClick
{
    public static class ClickSupport
    {
        /// <summary>
        /// Direction from two point
        /// </summary>
        public static Vector3 GetMovementDirectionForPoints(Vector3 InitialPoint, Vector3 EndPoint)
        {
            // A zero-length difference normalizes to the zero vector, so identical points give no
            // direction.
            return (EndPoint - InitialPoint).normalized;
        }
        /// <summary>
        /// Distance between two vector3 positions
        /// </summary>
        public static float GetDistanceBetweenTwoVectors(Vector3 Vector1, Vector3 Vector2)
        {
            // The result is the same whichever argument comes first.
            return (Vector2 - Vector1).magnitude;
        }
        /// <summary>
        /// Printing debug message
        /// </summary>
        public static void ForceDebug(String Message)
        {
            // Null or empty messages are dropped without logging.
            if (String.IsNullOrEmpty(Message))
            {
                return;
            }
            
            Debug.Log("Force Click : " + Message);
        }
    }
}
