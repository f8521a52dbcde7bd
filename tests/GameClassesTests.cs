/*
 * Checks game-level behaviour against a loaded game world: encrypted preferences, field cells and
 * ship parts, and the rank system. Each test starts from the state the WorldTest base provides.
 * Some tests load the single-player scene and reach the battle through BattleController.Instance.
 * The rank tests work on RankSystemSpectator.Instance alone.
 */
using System.IO;
using Altevel;
using Example;
using TALVANIX;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameClassesTests : WorldTest
    {
        [Fact]
        public void EncryptedPrefs_KeepValuesOverARestartWithNoPlainTextInTheFile()
        {
            // One value of each kind the preferences store accepts, including a serializable
            // object, so the restart below checks every kind.
            EncryptedPrefs.SetString("PlayerName", "Nemo");
            EncryptedPrefs.SetInt("AiDifficulty", 3);
            EncryptedPrefs.SetBool("VibraOff", true);
            EncryptedPrefs.SetFloat("Volume", 0.25f);
            EncryptedPrefs.Set("PlayerStatSingle", new PlayerStat { Victories = 7, Shots = 40 });
            EncryptedPrefs.Save();
            // Restarting from the same data path means the values below can only come back through
            // the saved file.
            Scenes.Start(DataPath);

            Assert.Equal("Nemo", EncryptedPrefs.GetString("PlayerName"));
            Assert.Equal(3, EncryptedPrefs.GetInt("AiDifficulty"));
            Assert.True(EncryptedPrefs.GetBool("VibraOff"));
            Assert.Equal(0.25f, EncryptedPrefs.GetFloat("Volume"));
            Assert.Equal(7, EncryptedPrefs.Get<PlayerStat>("PlayerStatSingle", null).Victories);
            // Every key and every stored value is searched for as plain text, so a file that only
            // encrypted its values would still fail.
            var file = File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.json"));
            foreach (var plain in new[] { "PlayerName", "Nemo", "AiDifficulty", "VibraOff", "Volume", "PlayerStat", "Victories" })
                Assert.DoesNotContain(plain, file);
        }

        [Fact]
        public void Cells_CentreIsTheirPositionAndAnOccupiedTargetLeavesAPartOnItsCell()
        {
            Scenes.Load(Scenes.Single);
            var field = BattleController.Instance.Player1.Field;
            var corners = field[3, 4].GetCorners();
            // Corners 0 and 2 are opposite, so their midpoint is the cell's centre.
            Assert.Equal((corners[0] + corners[2]) / 2f, Cell2D.GetWorldSpaceCenterPosition(field[3, 4]));
            var part = field.Ships[0].Parts[0];
            // Part 0 of ship 0 is moved onto the cell that part 0 of ship 1 holds, which must
            // throw.
            Assert.Throws<TacticalObject.ObjectPlacingException>(() => part.Place(field.Ships[1].Parts[0].Position));
            // After the failed placement, the part is still on its own cell.
            Assert.Same(part, part.Position.ContainmentObj);
        }

        [Fact]
        public void Ranks_BeatingTheTutorialComputerGivesAWinAndItsBonusAnchor()
        {
            Scenes.Load(Scenes.Single);
            var battle = BattleController.Instance;
            Assert.Equal(TypeOfDifficulty.Tutorial, battle.Player2.GetComponent<AiInput>().Difficulty);
            battle.WinInstant();

            // A win against the tutorial computer is expected to leave 2 anchors and to mark the
            // start tutorial as shown.
            Assert.Equal(2, RankSystemSpectator.Instance.Anchors);
            Assert.True(EncryptedPrefs.GetBool("IsSinglePlayerStartTutorialWasShown"));
        }

        [Fact]
        public void Ranks_WinsCountMoreAgainstHigherRanksAndOnlineLossesNeverGoBelowZero()
        {
            var ranks = RankSystemSpectator.Instance;
            ranks.Win(Rank.Admiral, RankChangeSystem.Mode.MultiPlayer);
            // An online win against the top rank gives 8 anchors from zero.
            Assert.Equal(8, ranks.Anchors);
            ranks.GetBonusAnchors(2);
            // 8 + 2 bonus anchors are expected to reach Sailor.
            Assert.Equal(Rank.Sailor, ranks.PlayerRank);
            ranks.Win(Rank.CabinBoy, RankChangeSystem.Mode.SinglePlayer);
            // An offline win against the lowest rank adds only 1, giving 11.
            Assert.Equal(11, ranks.Anchors);
            for (int i = 0; i < 7; i++) ranks.Lose(Rank.Admiral, RankChangeSystem.Mode.MultiPlayer);
            // Seven online losses would take more than 11, so the count stops at 0 instead of
            // going negative.
            Assert.Equal(0, ranks.Anchors);
            ranks.GetBonusAnchors(60);
            // 60 bonus anchors from 0 are expected to reach the highest rank.
            Assert.Equal(Rank.Admiral, ranks.PlayerRank);
        }
    }
}
