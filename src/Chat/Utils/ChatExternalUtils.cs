/*
 * Runs the client side of squad chat over HTTP, using Unity WWW requests run as coroutines on the
 * Engine. SubscribeToChannel signs a one-day session for the player's squad channel and fetches
 * it, retrying on failure. Posts and reports are queued as full URLs and sent once a session
 * exists, one per call of PushSquadMessagesTimer. Long pulls fetch a URL the caller supplies,
 * optionally after DelayBetweenChatFetches seconds. Results go out through three events; the
 * subscribe flags, timer IDs and stored coroutine handles are shared state that keeps a second
 * publish timer or pull from starting.
 */
using StaRTS.Chat.Consts;
using StaRTS.Chat.Responses;
using StaRTS.Main.Bootstrap;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Player;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;
using StaRTS.Utils.Json;
using StaRTS.Utils.Scheduling;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Chat.Utils
{
    public class ChatExternalUtils
    {

        /// <summary>
        /// Raised with the session response when a session request succeeds; the request is
        /// disposed once handlers return, so they must read it during the call.
        /// </summary>
        public event SubscribeCallBack SubscribeDelegate;

        /// <summary>
        /// Raised with no arguments after each post or report the server accepts.
        /// </summary>
        public event PublishCallBack PublishDelegate;

        /// <summary>
        /// Raised with every long-pull response, error or not; the request is disposed after
        /// handlers return.
        /// </summary>
        public event LongPullCallBack LongPullDelegate;

        public delegate void SubscribeCallBack(WWW www);
        public delegate void PublishCallBack();
        public delegate void LongPullCallBack(WWW www);

        /// <summary>
        /// Written into the signed session on each Subscribe call, so set it before
        /// SubscribeToChannel.
        /// </summary>
        public ChatType ChannelToSubscribe = ChatType.Alliance;
        private const string PUBLISH_CHAT_STR = "{0}&message={1}";
        private const string REPORT_CHAT_STR = "{0}&message={1}&reported_user_id={2}";
        /// <summary>
        /// Splits a locale such as "fr-FR" so that only the language part is sent.
        /// </summary>
        private string[] localSeparator = new string[]
        {
            "-"
        };
        private const float LANG_CHECK_DELAY = 1f;
        private const float PUBLISH_TIMER_DELAY = 2f;
        /// <summary>
        /// Failures in a row allowed for both session and post requests.
        /// </summary>
        private int retryMaxTry = 3;
        /// <summary>
        /// Zero means no publish timer is running, and StartPublishCoroutine then sends at once.
        /// </summary>
        private uint publishTimerID;
        private string longPullURL = string.Empty;
        private string currentCannelID = string.Empty;
        private int sessionRetryCount;
        private int publishRetryCount;
        /// <summary>
        /// Zero means no locale-wait timer exists, so Subscribe creates at most one.
        /// </summary>
        private uint langCheckTimerID;
        private bool subscribed;
        private bool subscribing;
        /// <summary>
        /// True only while DelayedLongPull is waiting, so UpdateLongPullDelay knows there is a wait
        /// to cut short.
        /// </summary>
        private bool delayedLongPullActive;
        /// <summary>
        /// Handles kept so these coroutines can be stopped and replaced.
        /// </summary>
        private IEnumerator delayedLongPull;
        private IEnumerator pullFromChannel;
        /// <summary>
        /// Seconds to wait before a long pull that is not bypassed; it starts at 5, and zero or
        /// less means pull at once.
        /// </summary>
        public int DelayBetweenChatFetches { get; private set; }
        private SignedChatSession signedChatSession;
        /// <summary>
        /// Complete post and report URLs, sent first in, first out.
        /// </summary>
        private List<string> quedMessages = new List<string>();
        private MonoBehaviour engine;

        /// <summary>
        /// Registers itself as the ChatExternalUtils service and uses the Engine as the
        /// MonoBehaviour that runs all of its coroutines.
        /// </summary>
        public ChatExternalUtils()
        {
            this.DelayBetweenChatFetches = 5;
            Service.Set<ChatExternalUtils>(this);
            this.engine = Service.Get<Engine>();
        }

        public bool Subscribed()
        {
            return this.subscribed;
        }

        public bool Subscribing()
        {
            return this.subscribing;
        }

        public void SubscribeToChannel()
        {
            // Marks an attempt as under way before the locale check, so PushSquadMessagesTimer
            // does not start another while Subscribe waits for the locale.
            this.subscribing = true;
            this.Subscribe(0u, null);
        }

        /// <summary>
        /// Timer-callback signature, with id and cookie unused; it builds the signed session and
        /// starts WaitForSessionInfo, or waits for the locale first.
        /// </summary>
        private void Subscribe(uint id, object cookie)
        {
            Lang lang = Service.Get<Lang>();
            if (lang == null || lang.DotNetLocale == null)
            {
                // Until Lang has a locale, a timer calls Subscribe again after LANG_CHECK_DELAY
                // seconds; the stored ID keeps this to one timer.
                if (this.langCheckTimerID == 0u)
                {
                    this.langCheckTimerID = Service.Get<ViewTimerManager>().CreateViewTimer(LANG_CHECK_DELAY, true, new TimerDelegate(this.Subscribe), null);
                }
                return;
            }
            if (this.langCheckTimerID != 0u)
            {
                Service.Get<ViewTimerManager>().KillViewTimer(this.langCheckTimerID);
                this.langCheckTimerID = 0u;
            }
            // Keeps the text before the first "-": "fr-FR" gives "fr", and a locale starting with
            // "-" gives an empty string, which falls back to "en".
            string language = lang.DotNetLocale.Split(this.localSeparator, StringSplitOptions.None)[0];
            if (string.IsNullOrEmpty(language))
            {
                language = "en";
            }
            uint now = ChatTimeConversionUtils.ConvertToUnixTimestamp();
            CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
            // Requires the current player to have a squad, whose channel ID is signed into the
            // session.
            this.currentCannelID = currentPlayer.Squad.ChatChannelID;
            // The session expires 86400 seconds, one day, after the current Unix time, passed as a
            // string.
            this.signedChatSession = new SignedChatSession(currentPlayer.PlayerId, this.currentCannelID, language, currentPlayer.PlayerName, (now + 86400u).ToString(), this.ChannelToSubscribe);
            string url = "https://chat-manager.example/chat/v1/starts/getChannel?session=" + ChatTokenMaker.GetSessionString(this.signedChatSession.ToString(), "<chat-session-secret>");
            this.engine.StartCoroutine(this.WaitForSessionInfo(url));
        }

        /// <summary>
        /// Stops any waiting or running long pull, clears both subscribe flags and drops every
        /// event handler, so listeners must add themselves again. Queued posts and the publish
        /// timer are left as they are.
        /// </summary>
        public void CloseCurrentChannel()
        {
            if (this.delayedLongPull != null)
            {
                this.engine.StopCoroutine(this.delayedLongPull);
            }
            if (this.pullFromChannel != null)
            {
                this.engine.StopCoroutine(this.pullFromChannel);
            }
            this.subscribed = false;
            this.subscribing = false;
            this.SubscribeDelegate = null;
            this.PublishDelegate = null;
            this.LongPullDelegate = null;
        }

        private IEnumerator WaitForSessionInfo(string url)
        {
            WWW www = new WWW(url);
            WWWManager.Add(www);
            yield return www;
            // If the WWWManager no longer holds the request, the coroutine ends here without
            // changing state or disposing the request.
            if (!WWWManager.Remove(www))
            {
                yield break;
            }
            if (www.error == null)
            {
                this.sessionRetryCount = 0;
                this.subscribing = false;
                this.subscribed = true;
                if (this.SubscribeDelegate != null)
                {
                    this.SubscribeDelegate(www);
                }
                // Sends any posts that were queued while the session was being opened.
                this.PushSquadMessagesTimer(0u, null);
            }
            else
            {
                this.sessionRetryCount++;
                // The first retryMaxTry failures in a row are retried at once.
                if (this.sessionRetryCount <= this.retryMaxTry)
                {
                    Service.Get<Logger>().Warn("Chat: cannot start session: " + www.error);
                    this.SubscribeToChannel();
                }
                else
                {
                    // Out of retries: the next subscribe or post opens the session again.
                    this.subscribing = false;
                }
            }
            www.Dispose();
        }

        /// <summary>
        /// A waiting delayed pull is cancelled and the pull starts at once; the new delay applies
        /// from the next LongPullFromChannel call.
        /// </summary>
        public void UpdateLongPullDelay(int delay)
        {
            this.DelayBetweenChatFetches = delay;
            if (this.delayedLongPullActive)
            {
                this.engine.StopCoroutine(this.delayedLongPull);
                this.TriggerPullCoroutine();
            }
        }

        /// <summary>
        /// Needs signedChatSession, so Subscribe must have built a session first; the escaped
        /// message and the reported ID become query parameters, and the URL is queued like a post.
        /// </summary>
        public void ReportUserMessage(string msg, string reportedID)
        {
            string url = "https://chat-manager.example/chat/v1/starts/reportUser?session=" + ChatTokenMaker.GetSessionString(this.signedChatSession.ToString(), "<chat-session-secret>");
            msg = WWW.EscapeURL(msg);
            url = string.Format(REPORT_CHAT_STR, url, msg, reportedID);
            this.StartPublishCoroutine(url);
        }

        /// <summary>
        /// Same session precondition as ReportUserMessage; the escaped message becomes the message
        /// parameter.
        /// </summary>
        public void PublishToChannel(string msg)
        {
            string url = "https://chat-manager.example/chat/v1/starts/postMessage?session=" + ChatTokenMaker.GetSessionString(this.signedChatSession.ToString(), "<chat-session-secret>");
            msg = WWW.EscapeURL(msg);
            url = string.Format(PUBLISH_CHAT_STR, url, msg);
            this.StartPublishCoroutine(url);
        }

        private void StartPublishCoroutine(string url)
        {
            this.quedMessages.Add(url);
            // With no publish timer running the post goes out right away; otherwise the timer
            // reaches it in queue order.
            if (this.publishTimerID == 0u)
            {
                this.PushSquadMessagesTimer(0u, null);
            }
        }

        /// <summary>
        /// Called directly and as the publish-timer callback, and sends at most one queued URL per
        /// call. Without a session it starts one, unless one is under way, and leaves the queue for
        /// WaitForSessionInfo to flush; without a squad nothing is sent. The first send starts a
        /// PUBLISH_TIMER_DELAY timer that calls back here, and a call that finds the queue empty
        /// kills it.
        /// </summary>
        public void PushSquadMessagesTimer(uint id, object cookie)
        {
            if (this.quedMessages.Count > 0)
            {
                if (!this.subscribed)
                {
                    if (!this.subscribing)
                    {
                        this.SubscribeToChannel();
                    }
                    return;
                }
                CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
                if (currentPlayer.Squad != null)
                {
                    if (this.publishTimerID == 0u)
                    {
                        this.publishTimerID = Service.Get<ViewTimerManager>().CreateViewTimer(PUBLISH_TIMER_DELAY, true, new TimerDelegate(this.PushSquadMessagesTimer), null);
                    }
                    this.engine.StartCoroutine(this.WaitForPublishInfo(this.quedMessages[0]));
                    this.quedMessages.RemoveAt(0);
                }
            }
            else
            {
                this.KillPublishTimer();
            }
        }

        /// <summary>
        /// Zeroing the ID lets the next post be sent straight away.
        /// </summary>
        private void KillPublishTimer()
        {
            if (this.publishTimerID != 0u)
            {
                Service.Get<ViewTimerManager>().KillViewTimer(this.publishTimerID);
                this.publishTimerID = 0u;
            }
        }

        /// <summary>
        /// Sends one post or report URL; success resets the retry count and raises PublishDelegate,
        /// and a failure past the limit is only counted.
        /// </summary>
        private IEnumerator WaitForPublishInfo(string url)
        {
            WWW www = new WWW(url);
            WWWManager.Add(www);
            yield return www;
            // As in WaitForSessionInfo, a request the WWWManager no longer holds ends the
            // coroutine untouched.
            if (!WWWManager.Remove(www))
            {
                yield break;
            }
            if (www.error == null)
            {
                this.publishRetryCount = 0;
                if (this.PublishDelegate != null)
                {
                    this.PublishDelegate();
                }
            }
            else
            {
                this.publishRetryCount++;
                // The post was already taken off the queue, so it is sent again here, up to
                // retryMaxTry failures in a row.
                if (this.publishRetryCount <= this.retryMaxTry)
                {
                    Service.Get<Logger>().Warn("Chat: cannot publish: " + www.error);
                    this.engine.StartCoroutine(this.WaitForPublishInfo(url));
                }
            }
            www.Dispose();
        }

        /// <summary>
        /// Stores the URL for TriggerPullFromChannel. Unless bypassDelay is set or the delay is
        /// zero or less, any pending wait is replaced, so with a delay of 5 the request starts 5
        /// seconds after the last call.
        /// </summary>
        public void LongPullFromChannel(string url, bool bypassDelay)
        {
            this.longPullURL = url;
            if (!bypassDelay && DelayBetweenChatFetches > 0)
            {
                if (this.delayedLongPull != null)
                {
                    this.engine.StopCoroutine(this.delayedLongPull);
                }
                this.delayedLongPull = this.DelayedLongPull(this.DelayBetweenChatFetches);
                this.engine.StartCoroutine(this.delayedLongPull);
                return;
            }
            this.TriggerPullCoroutine();
        }

        public IEnumerator DelayedLongPull(int waitTime)
        {
            // Set before waiting, so UpdateLongPullDelay can find and cancel this wait.
            this.delayedLongPullActive = true;
            yield return new WaitForSeconds(waitTime);
            this.TriggerPullCoroutine();
        }

        /// <summary>
        /// Clears the waiting flag and stops any pull still in flight, so that only one pull runs
        /// at a time.
        /// </summary>
        public void TriggerPullCoroutine()
        {
            this.delayedLongPullActive = false;
            if (this.pullFromChannel != null)
            {
                this.engine.StopCoroutine(this.pullFromChannel);
            }
            this.pullFromChannel = this.TriggerPullFromChannel();
            this.engine.StartCoroutine(this.pullFromChannel);
        }

        public IEnumerator TriggerPullFromChannel()
        {
            // Reads longPullURL when the coroutine starts, so a later LongPullFromChannel call
            // does not alter a request already made.
            WWW www = new WWW(this.longPullURL);
            WWWManager.Add(www);
            yield return www;
            if (!WWWManager.Remove(www))
            {
                yield break;
            }
            if (this.LongPullDelegate != null)
            {
                this.LongPullDelegate(www);
            }
            www.Dispose();
        }
    }
}
