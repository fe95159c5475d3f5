using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The typed commands. Each runs in the gap between two frames; touches and drags are cut into
	/// steps one frame apart, and `wait` holds the next command while frames run.
	/// </summary>
	public class Commands
	{
		readonly HostScene scene;
		readonly Queue<Action> steps = new Queue<Action>();
		double holdUntil;

		public bool quit;

		public Commands(HostScene scene)
		{
			this.scene = scene;
		}

		/// <summary>True when no command is part-done or holding.</summary>
		public bool Idle(double now)
		{
			return steps.Count == 0 && now >= holdUntil;
		}

		/// <summary>Runs one step, or the next line of input, if nothing holds.</summary>
		public void Between(double now, Func<string> nextLine)
		{
			if (now < holdUntil) {
				return;
			}
			if (steps.Count == 0) {
				string line = nextLine();
				if (line == null) {
					return;
				}
				Parse(line.Trim(), now);
			}
			if (steps.Count > 0) {
				Action step = steps.Dequeue();
				try {
					step();
				}
				catch (Exception e) {
					Say("[host] error: " + e.Message);
				}
			}
		}

		void Parse(string line, double now)
		{
			if (line.Length == 0 || line.StartsWith("#")) {
				return;
			}
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(w[0].Length).Trim();
			try {
				switch (w[0]) {
					case "click":
						steps.Enqueue(() => Click(rest));
						break;
					case "type":
						string name = w.Length > 1 ? w[1] : string.Empty;
						string text = w.Length > 1 ? rest.Substring(name.Length).Trim() : string.Empty;
						steps.Enqueue(() => Type(name, text));
						break;
					case "tap":
						Vector3 p = Cell(w[1], w[2]);
						Say("[tap] " + w[1] + " " + w[2]);
						// A finger stays down for a frame or two, so the touched object gets a drag frame.
						steps.Enqueue(() => EngineHost.PointerDown(p));
						steps.Enqueue(() => { });
						steps.Enqueue(() => EngineHost.PointerUp(p));
						// Mouse messages come after Update here, so views made on the touch (marks) are built a frame later.
						steps.Enqueue(() => { });
						break;
					case "drag":
						Drag(Cell(w[1], w[2]), Cell(w[3], w[4]));
						Say("[drag] " + rest);
						break;
					case "key":
						KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
						steps.Enqueue(() => { Say("[key] " + key); EngineHost.PressKey(key); });
						break;
					case "answer":
						steps.Enqueue(() => {
							Say("[answer] " + rest);
							if (!MNP.Answer(rest)) {
								Say("[host] no native popup takes " + rest);
							}
						});
						break;
					case "wait":
						holdUntil = now + double.Parse(w[1], CultureInfo.InvariantCulture);
						break;
					case "show":
						steps.Enqueue(() => ScreenPrinter.Show(scene));
						break;
					case "quit":
						steps.Enqueue(() => quit = true);
						break;
					default:
						Say("[host] unknown command: " + line);
						break;
				}
			}
			catch (Exception) {
				Say("[host] bad command: " + line);
			}
		}

		Vector3 Cell(string row, string col)
		{
			int r = int.Parse(row);
			int c = int.Parse(col);
			if (r < 0 || r > 11 || c < 0 || c > 8) {
				throw new ArgumentOutOfRangeException();
			}
			return ScreenPrinter.CellToWorld(scene, r, c);
		}

		/// <summary>Down on the first cell, moves along the way over several frames, up on the second.</summary>
		void Drag(Vector3 a, Vector3 b)
		{
			const int moves = 6;
			steps.Enqueue(() => EngineHost.PointerDown(a));
			for (int i = 1; i <= moves; i++) {
				float f = (float)i / moves;
				Vector3 p = new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z);
				steps.Enqueue(() => EngineHost.PointerMove(p));
			}
			steps.Enqueue(() => EngineHost.PointerUp(b));
		}

		/// <summary>
		/// The shown button named NAME or labelled NAME. A popup's background covers what is under
		/// it, so only buttons after it in the scene can be clicked while it is up; of several, the
		/// last (topmost) one.
		/// </summary>
		void Click(string name)
		{
			List<Button> found = new List<Button>();
			Find(scene.canvas.transform, name, found);
			Button hit = null;
			foreach (Button b in found) {
				if (b.interactable) {
					hit = b;
				}
			}
			if (hit == null) {
				Say(found.Count > 0 ? "[host] button " + name + " is not interactable" : "[host] no shown button " + name);
				return;
			}
			Say("[click] " + name);
			hit.onClick.Invoke();
		}

		void Find(Transform t, string name, List<Button> found)
		{
			GameObject go = t.gameObject;
			if (!go.activeSelf) {
				return;
			}
			if (go == scene.popupBg) {
				found.Clear();
			}
			Button b = go.GetComponent<Button>();
			if (b != null && (go.name == name || Labelled(t, name))) {
				found.Add(b);
			}
			for (int i = 0; i < t.childCount; i++) {
				Find(t.GetChild(i), name, found);
			}
		}

		static bool Labelled(Transform t, string name)
		{
			for (int i = 0; i < t.childCount; i++) {
				GameObject child = t.GetChild(i).gameObject;
				Text text = child.GetComponent<Text>();
				if (child.activeSelf && text != null && text.text == name) {
					return true;
				}
			}
			return false;
		}

		void Type(string name, string text)
		{
			InputField field = FindInput(scene.canvas.transform, name);
			if (field == null) {
				Say("[host] no shown input " + name);
				return;
			}
			Say("[type] " + name + " " + text);
			field.text = text;
			field.onEndEdit.Invoke(text);
		}

		static InputField FindInput(Transform t, string name)
		{
			if (!t.gameObject.activeSelf) {
				return null;
			}
			InputField field = t.gameObject.GetComponent<InputField>();
			if (field != null && t.gameObject.name == name) {
				return field;
			}
			for (int i = 0; i < t.childCount; i++) {
				field = FindInput(t.GetChild(i), name);
				if (field != null) {
					return field;
				}
			}
			return null;
		}

		static void Say(string line)
		{
			Console.Out.WriteLine(line);
		}
	}
}
