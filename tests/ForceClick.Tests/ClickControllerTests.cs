using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ForceClick;
using UnityEngine;
using Xunit;

namespace ForceClick.Tests
{
    /// <summary>
    /// Runs ClickController as the stand-in engine runs it. The stand-in's input and scene are static,
    /// so these tests stay in one class, which xunit runs one test at a time.
    /// </summary>
    public class ClickControllerTests
    {
        private readonly List<string> Fired = new List<string>();

        private ClickController StartScene(RuntimePlatform Platform = RuntimePlatform.LinuxPlayer, bool IsTouch = false)
        {
            MonoBehaviour.ResetEngine();
            Application.platform = Platform;
            GameObject CameraObject = new GameObject();
            CameraObject.AddComponent<Camera>();
            ClickController Controller = CameraObject.AddComponent<ClickController>();
            Controller.IsTouch = IsTouch;
            foreach (EventInfo Event in typeof(ClickController).GetEvents())
            {
                Event.AddEventHandler(Controller, (Action)(() => Fired.Add(Event.Name)));
            }
            return Controller;
        }

        private ClickController StartWithPressAt100()
        {
            ClickController Controller = StartScene();
            Mouse(100, 100, false);
            Mouse(100, 100, true);
            return Controller;
        }

        private string[] Mouse(float X, float Y, bool Held)
        {
            Input.SetMouse(new Vector3(X, Y, 0f), Held);
            return PlayFrame();
        }

        private string[] Touch(TouchPhase Phase)
        {
            Input.SetTouch(Phase, new Vector3(100f, 100f, 0f));
            return PlayFrame();
        }

        private string[] PlayFrame()
        {
            Fired.Clear();
            MonoBehaviour.PlayFrame();
            return Fired.ToArray();
        }

        private static string Output(Action Action)
        {
            TextWriter Original = Console.Out;
            StringWriter Writer = new StringWriter();
            Console.SetOut(Writer);
            try
            {
                Action();
            }
            finally
            {
                Console.SetOut(Original);
            }
            return Writer.ToString();
        }

        private static void AssertNear(Vector3 Expected, Vector3 Actual)
        {
            Assert.True((Actual - Expected).magnitude < 1E-4f, $"expected {Expected}, got {Actual}");
        }

        [Fact]
        public void DesktopClickFiresDownHoldStationaryUpAndNoSwipe()
        {
            ClickController Controller = StartScene();
            Mouse(100, 100, false);

            Assert.Equal(new[] { "OnClickDown", "OnInitialPositionSet", "OnClickHold", "OnClickStationary" }, Mouse(100, 100, true));
            Assert.True(Controller.IsHolded);
            Assert.Equal(new[] { "OnClickHold", "OnClickStationary" }, Mouse(100, 100, true));
            Assert.Equal(new[] { "OnClickUp", "OnClickUpNoSwiped" }, Mouse(100, 100, false));
            Assert.False(Controller.IsHolded);
        }

        [Theory]
        [InlineData(120f, 100f, "OnClickMoving")]
        [InlineData(80f, 100f, "OnClickMoving")]
        [InlineData(100f, 120f, "OnClickMoving")]
        [InlineData(105f, 105f, "OnClickStationary")]
        public void DesktopDragMovesByMoreThanMouseMoveOffset(float X, float Y, string Expected)
        {
            StartWithPressAt100();

            Assert.Equal(new[] { "OnClickHold", Expected }, Mouse(X, Y, true));
        }

        [Fact]
        public void TouchPhasesFireClickEventsOnPhone()
        {
            ClickController Controller = StartScene(RuntimePlatform.Android, true);

            Assert.Equal(new[] { "OnClickDown", "OnInitialPositionSet" }, Touch(TouchPhase.Began));
            Assert.Equal(new Vector3(100f, 100f, 0f), Controller.GetInitialPosition());
            Assert.Equal(new[] { "OnClickHold", "OnClickMoving" }, Touch(TouchPhase.Moved));
            Assert.Equal(new[] { "OnClickHold", "OnClickStationary" }, Touch(TouchPhase.Stationary));
            Assert.True(Controller.IsHolded);
            Assert.Empty(PlayFrame());
            Assert.Equal(new[] { "OnClickUp", "OnClickUpNoSwiped" }, Touch(TouchPhase.Ended));
            Assert.False(Controller.IsHolded);
        }

