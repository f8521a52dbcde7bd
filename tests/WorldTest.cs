using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Altevel;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// Each test starts from an empty stand-in world with the example's assets and scenes, PlayerPrefs in a folder of its own.
    public abstract class WorldTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "naval-tests", Guid.NewGuid().ToString("N"));

        protected WorldTest()
        {
            Scenes.Start(DataPath);
        }

        /// Fails the test on any exception that the game's messages or coroutines raised and the stand-in logged.
        public virtual void Dispose()
        {
            var logged = Host.Exceptions.ToList();
            Host.Reset();
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
            Assert.Empty(logged);
        }

        /// A left click on a button, toggle or other click handler, as the event system delivers it.
        protected static void Click(IPointerClickHandler target)
        {
            target.OnPointerClick(new PointerEventData(EventSystem.current));
        }

        /// A tap on a cell through its field's screen point, as the example turns typed coordinates into taps.
        protected static void Tap(Cell2D cell)
        {
            Scenes.Tap(Scenes.CellPoint((SBField)cell.ParentGrid, cell.X, cell.Y));
        }

        protected static List<Cell2D> ShipCells(PlayerComponent player)
        {
            return player.Field.Ships.SelectMany(s => s.GetShipCells()).ToList();
        }
    }
}
