// The scene, built in code the way Unity's loader restores it: objects, components and the
// references between them. Scene only: no config, prefab or game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Assembles the scene object by object with the wiring a loaded scene would have: each
    /// manager's public fields get child objects or components, filled in recursively, with form
    /// instances shared per panel.
    /// </summary>
    public static class Scene
    {
        // Objects a field's object is placed in, where the layout nests it inside a sub-panel.
        private static readonly Dictionary<string, string> Parents = new Dictionary<string, string>()
        {
            { "CreateManager.DescText", "InfoPanel" }, { "CreateManager.NameInput", "NamePanel" },
            { "CreateManager.PromptText", "NamePanel" },
            { "LegendControl.TitleText", "InfoPanel" }, { "LegendControl.ContentText", "InfoPanel" },
            { "AchievControl.TitleText", "InfoPanel" }, { "AchievControl.ContentText", "InfoPanel" },
            { "PeopleControl.ListControl", "ListPanel" }, { "ChildControl.ListControl", "ListForm" },
            { "SocialControl.NameText", "InfoPanel" }, { "SocialControl.CountText", "InfoPanel" },
            { "SocialControl.ScaleText", "InfoPanel" }, { "SocialControl.ReputeText", "InfoPanel" },
            { "SocialControl.RelationText", "InfoPanel" }, { "SocialControl.StatusText", "InfoPanel" },
            { "SocialControl.UnAllyButton", "InfoPanel" }, { "SocialControl.DoAllyButton", "InfoPanel" },
            { "SocialControl.AttackButton", "InfoPanel" },
            { "ViewControl.LoadImage", "ShadePanel" },
            { "ActiveControl.ADRTitleText", "ADRShowPanel" }, { "ActiveControl.ADRContentText", "ADRShowPanel" },
            { "ActiveControl.ADRActivePanel", "ADRShowPanel" }, { "ActiveControl.ADRActiveText", "ADRShowPanel" },
            { "ActiveControl.RandomText", "ADRActivePanel" }, { "ActiveControl.ActiveInput", "ADRActivePanel" },
            { "ActiveControl.ADRPromptText", "ADRActivePanel" },
            { "ActiveControl.IOSTitleText", "IOSShowPanel" }, { "ActiveControl.IOSContentText", "IOSShowPanel" },
            { "ActiveControl.IOSActivePanel", "IOSShowPanel" }, { "ActiveControl.IOSActiveText", "IOSShowPanel" },
            { "ActiveControl.IOSPromptText", "IOSActivePanel" },
        };

        // Labels the layout shows on objects the code reads them from; a button field shows its
        // name.
        private static readonly Dictionary<string, string> Labels = new Dictionary<string, string>()
        {
            { "RankControl.CountImage", "人口 排行" }, { "RankControl.ImpactImage", "影响力 排行" },
            { "RankControl.PowerImage", "战力 排行" }, { "RankControl.EmptyText", "暂无排行" },
            { "GoodsControl.EmptyText", "尚无物产" }, { "TechControl.EmptyText", "尚无技艺" },
        };

        // Colours set in the inspector.
        private static readonly Dictionary<string, Color> Colors = new Dictionary<string, Color>()
        {
            { "ChooseColor", new Color(1, 0.8f, 0.2f, 1) }, { "NormalColor", new Color(1, 1, 1, 1) },
            { "MyselfColor", new Color(1, 0.8f, 0.2f, 1) }, { "OtherColor", new Color(1, 1, 1, 1) },
        };

        /// <summary>
        /// The objects made for GameObject fields that hold nothing else; the screen shows them by
        /// name while they are active.
        /// </summary>
        public static readonly HashSet<GameObject> Markers = new HashSet<GameObject>();

        /// <summary>
        /// One form per type for the panel being built; Panel replaces it, so forms are never
        /// shared between panels.
        /// </summary>
        private static Dictionary<Type, FormControl> _forms;
        /// <summary>
        /// Panel sets this before filling its manager; Form places every new form under it.
        /// </summary>
        private static GameObject _show_panel;

        /// <summary>
        /// Builds the whole scene under an inactive Canvas; activating it runs Awake as a scene
        /// load does.
        /// </summary>
        public static GameObject Build()
        {
            // Cleared so that a rebuild does not leave marker objects from an earlier scene in the
            // set Host checks.
            Markers.Clear();
            GameObject canvas = new GameObject("Canvas");
            // Deactivated before any component is added, so no Awake runs until Host activates the
            // finished canvas.
            canvas.SetActive(false);
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 1280);
            GameControl game = canvas.AddComponent<GameControl>();
            // SoundControl is filled because its fields need objects; the three components that
            // follow are added without filling.
            Fill(canvas.AddComponent<SoundControl>());
            canvas.AddComponent<AdsControl>();
            canvas.AddComponent<InfoControl>();
            canvas.AddComponent<AppControl>();
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);

            // Each panel gets its own ShowPanel and form cache, and GameControl receives the panel
            // objects through these fields.
            game.StartPanel = Panel<StartManager>(canvas, "StartPanel");
            game.CreatePanel = Panel<CreateManager>(canvas, "CreatePanel");
            game.StagePanel = Panel<StageManager>(canvas, "StagePanel");
            game.EndingPanel = Panel<EndingManager>(canvas, "EndingPanel");

            // The chain builds HykbPanel/BackImage/MsgPanel/GotoButton, and the button gets a Text
            // child so Host can find it by label.
            GameObject goto_button = Child(Child(Child(Child(canvas, "HykbPanel"), "BackImage"), "MsgPanel"), "GotoButton");
            goto_button.AddComponent<Button>();
            Child(goto_button, "Text").AddComponent<Text>().text = "前往下载";
            return canvas;
        }

        private static GameObject Panel<T>(GameObject canvas, string name) where T : MonoBehaviour
        {
            GameObject panel = Child(canvas, name);
            // Panels start inactive; game code switches them on.
            panel.SetActive(false);
            // Both statics must be set before Fill, because Form reads them while the manager's
            // fields are being filled.
            _forms = new Dictionary<Type, FormControl>();
            _show_panel = Child(panel, "ShowPanel");
            Fill(panel.AddComponent<T>());
            return panel;
        }

        /// <summary>
        /// Gives each public field of a component or GameObject type an object: the panel's one
        /// object of a form type, an own child object otherwise.
        /// </summary>
        private static void Fill(Component component)
        {
            Type type = component.GetType();
            // Fields placed inside a sub-panel come after the sub-panels.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => Nested(type, f)))
            {
                string key = type.Name + "." + field.Name;
                // A colour is set only when both the field name and the Color type match; other
                // Color fields keep their defaults.
                if (Colors.ContainsKey(field.Name) && field.FieldType == typeof(Color))
                {
                    field.SetValue(component, Colors[field.Name]);
                    continue;
                }
                // Arrays of Unity objects get empty arrays rather than null.
                if (field.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType.GetElementType()))
                {
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                    continue;
                }
                // FormControl fields all receive the panel's single instance of that type through
                // Form.
                if (typeof(FormControl).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(component, Form(field.FieldType));
                    continue;
                }
                // Every other field type, numbers and strings for example, keeps its declared
                // value.
                if (field.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(field.FieldType))
                {
                    continue;
                }
                GameObject parent = component.gameObject;
                if (Parents.ContainsKey(key))
                {
                    // Descendant must find the sub-panel already built; the ordering by Nested
                    // makes sure it is.
                    parent = Descendant(component.transform, Parents[key]).gameObject;
                }
                GameObject obj = Child(parent, field.Name);
                // A bare GameObject field gets an empty child object, recorded in Markers so Show
                // can list it by path.
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(component, obj);
                    Markers.Add(obj);
                    continue;
                }
                Component value = Add(obj, field.FieldType);
                // A Text whose key has a layout label shows that label itself. Any other labelled
                // field, and every button, gets a Text child instead. A button without a label
                // shows its field name, so "click" can find it by that name.
                if (value is Text && Labels.ContainsKey(key))
                {
                    ((Text)value).text = Labels[key];
                }
                else if (Labels.ContainsKey(key) || value is Button)
                {
                    Child(obj, "Text").AddComponent<Text>().text = Labels.ContainsKey(key) ? Labels[key] : field.Name;
                }
                // The new component is assigned first and then filled in turn, so its own fields
                // gain children under its object.
                field.SetValue(component, value);
                Fill(value);
            }
            // Rows runs after every field is set, because it builds into the ListPanel and
            // AdvertObj fields that Fill has just created.
            Rows(component);
        }

        private static int Nested(Type type, FieldInfo field)
        {
            string key = type.Name + "." + field.Name;
            // Ranks 0 for an ordinary field, 2 for one placed in a sub-panel, and 1 for a placed
            // field that is itself a sub-panel. For ActiveControl this gives ADRShowPanel 0,
            // ADRActivePanel 1, RandomText 2, so each parent exists before its children. OrderBy
            // is stable, so equal ranks keep the order GetFields returned.
            return (Parents.ContainsKey(key) ? 2 : 0) + (Parents.ContainsKey(key) && Parents.ContainsValue(field.Name) ? -1 : 0);
        }

        private static FormControl Form(Type type)
        {
            FormControl form;
            // A form is built once per type in each panel, inactive under ShowPanel.
            if (!_forms.TryGetValue(type, out form))
            {
                GameObject obj = Child(_show_panel, type.Name);
                obj.SetActive(false);
                form = (FormControl)Add(obj, type);
                // Cached before Fill, so a form whose fields lead back to its own type gets the
                // instance under construction instead of recursing without end.
                _forms[type] = form;
                Fill(form);
            }
            return form;
        }

        /// <summary>
        /// The list rows that AllocControl, MarryControl and ChildControl take from their ListPanel by
        /// index, and the component ActionControl's advert button carries.
        /// </summary>
        private static void Rows(Component component)
        {
            if (component is AllocControl)
            {
                // AllocControl gets five rows, each with a text, an input field and a slider,
                // named Row1 to Row5.
                for (int i = 1; i <= 5; i++)
                {
                    GameObject row = Child(((AllocControl)component).ListPanel, "Row" + i);
                    Child(row, "Text").AddComponent<Text>();
                    Child(row, "Input").AddComponent<InputField>();
                    Child(row, "Slider").AddComponent<Slider>();
                }
            }
            else if (component is MarryControl || component is ChildControl)
            {
                GameObject list = component is MarryControl ? ((MarryControl)component).ListPanel : ((ChildControl)component).ListPanel;
                // MarryControl and ChildControl get three rows of three texts each, plus a toggle
                // per row for MarryControl or a button per row for ChildControl.
                for (int i = 1; i <= 3; i++)
                {
                    GameObject row = Child(list, "Row" + i);
                    Child(row, "Text1").AddComponent<Text>();
                    Child(row, "Text2").AddComponent<Text>();
                    Child(row, "Text3").AddComponent<Text>();
                    if (component is MarryControl)
                    {
                        Child(row, "Toggle").AddComponent<Toggle>();
                    }
                    else
                    {
                        Child(row, "Button").AddComponent<Button>();
                    }
                }
            }
            else if (component is ActionControl)
            {
                ((ActionControl)component).AdvertObj.AddComponent<ScaleAnimate>();
            }
        }

        private static Transform Descendant(Transform node, string name)
        {
            // A direct child (or a path Find accepts) is checked first, then each child's subtree
            // depth first; null when the name occurs nowhere below.
            Transform found = node.Find(name);
            for (int i = 0; found == null && i < node.childCount; i++)
            {
                found = Descendant(node.GetChild(i), name);
            }
            return found;
        }

        private static Component Add(GameObject obj, Type type)
        {
            // Calls the generic AddComponent built for the runtime type, because Fill knows the
            // type only as a field's FieldType.
            return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(obj, null);
        }

        private static GameObject Child(GameObject parent, string name)
        {
            // The object takes the field's name, which Host shows in paths and accepts as a lookup
            // name.
            GameObject obj = new GameObject(name);
            obj.transform.SetParent(parent.transform);
            return obj;
        }
    }
}
