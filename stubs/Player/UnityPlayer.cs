// Stand-in for the Unity player: builds what the start scene holds (the UI root with its panel and
// camera, and the object carrying DataLoadManager, SoundManager, WWWResLoader and GameMainObject),
// runs frames in real time and takes the typed commands: frames N, click NAME, click NAME METHOD
// (a prefab's button message, sent upwards from NAME), type NAME TEXT, key KEY, show, quit (NAME may
// be PARENT/NAME or NAME#N, the N-th from 0).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    public class UnityPlayer
    {
        readonly GameMainObject.Country m_Country;
        readonly GameMainObject.Channels m_Channel;

        public bool Stopped { get; private set; }

        /// <summary>The scene's GameMainObject, as the start scene holds it.</summary>
        public GameMainObject Main { get; private set; }

        public UnityPlayer(string country, string channel)
        {
            m_Country = (GameMainObject.Country)Enum.Parse(typeof(GameMainObject.Country), country, true);
            m_Channel = (GameMainObject.Channels)Enum.Parse(typeof(GameMainObject.Channels), channel, true);
        }

        /// <summary>Builds the start scene; its objects wake on the first frame's activation.</summary>
        public void Start()
        {
            Engine.Reset();
            GameObject root = new GameObject("UI Root");
            GameObject camera = new GameObject("Camera");
            camera.transform.parent = root.transform;
            Camera guiCamera = camera.AddComponent<Camera>();
            camera.AddComponent<UICamera>();
            GameObject panel = new GameObject("Panel");
            panel.transform.parent = camera.transform;
            UIPanel mainPanel = panel.AddComponent<UIPanel>();

            GameObject main = new GameObject("GameMainObject");
            main.SetActive(false);
            main.AddComponent<DataLoadManager>();
            main.AddComponent<SoundManager>();
            main.AddComponent<WWWResLoader>();
            Main = main.AddComponent<GameMainObject>();
            Main.m_Country = m_Country;
            Main.m_Channels = m_Channel;
            Main.m_MainPanel = mainPanel;
            Main.m_MainGUICamera = guiCamera;
            main.SetActive(true);
        }

        /// <summary>Runs n frames, each followed by the frame step in real time.</summary>
        public void Frames(int n)
        {
            for (int i = 0; i < n && !Stopped; i++)
            {
                Engine.Frame();
                Thread.Sleep((int)(Engine.FrameStep * 1000));
                if (Engine.QuitRequested)
                    Stopped = true;
                else if (Engine.RestartRequested)
                    Start();
            }
        }

        /// <summary>Carries out one typed command and returns what it prints.</summary>
        public string Execute(string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return string.Empty;
            switch (parts[0])
            {
                case "frames":
                    Frames(parts.Length > 1 ? int.Parse(parts[1]) : 1);
                    return string.Empty;
                case "click":
                    return Act(parts, go =>
                    {
                        UICamera.Click(go);
                        if (parts.Length > 2)
                            go.SendMessageUpwards(parts[2]);
                    });
                case "type":
                    return Act(parts, go => go.GetComponent<UIInput>().text = parts.Length > 2 ? parts[2] : string.Empty);
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
                    Frames(1);
                    return string.Empty;
                case "show":
                    return Show();
                case "quit":
                    Stopped = true;
                    return string.Empty;
                default:
                    return "unknown command: " + parts[0] + "\n";
            }
        }

        string Act(string[] parts, Action<GameObject> act)
        {
            GameObject go = parts.Length > 1 ? Find(parts[1]) : null;
            if (go == null)
                return "no active object named " + (parts.Length > 1 ? parts[1] : string.Empty) + "\n";
            act(go);
            Frames(1);
            return string.Empty;
        }

        /// <summary>The first active object of that name, searching the scene depth first. For names
        /// that repeat: "A/B" is a B under the A found first, and "B#2" the third active B.</summary>
        public GameObject Find(string name)
        {
            List<Transform> scope = Engine.Roots.Select(r => r.transform).ToList();
            GameObject found = null;
            foreach (string part in name.Split('/'))
            {
                int hashPos = part.LastIndexOf('#');
                int index = 0;
                string pName = part;
                if (hashPos > 0 && int.TryParse(part.Substring(hashPos + 1), out index))
                    pName = part.Substring(0, hashPos);
                List<GameObject> matches = new List<GameObject>();
                foreach (Transform t in scope)
                    Collect(t, pName, matches);
                if (index < 0 || index >= matches.Count)
                    return null;
                found = matches[index];
                scope = Enumerable.Range(0, found.transform.childCount).Select(i => found.transform.GetChild(i)).ToList();
            }
            return found;
        }

        static void Collect(Transform t, string name, List<GameObject> matches)
        {
            if (t == null || !t.gameObject.activeInHierarchy)
                return;
            if (t.gameObject.name == name)
                matches.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
                Collect(t.GetChild(i), name, matches);
        }

        /// <summary>The active objects as a tree, with their labels' text and sprites' names.</summary>
        public string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in Engine.Roots)
                Show(root.transform, 0, sb);
            return sb.ToString();
        }

        static void Show(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            sb.Append(' ', depth * 2).Append(t.gameObject.name);
            UILabel label = t.gameObject.GetComponents<UILabel>().FirstOrDefault();
            if (label != null && !string.IsNullOrEmpty(label.text))
                sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            UISprite sprite = t.gameObject.GetComponents<UISprite>().FirstOrDefault();
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
                sb.Append(" [").Append(sprite.spriteName).Append(']');
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
                Show(t.GetChild(i), depth + 1, sb);
        }
    }
}
