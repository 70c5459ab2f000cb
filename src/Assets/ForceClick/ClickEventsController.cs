using System;
using UnityEngine;

namespace ForceClick
{
    /// <summary>
    /// Turns Unity mouse or touch input into click, hold and swipe events. Subclasses feed
    /// positions back through the Set methods, and the getters and swipe check read them.
    /// </summary>
    public abstract class ClickEventsController : MonoBehaviour
    {
        /// <summary>
        /// If true, clicks will work on mobile. If false clicks will work on desktop.
        /// </summary>
        [Tooltip("If true, clicks will work on mobile. If false clicks will work on desktop.")]
        [SerializeField]
        public bool IsTouch;

        [Tooltip("Shows ray fired")]
        [SerializeField]
        public bool ShowRay;

        /// <summary>
        /// Compared with the distance between InitialPosition and EndPosition, in whatever units
        /// the subclass stores them. A release closer than this is a plain click.
        /// </summary>
        [Tooltip("Swipe Distance for firing swipe events")]
        [SerializeField]
        public float SwipeDistanceRequired = 50f;
        
        /// <summary>
        /// Compared per axis with Input.GetAxis mouse deltas, not with a distance between
        /// positions.
        /// </summary>
        [Tooltip("Minimum distance of mouse movement required for firing OnClickMoving. [Only Applicable for desktop]")]
        [SerializeField]
        public float MouseMoveOffset = 10f; //Only For Desktop

        public Camera ThisCamera { get; set; }
        /// <summary>
        /// Only the first instance that survives Awake is stored. Later ones keep running but never
        /// replace it.
        /// </summary>
        public static ClickEventsController Instance { get; private set; }
        private int RaycastableLayers = Physics.DefaultRaycastLayers;

        #region Click Actions

        /// <summary>
        /// Fires when click down
        /// </summary>
        [Tooltip("Fires when click down")]
        public event Action OnClickDown = () => { };
        /// <summary>
        /// Fires when click up
        /// </summary>
        [Tooltip("Fires when click up")]
        public event Action OnClickUp = () => { };
        /// <summary>
        /// Fires when click up but not swiped
        /// </summary>
        [Tooltip("Fires when click up but not swiped")]
        public event Action OnClickUpNoSwiped = () => { };
        /// <summary>
        /// Fires when  click holded
        /// </summary>
        [Tooltip("Fires when click holded")]
        public event Action OnClickHold = () => { };
        /// <summary>
        /// Fires when click holded but not moved
        /// </summary>
        [Tooltip("Fires when click holded but not moved")]
        public event Action OnClickStationary = () => { };
        /// <summary>
        /// Fires when click holded but and moved according to MouseMoveOffset
        /// </summary>
        [Tooltip("Fires when click holded but and moved according to MouseMoveOffset")]
        public event Action OnClickMoving = () => { };
        #endregion Click Actions
        /// <summary>
        /// Fires when initial click position set. Can be reach via InitialPosition
        /// </summary>
        [Tooltip("Fires when initial click position set. Can be reach via InitialPosition")]
        public event Action OnInitialPositionSet = () => { };
        /// <summary>
        ///  True when click holded
        /// </summary>
        [Tooltip("True when click holded")]
        public bool IsHolded{ get; set; }

        #region Swipe Actions
        /// <summary>
        /// Fires when swiped right. According to SwipeDistanceRequired
        /// </summary>
        [Tooltip("Fires when swiped right. According to SwipeDistanceRequired")]
        public event Action OnSwipeRight = () => { };
        /// <summary>
        ///  Fires when swiped left. According to SwipeDistanceRequired
        /// </summary>
        [Tooltip("Fires when swiped left. According to SwipeDistanceRequired")]
        public event Action OnSwipeLeft = () => { };
        /// <summary>
        /// Fires when swiped up. According to SwipeDistanceRequired
        /// </summary>
        [Tooltip("Fires when swiped up. According to SwipeDistanceRequired")]
        public event Action OnSwipeUp = () => { };
        /// <summary>
        ///  Fires when swiped down. According to SwipeDistanceRequired
        /// </summary>
        [Tooltip("Fires when swiped down. According to SwipeDistanceRequired")]
        public event Action OnSwipeDown = () => { };
        #endregion Swipe Actions

        [Tooltip("Indicates initial click or touch position")]
        private Vector3 InitialPosition { get; set; }
        [Tooltip("Indicates holding click or touch position, changes when holding position changed")]
        private Vector3 HoldPosition { get; set; }
        [Tooltip("Indicates the click or touch position when clicked up or tap ended")]
        private Vector3 EndPosition { get; set; }

