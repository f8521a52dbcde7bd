/*
 * Exercises the game's ad and purchase code by building the objects a scene would hold and driving
 * them through activation, clicks, taps and simulated time from Host. Checks read three places:
 * which ad types the Unity provider began (collected in began), what KLogger recorded, and what
 * EncryptedPrefs kept. Most tests call AdManagerWith first, so an AdManager with its providers is
 * active before any widget or ShowAd call runs. Purchase tests clear Purchaser's static store
 * fields first and capture what it writes to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Altevel;
using Example;
using TALVANIX;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AdsTests : WorldTest
    {
        /// <summary>
        /// Ad types in the order the Unity provider raised AdBegan. That provider is the only one
        /// hooked, so ads begun through any other provider never appear here.
        /// </summary>
        readonly List<TypeOfAd> began = new List<TypeOfAd>();

        /// <summary>
        /// xUnit builds a new instance per test, so clearing the shared KLogger here gives each
        /// test an empty log to search.
        /// </summary>
        public AdsTests() { KLogger.Clear(); }

        /// The scene's ad manager object with its providers, in the given order, activated as a load does.
        UnityAdProvider AdManagerWith(params Type[] others)
        {
            // The root stays inactive while components are added, so no component's enable code
            // runs until every provider is attached. The "menu" tag gets a 30 s interval, and
            // later tests wait 30 s for that tag to relax.
            var root = new GameObject("AdManager");
            root.SetActive(false);
            root.AddComponent<AdManager>().ShowTimings.Add(new AdManager.AdTagTiming { Tag = "menu", Interval = 30f });
            foreach (var t in others) root.AddComponent(t);
            // The Unity provider is added after the requested ones, so it is always last. Its
            // AdBegan is hooked before activation, so an ad begun during enable is still recorded.
            var unity = root.AddComponent<UnityAdProvider>();
            unity.AdBegan += (p, t) => began.Add(t);
            root.SetActive(true);
            return unity;
        }

        static T Ui<T>(bool active = true) where T : Component
        {
            // The RectTransform comes with the object. Setting the active flag before AddComponent
            // lets a test pass false and set the component's fields before its enable code runs.
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            go.SetActive(active);
            return go.AddComponent<T>();
        }

        /// Purchaser keeps its store in static fields: cleared as a fresh start of the app has them.
        static Purchaser NewPurchaser(GameObject go)
        {
            // Both fields are looked up by name. If either is renamed, GetField returns null and
            // SetValue throws, failing the test at setup.
            foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
                typeof(Purchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return go.AddComponent<Purchaser>();
        }

        /// What the action wrote with Debug.Log.
        static string Console(Action action)
        {
            // The old writer is restored in finally, so an action that throws does not leave later
            // output redirected.
            var old = System.Console.Out;
            var text = new StringWriter();
            System.Console.SetOut(text);
            try { action(); } finally { System.Console.SetOut(old); }
            return text.ToString();
        }

        [Fact]
        public void AutoAdShowsOnEnableAfterItsDelayInUnscaledTimeAndOnDisable()
        {
            AdManagerWith();
            var auto = Ui<GuiAdAuto>(false);
            auto.Delay = 2f;
            // Time is frozen with timeScale 0, so the 2 s delay must count unscaled time. After
            // 1.9 s no ad has begun; after 2.1 s exactly one has. With ShowOnDisable set,
            // deactivating begins a second ad at once.
            Time.timeScale = 0f;
            auto.gameObject.SetActive(true);
            Host.Run(1.9f);
            Assert.Empty(began);
            Host.Run(0.2f);
            Assert.Single(began);
            auto.ShowOnDisable = true;
            auto.gameObject.SetActive(false);
            Assert.Equal(2, began.Count);
        }

        [Fact]
        public void ManualAdButtonIsUsableOnlyWhileAdReadyAndTagRelaxed()
        {
            AdManagerWith();
            var manual = Ui<GuiAdManual>(false);
            manual.AdTag = "menu";
            manual.gameObject.SetActive(true);
            var button = manual.GetComponent<Button>();
            // Trace: the button starts interactable. A click begins one ad, which leaves "menu"
            // unrelaxed and the button off. Thirty seconds later (the tag's interval) it is on
            // again. After AdvertisementHost.Reset() it goes off within 0.2 s.
            Assert.True(button.interactable);
            Click(button);
            Assert.Single(began);
            Assert.False(button.interactable);
            Host.Run(30f);
            Assert.True(button.interactable);
            UnityEngine.Advertisements.AdvertisementHost.Reset();
            Host.Run(0.2f);
            Assert.False(button.interactable);
            (manual.IsInteractionManaged, button.interactable) = (false, true);
            // With IsInteractionManaged cleared and the button forced on, a disable and enable
            // cycle plus 0.2 s leaves it on, so the widget no longer drives interactable.
            manual.gameObject.SetActive(false);
            manual.gameObject.SetActive(true);
            Host.Run(0.2f);
            Assert.True(button.interactable);
        }

        [Fact]
        public void RandomAdShowsOnClickOnlyWithItsProbability()
        {
            AdManagerWith();
            var random = Ui<GuiAdManualRandom>();
            // Probability 0 over 20 clicks must never begin an ad, and probability 1 must begin
            // one on the first click. This pins both ends of the range.
            random.Probability = 0f;
            for (int i = 0; i < 20; i++) Click(random.GetComponent<Button>());
            Assert.Empty(began);
            random.Probability = 1f;
            Click(random.GetComponent<Button>());
            Assert.Single(began);
        }

        [Fact]
        public void BannerShowsAndHidesThroughTheBannerProvider()
        {
            AdManagerWith(typeof(AppodealAdProvider));
            var banner = Ui<GuiAdBanner>();
            banner.gameObject.SetActive(false);
            // Showing on enable and hiding on disable each write this message once, hence exactly
            // two.
            Assert.Equal(2, KLogger.Messages.FindAll(m => m.Contains("'APPODEAL' is not defined")).Count);
        }

        [Fact]
        public void RateOrMoreGamesSwapsItsObjectsByAdAvailability()
        {
            AdManagerWith(typeof(AppodealAdProvider));
            var swap = Ui<GuiRateOrMoreGames>(false);
            swap.HasAdObject = new GameObject("HasAd");
            swap.NoAdObject = new GameObject("NoAd");
            swap.PrefferedNetwork = TypeOfAdNetwork.Appodeal;
            swap.ShowOnlyPreffered = true;
            swap.gameObject.SetActive(true);
            Assert.False(swap.HasAdObject.activeSelf);
            Assert.True(swap.NoAdObject.activeSelf);
            // The checks above showed NoAd while only Appodeal was accepted. Dropping that
            // restriction lets the swap find an available ad within 0.2 s and turn HasAd on.
            swap.ShowOnlyPreffered = false;
            Host.Run(0.2f);
            Assert.True(swap.HasAdObject.activeSelf);
            Assert.False(swap.NoAdObject.activeSelf);
        }

        [Fact]
        public void DemoButtonsShowARewardedAndAnInterstitialAd()
        {
            AdManagerWith();
            Ui<GuiAdDemo>();
            // Taps are in screen pixels at 30% of the width. The one at 5% of the height hits the
            // rewarded button and the one at 20% the interstitial button, as the expected order
            // shows.
            Scenes.Tap(new Vector2(0.3f * Screen.width, 0.05f * Screen.height));
            Scenes.Tap(new Vector2(0.3f * Screen.width, 0.2f * Screen.height));
            Assert.Equal(new[] { TypeOfAd.Rewarded, TypeOfAd.Interstitial }, began);
        }

        [Fact]
        public void UnityProviderShowsThroughUnityAdsAndRaisesItsEventsFromTheResult()
        {
            var unity = AdManagerWith();
            var ended = new List<TypeOfAd>();
            string reward = "";
            unity.AdEnded += (p, t) => ended.Add(t);
            unity.RewardedCompleted += (p, amount, info) => reward += info;
            // Both calls return true, and began and ended list the same types in the same order.
            // The info strings of all RewardedCompleted events, joined together, must equal
            // "UnityRewarded".
            Assert.True(unity.ShowAd(TypeOfAd.Interstitial) && unity.ShowAd(TypeOfAd.Rewarded));
            Assert.Equal(new[] { TypeOfAd.Interstitial, TypeOfAd.Rewarded }, began);
            Assert.Equal(began, ended);
            Assert.Equal("UnityRewarded", reward);
        }

        [Fact]
        public void AdManagerShowsThroughAProviderWithAnAdHonouringTagTimingAndTheRemoveAdsFlag()
        {
            AdManagerWith(typeof(CbAdProvider), typeof(AppodealAdProvider));
            // The call with the trailing true begins nothing. The same call without it begins one
            // ad, recorded through the Unity provider, and "'CB' is not defined" is logged along
            // the way.
            AdManager.Instance.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Chartboost, "menu", true);
            Assert.Empty(began);
            AdManager.Instance.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Chartboost, "menu");
            Assert.Single(began);
            Assert.Contains(KLogger.Messages, m => m.Contains("'CB' is not defined"));
            // A second "menu" interstitial right after the first is held back because the tag has
            // not relaxed; 30 s later it has.
            AdManager.Instance.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.UnityAds, "menu");
            Assert.Single(began);
            Assert.False(AdManager.Instance.IsRelaxed("menu"));
            Host.Run(30f, 0.5f);
            Assert.True(AdManager.Instance.IsRelaxed("menu"));
            // With IsAdDisabled set, the interstitial is skipped but the untagged rewarded ad
            // still begins, leaving exactly two entries.
            EncryptedPrefs.SetBool("IsAdDisabled", true);
            AdManager.Instance.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.UnityAds, "menu");
            AdManager.Instance.ShowAd(TypeOfAd.Rewarded, TypeOfAdNetwork.UnityAds);
            Assert.Equal(new[] { TypeOfAd.Interstitial, TypeOfAd.Rewarded }, began);
        }

        [Fact]
        public void RemoveAdsOfferEveryCooldownGamesElseRateUs()
        {
            var offers = Ui<GuiButtonController>(false);
            offers.DisableAdButton = Ui<Image>(false).gameObject;
            offers.RateUsButton = Ui<Text>(false).gameObject;
            // Worked number: 3 + 1 single games and 1 hotseat game make 5. So the remove-ads offer
            // shows, and 5 is stored under LastTimeAdDisablerOfferWas. Reopening with no new games
            // shows Rate Us instead.
            EncryptedPrefs.Set("PlayerStat" + TypeOfGame.Single, new PlayerStat { Victories = 3, Defeats = 1 });
            EncryptedPrefs.Set("PlayerStat" + TypeOfGame.Hotseat, new PlayerStat { Victories = 1 });
            offers.gameObject.SetActive(true);
            Assert.True(offers.DisableAdButton.activeSelf);
            Assert.False(offers.RateUsButton.activeSelf);
            Assert.Equal(5, EncryptedPrefs.GetInt("LastTimeAdDisablerOfferWas"));
            // The offer is switched off by hand first, so the next check shows whether the
            // controller turns it back on.
            offers.DisableAdButton.SetActive(false);
            offers.gameObject.SetActive(false);
            offers.gameObject.SetActive(true);
            Assert.False(offers.DisableAdButton.activeSelf);
            Assert.True(offers.RateUsButton.activeSelf);
        }

        [Fact]
        public void TurningOffAdChanceShowsByChanceUnlessAdsAreOff()
        {
            var chance = Ui<GuiTurningOffAdChance>(false);
            // On enable, a chance of -1 makes the object deactivate itself and 100 keeps it
            // active. Once IsAdDisabled is set, it deactivates even at 100.
            chance.ChanceOfShowing = -1f;
            chance.gameObject.SetActive(true);
            Assert.False(chance.gameObject.activeSelf);
            chance.ChanceOfShowing = 100f;
            chance.gameObject.SetActive(true);
            Assert.True(chance.gameObject.activeSelf);
            EncryptedPrefs.SetBool("IsAdDisabled", true);
            chance.gameObject.SetActive(false);
            chance.gameObject.SetActive(true);
            Assert.False(chance.gameObject.activeSelf);
        }

        [Fact]
        public void RewardedTutorialHintShowsUntilClosedWhenButtonUsableAndTutorialsDone()
        {
            // All three tutorial flags are set, so only the button state and the earlier close
            // decide whether the hint shows.
            foreach (var key in new[] { "IsWinTutorialWasShown", "IsSecondWinTutorialWasShown", "IsLoseTutorialWasShown" })
                EncryptedPrefs.SetBool(key, true);
            // Run 0: the button is not interactable and the hint stays hidden. Run 1: it is
            // interactable, the hint shows, and ShowTutorial(false) closes it. Run 2: it is
            // interactable, but the hint stays hidden because it was closed in run 1.
            for (int run = 0; run < 3; run++)
            {
                var root = new GameObject("Menu", typeof(RectTransform));
                root.SetActive(false);
                var hint = new GameObject("Hint");
                var button = root.AddComponent<Button>();
                button.interactable = run != 0;
                root.AddComponent<TutorialRewardedButton>().RewardedButtonTutorial = hint;
                hint.SetActive(false);
                root.SetActive(true);
                Host.Step();
                Assert.Equal(run == 1, hint.activeSelf);
                if (run == 1) root.GetComponent<TutorialRewardedButton>().ShowTutorial(false);
            }
        }

        [Fact]
        public void StoresRefuseUnpaidPurchasesAndNothingChanges()
        {
            var menu = new GameObject("RemoveAds", typeof(RectTransform));
            var purchaser = NewPurchaser(menu);
            var store = menu.AddComponent<AltevelStore>();
            var gui = menu.AddComponent<GuiPurchaser>();
            // One Host.Step lets the purchaser initialise. With approval not switched on here,
            // both Purchaser and AltevelStore report PaymentDeclined, and the flag and the
            // GuiPurchaser object stay as they were.
            Host.Step();
            var log = Console(purchaser.BuyNonConsumable);
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'nonconsumable', PurchaseFailureReason: PaymentDeclined", log);
            store.PurchaseAdRemover();
            Assert.Contains("D/ ALTEVEL: OnPurchaseFailed: PaymentDeclined", KLogger.Messages);
            Assert.False(EncryptedPrefs.GetBool("IsAdDisabled"));
            Assert.True(gui.gameObject.activeSelf);
        }

        [Fact]
        public void ApprovedRemoveAdsPurchaseSetsTheFlagAndStopsInterstitialsAndBanners()
        {
            AdManagerWith(typeof(AppodealAdProvider));
            var button = Ui<Button>();
            button.gameObject.AddComponent<GuiPurchaser>();
            button.onClick.AddListener(button.gameObject.AddComponent<AltevelStore>().PurchaseAdRemover);
            // With purchases approved, the click buys the ad remover. The flag is set, this
            // button's GuiPurchaser hides its object, and a GuiPurchaser created afterwards hides
            // itself at once.
            PurchasingHost.ApprovePurchases = true;
            Click(button);
            Assert.True(EncryptedPrefs.GetBool("IsAdDisabled"));
            Assert.False(button.gameObject.activeSelf);
            Assert.False(Ui<GuiPurchaser>().gameObject.activeSelf);
            // The log is cleared, so an empty log proves the new banner made no show attempt.
            // After that, interstitials are skipped and only the rewarded ad begins.
            KLogger.Clear();
            Ui<GuiAdBanner>();
            Assert.Empty(KLogger.Messages);
            AdManager.Instance.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Any);
            AdManager.Instance.ShowAd(TypeOfAd.Rewarded, TypeOfAdNetwork.Any);
            Assert.Equal(new[] { TypeOfAd.Rewarded }, began);
        }

        [Fact]
        public void PurchaserRefusesBeforeInitializationAndUnknownProducts()
        {
            var purchaser = NewPurchaser(new GameObject("Store"));
            // Before the first Host.Step the store is not initialised, so the buy is refused.
            Assert.Contains("BuyProductID FAIL. Not initialized.", Console(purchaser.BuyNonConsumable));
            Host.Step();
            // The static product id is swapped after initialisation, so "coins" is refused even
            // with approval and ProcessPurchase never runs. The finally block restores the id
            // because every test shares the field.
            var id = Purchaser.kProductIDConsumable;
            Purchaser.kProductIDConsumable = "coins";
            try
            {
                PurchasingHost.ApprovePurchases = true;
                var log = Console(purchaser.BuyConsumable);
                Assert.Contains("BuyProductID: FAIL. Not purchasing product", log);
                Assert.DoesNotContain("ProcessPurchase", log);
            }
            finally { Purchaser.kProductIDConsumable = id; }
        }
    }
}
