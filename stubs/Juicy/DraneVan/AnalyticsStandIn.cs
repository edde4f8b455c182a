/*
 * Stands in for the analytics services behind JalvaTix: a concrete AnalyticsManagerBase that keeps
 * the base's log lines and sends nothing anywhere.
 */
using UnityEngine;

namespace Juicy.DraneVan
{
    [DefaultExecutionOrder(-31998)]
    [AddComponentMenu("JalvaTixInternal/AnalyticsStandIn")]
    public class AnalyticsStandIn : global::DraneVan.AnalyticsManagerBase
    {
    }
}
