/*
 * Tests for manual and automatic ship placement in a placing scene that the tests build
 * themselves. BuildPlacing creates an inactive UI tree: the field, four ship pools, per-size
 * counters, a fight button and an autoplace button. Show activates the tree and steps once. Drag
 * then moves simulated mouse presses from pool colliders onto field cells, and ManualShipPlacer
 * turns these into ships. Assertions compare SBField ship data, counter texts, the fight button
 * state and the layouts saved in LevelDataTransferer against the fixed Layout fleet. BuildHotseat
 * extends the same tree for two players taking turns on one device. Each test must call a Build
 * method before Show or Cell.
 */
using System.Collections.Generic;
using System.Linq;
using Altevel;
using Example;
using TALVANIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// The placing scene built as Unity would load it; the pointer drives ManualShipPlacer.
    public class PlacementTests : WorldTest
    {
        // A legal fleet, all horizontal: decks, x, y.
        static readonly int[,] Layout = { { 4, 0, 0 }, { 3, 5, 0 }, { 3, 0, 2 }, { 2, 4, 2 }, { 2, 7, 2 }, { 2, 0, 4 }, { 1, 3, 4 }, { 1, 5, 4 }, { 1, 7, 4 }, { 1, 9, 4 } };
        /// <summary>
        /// These fields are filled by BuildPlacing and BuildHotseat. Every helper that reads them
        /// depends on one of those having run.
        /// </summary>
        GameObject root;
        ManualShipPlacer placer;
        SBField field;
        Button fight, autoplace;
        /// <summary>
        /// Indexed by deck count 1 to 4. Slot 0 stays null, which is why Counters skips it.
        /// </summary>
        readonly Text[] counters = new Text[5];

        void BuildPlacing()
        {
            root = new GameObject("Placing", typeof(RectTransform));
            // Kept inactive while components are added, so none of them runs before Show.
            root.SetActive(false);
            var fieldObject = UI("Field");
            fieldObject.transform.localPosition = new Vector3(290f, 700f);
            ((RectTransform)fieldObject.transform).sizeDelta = new Vector2(Scenes.FieldSize, Scenes.FieldSize);
            field = fieldObject.AddComponent<SBField>();
            field.GridSize = new Vector2(Scenes.FieldSize, Scenes.FieldSize);
            placer = root.AddComponent<ManualShipPlacer>();
            placer.PlacingMark = UI("PlacingMark").AddComponent<Image>();
            for (int d = 1; d <= 4; d++)
            {
                var pool = UI("Pool_" + d + "Deck");
                // The layer and the 100x50 collider let a press at Pool(d) resolve to this pool.
                // With 150-unit spacing, neighbouring colliders never overlap.
                pool.layer = LayerMask.NameToLayer("ShipsPool");
                pool.transform.localPosition = Pool(d);
                pool.AddComponent<BoxCollider2D>().size = new Vector2(100f, 50f);
                counters[d] = UI("Count" + d).AddComponent<Text>();
                counters[d].gameObject.AddComponent<GuiPlaceShipsCounter>().Decks = d;
            }
            fight = UI("Fight").AddComponent<GuiFightBtnActivator>().GetComponent<Button>();
            var loader = fight.gameObject.AddComponent<GuiSceneLoader>();
            fight.onClick.AddListener(() => loader.Load(Scenes.Single));
            autoplace = UI("Autoplace").AddComponent<Button>();
            autoplace.onClick.AddListener(placer.Autoplace);
        }

        /// <summary>
        /// Activating the root and stepping once runs the components' start-up code and their first
        /// update before any input arrives.
        /// </summary>
        void Show()
        {
            root.SetActive(true);
            Host.Step();
        }

        GameObject UI(string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(root.transform, false);
            return go;
        }

        /// <summary>
        /// Pool(1) is at (150, 300) and Pool(4) is at (600, 300).
        /// </summary>
        static Vector3 Pool(int decks) { return new Vector3(150f * decks, 300f); }
        Vector2 Cell(int x, int y) { return Scenes.CellPoint(field, x, y); }

        /// Press, hold while moving to the target past DRAG_CLICK_TIME, release there.
        static void Drag(Vector2 from, Vector2 to, bool release = true)
        {
            Host.SetMouse(from, true);
            Host.Step();
            Host.SetMouse(to, true);
            // The first Step, while pressed, registers the grab. Stepping past DRAG_CLICK_TIME
            // while still held makes the gesture count as a drag, not a click. With release set to
            // false the ship stays held, so the placement marks can be inspected.
            Host.Step(ManualShipPlacer.DRAG_CLICK_TIME + 0.05f);
            if (!release) return;
            Host.SetMouse(to, false);
            Host.Step();
        }

        /// <summary>
        /// Each ship is dragged from the pool that matches its deck count, and dropped on the cell
        /// that becomes its first deck.
        /// </summary>
        void PlaceByHand()
        {
            for (int i = 0; i < Layout.GetLength(0); i++)
                Drag(Pool(Layout[i, 0]), Cell(Layout[i, 1], Layout[i, 2]));
        }

        /// <summary>
        /// Built in Layout order. This matches field.GetShipData only if the field reports ships in
        /// the order they were placed.
        /// </summary>
        static List<ShipData> Expected()
        {
            var list = new List<ShipData>();
            for (int i = 0; i < Layout.GetLength(0); i++) list.Add(Data(Layout[i, 0], Layout[i, 1], Layout[i, 2], true));
            return list;
        }

        static ShipData Data(int d, int x, int y, bool h)
        {
            return new ShipData { Decks = (byte)d, X = (byte)x, Y = (byte)y, Dir = h ? ShipOrientation.Horizontal : ShipOrientation.Vertical };
        }

        /// <summary>
        /// The store key is the owner name followed by "Ships", for example "Player1Ships". The
        /// result is null until a complete fleet has been saved.
        /// </summary>
        static IList<ShipData> Saved(TypeOfOwnership owner) { return LevelDataTransferer.Peek<IList<ShipData>>(owner + "Ships"); }
        /// <summary>
        /// Concatenates the remaining counts for 1- to 4-deck ships. "4320" means four singles,
        /// three doubles and two triples remain, and no 4-deck ship.
        /// </summary>
        string Counters() { return string.Concat(counters.Skip(1).Select(c => c.text)); }

        [Fact]
        public void DraggingPoolShipsOntoTheFieldPlacesTheFleetAndSavesIt()
        {
            BuildPlacing();
            Show();
            Assert.False(fight.interactable);
            PlaceByHand();
            Host.Step();
            // After the extra step every counter reads 0, and fight becomes interactable only now.
            Assert.Equal("0000", Counters());
            Assert.True(fight.interactable);
            Assert.Equal(Expected(), field.GetShipData());
            Assert.Equal(Expected(), Saved(TypeOfOwnership.Player1));
        }

        [Fact]
        public void ShortClickTurnsAPlacedShipAndTheBattleGetsTheTurnedFleet()
        {
            BuildPlacing();
            Show();
            PlaceByHand();
            // The tap on (0,4) turns the 2-deck ship there vertical, onto (0,4) and (0,5), which
            // touch no other ship. Turning the 4-deck ship at (0,0) vertical would cover (0,2),
            // where the 3-deck ship starts, so the tap leaves it horizontal. Only expected[5]
            // changes.
            Scenes.Tap(Cell(0, 4));
            Scenes.Tap(Cell(0, 0));
            var expected = Expected();
            expected[5] = Data(2, 0, 4, false);
            Assert.Equal(expected, field.GetShipData());
            Click(fight);
            // The fight button loads the Single scene. Two steps finish the load before Player1's
            // field is read.
            Host.Step();
            Host.Step();
            Assert.Equal(expected, PlayerComponent.Player1.Field.GetShipData());
        }

        [Fact]
        public void DropTouchingAnotherShipSendsAPoolShipBackToThePoolAfterRedMarks()
        {
            BuildPlacing();
            Show();
            Drag(Pool(1), Cell(0, 0));
            Drag(Pool(1), Cell(1, 1), false);
            var marks = root.GetComponentsInChildren<Image>().Where(i => i.name.StartsWith("PlacingMark") && i.gameObject.activeSelf).ToList();
            // While the second single is held over (1,1), nine marks are active. Only the one over
            // (0,0), where the first ship sits, has WrongColor.
            Assert.Equal(9, marks.Count);
            Assert.Equal(new[] { (Vector2)field[0, 0].transform.position }, marks.Where(m => m.color.Equals(placer.WrongColor)).Select(m => (Vector2)m.transform.position));
            Host.SetMouse(Cell(1, 1), false);
            Host.Step();
            Host.Step();
            // The rejected ship returns to its pool: four singles minus the one placed leaves "3",
            // and (1,1) stays empty.
            Assert.Equal("3", counters[1].text);
            Assert.True(field[1, 1].IsEmpty);
            Assert.DoesNotContain(marks, m => m.gameObject.activeSelf);
        }

        [Fact]
        public void APlacedShipIsPickedUpAgainAndATouchingDropPutsItBack()
        {
            BuildPlacing();
            Show();
            Drag(Pool(1), Cell(0, 0));
            Drag(Pool(2), Cell(5, 5));
            var ship = field.Ships[3];
            // The 2-deck ship is grabbed by its second deck at (6,5). A drop at (1,1) sits
            // diagonal to the ship at (0,0), so the ship goes back to (5,5).
            Drag(Cell(6, 5), Cell(1, 1));
            Assert.Equal(Data(2, 5, 5, true), ship.ToData());
            // The ship is grabbed at (6,5) but lands with X = 3. The drop cell becomes its first
            // deck no matter which deck was grabbed, and both old cells are freed.
            Drag(Cell(6, 5), Cell(3, 8));
            Assert.Equal(Data(2, 3, 8, true), ship.ToData());
            Assert.True(field[5, 5].IsEmpty && field[6, 5].IsEmpty);
        }

        [Fact]
        public void AutoplaceButtonPlacesTheWholeFleetAndEnablesFight()
        {
            BuildPlacing();
            Show();
            Drag(Pool(4), Cell(0, 0));
            Host.Step();
            Assert.Equal("4320", Counters());
            // An incomplete fleet is not saved, so the key is still absent.
            Assert.Null(Saved(TypeOfOwnership.Player1));
            Click(autoplace);
            Host.Step();
            Assert.Equal("0000", Counters());
            Assert.True(fight.interactable);
            Assert.Equal(field.GetShipData(), Saved(TypeOfOwnership.Player1));
        }

        Button ready, quick, play;
        TutorialHotseat tutorial;

        void BuildHotseat()
        {
            BuildPlacing();
            var localization = UI("Localization").AddComponent<Localization>();
            // The translation is registered under the current system language, so the lookup for
            // OpponentName resolves to "Captain Two".
            localization.Phrases.Add(new LeanPhrase { Name = "OpponentName", Translations = { new LeanTranslation { Language = Application.systemLanguage.ToString(), Text = "Captain Two" } } });
            UI("Data").AddComponent<HotseatDataSetter>();
            play = UI("Play").AddComponent<Button>();
            play.gameObject.SetActive(false);
            var readyer = UI("Ready").AddComponent<GuiHotseatPlayerReady>();
            readyer.Play = play;
            ready = readyer.GetComponent<Button>();
            quick = UI("QuickStart").AddComponent<Button>();
            quick.gameObject.AddComponent<GuiHotseatFastStart>();
            tutorial = UI("Tutorial").AddComponent<TutorialHotseat>();
            tutorial.Tutorial = UI("Popup");
            tutorial.Tutorial.SetActive(false);
            tutorial.QuickStartButton = quick.gameObject;
        }

        [Fact]
        public void HotseatReadyHandsTheFieldToPlayer2AndFastStartFillsOnlyPlayer2()
        {
            BuildHotseat();
            Show();
            Assert.Equal("Captain Two", LevelDataTransferer.Peek<string>("OpponentName"));
            Assert.Equal(TypeOfGame.Hotseat, LevelDataTransferer.Peek<TypeOfGame>("GameType"));
            PlaceByHand();
            Host.Step();
            Click(ready);
            Host.Step();
            Assert.Equal(TypeOfOwnership.Player2, field.Owner);
            Assert.False(ready.gameObject.activeSelf);
            Assert.True(play.gameObject.activeSelf);
            // After ready, the field belongs to Player2, the counters are back to the full "4321"
            // and every cell is empty. GetComponentsInChildren(true) also counts inactive parts,
            // and 20 equals the deck total of the Layout fleet (4+3+3+2+2+2+1+1+1+1).
            Assert.Equal("4321", Counters());
            Assert.All(field.Cells.Cast<Cell2D>(), c => Assert.True(c.IsEmpty));
            Assert.Equal(20, field.GetComponentsInChildren<ShipPart>(true).Length);
            // Fast start fills only Player2's layout. Player1's hand-placed fleet remains saved as
            // Expected.
            Click(quick);
            var second = Saved(TypeOfOwnership.Player2);
            Assert.Equal(Expected(), Saved(TypeOfOwnership.Player1));
            Host.Step();
            Host.Step();
            Assert.Equal(Expected(), PlayerComponent.Player1.Field.GetShipData());
            Assert.Equal(second, PlayerComponent.Player2.Field.GetShipData());
        }

        [Fact]
        public void HotseatTutorialShowsUntilClosedAndQuickStartPlacesBothFleets()
        {
            // Every load of this scene name rebuilds the hotseat tree and activates it, so each
            // load tests whether the tutorial shows on a fresh scene.
            Host.RegisterScene("2.3_PlacingHotSeat", () => { BuildHotseat(); root.SetActive(true); });
            Scenes.Load("2.3_PlacingHotSeat");
            Assert.True(tutorial.Tutorial.activeSelf);
            Scenes.Load("2.3_PlacingHotSeat");
            Assert.True(tutorial.Tutorial.activeSelf);
            // Closing with false must persist across loads: the third load keeps the popup hidden.
            tutorial.ShowTutorial(false);
            Scenes.Load("2.3_PlacingHotSeat");
            Assert.False(tutorial.Tutorial.activeSelf);
            Drag(Pool(4), Cell(0, 0));
            // Quick start replaces the partial fleet. It saves two full 10-ship layouts that
            // differ from each other, then loads the Hotseat scene, which needs two steps to
            // finish.
            tutorial.QuickStart();
            var first = Saved(TypeOfOwnership.Player1);
            var second = Saved(TypeOfOwnership.Player2);
            Assert.Equal(10, first.Count);
            Assert.NotEqual(first, second);
            Host.Step();
            Host.Step();
            Assert.Equal(Scenes.Hotseat, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(first, PlayerComponent.Player1.Field.GetShipData());
            Assert.Equal(second, PlayerComponent.Player2.Field.GetShipData());
        }
    }
}
