using System;
using System.Collections.Generic;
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

        private string[] Mouse(float X, float Y, bool Held)
        {
            Input.SetMouse(new Vector3(X, Y, 0f), Held);
            return PlayFrame();
        }

        private string[] PlayFrame()
        {
            Fired.Clear();
            MonoBehaviour.PlayFrame();
            return Fired.ToArray();
        }

        [Fact]
        public void DesktopClickFiresDownHoldStationaryUpAndNoSwipe()
        {
            ClickController Controller = StartScene();
            Mouse(100, 100, false);

            Assert.Equal(new[] { "OnClickDown", "OnInitialPositionSet", "OnClickHold", "OnClickStationary" }, Mouse(100, 100, true));
            Assert.True(Controller.IsHolded);
            Assert.Equal(new[] { "OnClickHold", "OnClickStationary" }, Mouse(100, 100, true));
            Assert.True(Controller.IsHolded);
            Assert.Equal(new[] { "OnClickUp", "OnClickUpNoSwiped" }, Mouse(100, 100, false));
            Assert.False(Controller.IsHolded);
        }
    }
}
