/*
 * Tests two pieces of the puzzle game. One test checks that the simple cipher is a reversible
 * one-for-one character substitution set by its keys. The other drives the puzzle list controller
 * through its five groups against a scene built by hand, and checks which header and cells it
 * shows. Cells are found by searching the scene and read back through the number in their name
 * label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using SimpleCipher;
using Xunit;

namespace Tests
{
    // Shares the engine stand-in's objects and the data folder with ServicesTests, so the two never run at once.
    [Collection("engine")]
    public class PuzzleTests
    {
        // TestCipher's steps: characters, key from the keys, random message, encode, pad, decode.
        [Fact]
        public void CipherRoundTripIsASubstitution()
        {
            SimpleCipherManager.SetCharacters();
            // The key comes from the three integers, so every run of the loop below encodes with
            // the same substitution.
            SimpleCipherManager.SetCipherKey(SimpleCipherManager.CreateSimpleCipherKey(new int[] { 17, 2024, 99 }));
            for (int n = 0; n < 20; n++)
            {
                string message = SimpleCipherManager.RandomString5();
                string encoded = SimpleCipherManager.EncodeMessage(message);
                // Padding goes after the code, so the first five characters of the 32 are still
                // the encoded message.
                string padded = SimpleCipherManager.FillWithRandomToString32(encoded);
                Assert.Equal(5, message.Length);
                Assert.NotEqual(message, encoded);
                Assert.Equal(32, padded.Length);
                Assert.StartsWith(encoded, padded);
                Assert.Equal(message, SimpleCipherManager.DecodeMessage(encoded));
            }
            // The whole alphabet encodes to a reordering of itself: one character for one.
            string all = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            // All 62 letters and digits are used, so sorting both strings and comparing them shows
            // that no two characters map to one.
            string code = SimpleCipherManager.EncodeMessage(all);
            Assert.NotEqual(all, code);
            char[] sorted = code.ToCharArray();
            char[] want = all.ToCharArray();
            Array.Sort(sorted);
            Array.Sort(want);
            Assert.Equal(new string(want), new string(sorted));
            Assert.Equal(all, SimpleCipherManager.DecodeMessage(code));
            // The same keys give the same substitution, other keys another.
            Assert.Equal(code, SimpleCipherManager.EncodeMessage(all));
            // A single-key array builds a new key; the next assert expects the alphabet to encode
            // differently under it.
            SimpleCipherManager.SetCipherKey(SimpleCipherManager.CreateSimpleCipherKey(new int[] { 5 }));
            Assert.NotEqual(code, SimpleCipherManager.EncodeMessage(all));
        }

        [Fact]
        public void PuzzleGroupsStayBetweenOneAndFive()
        {
            // A fresh temporary folder per run keeps saved data from an earlier run out of this
            // one.
            string dir = Path.Combine(Path.GetTempPath(), "puzzletest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Application.persistentDataPath = dir;

            GameObject list = new GameObject("PuzzleList");
            EnhancedScroller scroller = list.AddComponent<EnhancedScroller>();
            Text header = new GameObject("txtListHeader").AddComponent<Text>();
            GameObject cell = new GameObject("PuzzleCell");
            PuzzleCellView cellView = cell.AddComponent<PuzzleCellView>();
            GameObject label = new GameObject("puzzleNameText");
            label.transform.SetParent(cell.transform);
            cellView.puzzleNameText = label.AddComponent<Text>();
            // The prefab is inactive and has no parent, so Shown never counts it among the list's
            // cells.
            cell.SetActive(false);
            PuzzleScrollController controller = list.AddComponent<PuzzleScrollController>();
            controller.puzzleScroller = scroller;
            controller.puzzleCellViewPrefab = cellView;
            controller.txtListHeader = header;
            EngineHost.Frame(0.02f);

            List<XiangQi.Puzzle> puzzles = new List<XiangQi.Puzzle>();
            // Ids 1 to 4166 give four groups of 1000 and a last group of 166 (4001 to 4166).
            for (int i = 1; i <= 4166; i++)
            {
                puzzles.Add(new XiangQi.Puzzle { id = i, fen = "" });
            }
            controller.SetFullData(puzzles);

            string[] headers = { "1000 thế cờ dễ", "1000 thế cờ trung bình", "1000 thế cờ trên trung bình", "1000 thế cờ khó", "166 thế cờ đặc biệt" };
            int[] groups = { 1, 2, 3, 4, 5, 5, 4, 3, 2, 1, 1 };
            header.text = "none";
            // Before any group is chosen, Prev leaves the header untouched.
            controller.SetPuzzleGroupPrev();
            Assert.Equal("none", header.text);
            for (int step = 0; step < groups.Length; step++)
            {
                // Six Next calls give groups 1 to 5 and then stay at 5; five Prev calls go back
                // down to 1 and stay there.
                if (step < 6) controller.SetPuzzleGroupNext(); else controller.SetPuzzleGroupPrev();
                // Two frames pass after each switch before the header and cells are read.
                EngineHost.Frame(0.02f);
                EngineHost.Frame(0.02f);
                int g = groups[step];
                Assert.Equal(headers[g - 1], header.text);
                List<int> shown = Shown(list).ConvertAll(Id);
                Assert.InRange(shown.Count, 1, 10);
                // For example, group 3 must start at id 2001, and every cell shown must be between
                // 2001 and 3000.
                Assert.Equal((g - 1) * 1000 + 1, shown[0]);
                Assert.All(shown, id => Assert.InRange(id, (g - 1) * 1000 + 1, g == 5 ? 4166 : g * 1000));
            }

            // The list opens at the first unsolved puzzle, solved ones dimmed.
            puzzles[1000].isSolve = true;
            // Indexes 1000 and 1001 hold ids 1001 and 1002, the first two puzzles of group 2, so
            // the first unsolved one is 1003.
            puzzles[1001].isSolve = true;
            controller.SetPuzzleGroupNext();
            EngineHost.Frame(0.02f);
            EngineHost.Frame(0.02f);
            Assert.Equal(1003, Id(Shown(list)[0]));
            controller.SetPuzzleGroupPrev();
            // No frame passes between this switch and the read, so the cells still start at 1001
            // and both solved puzzles can be checked for the 0.7 alpha.
            controller.SetPuzzleGroupNext();
            List<PuzzleCellView> cells = Shown(list);
            Assert.Equal(1001, Id(cells[0]));
            Assert.All(cells, c => Assert.Equal(Id(c) <= 1002 ? 0.7f : 1f, c.puzzleNameText.color.a, 3));
        }

        static int Id(PuzzleCellView view)
        {
            // Labels read "Cờ thế " followed by the id, so the number is parsed from after that
            // prefix.
            return int.Parse(view.puzzleNameText.text.Substring("Cờ thế ".Length));
        }

        // The shown cells under the scroller, by id.
        static List<PuzzleCellView> Shown(GameObject list)
        {
            List<PuzzleCellView> cells = new List<PuzzleCellView>();
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(PuzzleCellView)))
            {
                PuzzleCellView view = (PuzzleCellView)o;
                // Only cells placed directly under the list object count.
                if (view.transform.parent == list.transform)
                {
                    cells.Add(view);
                }
            }
            // Sorting by id ascending puts the lowest shown puzzle at index 0.
            cells.Sort((a, b) => Id(a) - Id(b));
            return cells;
        }
    }
}
