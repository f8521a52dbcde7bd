// The host's part of the game: the assets the game loads through Resources (blank placeholders for art), the
// battle scene built as Unity would load it, and taps on a field's cells. The example and the tests share it.
using System.Collections.Generic;
using System.Text;
using Altevel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        public const string Single = "3.1_PlaySceneSingle", Hotseat = "3.3_PlaySceneHotSeat", Network = "3.2_PlaySceneNetwork", NetworkFake = "3.4_PlaySceneNetworkFake";
        public const float FieldSize = 500f;
        static GameObject cell;
        static readonly List<GameObject> assets = new List<GameObject>();

        /// Resets the stand-in world (PlayerPrefs in the given folder) and registers the assets and the battle scenes.
        public static void Start(string dataPath)
        {
            Host.Reset(dataPath);
            TALVANIX.LevelDataTransferer.Clear();
            RegisterAssets();
            Host.RegisterScene(Single, () => BuildBattle(TypeOfGame.Single));
            Host.RegisterScene(Hotseat, () => BuildBattle(TypeOfGame.Hotseat));
            Host.RegisterScene(Network, () => BuildBattle(TypeOfGame.Network));
            Host.RegisterScene(NetworkFake, () => BuildBattle(TypeOfGame.Single));
        }

        public static void RegisterAssets()
        {
            if (cell == null)
            {
                cell = Prefab(Cell2D.Resource);
                cell.layer = LayerMask.NameToLayer("Field");
                cell.AddComponent<Cell2D>();
                for (int decks = 1; decks <= 4; decks++)
                {
                    var ship = Prefab(Ship.GetShipReourceName(decks));
                    ship.AddComponent<Ship>().Decks = decks;
                    Host.NewPrefab("Image", typeof(RectTransform), typeof(Image)).transform.SetParent(ship.transform, false);
                }
                var controller = Prefab("[Resource]EffectController", typeof(EffectController)).GetComponent<EffectController>();
                controller.HitEffect = Prefab(Ship.ExplosionResource, typeof(Hit), typeof(Animator)).GetComponent<Hit>();
                controller.MissEffect = Host.NewPrefab("Miss", typeof(Miss)).GetComponent<Miss>();
                var vkFriend = Prefab("VkFriend", typeof(RectTransform), typeof(GuiFriendVkInfo), typeof(GuiVkButtonCommands));
                Host.NewPrefab("Name", typeof(RectTransform), typeof(Text)).transform.SetParent(vkFriend.transform, false);
                Host.NewPrefab("Photo", typeof(RectTransform), typeof(Image)).transform.SetParent(vkFriend.transform, false);
                Prefab("[Resource]ConnectionChecker", typeof(ConnectionChecker)).GetComponent<ConnectionChecker>().Address = "127.0.0.1";
                Prefab("[Resource]Logger", typeof(TALVANIX.OnScreenLogger));
                Prefab("[Resource]GAnalytics", typeof(GoogleAnalyticsV3), typeof(GAnalytics));
            }
            foreach (var asset in assets) Host.RegisterAsset(asset.name, asset);
        }

        /// A blank prefab registered under its name, the path the game loads it by.
        static GameObject Prefab(string path, params System.Type[] components)
        {
            var prefab = Host.NewPrefab(path, components);
            assets.Add(prefab);
            return prefab;
        }

        /// Builds the battle scene inactive, sets what the scene file would hold, then activates it as a load does.
        public static BattleController BuildBattle(TypeOfGame type)
        {
            var root = new GameObject("Battle");
            root.SetActive(false);
            var sound = Child(root, "SoundManager").AddComponent<SoundManager>();
            sound.HitSound = Child(sound.gameObject, "HitSound").AddComponent<AudioSource>();
            sound.MissSound = Child(sound.gameObject, "MissSound").AddComponent<AudioSource>();
            sound.DestroySound = Child(sound.gameObject, "DestroySound").AddComponent<AudioSource>();
            var battle = Child(root, "BattleController").AddComponent<BattleController>();
            battle.GameType = type;
            var player1 = Player(root, TypeOfOwnership.Player1, 1300f).gameObject;
            player1.AddComponent<TouchInput>();
            var player2 = Player(root, TypeOfOwnership.Player2, 700f).gameObject;
            if (type == TypeOfGame.Hotseat) player2.AddComponent<TouchInput>();
            else if (type == TypeOfGame.Single) player2.AddComponent<AiInput>();
            else
            {
                player1.AddComponent<NetInputProvider>();
                player1.AddComponent<NetPlayerSkipTurnKiller>();
                player2.AddComponent<NetInputReceiver>();
                player2.AddComponent<SBNetPlayerAiReplacer>();
                Child(root, "SBNetPlayManager").AddComponent<SBNetPlayManager>().gameObject.AddComponent<SBNetAutoDisconnect>();
            }
            root.SetActive(true);
            return battle;
        }

        static PlayerComponent Player(GameObject root, TypeOfOwnership owner, float y)
        {
            var player = Child(root, owner.ToString()).AddComponent<PlayerComponent>();
            player.Owner = owner;
            player.Name = owner.ToString();
            var fieldObject = new GameObject("Field", typeof(RectTransform));
            fieldObject.transform.SetParent(player.transform, false);
            fieldObject.transform.localPosition = new Vector3(290f, y);
            ((RectTransform)fieldObject.transform).sizeDelta = new Vector2(FieldSize, FieldSize);
            var field = fieldObject.AddComponent<SBField>();
            field.Owner = owner;
            field.GridSize = new Vector2(FieldSize, FieldSize);
            return player;
        }

        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// Loads a scene as the game does and runs the frame in which it is built.
        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Host.Step();
            Host.Step();
        }

        /// The screen point at the centre of cell (x, y) of a field; coordinates off the field give points beside it.
        public static Vector2 CellPoint(SBField field, int x, int y)
        {
            float size = FieldSize / field.Cols;
            return (Vector2)field.transform.position + new Vector2((x + 0.5f) * size, (field.Rows - y - 0.5f) * size);
        }

        /// A pointer press on one frame and its release on the next.
        public static void Tap(Vector2 point)
        {
            Host.SetMouse(point, true);
            Host.Step();
            Host.SetMouse(point, false);
            Host.Step();
        }

        /// The field as text: O a ship, X a hit part, # a sunk ship, * a shot or marked cell, . water.
        public static string Render(SBField field)
        {
            var text = new StringBuilder("   0 1 2 3 4 5 6 7 8 9\n");
            for (int y = 0; y < field.Rows; y++)
            {
                text.Append(y.ToString().PadLeft(2)).Append(' ');
                for (int x = 0; x < field.Cols; x++)
                {
                    var c = field[x, y];
                    var part = c.ContainmentObj as ShipPart;
                    char mark = part == null ? (c.IsHitted ? '*' : '.')
                        : part.Ship.IsDestroyed ? '#' : part.IsHitted ? 'X' : part.Ship.ShipImage.enabled ? 'O' : '.';
                    text.Append(mark).Append(' ');
                }
                text.Append('\n');
            }
            return text.ToString();
        }
    }
}
