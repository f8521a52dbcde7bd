// The start: plays a battle on the Unity stand-in from typed coordinates ("x y" on the enemy field, one shot a line).
// dotnet run --project example -- single | hotseat
using System;
using System.IO;
using Altevel;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Returns 0 after a win or loss, 1 when input ends, and 2 for an unknown mode.
        /// </summary>
        public static int Main(string[] args)
        {
            var mode = args.Length > 0 ? args[0] : "single";
            if (mode != "single" && mode != "hotseat")
            {
                Console.WriteLine("usage: dotnet run --project example -- single|hotseat");
                return 2;
            }
            Scenes.Start(Path.Combine(Path.GetTempPath(), "naval-battle-example"));
            Scenes.Load(mode == "single" ? Scenes.Single : Scenes.Hotseat);
            var battle = BattleController.Instance;
            string result = null;
            // The game loop below runs until one of these listeners records a result.
            battle.GameWon.AddListener(() => result = "GameWon");
            battle.GameLost.AddListener(() => result = "GameLost");
            Print(battle);
            while (result == null)
            {
                var shooter = battle.ActivePlayer;
                Console.Write(shooter.Name + ", your shot (x y): ");
                var line = Console.ReadLine();
                if (line == null) return 1;
                var parts = line.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                // A line that is not exactly two integers is skipped silently, and the prompt
                // repeats.
                if (parts.Length != 2 || !int.TryParse(parts[0], out int x) || !int.TryParse(parts[1], out int y)) continue;
                // The tap lands on the centre of the cell in the opponent's field. Coordinates
                // outside the grid hit points beside the field.
                Scenes.Tap(Scenes.CellPoint(shooter.Opponent.Field, x, y));
                // While the AI holds the turn, frames advance in 0.02 s steps, capped at 10000
                // steps (200 simulated seconds).
                for (int i = 0; i < 10000 && result == null && battle.ActivePlayer.Input is AiInput; i++) Host.Step(0.02f);
                Host.Run(1.2f);
                Print(battle);
            }
            Console.WriteLine(result);
            return 0;
        }

        static void Print(BattleController battle)
        {
            foreach (var player in battle.Players)
                Console.WriteLine(player.Name + "'s field\n" + Scenes.Render(player.Field));
        }
    }
}
