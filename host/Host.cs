// The start: stands in for Unity's player. It loads the first scene (the "Loop" object with the
// game loop and the managers, and the logo screen), runs frames through the engine stand-in, and
// stands in for the touch screen and the display: click, type, wait, pause, show, quit.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using UnityEngine;

namespace GameHost
{
	public class Host
	{
		HostSettings m_Settings;

		public HostSettings Settings { get { return m_Settings; } }

		// Set by "quit" or by the game's Application.Quit.
		public bool Quitting { get; private set; }

		// The first scene, as Unity would load it.
		public void Start(HostSettings settings)
		{
			m_Settings = settings;
			m_Settings.Resolve();

			EngineLoop.Init(m_Settings.AssetsPath, m_Settings.PersistentPath);
			EngineLoop.Reset();

			// The code names a placeholder login server; the setting points it at this machine.
			JCLoginNetworkManager.m_ServerIP = m_Settings.LoginHost;
			JCLoginNetworkManager.m_ServerPort = m_Settings.LoginPort;

			GameObject loop = new GameObject("Loop");
			loop.AddComponent<DataManager>();
			loop.AddComponent<UIManager>();
			// SoundManager and ModelManager are internal to the game's assembly: added by name.
			loop.AddComponent(GameType("SoundManager"));
			loop.AddComponent(GameType("ModelManager"));
			loop.AddComponent<GameLoop>();
			// The local notices, scheduled when the app goes to the background.
			loop.AddComponent<LocalNotice>();

			// The lobby level's render node, which the costume shop moves aside while it is open
			// (GameObject.Find("RenderDepth01")). Levels have no files here, so it is made once and
			// kept for the run.
			GameObject renderDepth = new GameObject("RenderDepth01");
			UnityEngine.Object.DontDestroyOnLoad(renderDepth);

			// The logo screen: its prefab carries the CIUI script.
			GameObject prefab = Resources.Load("ui/common/ciui") as GameObject;
			GameObject logo = UnityEngine.Object.Instantiate(prefab);
			if (logo.GetComponent<CIUI>() == null)
				logo.AddComponent<CIUI>();

			RunFrames(1);
		}

		static System.Type GameType(string name)
		{
			return typeof(GameLoop).Assembly.GetType(name, true);
		}

		// n frames of FrameTime game time each.
		public void RunFrames(int n)
		{
			for (int i = 0; i < n && !Quitting; i++)
				RunFrame();
		}

