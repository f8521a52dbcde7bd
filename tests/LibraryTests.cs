/*
 * Drives the shared utility code through its public calls: clamped values and ranges, events,
 * serializable dictionaries, data passed between levels, lookups in the object tree, 2D geometry,
 * UI helpers, pools, singletons, a task scheduler, logging, triangulation and network and JSON-RPC
 * messages. Most tests build their GameObjects directly and read results at once. Several static
 * settings are changed here (logger level, message cap, log switch, current culture), and Dispose
 * puts them back so the next test starts with defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Altevel;
using Example;
using Swift.Eternity;
using TALVANIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// The utility libraries (TALVANIX, Altevel pools, logging, geometry, messages) through their own entry points.
    public class LibraryTests : WorldTest
    {
        /// <summary>
        /// Taken when the test instance is built, before any test swaps the culture, so Dispose can
        /// restore it.
        /// </summary>
        readonly CultureInfo culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// Puts back the static logger settings and the culture that single tests change, then lets
        /// the base class clean up the world.
        /// </summary>
        public override void Dispose()
        {
            KLogger.LogLevel = KLogger.TypeOfLog.Debug;
            KLogger.MaxMessagesCount = 32;
            KLogger.IsLogEnabled = true;
            CultureInfo.CurrentCulture = culture;
            base.Dispose();
        }

        /// <summary>
        /// Powers of two so that a combined value holds several flags at once.
        /// </summary>
        [Flags] enum Sides { Left = 1, Top = 2, Right = 4 }

        /// <summary>
        /// Counts the clicks that the base class routes from the Button on the same object.
        /// </summary>
        class Clicker : AutocacheButton
        {
            public int Clicks;
            protected override void OnButtonClick() { Clicks++; }
        }


        [Fact]
        public void LimitedValuesAndRangesClampNormalizeAndNotify()
        {
            // Range 20 to 40, starting at 30.
            var wait = new LimitedI(20, 40, 30);
            int changes = 0;
            wait.ValueChanged.Add(v => changes++);
            // 100 is clamped to 40; this is the one change the listener hears.
            wait.Value = 100;
            // Setting the value it already holds is not reported again, so changes stays at 1.
            wait.Value = 40;
            Assert.Equal((40, 1), ((int)wait, changes));
            // Lowering Max to 12 pulls the current value of 15 down to 12.
            var speed = new LimitedF(10f, 20f, 15f) { Max = 12f };
            Assert.Equal(12f, (float)speed);
            // Normalized 0.5 maps onto 10..12, giving 10 + 0.5 × 2 = 11.
            speed.ValueNormalized = 0.5f;
            Assert.Equal(11f, speed.Value);
            // A Max of 5 below the Min of 30 drags Min down to 5.
            var range = new RangeI(30, 40) { Max = 5 };
            // CompareTo gives 1 for a value below the range and -1 for one above it.
            Assert.Equal((5, 1, -1), (range.Min, range.CompareTo(4), range.CompareTo(6)));
            // SetFrom copies 30..40 back in, and SetTo then writes them into copy.
            range.SetFrom(new RangeI(30, 40));
            var copy = new RangeI(0, 10);
            range.SetTo(copy);
            Assert.Equal((30, 40), (copy.Min, copy.Max));
        }

        [Fact]
        public void UEventRefusesListenerChangesWhileInvoking()
        {
            var hitted = new UEvent<int>();
            int sum = 0;
            Action<int> late = x => sum += 100;
            // This listener tries to add another listener while the event is running.
            Action<int> first = x => { sum += x; hitted.Add(late); };
            hitted += first;
            hitted.Invoke(1);
            // The add made during Invoke is refused: only first has run and one listener remains.
            Assert.Equal((1, 1), (sum, hitted.SubscribersCount));
            hitted -= first;
            hitted += late;
            // Outside an invocation the same add succeeds, so 1 + 100 = 101.
            hitted.Invoke(1);
            Assert.Equal(101, sum);
            Action<int> boom = x => throw new TimeoutException();
            hitted += boom;
            // An exception from a listener reaches the caller of Invoke.
            Assert.Throws<TimeoutException>(() => hitted.Invoke(1));
            hitted -= boom;
            var ended = new UEvent();
            Action fail = () => throw new TimeoutException();
            ended.Add(fail);
            Assert.Throws<TimeoutException>(ended.Invoke);
            ended.Remove(fail);
            // Clear called from inside the event's own invocation is refused like any other
            // change.
            ended.Add(ended.Clear);
            ended.Invoke();
            // Each event is left with one listener: late, and the Clear delegate.
            Assert.Equal((1, 1), (hitted.SubscribersCount, ended.SubscribersCount));
        }

        [Fact]
        public void SerializedDictionariesBuildFromTheirLists()
        {
            // The dictionary is built from parallel key and value lists in the JSON.
            var names = JsonUtility.FromJson<UListDictionary<string, int>>("{\"keys\":[\"a\",\"b\"],\"values\":[1,2]}");
            names.Add("c", 3);
            Assert.True(names.Remove("a"));
            Assert.Equal((2, 2), (names["b"], names.Count));
            // This variant reads a list of key/value objects instead.
            var pairs = JsonUtility.FromJson<UPairDictionary<int, float>>("{\"pairs\":[{\"Key\":1,\"Value\":0.5}]}");
            pairs[2] = 1.5f;
            Assert.Equal((0.5f, 1.5f), (pairs[1], pairs[2]));
            var fromInspector = new Dictionary<int, float>();
            // Fills an ordinary dictionary from a list of the kind shown in the inspector.
            fromInspector.AddFromList(new List<IntFloatPair> { new IntFloatPair { Key = 3, Value = 2.5f } });
            Assert.Equal(2.5f, fromInspector[3]);
        }

        [Fact]
        public void LevelDataTransfererPushesPeeksPopsAndClears()
        {
            LevelDataTransferer.Push("Name", "Bot");
            // A second push under the same key replaces the first value.
            LevelDataTransferer.Push("Name", "Ann");
            LevelDataTransferer.Push("Rank", 3);
            // Peek leaves the value and Pop removes it, so the second Pop finds nothing and gives
            // null, not the earlier value.
            Assert.Equal(("Ann", "Ann", null), (LevelDataTransferer.Peek<string>("Name"), LevelDataTransferer.Pop<string>("Name"), LevelDataTransferer.Pop<string>("Name")));
            LevelDataTransferer.Remove("Rank");
            // A missing key gives the type's default, 0 for int.
            Assert.Equal(0, LevelDataTransferer.Peek<int>("Rank"));
            LevelDataTransferer.Push("Rank", 4);
            LevelDataTransferer.Clear();
            Assert.False(LevelDataTransferer.Contains("Rank"));
        }

        [Fact]
        public void CachedLookupsAndFindByName()
        {
            var ship = new GameObject("Ship");
            // The child's name only starts with the name searched for below.
            var deck = Scenes.Child(ship, "Deck_2");
            var sound = deck.AddComponent<AudioSource>();
            AudioSource cache = null;
            // The ref overload stores its result in cache, so later calls can reuse it.
            Assert.Same(sound, ship.transform.GetComponentInChildren(ref cache));
            // Without the exact flag a name that starts with "Deck" matches "Deck_2".
            Assert.Same(sound, ship.transform.GetComponentInChildrenByName<AudioSource>("Deck"));
            // With the exact flag set, "Deck" no longer matches.
            Assert.Null(ship.transform.GetComponentInChildrenByName<AudioSource>("Deck", true));
            Assert.Same(deck, ship.GetChildByName("Deck_2"));
            Assert.Same(sound, ship.GetComponentInTrueChildren<AudioSource>());
        }

        [Fact]
        public void CollidersGiveWorldCornersAndPointTests()
        {
            var box = new GameObject("Box").AddComponent<BoxCollider2D>();
            box.size = new Vector2(2, 2);
            box.offset = new Vector2(1, 0);
            box.transform.position = new Vector3(10, 0);
            box.transform.localScale = new Vector3(2, 1, 1);
            // Local box x from 0 to 2 (offset 1 ± 1), y from -1 to 1; the x scale of 2 gives 0..4,
            // and the position shifts it to 10..14.
            var corners = box.WorldCorners();
            Assert.True(corners[0] == new Vector2(10, -1) && corners[2] == new Vector2(14, 1));
            // 13 is inside 10..14 and 9.5 is left of it.
            Assert.Equal((true, false), (((Collider2D)box).IsPointInside(new Vector2(13, 0.5f)), box.IsPointInside(new Vector2(9.5f, 0))));
            var poly = new GameObject("Poly").AddComponent<PolygonCollider2D>();
            poly.points = new[] { Vector2.zero, new Vector2(0, 2), new Vector2(2, 0) };
            // Right triangle with legs 2 and 2: area 2. (1.5, 1.5) has x + y = 3 > 2, so it lies
            // beyond the hypotenuse.
            Assert.Equal((true, false, 2f), (poly.IsPointInside(new Vector2(0.5f, 0.5f)), poly.IsPointInside(new Vector2(1.5f, 1.5f)), ((Collider2D)poly).Area()));
        }

        [Fact]
        public void ColourVectorAndQuaternionMaths()
        {
            // Alpha 128 is 0x80, written after RGB in the hex tag.
            Assert.Equal("<color=#FF000080>hit</color>", "hit".Colorize(new Color32(255, 0, 0, 128)));
            // Halfway from black to white gives 0.5 in each channel.
            Assert.Equal(0.5f, new Color(0, 0, 0, 1).FromToValue(Color.white, 0.5f).g);
            Assert.Equal(90f, new Vector2(0, 1).Angle360(new Vector2(1, 0)), 3);
            Assert.True(new Vector2(1, 0).Rotate(Mathf.PI / 2) == new Vector2(0, 1));
            var look = Quat2D.Quaternion2DLookRotation(new Vector2(0, 1));
            // The look rotation points the 2D forward along +y, and its up is expected to be -x.
            Assert.True(Quat2D.GetUp(ref look) == new Vector2(-1, 0));
            Assert.True(new Vector2(1, 0).Perpendicular() == new Vector2(0, 1));
            // A quaternion with all four parts 0.5 is a 120° turn about (1,1,1), which cycles x to
            // y, y to z and z to x, so the matrix is a permutation of ones.
            var cycle = new Quaternion(0.5f, 0.5f, 0.5f, 0.5f).ToMatrix4X4();
            Assert.Equal((1f, 1f, 1f, 0f), (cycle.m10, cycle.m21, cycle.m02, cycle.m01));
        }

        [Fact]
        public void FlagsAndInvariantFormatting()
        {
            var seen = new List<Sides>();
            (Sides.Left | Sides.Right).DoForAllFlags<Sides>(seen.Add);
            Assert.Equal(new[] { Sides.Left, Sides.Right }, seen);
            // German formatting would write a comma, so these results show the invariant culture
            // is used.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Assert.Equal(("1.5", "2.25"), (global::Extensions.ToStringInvariant(1.5f), TALVANIX.Extensions.ToStringInvariant(2.25)));
        }

        [Fact]
        public void ToggleAndDropdownSetSilencesOnlyCodeListeners()
        {
            var toggle = new GameObject("Sound", typeof(RectTransform)).AddComponent<Toggle>();
            var dropdown = new GameObject("Level", typeof(RectTransform)).AddComponent<Dropdown>();
            dropdown.options.AddRange(new[] { new Dropdown.OptionData("Easy"), new Dropdown.OptionData("Hard") });
            int heard = 0, own = 0, picked = -1;
            toggle.AddListener(v => heard++);
            toggle.onValueChanged.AddListener(v => own++);
            dropdown.AddListener(v => picked = v);
            // Passing false skips listeners added through the AddListener helper but still fires a
            // listener added directly to onValueChanged.
            toggle.Set(true, false);
            dropdown.Set(1, false);
            Assert.Equal((0, 1, -1), (heard, own, picked));
            toggle.Set(false);
            Click(toggle);
            dropdown.value = 0;
            Assert.Equal((1, 3, 0), (heard, own, picked));
            // RemoveAllListeners drops the direct listener too, which is why own stays at 3
            // afterwards.
            toggle.RemoveAllListeners();
            dropdown.RemoveAllListeners();
            toggle.AddListener(v => heard++);
            dropdown.AddListener(v => picked = v);
            toggle.isOn = false;
            toggle.isOn = true;
            dropdown.value = 1;
            Assert.Equal((2, 3, 1), (heard, own, picked));
        }

        [Fact]
        public void AutocacheButtonHandlesItsButtonsClicks()
        {
            var go = new GameObject("Play", typeof(RectTransform), typeof(Button));
            var clicker = go.AddComponent<Clicker>();
            // The click goes through the Button; the subclass only overrides the handler.
            Click(go.GetComponent<Button>());
            Assert.Equal(1, clicker.Clicks);
        }

        [Fact]
        public void ObjectPoolTakesBackDisabledInstancesAndReusesThem()
        {
            var prefab = Host.NewPrefab("Marker");
            // Requesting a pooled instance by its prefab.
            var first = prefab.GetFromPool();
            // An instance that is merely deactivated is handed out again.
            first.SetActive(false);
            Assert.Same(first, prefab.GetFromPool());
            var second = prefab.GetFromPool();
            Assert.NotSame(first, second);
            // ReturnToPool deactivates the instance, and the next request reuses it.
            second.ReturnToPool();
            Assert.False(second.activeSelf);
            Assert.Same(second, prefab.GetFromPool());
        }

        [Fact]
        public void SimpleAndSpritePoolsHandOutHiddenInstances()
        {
            var prefab = Host.NewPrefab("Miss");
            var stack = new Stack<GameObject>();
            // Prefills the stack with hidden copies of the prefab.
            stack.ExtendPool(prefab, 2, null);
            var a = stack.GetFromPool();
            Assert.True(a.activeSelf && stack.GetFromPool().activeSelf);
            Assert.Equal(10, stack.Count);
            // A returned instance goes on top of the stack, hidden.
            stack.ReturnToPool(a);
            Assert.True(stack.Peek() == a && !a.activeSelf);
            var field = new GameObject("PlacingField");
            // The object stays inactive while its fields are set, so the pool sees them once it is
            // enabled.
            field.SetActive(false);
            var sprites = field.AddComponent<SpritePool>();
            sprites.hitCount = sprites.missCount = 1;
            sprites.HitPrefab = sprites.MissPrefab = prefab;
            sprites.PlacingFieldTransform = field.transform;
            field.SetActive(true);
            var hit = sprites.GetHitInstance();
            // One hit and one miss instance are created under the placing field, giving two
            // children.
            Assert.True(hit.activeSelf && hit.transform.parent == field.transform && field.transform.childCount == 2);
        }

        [Fact]
        public void SingletonsAreFoundUnderRootOrAutocreatedOnce()
        {
            var root = new GameObject("Root");
            // The root is kept inactive so that both RootTransforms are present when activation
            // wakes them.
            root.SetActive(false);
            var kept = Scenes.Child(root, "Scene").AddComponent<RootTransform>();
            Scenes.Child(root, "Copy").AddComponent<RootTransform>();
            var hidden = Scenes.Child(kept.gameObject, "Hidden");
            hidden.AddComponent<AudioSource>();
            hidden.SetActive(false);
            root.SetActive(true);
            // The first one found stays the instance and the duplicate is removed.
            Assert.Same(kept, RootTransform.Instance);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<RootTransform>());
            // The default search includes inactive objects, so the hidden AudioSource is found.
            Assert.Single(RootTransform.FindSceneComponentsOfType<AudioSource>());
            // Passing false leaves out inactive objects, so neither search finds the hidden one.
            Assert.Empty(RootTransform.FindSceneComponentsOfType<AudioSource>(false).Concat<UnityEngine.Object>(RootTransform.FindSceneObjectsOfType<AudioSource>(false)));
            Assert.Equal(new[] { hidden.transform }, RootTransform.GetRoots());
            // Asking for the pool's instance creates one object under a marked name, and only one.
            Assert.Equal("[Singleton]ObjectPool", ObjectPool.Instance.name);
            Assert.Same(ObjectPool.Instance, UnityEngine.Object.FindObjectsOfType<ObjectPool>().Single());
        }

        [Fact]
        public void ShedullerRunsNowOnThePoolOrOnTheNextUpdate()
        {
            // The scheduler needs this component in the scene to run work queued for the next
            // update.
            new GameObject("MonoSync").AddComponent<MonoSyncComponent>();
            int now = 0, onUpdate = 0, poolThread = 0;
            var done = new ManualResetEventSlim();
            Sheduller.Do(() => now++);
            // Runs at once on this thread and then runs the callback: 1 + 1 + 10 = 12.
            Sheduller.Do(() => now++, Sheduller.TypeOfThread.Current, () => now += 10);
            // Scheduling from a pool thread without a thread type queues the work instead of
            // running it there.
            Sheduller.Do(() => { poolThread = Environment.CurrentManagedThreadId; Sheduller.Do(() => onUpdate++); }, Sheduller.TypeOfThread.Pool, done.Set);
            Assert.True(done.Wait(5000) && poolThread != Environment.CurrentManagedThreadId);
            // The queued work has not run yet, because no frame has passed.
            Assert.Equal((12, 0), (now, onUpdate));
            Host.Step();
            Assert.Equal(1, onUpdate);
        }

        [Fact]
        public void KLoggerFiltersKeepsAndFormatsMessages()
        {
            KLogger.Clear();
            // With Warning as the level, plain Log messages are dropped.
            KLogger.LogLevel = KLogger.TypeOfLog.Warning;
            // Only the newest two messages are kept, so the warning falls out once both errors
            // arrive.
            KLogger.MaxMessagesCount = 2;
            KLogger.Log("hidden");
            KLogger.LogWarning("shot {0}", 1);
            KLogger.LogErrorFormat("lost {0}", 2);
            // A null message is written as "null".
            KLogger.LogError((object)null);
            Assert.Equal(new[] { "E/ ALTEVEL: lost 2", "E/ ALTEVEL: null" }, KLogger.Messages);
            // A format index past the argument list throws FormatException.
            Assert.Throws<FormatException>(() => KLogger.LogError("{1}", 0));
        }

        [Fact]
        public void OnScreenLoggerLoadsFromResourcesAndAppliesItsSettings()
        {
            // These values are set before the logger loads, so the check below shows the logger's
            // own settings replace them.
            KLogger.LogLevel = KLogger.TypeOfLog.Error;
            KLogger.IsLogEnabled = false;
            var logger = OnScreenLogger.Instance;
            Assert.Equal("[Resource]Logger", logger.name);
            Assert.Equal((KLogger.TypeOfLog.Debug, true), (KLogger.LogLevel, KLogger.IsLogEnabled));
            Assert.False(logger.gameObject.activeSelf);
        }

        [Fact]
        public void UtilsFormatTimeAndSetUpRenderers()
        {
            // 3725.9 s is 1 h 2 min 5.9 s, and the fraction is dropped; the minute-second form
            // shows 62 minutes as 02.
            Assert.Equal(("01:02:05", "02:05"), (Utils.ToHHMMSS(3725.9f), Utils.ToMMSS(3725f)));
            var mesh = Utils.AddMeshRendererSimple(new GameObject("Mesh"));
            Assert.Equal((false, UnityEngine.Rendering.ShadowCastingMode.Off), (mesh.receiveShadows, mesh.shadowCastingMode));
        }

        [Fact]
        public void TriangulationOfAnOutline()
        {
            var outline = new List<Vector2> { new Vector2(0, 0), new Vector2(0, 2), new Vector2(1, 2), new Vector2(1, 1), new Vector2(2, 1), new Vector2(2, 0) };
            // An L shape of six corners should be cut into four triangles, 12 vertices in all.
            var v = Triangulation.GetVertices(outline);
            Assert.Equal(12, v.Count);
            float area = 0;
            for (int i = 0; i < v.Count; i += 3)
                area += Mathf.Abs(Vector3.Cross(v[i + 1] - v[i], v[i + 2] - v[i]).z) / 2;
            Assert.Equal(3f, area, 4);
        }

        [Fact]
        public void SBNetMessagesRoundTripAndKeepTheirJson()
        {
            var shot = new SBNetMessage<int, int, string, bool>("Field", "Shoot", 3, 4, "Ann", true);
            // Each new message takes the next ID.
            Assert.Equal(shot.ID + 1, new SBNetMessage<int>("Field", "Turn", 1).ID);
            // Parsing the serialized form keeps method, every parameter and the ID.
            var back = new SBNetMessage<int, int, string, bool>(shot.ToJson());
            Assert.Equal(("Shoot", 3, 4, "Ann", true, shot.ID), (back.Method, back.Params0, back.Params1, back.Params2, back.Params3, back.ID));
            const string json = "{ \"Target\":\"Net\", \"Method\":\"Ready\", \"Params\":\"x\" }";
            var received = new SBNetMessage<string>(json);
            // A message parsed from JSON also keeps the exact text it was read from.
            Assert.Equal(("Net", "x", json), (received.Target, received.Params, received.GetOriginalJson()));
        }

        [Fact]
        public void JsonRpcRequestsResultsAndErrorsRoundTrip()
        {
            var request = JsonRpcRequest<int>.FromJson(new JsonRpcRequest<int>("Shoot", 7, 42).ToString());
            // The version field reads back as 2.
            Assert.Equal((2f, "Shoot", 7, 42), (request.JsonRpc, request.Method, request.ID, request.Params));
            var result = JsonRpcResult.FromJSON(new JsonRpcResult("ok", 7).ToString());
            Assert.Equal(("ok", 7), (result.Result, result.ID));
            var error = JsonRpcError.FromJson(new JsonRpcError(JsonRpcErrorObj.MethodNotFound()).ToString()).Error;
            Assert.Equal((-32601, "Method not found"), (error.Code, error.Message));
            // The standard JSON-RPC 2.0 error codes.
            Assert.Equal((-32700, -32600, -32602, -32603, -32099), (JsonRpcErrorObj.ParserError().Code, JsonRpcErrorObj.InvalidRequest().Code,
                JsonRpcErrorObj.InvalidParams().Code, JsonRpcErrorObj.InternalError().Code, JsonRpcErrorObj.ServerError().Code));
            Assert.Equal("{\"ints\":[1,2,3,4,5]}", JsonUtility.ToJson(new JsonTst.xz()));
        }
    }
}