        [Theory]
        [InlineData(200f, 110f, "OnSwipeRight")]
        [InlineData(0f, 90f, "OnSwipeLeft")]
        [InlineData(110f, 200f, "OnSwipeUp")]
        [InlineData(90f, 0f, "OnSwipeDown")]
        [InlineData(140f, 100f, "OnClickUpNoSwiped")]
        public void ReleaseFiresOneSwipeByTheLargerAxisOrNone(float X, float Y, string Expected)
        {
            StartWithPressAt100();

            Assert.Equal(new[] { "OnClickUp", Expected }, Mouse(X, Y, false));
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void PositionsFollowTheMouseOnScreenAndOnTheGround(bool ShowRay, bool HasGround)
        {
            ClickController Controller = StartWithPressAt100();
            Controller.ShowRay = ShowRay;
            Physics.HasGround = HasGround;
            float WorldY = HasGround ? 0f : 10f; // without a hit, the point where the camera's ray starts
            Assert.Equal(new Vector3(100f, 100f, 0f), Controller.GetInitialPosition());
            Mouse(150, 120, true);
            Assert.Equal(new Vector3(150f, 120f, 0f), Controller.GetHoldPosition());
            Mouse(200, 130, false);
            Assert.Equal(new Vector3(200f, 130f, 0f), Controller.GetEndPosition());

            string Drawn = Output(() =>
            {
                Assert.Equal(new Vector3(100f, WorldY, 100f), Controller.GetInitialWorldPosition());
                Assert.Equal(new Vector3(150f, WorldY, 120f), Controller.GetHoldWorldPosition());
                Assert.Equal(new Vector3(200f, WorldY, 130f), Controller.GetEndWorldPosition());
            });
            Assert.Equal(ShowRay ? 3 : 0, Drawn.Split("DrawRay").Length - 1);
        }

        [Fact]
        public void DirectionsAndVectorsFromOneDrag()
        {
            ClickController Controller = StartWithPressAt100();
            Mouse(160, 180, true);
            Mouse(160, 180, false);

            AssertNear(new Vector3(60f, 80f, 0f), Controller.GetInitialToHold());
            AssertNear(new Vector3(0.6f, 0.8f, 0f), Controller.GetInitialToHoldDirection());
            AssertNear(new Vector3(60f, 0f, 80f), Controller.GetInitialToHoldWorld());
            AssertNear(new Vector3(0.6f, 0f, 0.8f), Controller.GetInitialToHoldWorldDirection());
            AssertNear(new Vector3(60f, 0f, 80f), Controller.GetInitialToEndWorld());
            AssertNear(new Vector3(0.6f, 0f, 0.8f), Controller.GetInitialToEndDirection());
        }

        [Theory]
        [InlineData(RuntimePlatform.LinuxPlayer, true)]
        [InlineData(RuntimePlatform.IPhonePlayer, false)]
        public void PlatformThatDoesNotMatchIsTouchDestroysTheComponent(RuntimePlatform Platform, bool IsTouch)
        {
            ClickController Controller = StartScene(Platform, IsTouch);
            Input.SetMouse(new Vector3(100f, 100f, 0f), true);

            Assert.Empty(Touch(TouchPhase.Began));
            Assert.NotSame(Controller, ClickEventsController.Instance);
        }

        [Theory]
        [InlineData("Clicked", "Force Click : Clicked")]
        [InlineData("", "")]
        public void ForceDebugWritesItsMessage(string Message, string Expected)
        {
            Assert.Equal(Expected, Output(() => ClickSupport.ForceDebug(Message)).TrimEnd());
        }
    }
}
