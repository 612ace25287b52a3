// The host's part: loads the scene, runs frames and takes the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Drives the scene that Scene.Build makes from text commands. The constructor loads it,
    /// Execute dispatches one line at a time, and Show prints what is active; every lookup searches
    /// under the root canvas.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Printed once at start by Program, returned for "help", and appended to any unknown
        /// command.
        /// </summary>
        public const string Help =
            "Type.Method        call a scene component's public handler (what a scene button does)\n" +
            "click <label>      click an active button or toggle by its label\n" +
            "enter <name> <text> type into an input field, by its name or its row's label\n" +
            "wait <seconds>     let game time pass\n" +
            "show               print the screen\n" +
            "quit               leave";

        /// <summary>
        /// Root of the built scene; Call, Click, Enter and Show all search only beneath it.
        /// </summary>
        private readonly GameObject _canvas;
        // The game's components on screen, by object, while the screen is printed.
        private Dictionary<GameObject, List<MonoBehaviour>> _scripts;

        /// <summary>
        /// Loads the scene: Awake as it becomes active, then one frame for Start.
        /// </summary>
        public Host()
        {
            // Build leaves the canvas inactive, so every component and reference exists before
            // activation triggers any Awake; Step then gives the single frame in which Start runs.
            Engine.Reset();
            _canvas = Scene.Build();
            _canvas.SetActive(true);
            Engine.Step();
        }

        public bool Quit
        {
            // Program checks this before reading each line, so input stops after the command that
            // asked to quit.
            get { return Engine.QuitRequested; }
        }

        /// <summary>
        /// Runs one command and returns what it prints.
        /// </summary>
        public string Execute(string line)
        {
            // Trimming first lets blank lines and "#" comment lines in a command script print
            // nothing.
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return string.Empty;
            }
            // At most two parts: the command word and the rest kept whole, so "enter NameInput two
            // words" gives "enter" and "NameInput two words".
            string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            try
            {
                // Command words are matched exactly and case-sensitively; anything else falls
                // through to the handler-call check below.
                switch (parts[0])
                {
                    case "show":
                        return Show();
                    case "wait":
                        // InvariantCulture makes "0.5" parse the same under any locale; a bad or
                        // missing number throws FormatException, which the last catch turns into
                        // an error line.
                        Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                        return string.Empty;
                    case "click":
                        return Click(arg);
                    case "enter":
                        return Enter(arg);
                    case "quit":
                        Application.Quit();
                        return string.Empty;
                    case "help":
                        return Help;
                }
                // Only a single token containing a dot counts as a handler call, such as
                // "StartManager.OnStartClick"; a dotted line with spaces is reported as unknown.
                if (parts.Length == 1 && line.Contains("."))
                {
                    return Call(line);
                }
                return "unknown command: " + line + "\n" + Help;
            }
            catch (TargetInvocationException e)
            {
                // Handlers run through reflection, so their exceptions arrive wrapped; unwrapping
                // reports the handler's own message instead of the reflection wrapper.
                Debug.LogException(e.InnerException);
                return "error: " + e.InnerException.Message;
            }
            catch (Exception e)
            {
                // Parse errors and any other failure are logged and returned as text, so one bad
                // command does not end the command loop.
                Debug.LogException(e);
                return "error: " + e.Message;
            }
        }

        private string Call(string line)
        {
            // The split is at the last dot, so everything before it is compared with the
            // component's short type name.
            int dot = line.LastIndexOf('.');
            string type = line.Substring(0, dot);
            string method = line.Substring(dot + 1);
            MonoBehaviour target = null;
            // Inactive objects are searched too. The first match is kept until an active one
            // appears, and each later active match replaces it. With no active match the inactive
            // one remains, and the next check reports it as not on the screen.
            foreach (MonoBehaviour component in _canvas.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (component.GetType().Name == type && (target == null || component.gameObject.activeInHierarchy))
                {
                    target = component;
                }
            }
            if (target == null || !target.gameObject.activeInHierarchy)
            {
                return type + " is not on the screen";
            }
            // Only a public instance method taking no parameters matches. Inherited ones count
            // here, although Show lists only the handlers a type declares itself.
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (info == null)
            {
                return type + " has no handler " + method;
            }
            info.Invoke(target, null);
            return string.Empty;
        }

        private string Click(string label)
        {
            // Only active controls are collected (false excludes inactive objects), in hierarchy
            // order.
            List<MonoBehaviour> controls = new List<MonoBehaviour>();
            foreach (MonoBehaviour control in _canvas.GetComponentsInChildren<MonoBehaviour>(false))
            {
                if (control is Button || control is Toggle)
                {
                    controls.Add(control);
                }
            }
            // An exact label wins over a partial one: "Start" picks a button labelled "Start"
            // before one labelled "Restart". Within each pass the first control in hierarchy order
            // wins.
            MonoBehaviour found = controls.Find(c => Label(c.gameObject) == label) ?? controls.Find(c => Label(c.gameObject).Contains(label));
            if (found == null)
            {
                return "no button or toggle labelled " + label;
            }
            // onClick.Invoke runs the button's listeners directly. A toggle is flipped through
            // isOn instead, which raises its onValueChanged.
            if (found is Button)
            {
                ((Button)found).onClick.Invoke();
            }
            else
            {
                ((Toggle)found).isOn = !((Toggle)found).isOn;
            }
            return "clicked " + Path(found.gameObject);
        }

        private string Enter(string arg)
        {
            // The first word names the field, and the rest is the text; with no text the field is
            // set to the empty string.
            string[] parts = arg.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string text = parts.Length > 1 ? parts[1] : string.Empty;
            foreach (InputField input in _canvas.GetComponentsInChildren<InputField>(false))
            {
                // A field matches by its own object name or by a substring of the texts under its
                // parent, which is its row's label.
                if (input.name == parts[0] || Texts(input.transform.parent.gameObject).Contains(parts[0]))
                {
                    input.text = text;
                    // onEndEdit is raised with the new text as if the user had finished typing, so
                    // listeners that act on the end of an edit see the value.
                    input.onEndEdit.Invoke(text);
                    return "entered " + Path(input.gameObject);
                }
            }
            return "no input field " + parts[0];
        }

        /// <summary>
        /// Every active text, control and marked object, one a line, with its path.
        /// </summary>
        public string Show()
        {
            StringBuilder builder = new StringBuilder();
            // Rebuilt on every Show, so Print lists handlers only for components active at this
            // moment.
            _scripts = new Dictionary<GameObject, List<MonoBehaviour>>();
            foreach (MonoBehaviour component in _canvas.GetComponentsInChildren<MonoBehaviour>(false))
            {
                // Only components from the game's own assembly count, which keeps Unity's UI
                // components out of the handler lines.
                if (component.GetType().Assembly == typeof(GameControl).Assembly)
                {
                    if (!_scripts.ContainsKey(component.gameObject))
                    {
                        _scripts[component.gameObject] = new List<MonoBehaviour>();
                    }
                    _scripts[component.gameObject].Add(component);
                }
            }
            Print(_canvas.transform, builder);
            // TrimEnd drops the final newline, so Program does not print an empty line after the
            // screen.
            return builder.ToString().TrimEnd('\n');
        }

        /// <summary>
        /// in_control becomes true below a button, so the texts inside it are not printed again
        /// after the button line that already shows them as its label.
        /// </summary>
        private void Print(Transform node, StringBuilder builder, bool in_control = false)
        {
            GameObject obj = node.gameObject;
            // An inactive object hides its whole subtree, matching what the player can see.
            if (!obj.activeInHierarchy)
            {
                return;
            }
            Text text = obj.GetComponent<Text>();
            if (text != null && text.text.Length > 0 && !in_control)
            {
                // Continuation lines of multi-line text are indented four spaces, so they stay
                // visibly under their path.
                builder.Append(Path(obj)).Append(": ").Append(text.text.Replace("\n", "\n    ")).Append('\n');
            }
            if (obj.GetComponent<Button>() != null)
            {
                builder.Append("[button] ").Append(Label(obj)).Append('\n');
                // The flag is set after this object's own text check and passes only to its
                // children. Toggles do not set it, so their child texts are printed as well.
                in_control = true;
            }
            Toggle toggle = obj.GetComponent<Toggle>();
            if (toggle != null)
            {
                builder.Append(toggle.isOn ? "[x] " : "[ ] ").Append(Label(obj)).Append('\n');
            }
            InputField input = obj.GetComponent<InputField>();
            if (input != null)
            {
                builder.Append("[input] ").Append(Path(obj)).Append(": ").Append(input.text).Append('\n');
            }
            Slider slider = obj.GetComponent<Slider>();
            if (slider != null)
            {
                builder.Append("[slider] ").Append(Path(obj)).Append(": ").Append(slider.value).Append('/').Append(slider.maxValue).Append('\n');
            }
            Image image = obj.GetComponent<Image>();
            // An image whose green channel is below 1, such as a tint of (1, 0.8, 0.2), is listed
            // as marked; plain white images are not.
            if (image != null && image.color.g < 1)
            {
                builder.Append("[marked] ").Append(Label(obj)).Append('\n');
            }
            if (_scripts.ContainsKey(obj))
            {
                _scripts[obj].ForEach(component => Handlers(component, builder));
            }
            // A marker is shown only while it has no children, i.e. when nothing was placed inside
            // the object made for a GameObject field.
            if (Scene.Markers.Contains(obj) && node.childCount == 0)
            {
                builder.Append('<').Append(Path(obj)).Append(">\n");
            }
            // Children are visited in transform order, so the printout follows the hierarchy top
            // to bottom.
            for (int i = 0; i < node.childCount; i++)
            {
                Print(node.GetChild(i), builder, in_control);
            }
        }

        /// <summary>
        /// The handlers a component offers the scene's buttons, on one line.
        /// </summary>
        private static void Handlers(MonoBehaviour component, StringBuilder builder)
        {
            List<string> names = new List<string>();
            // DeclaredOnly keeps out handlers inherited from a base class; Call can still invoke
            // those by name.
            foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Only parameterless public methods named On…Click are listed, e.g.
                // OnListCloseClick.
                if (method.Name.StartsWith("On") && method.Name.EndsWith("Click") && method.GetParameters().Length == 0)
                {
                    names.Add(method.Name);
                }
            }
            if (names.Count > 0)
            {
                builder.Append("[on] ").Append(component.GetType().Name).Append('.').Append(string.Join(" ", names)).Append('\n');
            }
        }

        /// <summary>
        /// A control's label: the texts it shows, else the texts of its row, else its name.
        /// </summary>
        private static string Label(GameObject obj)
        {
            string label = Texts(obj);
            if (label.Length == 0 && obj.transform.parent != null)
            {
                label = Texts(obj.transform.parent.gameObject);
            }
            // Falls back in three steps: the object's own texts, then its parent row's texts, then
            // the object name. A button with no text therefore still has a label to click by.
            return label.Length > 0 ? label : obj.name;
        }

        private static string Texts(GameObject obj)
        {
            List<string> texts = new List<string>();
            // Collects active texts under the object, itself included, in hierarchy order, skips
            // empty ones and joins them with spaces; with none the result is empty.
            foreach (Text text in obj.GetComponentsInChildren<Text>(false))
            {
                if (text.text.Length > 0)
                {
                    texts.Add(text.text);
                }
            }
            return string.Join(" ", texts);
        }

        private static string Path(GameObject obj)
        {
            string path = obj.name;
            // The loop stops below the root, so the canvas name never appears: an object at
            // Canvas/StagePanel/ShowPanel/X prints as "StagePanel/ShowPanel/X".
            for (Transform parent = obj.transform.parent; parent != null && parent.parent != null; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            return path;
        }
    }
}