		// Runs frames until the condition holds (true) or maxFrames have run (false).
		public bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !Quitting; i++)
			{
				if (condition())
					return true;
				RunFrame();
			}
			return condition();
		}

		void RunFrame()
		{
			EngineLoop.RunFrame(m_Settings.FrameTime);
			if (EngineLoop.QuitRequested)
				Quitting = true;
			if (m_Settings.FrameSleepMs > 0)
				Thread.Sleep(m_Settings.FrameSleepMs);
		}

		// One command line; returns what it prints (empty for most commands).
		public string Run(string line)
		{
			line = (line ?? string.Empty).Trim();
			if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
				return string.Empty;

			string command = line;
			string rest = string.Empty;
			int space = line.IndexOf(' ');
			if (space > 0)
			{
				command = line.Substring(0, space);
				rest = line.Substring(space + 1).Trim();
			}

			switch (command)
			{
				case "click":
					{
						// "click NAME N": the Nth of several active widgets of that name.
						string name = rest;
						int index = 0;
						int sep = rest.LastIndexOf(' ');
						if (sep > 0 && int.TryParse(rest.Substring(sep + 1), out index) && index > 0)
							name = rest.Substring(0, sep).Trim();
						else
							index = 0;
						GameObject go = index > 0 ? FindWidget(name, index) : FindWidget(name);
						if (go == null)
							return "no active widget named " + rest + "\n";
						Click(go);
						RunFrames(m_Settings.FramesPerCommand);
						return string.Empty;
					}
				case "type":
					{
						// "type NAME N TEXT": the Nth of several input fields of that name.
						int sep = rest.IndexOf(' ');
						string name = sep > 0 ? rest.Substring(0, sep) : rest;
						string text = sep > 0 ? rest.Substring(sep + 1) : string.Empty;
						int index = 0;
						int sep2 = text.IndexOf(' ');
						if (sep2 > 0 && int.TryParse(text.Substring(0, sep2), out index) && index > 0)
							text = text.Substring(sep2 + 1);
						else
							index = 0;
						GameObject go = index > 0 ? FindWidget(name, index) : FindWidget(name);
						if (go == null)
							return "no active widget named " + name + (index > 0 ? " " + index : string.Empty) + "\n";
						TypeText(go, text);
						RunFrames(m_Settings.FramesPerCommand);
						return string.Empty;
					}
				case "wait":
					{
						int n;
						if (!int.TryParse(rest, out n) || n < 0)
							return "wait needs a number of frames\n";
						RunFrames(n);
						return string.Empty;
					}
				case "pause":
					// The app to the background and back, as a phone sends it.
					SendPause(true);
					SendPause(false);
					RunFrames(m_Settings.FramesPerCommand);
					return string.Empty;
				case "show":
					return Show();
				case "quit":
					Quitting = true;
					return string.Empty;
			}
			return "unknown command: " + command + " (click NAME, type NAME TEXT, wait N, pause, show, quit)\n";
		}

		// OnApplicationPause to the scripts of every active object.
		static void SendPause(bool pause)
		{
			foreach (GameObject go in (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
				if (go != null && go.activeInHierarchy)
					go.SendMessage("OnApplicationPause", pause, SendMessageOptions.DontRequireReceiver);
		}

		// A tap, as NGUI delivers it: press, a frame with the touch held on the widget (hovered),
		// release, click; the touch also goes down and up on Input (mouse button 0), which screens
		// that feed on a held press read.
		public void Click(GameObject go)
		{
			Input.SetKey(KeyCode.Mouse0, true);
			UICamera.Notify(go, "OnPress", true);
			RunFrames(1);
			Input.SetKey(KeyCode.Mouse0, false);
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(go, "OnClick", null);
		}

		// Text into an input field, then submit.
		public static void TypeText(GameObject go, string text)
		{
			UICamera.Notify(go, "OnSelect", true);
			UICamera.Notify(go, "OnInput", text + "\n");
		}

		// The active object of that name that a tap can reach: one with a collider or a button
		// script first; among several, the one created last (the screen on top).
		public static GameObject FindWidget(string name)
		{
			GameObject found = null;
			GameObject foundPlain = null;
			foreach (GameObject go in (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			{
				if (go.name != name || !go.activeInHierarchy)
					continue;
				// The touch ray passes a switched-off collider, and so a disabled button.
				Collider col = go.GetComponent<Collider>();
				UIButton button = go.GetComponent<UIButton>();
				if ((col != null && !col.enabled) || (button != null && !button.isEnabled))
					continue;
				if (go.GetComponent<Collider>() != null || go.GetComponent<UIButton>() != null
					|| go.GetComponent<UIButtonMessage>() != null || go.GetComponent<UIInput>() != null
					|| go.GetComponent<UICheckbox>() != null)
					found = go;
				else
					foundPlain = go;
			}
			return found != null ? found : foundPlain;
		}

		// The Nth (from 1) active widget of that name that a tap can reach, in the order that Show
		// prints: the open screens in turn, each from the top of its tree down; then the others.
		public static GameObject FindWidget(string name, int index)
		{
			List<GameObject> all = new List<GameObject>();
			UIManager manager = UIManager.Instance();
			if (manager != null)
			{
				foreach (KeyValuePair<string, UIBase> kv in manager.GetUIDic())
				{
					GameObject root = kv.Value == null ? null : kv.Value.GetParentUI();
					if (root != null && root.activeInHierarchy)
						foreach (Transform t in root.GetComponentsInChildren<Transform>(false))
							if (!all.Contains(t.gameObject))
								all.Add(t.gameObject);
				}
			}
			foreach (GameObject go in (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
				if (!all.Contains(go))
					all.Add(go);

			List<GameObject> tappable = new List<GameObject>();
			List<GameObject> plain = new List<GameObject>();
			foreach (GameObject go in all)
			{
				if (go.name != name || !go.activeInHierarchy)
					continue;
				Collider col = go.GetComponent<Collider>();
				UIButton button = go.GetComponent<UIButton>();
				if ((col != null && !col.enabled) || (button != null && !button.isEnabled))
					continue;
				if (col != null || button != null || go.GetComponent<UIButtonMessage>() != null
					|| go.GetComponent<UIInput>() != null || go.GetComponent<UICheckbox>() != null)
					tappable.Add(go);
				else
					plain.Add(go);
			}
			List<GameObject> found = tappable.Count > 0 ? tappable : plain;
			return index <= found.Count ? found[index - 1] : null;
		}

		// Each open screen (UIManager's open UIs) and the text of its active labels.
		public string Show()
		{
			StringBuilder sb = new StringBuilder();
			UIManager manager = UIManager.Instance();
			if (manager == null)
			{
				sb.Append("(no screens yet)\n");
				return sb.ToString();
			}
			foreach (KeyValuePair<string, UIBase> kv in manager.GetUIDic())
			{
				GameObject root = kv.Value == null ? null : kv.Value.GetParentUI();
				bool active = root != null && root.activeInHierarchy;
				sb.Append(kv.Key).Append(active ? string.Empty : " (hidden)").Append('\n');
				if (!active)
					continue;
				foreach (UILabel label in root.GetComponentsInChildren<UILabel>(false))
				{
					string text = label.text;
					if (string.IsNullOrEmpty(text))
						continue;
					sb.Append("  ").Append(label.name).Append(": ").Append(text.Replace("\n", "\\n")).Append('\n');
				}
			}
			return sb.ToString();
		}
	}
}
