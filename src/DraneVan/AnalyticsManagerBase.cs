/*
 * Gives overridable analytics hooks for custom events, round start and end, and product
 * deliveries; each default body only writes a log line through JalvaTixLog, so subclasses override
 * them to forward the data.
 */
using Juicy;
using UnityEngine;

namespace DraneVan
{
    /// <summary>
    /// The negative order runs this component's Unity callbacks ahead of scripts on the default
    /// order of zero.
    /// </summary>
    [DefaultExecutionOrder(-31998)]
    [AddComponentMenu("JalvaTixInternal/AnalyticsManagerBase")]
    public abstract class AnalyticsManagerBase : MonoBehaviour
    {
        public virtual void SendEvent(string eventName, params EventProperty[] eventProperties)
        {
            JalvaTixLog.Log(EventProperty.AddToString($"AnalyticsManagerBase : this = {this} : SendEvent : eventName = {eventName}", eventProperties));
        }

        public virtual void NotifyGameStart(int level)
        {
            JalvaTixLog.Log($"AnalyticsManagerBase : this = {this} : GameStart : level = {level}");
        }

        public virtual void NotifyGameEnd(int score, bool success, int level, float gameDurationInSeconds, int gamesCount)
        {
            JalvaTixLog.Log($"AnalyticsManagerBase : this = {this} : GameEnd : score = {score} | success = {success} | level = {level} | gameDurationInSeconds {gameDurationInSeconds} | gamesCount = {gamesCount}");
        }

        public virtual void NotifyProductDelivery(ProductSummary productSummary)
        {
            // productSummary must not be null, because its productId is read for the message.
            JalvaTixLog.Log($"AnalyticsManagerBase : this = {this} : NotifyProductDelivery : productId = {productSummary.productId}");
        }
    }
}
