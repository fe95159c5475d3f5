// The host's `show`: what is on screen, one item a line, each line starting with a fixed word.
//
//   [show]                       first line
//   board hidden                 when the board is not on screen; otherwise the 12 grid lines:
//   row RR CCCCCCCCC             RR = 00..11 (00 top tray, 01-10 the board from the top, 11 bottom tray),
//                                one character per column 0..8 (the cells of `tap ROW COL`):
//                                K A B N R C P red, k a b n r c p black, * move marker, + selection,
//                                : last move, . nothing; a piece covers any mark on its cell
//   legend ...                   one line naming those characters
//   mark move|select|last R,C ...  every cell holding that mark, covered or not (only marks shown)
//   boardtex NAME                the board's texture
//   pieceset N ...               the piece sets (0, 1, 2) of the pieces drawn on the grid
//   cover PopupBg                a popup's background is up: what is listed before it is covered
//                                (`click` reaches only the buttons listed after it)
//   text NAME: TEXT              each shown Text (line breaks as \n); `text NAME [alpha 0.70]: TEXT`
//                                when its colour is not opaque
//   button NAME: on|off          each shown Button (off: not interactable)
//   input NAME: TEXT             each shown InputField
//   image NAME: SPRITE           each shown Image (- when it has no sprite); ` fill 0.50` added when
//                                its fillAmount is below 1
//   native LINE                  each line of MNP.Describe(): native popups and the preloader up
//   [show] end                   last line
// Texts, buttons, inputs and images come in the order of the scene (screens, then popups).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class ScreenPrinter
	{
		public const string Pieces = "KABNRCPkabnrcp";

		/// <summary>The world point of a screen cell: boardParent's position + scale * local.</summary>
		public static Vector3 CellToWorld(HostScene scene, int row, int col)
		{
			Transform t = scene.boardParent.transform;
			Vector3 p = t.position;
			Vector3 s = t.lossyScale;
			return new Vector3(p.x + s.x * (col - 4f), p.y + s.y * (5.5f - row), p.z);
		}

		public static void Show(HostScene scene)
		{
			List<string> lines = new List<string>();
			lines.Add("[show]");
			if (scene.boardParent != null) {
				Grid(scene, lines);
			}
			if (scene.canvas != null && scene.canvas.activeInHierarchy) {
				Ui(scene, scene.canvas.transform, lines);
			}
			foreach (string line in MNP.Describe()) {
				lines.Add("native " + line);
			}
			lines.Add("[show] end");
			Console.Out.Write(string.Join("\n", lines) + "\n");
			Console.Out.Flush();
		}

		static void Grid(HostScene scene, List<string> lines)
		{
			if (!scene.boardParent.activeInHierarchy) {
				lines.Add("board hidden");
				return;
			}
			char[,] cells = new char[12, 9];
			float[,] pieceZ = new float[12, 9];
			SortedSet<string>[] marks = { new SortedSet<string>(), new SortedSet<string>(), new SortedSet<string>() };
			string markChars = "*+:";
			SortedSet<string> pieceSets = new SortedSet<string>();
			for (int r = 0; r < 12; r++) {
				for (int c = 0; c < 9; c++) {
					cells[r, c] = '.';
				}
			}
			List<SpriteRenderer> renderers = new List<SpriteRenderer>();
			Collect(scene.boardParent.transform, renderers);
			Transform bp = scene.boardParent.transform;
			foreach (SpriteRenderer sr in renderers) {
				Vector3 w = sr.transform.position;
				float lx = (w.x - bp.position.x) / bp.lossyScale.x;
				float ly = (w.y - bp.position.y) / bp.lossyScale.y;
				int col = (int)Math.Round(lx + 4f);
				int row = (int)Math.Round(5.5f - ly);
				if (row < 0 || row >= 12 || col < 0 || col >= 9) {
					continue;
				}
				string name = sr.sprite.name;
				int mark = name == "move" ? 0 : name == "select" ? 1 : name == "lastMove" ? 2 : -1;
				if (mark >= 0) {
					marks[mark].Add(row + "," + col);
					char cur = cells[row, col];
					int curMark = markChars.IndexOf(cur);
					if (cur == '.' || (curMark >= 0 && mark < curMark)) {
						cells[row, col] = markChars[mark];
					}
				}
				else {
					bool piece = name.Length > 0 && Pieces.IndexOf(name[0]) >= 0 && (name.Length == 1 || char.IsDigit(name[1]));
					char letter = piece ? name[0] : '?';
					if (piece) pieceSets.Add(name.Length == 1 ? "0" : name.Substring(1));
					// Two pieces on one cell (one dragged over another): the nearer the camera shows.
					if (Pieces.IndexOf(cells[row, col]) < 0 || w.z < pieceZ[row, col]) {
						cells[row, col] = letter;
						pieceZ[row, col] = w.z;
					}
				}
			}
			for (int r = 0; r < 12; r++) {
				StringBuilder sb = new StringBuilder("row " + r.ToString("00") + " ");
				for (int c = 0; c < 9; c++) {
					sb.Append(cells[r, c]);
				}
				lines.Add(sb.ToString());
			}
			lines.Add("legend KABNRCP red, kabnrcp black, * move, + selection, : last move, . empty; rows 00/11 trays");
			string[] markNames = { "move", "select", "last" };
			for (int i = 0; i < 3; i++) {
				if (marks[i].Count > 0) {
					lines.Add("mark " + markNames[i] + " " + string.Join(" ", marks[i]));
				}
			}
			if (scene.gameBoard != null && scene.gameBoard.material != null && scene.gameBoard.material.mainTexture != null) {
				lines.Add("boardtex " + scene.gameBoard.material.mainTexture.name);
			}
			if (pieceSets.Count > 0) {
				lines.Add("pieceset " + string.Join(" ", pieceSets));
			}
		}

		static void Collect(Transform t, List<SpriteRenderer> renderers)
		{
			if (!t.gameObject.activeSelf) {
				return;
			}
			SpriteRenderer sr = t.gameObject.GetComponent<SpriteRenderer>();
			if (sr != null && sr.sprite != null) {
				renderers.Add(sr);
			}
			for (int i = 0; i < t.childCount; i++) {
				Collect(t.GetChild(i), renderers);
			}
		}

		static void Ui(HostScene scene, Transform t, List<string> lines)
		{
			GameObject go = t.gameObject;
			if (!go.activeSelf) {
				return;
			}
			if (go == scene.popupBg) {
				lines.Add("cover " + go.name);
			}
			Text text = go.GetComponent<Text>();
			if (text != null) {
				string alpha = text.color.a < 1f ? " [alpha " + F(text.color.a) + "]" : string.Empty;
				lines.Add("text " + go.name + alpha + ": " + Flat(text.text));
			}
			Button button = go.GetComponent<Button>();
			if (button != null) {
				lines.Add("button " + go.name + ": " + (button.interactable ? "on" : "off"));
			}
			InputField input = go.GetComponent<InputField>();
			if (input != null) {
				lines.Add("input " + go.name + ": " + Flat(input.text));
			}
			Image image = go.GetComponent<Image>();
			if (image != null) {
				string fill = image.fillAmount < 1f ? " fill " + F(image.fillAmount) : string.Empty;
				lines.Add("image " + go.name + ": " + (image.sprite == null ? "-" : image.sprite.name) + fill);
			}
			for (int i = 0; i < t.childCount; i++) {
				Ui(scene, t.GetChild(i), lines);
			}
		}

		static string Flat(string s)
		{
			return s == null ? string.Empty : s.Replace("\r", "").Replace("\n", "\\n");
		}

		static string F(float f)
		{
			return f.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}
}
