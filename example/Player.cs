/*
 * Runs one typed command per call against the live scene and writes what it finds to the given
 * writer. Execute splits the line into words. touch and drag hold the pointer on board cells frame
 * by frame, lift releases it, wait advances frames, and show prints the panels and the board. Any
 * other first word names a member, which is found by reflection, pressed, read or called, and
 * followed by one frame. Find supplies active components by type name, and Convert turns argument
 * text into parameter types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns the typed lines that README lists into taps, touches and time, and shows the screen.
/// </summary>
public class Player
{
    private TextWriter output;

    public Player(TextWriter output)
    {
        this.output = output;
    }

    public void Execute(string line)
    {
        // Runs of spaces count as one separator, and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "touch":
            case "drag":
                // Reads row and column pairs: touch 2 3 2 4 holds the pointer on cell (2,3) for a
                // frame, then on (2,4). An unpaired last number is ignored.
                for (int i = 1; i + 1 < words.Length; i += 2)
                {
                    Finger(int.Parse(words[i]), int.Parse(words[i + 1]));
                }
                break;
            case "lift":
                // Releases the pointer and runs one frame so the game sees the release.
                Input.mouseHeld = false;
                Engine.Frame();
                break;
            case "wait":
                // Parsed with the invariant culture, so wait 0.5 reads the same on any locale; a
                // missing amount throws.
                Engine.Frames(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            default:
                Tap(words);
                Engine.Frame();
                break;
        }
    }

    public static object Convert(string text, Type type)
    {
        // Enums are parsed by member name. Everything else goes through ChangeType with the
        // invariant culture, so the decimal separator is always a point.
        return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static IEnumerable<Component> Find(string typeName)
    {
        // Only objects active in the hierarchy count, so inactive prefabs never match. Type names
        // are compared without their namespace.
        return Engine.AllObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Component>()).Where(c => c.GetType().Name == typeName);
    }

    /// <summary>The finger on the centre of a board cell for one frame.</summary>
    private void Finger(int row, int col)
    {
        Dot dot = Find("Dot").Cast<Dot>().FirstOrDefault(d => d.Row == row && d.Col == col);
        if (dot == null)
        {
            output.WriteLine("no board cell " + row + " " + col);
            return;
        }
        // Puts the pointer at the screen point of the dot's world position and holds it for one
        // frame. A missing cell writes a note and runs no frame.
        Input.mousePosition = Camera.main.WorldToScreenPoint(dot.transform.position);
        Input.mouseHeld = true;
        Engine.Frame();
    }

    private void Tap(string[] words)
    {
        UInputMask mask = (UInputMask)Find("UInputMask").FirstOrDefault();
        // While the input mask's Mask object is active, every tap is refused with a note.
        if (mask != null && mask.Mask.activeInHierarchy)
        {
            output.WriteLine("blocked: the input mask is up");
            return;
        }

        string[] target = words[0].Split('.', 2);
        string[] typeName = target[0].Split('#');
        // Type#n picks the n-th active instance, so Dot#3 skips two; without #, the first is used.
        int n = typeName.Length > 1 ? int.Parse(typeName[1]) : 1;
        Component component = Find(typeName[0]).Skip(n - 1).FirstOrDefault();
        // With no active instance, the type is still looked up by name in the game's and the
        // engine's assemblies, so static members stay reachable.
        Type type = component != null ? component.GetType() : typeof(UIManager).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()).FirstOrDefault(t => t.Name == typeName[0]);
        string[] args = words.Skip(1).ToArray();
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = target.Length < 2 ? null : type?.GetField(target[1], flags);
        // Overloads are told apart only by argument count; the first method with that name and
        // count wins.
        MethodInfo method = target.Length < 2 ? null : type?.GetMethods(flags).FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length == args.Length);
        // A field is tried before a method of the same name. A Button field is pressed when
        // enabled and active; any other field's value is printed.
        if (field != null && (component != null || field.IsStatic))
        {
            Button button = field.GetValue(component) as Button;
            if (button == null)
            {
                output.WriteLine(words[0] + " = " + Describe(field.GetValue(component)));
            }
            else if (button.enabled && button.gameObject.activeInHierarchy)
            {
                button.onClick.Invoke();
            }
            else
            {
                output.WriteLine(words[0] + " is disabled");
            }
            return;
        }
        // An instance method needs an active instance; a static one runs without.
        if (method == null || (component == null && !method.IsStatic))
        {
            output.WriteLine("nothing active answers " + words[0] + " with " + args.Length + " argument(s)");
            return;
        }

        // Arguments are converted before the try block. Text that does not convert throws out of
        // Execute rather than being written as a failure.
        object[] values = method.GetParameters().Select((parameter, i) => Convert(args[i], parameter.ParameterType)).ToArray();
        try
        {
            object result = method.Invoke(method.IsStatic ? null : component, values);
            if (method.ReturnType != typeof(void))
            {
                output.WriteLine(words[0] + " = " + result);
            }
        }
        catch (TargetInvocationException e)
        {
            // Reflection wraps the called method's exception, so the inner one is logged and its
            // message written.
            Debug.LogException(e.InnerException);
            output.WriteLine(words[0] + " failed: " + e.InnerException.Message);
        }
    }

    /// <summary>A part by where it is and its size, a list item by item.</summary>
    private static string Describe(object value)
    {
        // Components print as name, world position and local scale. Lists recurse item by item,
        // with strings excluded because they are enumerable too.
        if (value is Component part)
        {
            return part.name + " at " + part.transform.position + " scale " + part.transform.localScale;
        }
        if (value is IEnumerable list && !(value is string))
        {
            return string.Join(", ", list.Cast<object>().Select(Describe));
        }
        return "" + value;
    }

    /// <summary>
    /// Each active panel of the canvas with the texts it shows and its parts that are on; the items
    /// inside a panel that show text, indented; then the board.
    /// </summary>
    private void Show()
    {
        // GameScene places UIManager directly under the canvas, so its parent is the canvas.
        Transform canvas = UIManager.Instance.transform.parent;
        foreach (GameObject go in Engine.AllObjects().Where(go => go.activeInHierarchy && go.transform.parent != null))
        {
            // Direct children of the canvas are panels. Deeper objects are kept only if the walk
            // up meets the canvas.
            bool panel = go.transform.parent == canvas;
            Transform up = go.transform;
            while (up != null && up != canvas)
            {
                up = up.parent;
            }
            if (up == null)
            {
                continue;
            }
            foreach (MonoBehaviour view in go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly == typeof(UIManager).Assembly && !(c is UIManager)))
            {
                string texts = "";
                string on = "";
                foreach (FieldInfo field in Engine.SerializedFields(view.GetType()))
                {
                    object value = field.GetValue(view);
                    if (value is TextMeshProUGUI pro && pro.gameObject.activeInHierarchy)
                    {
                        texts += " " + field.Name + "=" + pro.text;
                    }
                    else if (value is Text text && text.gameObject.activeInHierarchy)
                    {
                        texts += " " + field.Name + "=" + text.text;
                    }
                    else if (value is GameObject part && part.activeInHierarchy)
                    {
                        on += " " + field.Name;
                    }
                }
                // Panels always print, even without text. Nested items print only when they show
                // text, indented two spaces.
                if (panel || texts.Length > 0)
                {
                    output.WriteLine((panel ? "" : "  ") + view.GetType().Name + texts + (on.Length > 0 ? " | on:" + on : ""));
                }
            }
        }

        IGameManager game = IGameManager.Instance;
        if (game.ListFlow.Count == 0)
        {
            return;
        }
        char[,] cells = new char[game.MatrixLength, game.MatrixLength];
        foreach (Flow flow in game.ListFlow)
        {
            // A flow is drawn with the first letter of its colour type's name: lower case for
            // dots, upper case for heads. Heads are written after dots, so a head shows over a dot
            // in its cell. Colours sharing an initial share a letter.
            char letter = char.ToLower(flow.GetColorType().ToString()[0]);
            flow.ListDot.ForEach(dot => cells[dot.Row, dot.Col] = letter);
            flow.ListHead.ForEach(head => cells[head.Row, head.Col] = char.ToUpper(letter));
        }
        for (int row = 0; row < game.MatrixLength; row++)
        {
            string text = "";
            for (int col = 0; col < game.MatrixLength; col++)
            {
                // A cell no flow touched still holds char 0 and prints as a dot.
                text += cells[row, col] == 0 ? '.' : cells[row, col];
            }
            output.WriteLine(text);
        }
    }
}
