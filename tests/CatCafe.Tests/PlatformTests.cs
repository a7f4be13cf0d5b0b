/*
 * Exercises the platform-facing layer without loading a scene. It covers saving and loading the
 * error log, turning server replies into mailbox, session and subscription data, the outcome
 * TestTalbefenIAPManager reports for each SKU, Facebook and Twitter sharing through ShareProvider,
 * parsing of native share messages, JsonUtility round trips of instance types, and lookups in an
 * item provider. Each test starts after GameTest.ResetEngine, with a three-byte image file written
 * by the constructor. Share results collect in _results in the order they arrive. Dispose logs
 * both social SDKs out, clears their share error, account name and cancel flag, and resets
 * EngineDriver, so settings on these static types do not carry into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Events;
using CatCafe.Instances;
using CI.HttpClient;
using Facebook.Unity;
using Talbefen.Extensions.Social;
using TwitterKit.Unity;
using UnityEngine;
using UPlatform;
using Xunit;

namespace CatCafe.Tests
{
    /// <summary>Error log, platform replies, test storefront, sharing, save data; no scene.</summary>
    public class PlatformTests : IDisposable
    {
        /// <summary>
        /// Path of the image file written under persistentDataPath by the constructor and passed to
        /// every share call.
        /// </summary>
        readonly string _image;
        /// <summary>
        /// Result names in the order the share callbacks arrive; the tests compare whole sequences,
        /// so both the order and any synchronous callback matter.
        /// </summary>
        readonly List<string> _results = new List<string>();

        public PlatformTests()
        {
            GameTest.ResetEngine();
            _image = Path.Combine(Application.persistentDataPath, "photo.png");
            File.WriteAllBytes(_image, new byte[] { 1, 2, 3 });
        }

        public void Dispose()
        {
            // FB and Twitter are set through static members, so every setting a test may change is
            // undone here before EngineDriver is reset.
            FB.StandInLogOut();
            FB.StandInShareError = null;
            Twitter.StandInLogOut();
            Twitter.StandInAccountName = null;
            Twitter.StandInCancelsCompose = false;
            EngineDriver.Reset();
        }

        /// <summary>
        /// Keeps only the enum name of the result; the message is ignored.
        /// </summary>
        void Result(ShareResult result, string message) { _results.Add(result.ToString()); }

        /// <summary>
        /// Returns the provider's bool. The tests expect false when the share fails at once
        /// (LogInError, InvalidProvider), with the result already in _results. They expect true
        /// when the share is under way, with the result arriving only after EngineDriver runs.
        /// </summary>
        bool Share(SharePlatform platform) { return ShareProvider.ShareLocalImage(platform, _image, "photo.png", "My cafe", "#cats", Result); }

        /// <summary>
        /// Serialises with JsonUtility and reads the JSON back into a new object, so a value
        /// survives only if JsonUtility writes whatever backs it.
        /// </summary>
        static T RoundTrip<T>(T instance) { return JsonUtility.FromJson<T>(JsonUtility.ToJson(instance)); }

        /// <summary>
        /// Position matters, because Store splits this array by index. After the underscore, every
        /// name except Pack_Coins carries the keyword whose outcome the storefront test expects.
        /// </summary>
        static readonly string[] Skus = { "Pack_Coins", "Pack_Cancelled", "Pack_Declined", "Pack_CancelledDuplicate", "Pack_Duplicate", "Pack_InvalidReceipt", "Pack_NoPurchasing", "Sub_PreviousPending", "Sub_Unknown", "Sub_NotInitialised" };

        /// <summary>
        /// Outcomes is keyed by SKU; a later callback for the same SKU overwrites the earlier one.
        /// </summary>
        class Store : ITalbefenStorefront
        {
            public readonly Dictionary<string, string> Outcomes = new Dictionary<string, string>();
            /// <summary>
            /// With the ten SKUs: indices 0–3 are consumables, 4–6 (Skip 4, Take 3) are
            /// non-consumables, and 7–9 (Skip 7) are subscriptions.
            /// </summary>
            public List<string> GetConsumableSkus() { return Skus.Take(4).ToList(); }
            public List<string> GetNonConsumableSkus() { return Skus.Skip(4).Take(3).ToList(); }
            public List<string> GetSubscriptionSkus() { return Skus.Skip(7).ToList(); }
            public void OnPurchaseCompleted(string sku) { Outcomes[sku] = "Completed"; }
            public void OnPurchaseFailed(string sku, IAPErrors error) { Outcomes[sku] = error.ToString(); }
        }

        [Fact]
        public void ErrorLogSavedAndLoadedKeepsBothLatestLast()
        {
            var log = new ErrorInstance();
            log.AddErrorLog(new ErrorHolder("trace 1", "first", LogType.Error));
            log.AddErrorLog(new ErrorHolder("trace 2", "second", LogType.Exception));
            // SaveState writes ErrorInstance.json under persistentDataPath, the file deleted
            // further down.
            Assert.True(log.SaveState());

            var loaded = new ErrorInstance();
            Assert.True(loaded.LoadState());
            Assert.Equal(new[] { "first", "second" }, loaded.Errors.ConvertAll(e => e.Condition));
            // GetLatestError is expected to return the entry added last, not the first.
            Assert.Equal((LogType.Exception, "trace 2"), (loaded.GetLatestError().TypeOfError, loaded.GetLatestError().StackTrace));

            // Once the file is gone, LoadState returns false, and the instance keeps the two
            // entries it already held instead of being cleared.
            File.Delete(Path.Combine(Application.persistentDataPath, "ErrorInstance.json"));
            Assert.False(loaded.LoadState());
            Assert.Equal(2, loaded.Errors.Count);
        }

        [Fact]
        public void MailboxReplyGivesSocialSupportAndCouponItems()
        {
            // The reply uses single-quoted JSON, which the parser is expected to accept. It holds
            // four items with mailType 0, 1, 6 and 3.
            string reply = @"{'mailItems':[{'created_on':100,'id':1,'sender':'Ann','data':{'mailType':0,'giftId':'CAT_003'}},
                {'created_on':101,'id':2,'sender':'Support','data':{'mailType':1,'amount':50,'data':'HC','message':'Sorry'}},
                {'created_on':102,'id':3,'sender':'Shop','data':{'mailType':6,'SPRING':{'giftID':'G1'}}},
                {'created_on':103,'id':4,'sender':'X','data':{'mailType':3}}]}";
            MailboxData received = null;
            // The constructor takes the callback that receives the filled MailboxData.
            var mailbox = new MailboxData(data => received = data);
            mailbox.ProcessResponse(new HttpResponseMessage<string>(HttpStatusCode.OK, reply));

            // A count of 3 means the mailType 3 item is not kept; mailType 0 becomes a
            // SocialMailBody carrying giftId.
            Assert.Equal((false, 3, "CAT_003"), (received.HasErrors(), received.mailItems.Count, ((SocialMailBody)received.mailItems[0].data).giftId));
            var support = new MailboxItemReceivedEventArgs(received.mailItems[1]);
            // In the support mail, the 'data' field becomes ItemType and 'amount' becomes Amount.
            Assert.Equal(("Support", 1, "HC", 50), (support.Sender, support.MailType, support.ItemType, support.Amount));
            var coupons = ((CouponMailBody)received.mailItems[2].data).coupons;
            // The coupon dictionary holds every key of the data object, including mailType, in
            // order; only SPRING has a giftID.
            Assert.Equal(("mailType,SPRING", "G1"), (string.Join(",", coupons.Keys), coupons["SPRING"].giftId));
        }

        [Fact]
        public void RepliesFillFieldsAndBadOrFailedOnesStillCallBack()
        {
            var replies = new List<ReturnedData>();
            // ProcessResponse calls back before returning, so replies[n] is the nth call below;
            // the indexing relies on this.
            new SessionData(replies.Add).ProcessResponse(new HttpResponseMessage<string>(HttpStatusCode.OK, "{'time':1700000000,'version':7}"));
            // The byte body is decoded as UTF-8, and the 'é' in the message checks that non-ASCII
            // text survives.
            new SubscriptionData(replies.Add).ProcessResponse(new HttpResponseMessage<byte[]>(HttpStatusCode.OK, Encoding.UTF8.GetBytes("{'success':true,'message':'Café'}")));
            // A BadRequest with a null body still calls back, with an empty SubscriptionData.
            new SubscriptionData(replies.Add).ProcessResponse(new HttpResponseMessage<byte[]>(HttpStatusCode.BadRequest, null));
            // A truncated body still calls back instead of throwing.
            new MailboxData(replies.Add).ProcessResponse(new HttpResponseMessage<string>(HttpStatusCode.OK, "{'mailItems':[{'id':"));

            var session = (SessionData)replies[0];
            var subscription = (SubscriptionData)replies[1];
            Assert.Equal((1700000000u, 7, true, "Café"), (session.time, session.version, subscription.success, subscription.message));
            var failed = new RemoteErrorEventArgs<ReturnedData>(replies[2]);
            // HasErrors stays false for a failed status alone, whereas the malformed body below
            // sets it.
            Assert.Equal((HttpStatusCode.BadRequest, false, false), (failed.StatusCode, failed.IsSuccessStatusCode, failed.HasErrors));
            var malformed = new CheckMailboxErrorEventArgs((MailboxData)replies[3]);
            Assert.Equal((0, true), (malformed.RemoteData.mailItems.Count, malformed.HasErrors));
            // A parse failure leaves an empty mailItems list and exactly one error code, 5.
            Assert.Equal(new[] { 5 }, malformed.Errors);
        }

        [Fact]
        public void TestStorefrontReportsEachSkuKeywordAfterTheDelay()
        {
            var store = new Store();
            var iap = new GameObject("IAP").AddComponent<TestTalbefenIAPManager>();
            // Outcomes are reported only after this delay has passed in EngineDriver time.
            iap.Delay = 0.5f;
            iap.InitialisePurchasing(store);
            // Pack_Missing appears in none of Store's three lists, so it is expected to report
            // ProductUnavailable.
            string[] skus = Skus.Append("Pack_Missing").ToArray();
            Array.ForEach(skus, iap.PurchaseProduct);

            // 0.4 s is less than the 0.5 s delay, so no outcome has arrived yet.
            EngineDriver.Run(0.4f);
            Assert.Empty(store.Outcomes);
            // A total of 0.6 s passes the delay, and every purchase reports in the same step.
            EngineDriver.Run(0.2f);
            // Pack_CancelledDuplicate gives PurchaseCancelled, not DuplicatePurchase.
            Assert.Equal("Completed PurchaseCancelled PurchaseDeclined PurchaseCancelled DuplicatePurchase InvalidReceipt PurchasingUnavailable PurchasePending UnknownError StoreNotInitialised ProductUnavailable",
                string.Join(" ", skus.Select(sku => store.Outcomes[sku])));
        }

        [Fact]
        public void FacebookShareNeedsLoginThenPostsToTheFeed()
        {
            Assert.False(Share(SharePlatform.Facebook));
            FB.StandInLogIn("public_profile", "publish_actions");
            Assert.True(Share(SharePlatform.Facebook));
            // Only LogInError so far: the successful post reports after the engine runs.
            Assert.Equal(new[] { "LogInError" }, _results);
            EngineDriver.Run(0.1f);
            Assert.Equal(new[] { "LogInError", "Success" }, _results);

            // A platform value with no provider is expected to fail at once with InvalidProvider.
            Assert.False(Share((SharePlatform)7));
            Assert.Equal("InvalidProvider", _results[2]);
        }

        [Fact]
        public void FacebookWithoutPublishPermissionOrWithAServerErrorFails()
        {
            // Logged in without publish_actions, the share ends as Cancelled.
            FB.StandInLogIn("public_profile");
            Share(SharePlatform.Facebook);
            EngineDriver.Run(0.1f);
            // Logging in again with publish_actions while a share error is set gives
            // ServerResponseError instead.
            FB.StandInLogIn("publish_actions");
            FB.StandInShareError = "down";
            Share(SharePlatform.Facebook);
            EngineDriver.Run(0.1f);
            Assert.Equal(new[] { "Cancelled", "ServerResponseError" }, _results);
        }

        [Fact]
        public void TwitterShareLogsInWhenNeededThenComposes()
        {
            // With no login and no account name, the share fails at once with LogInError.
            Assert.False(Share(SharePlatform.Twitter));
            Twitter.StandInAccountName = "kitty";
            // Once an account name is set, calling the Twitter provider directly logs in and
            // composes, with Success after a frame.
            Assert.True(new ShareProviderTwitterUnity().ShareLocalImage(_image, "photo.png", "My cafe", "#cats", Result));
            EngineDriver.Run(0.1f);
            Twitter.StandInCancelsCompose = true;
            Assert.True(Share(SharePlatform.Twitter));
            EngineDriver.Run(0.1f);
            Assert.Equal(new[] { "LogInError", "Success", "Cancelled" }, _results);
        }

        [Fact]
        public void NativeShareMessageParsesToItsParts()
        {
            var callback = new GameObject("ShareCallback").AddComponent<ShareCallbackObject<ShareProviderTwitterUnity>>();
            var received = new List<string>();
            callback.OnResultReceived += (provider, action, result, reason, data) => received.Add(action + "|" + result + "|" + reason + "|" + data);

            // The well-formed message is action-result-Reason:text-Data:text.
            callback.OnResultCallback("tweetcompose-Success-Reason:ok-Data:x");
            // Without a Data part, the action is kept but the result becomes ServerPostError with
            // reason "Invalid format".
            callback.OnResultCallback("tweetcompose-Failed-Reason:a:b");
            // A dash inside the action breaks the split, and every part comes back empty except
            // ServerPostError.
            callback.OnResultCallback("tweet-compose-Success-Reason:ok-Data:x");
            Assert.Equal(new[] { "tweetcompose|Success|ok|x", "tweetcompose|ServerPostError|Invalid format|", "|ServerPostError||" }, received);
        }

        [Fact]
        public void InstanceProxiesRoundTripThroughJsonUtility()
        {
            var t = new DateTime(2026, 12, 14, 9, 30, 0, DateTimeKind.Utc);
            DateTime u = t.AddDays(1), w = t.AddDays(2);
            TimeSpan s = TimeSpan.FromSeconds(90);
            Assert.Equal(t, RoundTrip(new CatInstance { MatchTime = t }).MatchTime);
            // Every DateTime and TimeSpan property is given a different value, so a field swapped
            // in serialisation would fail the tuple check.
            var c = RoundTrip(new CustomerInstance { ArriveTime = t, SessionStartTime = u, CurrentInteractionStartTime = w, TotalInteractionTime = s, NextInteractionTarget = s * 2, TotalSessionTargetTime = s * 3, MaxWaitTime = s * 4 });
            Assert.Equal((t, u, w, s, s * 2, s * 3, s * 4), (c.ArriveTime, c.SessionStartTime, c.CurrentInteractionStartTime, c.TotalInteractionTime, c.NextInteractionTarget, c.TotalSessionTargetTime, c.MaxWaitTime));
            Assert.Equal(s, RoundTrip(new CollectibleInstance(Currency.Hearts, 40, null, "CAT_001", "Ann", s))._timeTaken);
            var f = RoundTrip(new FCMInstance { LastRenewalDate = t, LastBonusCurrencyClaimedDate = u, RenewalCountdownStartTime = w });
            Assert.Equal((t, u, w), (f.LastRenewalDate, f.LastBonusCurrencyClaimedDate, f.RenewalCountdownStartTime));
            var free = new FreeDeliveryTrackerInstance { LastDeliveryArrivedTime = t };
            // Nested provider items and their times are expected to survive the round trip too.
            free.CurrentDeliveries.AddInstance(new DeliveryInstance(null, 2) { DeliveryOpenStartTime = u });
            free = RoundTrip(free);
            Assert.Equal((t, u), (free.LastDeliveryArrivedTime, free.CurrentDeliveries.Items[0].DeliveryOpenStartTime));
            var i = RoundTrip(new InteractionInstance { InteractionStartTime = t, SuspendStartTime = u, ResumeTime = w, InteractionSuspendDuration = s });
            Assert.Equal((t, u, w, s), (i.InteractionStartTime, i.SuspendStartTime, i.ResumeTime, i.InteractionSuspendDuration));

            var goal = new GoalInstance(new GoalItemData { ID = "GOAL_1", Type = GoalType.Photo, VarString = "{'CatIDs':['CAT_001','CAT_003']}" }, t);
            goal = RoundTrip(goal);
            Assert.Equal(t, goal.DayCreated);

            // The round trip is expected to pick the position by placement. Placed keeps (1,2).
            // Unplaced without HasPreDragPosition keeps (1,2). Unplaced with HasPreDragPosition
            // comes back at the pre-drag (5,6).
            var moved = new FurnitureInstance { PositionX = 1, PositionY = 2, preDraggingPositionX = 5, preDraggingPositionY = 6, IsPlaced = true };
            var placed = RoundTrip(moved);
            moved.IsPlaced = false;
            var neverDragged = RoundTrip(moved);
            moved.HasPreDragPosition = true;
            var unplaced = RoundTrip(moved);
            Assert.Equal((5f, 6f, 1f, 2f, 1f, 2f), (unplaced.PositionX, unplaced.PositionY, placed.PositionX, placed.PositionY, neverDragged.PositionX, neverDragged.PositionY));
        }

        [Fact]
        public void ItemInstanceProviderAddsRemovesAndLooksUp()
        {
            var cats = new CatProvider();
            // An empty provider gives null, not an exception.
            Assert.Null(cats.GetRandomUniqueID());
            CatInstance first = cats.AddInstance(new CatInstance { ItemID = "CAT_003" });
            // Adding the same instance again is expected not to add an entry, so four adds leave
            // three items.
            cats.AddInstance(first);
            CatInstance second = cats.AddInstance(new CatInstance { ItemID = "CAT_003" });
            CatInstance other = cats.AddInstance(new CatInstance { ItemID = "CAT_001" });

            // GetByItemID is expected to return the first instance added with that ItemID.
            Assert.Equal((3, first, second), (cats.Items.Count, cats.GetByItemID("CAT_003"), cats.GetByUniqueID(second.InstanceID)));
            Assert.Null(cats.RemoveInstanceForUniqueID("no such id"));
            // RemoveInstanceForUniqueID returns the removed instance, or null for an unknown ID.
            Assert.Same(other, cats.RemoveInstanceForUniqueID(other.InstanceID));
            Assert.Null(cats.GetByItemID("CAT_001"));
            // With two IDs left, 100 draws are expected to hit both.
            var seen = Enumerable.Range(0, 100).Select(i => cats.GetRandomUniqueID()).ToHashSet();
            Assert.Equal(cats.GetAllUniqueIDs().ToHashSet(), seen);
        }
    }
}