        private bool IsMobile{ get; set; }

        private void Awake()
        {
            // Only Android and iOS players count as mobile. The editor and every other platform
            // take the mouse path.
            IsMobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;

            // A component whose IsTouch does not match the platform removes itself before it can
            // register as Instance or subscribe anything.
            if (IsMobile)
            {
                if (!IsTouch)
                {
                    Destroy(this);
                    return;
                }
            }else if (IsTouch)
            {
                Destroy(this);
                return;
            }
            
            if (Instance == null)
            {
                Instance = this;
            }
            
            // These subscribe before any subclass Start handlers, so they run first on each event.
            OnClickDown += SetIsHoldedTrue;
            OnClickHold += SetIsHoldedTrue;
            OnClickUp += SetIsHoldedFalse;
            
            // Without an assigned camera, this GameObject must carry a Camera, or the
            // world-position getters fail at ScreenPointToRay.
            if (ThisCamera == null)
            {
                ThisCamera = GetComponent<Camera>();
            }
        }

        private void Update()
        {
            if (IsMobile)
            {
                CheckTouches();
                return;
            }
            
            CheckClicks();//Only for desktop
        }
        
        private void CheckClicks()//Desktop
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                // Events start with an empty handler, so invoking them directly never meets a null
                // delegate.
                OnClickDown();
            }
            else if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                // OnClickUp runs before CheckSwipes so subscribers can store EndPosition, which
                // the swipe check then reads.
                OnClickUp();
                
