using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using ForceClick;
using UnityEngine;

namespace ForceClickExample
{
    /// <summary>
    /// Plays the engine's part for ClickController through the stand-in of stubs/UnityEngine:
    /// builds the scene, sets the inspector fields, and plays one frame for each line of standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] Args)
        {
            GameObject CameraObject = new GameObject();
            CameraObject.AddComponent<Camera>();
            ClickController Controller = CameraObject.AddComponent<ClickController>();

            foreach (string Arg in Args)
            {
                string[] Setting = Arg.Split('=', 2);
                try
                {
                    if (Setting[0] == "platform")
                    {
                        Application.platform = Enum.Parse<RuntimePlatform>(Setting[1]);
                    }
                    else
                    {
                        FieldInfo Field = typeof(ClickController).GetField(Setting[0]);
                        Field.SetValue(Controller, Convert.ChangeType(Setting[1], Field.FieldType, CultureInfo.InvariantCulture));
                    }
                }
                catch (Exception)
                {
                    Console.Error.WriteLine($"Cannot read {Arg}. Usage: [platform=NAME] [Field=value ...], NAME one of {string.Join(", ", Enum.GetNames<RuntimePlatform>())}");
                    return 1;
                }
            }

            List<string> Fired = new List<string>();
            foreach (EventInfo Event in typeof(ClickController).GetEvents())
            {
                Event.AddEventHandler(Controller, (Action)(() => Fired.Add(Event.Name)));
            }

            string Line;
            while ((Line = Console.ReadLine()) != null)
            {
                string[] Words = Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                float X = 0f, Y = 0f;
                bool Positioned = Words.Length == 4
                    && float.TryParse(Words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out X)
                    && float.TryParse(Words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out Y);

                if (Positioned && Words[0] == "mouse" && (Words[3] == "0" || Words[3] == "1"))
                {
                    Input.SetMouse(new Vector3(X, Y, 0f), Words[3] == "1");
                }
                else if (Positioned && Words[0] == "touch" && Enum.TryParse(Words[3], out TouchPhase Phase) && Enum.IsDefined(Phase))
                {
                    Input.SetTouch(Phase, new Vector3(X, Y, 0f));
                }
                else if (Words.Length > 0)
                {
                    Console.Error.WriteLine($"Skipped \"{Line}\": expected \"mouse X Y 0|1\", \"touch X Y Began|Moved|Stationary|Ended\" or an empty line");
                    continue;
                }

                Fired.Clear();
                MonoBehaviour.PlayFrame();
                if (Fired.Count > 0)
                {
                    ClickSupport.ForceDebug($"[{Line}] {string.Join(" ", Fired)} | IsHolded {Controller.IsHolded}"
                        + $" | Initial {Controller.GetInitialPosition()} Hold {Controller.GetHoldPosition()} End {Controller.GetEndPosition()}"
                        + $" | EndWorld {Controller.GetEndWorldPosition()} InitialToEndDirection {Controller.GetInitialToEndDirection()}");
                }
            }
            return 0;
        }
    }
}