                if (!CheckSwipes())
                {
                    OnClickUpNoSwiped();
                }
            }

            // This is not an else. On the press frame GetKey is also true, so OnClickHold fires in
            // the same frame as OnClickDown. On the release frame it is false.
            if (Input.GetKey(KeyCode.Mouse0))
            {
                OnClickHold();
                if (!IsMouseMoved())
                {
                    OnClickStationary();
                    return;
                }
                OnClickMoving();
            }
        }

        private void CheckTouches() //Mobile
        {
            if (Input.touchCount <= 0)
            {
                return;
            }

            // Only the first touch is read, and each frame fires at most one branch. Unlike the
            // desktop path, the Began frame fires no hold event.
            if (Input.GetTouch(0).phase.Equals(TouchPhase.Began))
            {
                OnClickDown();
                return;
            }

            // Moved always counts as moving here. MouseMoveOffset is not applied to touches.
            if (Input.GetTouch(0).phase.Equals(TouchPhase.Moved))
            {
                OnClickHold();
                OnClickMoving();
                return;
            }
            
            if (Input.GetTouch(0).phase.Equals(TouchPhase.Stationary))
            {
                OnClickHold();
                OnClickStationary();
                return;
            }

            if (Input.GetTouch(0).phase.Equals(TouchPhase.Ended))
            {
                OnClickUp();
                if (!CheckSwipes())
                {
                    OnClickUpNoSwiped();
                }
                return;
            }
        }

        public Vector3 GetEndPosition() { return EndPosition; }
        public Vector3 GetEndWorldPosition() { return GetRayPoint(EndPosition); }

        public Vector3 GetInitialPosition() { return InitialPosition; }
        public Vector3 GetInitialWorldPosition() { return GetRayPoint(InitialPosition); }

        public Vector3 GetHoldPosition() {  return HoldPosition; }
        public Vector3 GetHoldWorldPosition() { return GetRayPoint(HoldPosition); }

        /// <summary>
        /// Gets Position of the Click Initiated.
        /// Triggers OnInitialPositionSet without overriding
        /// </summary>
        public virtual void SetInitialPosition(Vector3 InitialPosition)
        {
            this.InitialPosition = InitialPosition;
            // HoldPosition is reset too, so hold-based vectors are zero until the first hold
            // update.
            this.HoldPosition = InitialPosition;
            
            if (OnInitialPositionSet != null)
            {
                OnInitialPositionSet();
            }
        }
        /// <summary>
        /// Gets Position of the holding click or touch
        /// </summary>
        public virtual void SetHoldPosition(Vector3 HoldPosition)
        {
            this.HoldPosition = HoldPosition;
        }
        /// <summary>
        /// Gets Position of the end un click or touch
        /// </summary>
        public virtual void SetEndPosition(Vector3 EndPosition)
        {
            this.EndPosition = EndPosition;
        }
        /// <summary>
        /// Gets position of any point according to Camera's Ray
        /// </summary>
        public Vector3 GetRayPoint(Vector3 Point)
        {
            // Point is expected in screen coordinates.
            Ray Ray = ThisCamera.ScreenPointToRay(Point);

            if (ShowRay)
            {
                Debug.DrawRay(Ray.origin, Ray.direction * 1000f, Color.blue, 0.1f, true);
            }

            // If nothing in the default raycast layers is hit, the ray origin on the camera's near
            // plane is returned instead of a surface point.
            if (Physics.Raycast(Ray, out RaycastHit RaycastHit, Mathf.Infinity, RaycastableLayers))
            {
                return RaycastHit.point;
            }
            
            return Ray.origin;
        }
        /// <summary>
        /// Returns direction value from initial click to end click as Vector3
        /// </summary>
        public Vector3 GetInitialToEndDirection()
        {
            return ClickSupport.GetMovementDirectionForPoints(GetInitialWorldPosition(), GetEndWorldPosition());
        }

        /// <summary>
        /// Returns direction value from initial position of click to hold position of click as Vector3
        /// </summary>
        public Vector3 GetInitialToHoldWorldDirection()
        {
            return ClickSupport.GetMovementDirectionForPoints(GetInitialWorldPosition(), GetHoldWorldPosition());
        }
        
        /// <summary>
        /// Returns direction value from initial position of click to hold position of click as Vector3
        /// </summary>
        public Vector3 GetInitialToHoldDirection()
        {
            return ClickSupport.GetMovementDirectionForPoints(GetInitialPosition(), GetHoldPosition());
        }
        /// <summary>
        /// Returns movement Vector from initial position of click to hold position of click as Vector3
        /// </summary>
        public Vector3 GetInitialToHold()
        {
            return GetHoldPosition() - GetInitialPosition();
        }
        /// <summary>
        /// Returns movement Vector from end position of click to initial position of click as Vector3
        /// WORLD POSITION
        /// </summary>
        public Vector3 GetInitialToEndWorld()
        {
            return GetEndWorldPosition() - GetInitialWorldPosition();
        }
        /// <summary>
        /// Returns movement Vector from hold position to initial position of click as Vector3
        /// </summary>
        public Vector3 GetInitialToHoldWorld()
        {
            return GetHoldWorldPosition() - GetInitialWorldPosition();
        }
        /// <summary>
        /// Checks swipe after click up or touch up.
        /// Fires Related swipe actions according to its direction.
        /// Calls
        /// <see cref="OnSwipeUp"/>
        /// <see cref="OnSwipeDown"/>
        /// <see cref="OnSwipeLeft"/>
        /// <see cref="OnSwipeRight"/>
        /// (Only One of Them)
        /// </summary>
        private bool CheckSwipes()
        {
            Vector3 InitialPoint = GetInitialPosition();
            
            Vector3 EndPoint = GetEndPosition();
            
            // For example, initial (100,100) and end (160,130) give a distance of about 67.1,
            // which passes the default 50. The direction is (0.894, 0.447), so x dominates and
            // OnSwipeRight fires.
            Vector3 Direction = ClickSupport.GetMovementDirectionForPoints(InitialPoint, EndPoint);
            
            float Distance = ClickSupport.GetDistanceBetweenTwoVectors(InitialPoint, EndPoint);

            // Returning false makes the caller fire OnClickUpNoSwiped instead of any swipe event.
            if (Distance < SwipeDistanceRequired)
            {
                return false;
            }

            // Ties between |x| and |y| fall to the vertical branch, and only one swipe event fires
            // per release.
            if (Math.Abs(Direction.x) > Math.Abs(Direction.y))
            {
                if (Direction.x > 0)
                {
                    OnSwipeRight();
                }
                else
                {
                    OnSwipeLeft();
                }
            }
            else
            {
                if (Direction.y > 0)
                {
                    OnSwipeUp();
                }
                else
                {
                    OnSwipeDown();
                }
            }

            return true;
        }
        
        private void SetIsHoldedTrue() => IsHolded = true;
        private void SetIsHoldedFalse() => IsHolded = false;

        private bool IsMouseMoved() //Only For Desktop
        {
            // Each axis is tested alone, so a diagonal move under the offset on both axes still
            // counts as stationary.
            if (Input.GetAxis("Mouse X") < -MouseMoveOffset || Input.GetAxis("Mouse Y") < -MouseMoveOffset)
            {
                return true;
            }
            if (Input.GetAxis("Mouse X") > MouseMoveOffset || Input.GetAxis("Mouse Y") > MouseMoveOffset)
            {
                return true;
            }
            return false;
        }
    }
}
