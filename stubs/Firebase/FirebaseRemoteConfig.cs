// Stand-in for Firebase Remote Config: FetchAsync reads one JSON object from the file named by $REMOTE_CONFIG.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }

    public enum FetchFailureReason { Throttled, Error }

    public class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; set; }
        public FetchFailureReason LastFetchFailureReason { get; set; }
        public DateTime FetchTime { get; set; }
        public DateTime ThrottledEndTime { get; set; }
    }

    public readonly struct ConfigValue(string text)
    {
        public string StringValue => text;

        public long LongValue =>
            long.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? l
            : double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && d >= long.MinValue && d <= long.MaxValue ? (long)d
            : 0;

        public double DoubleValue => double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;

        public bool BooleanValue => text.Trim().ToLowerInvariant() is "true" or "1" or "t" or "yes" or "y" or "on";
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> defaults = new Dictionary<string, string>();
        static Dictionary<string, string> active = new Dictionary<string, string>();
        static Dictionary<string, string> fetched;

        public static ConfigSettings Settings { get; set; } = new ConfigSettings();
        public static ConfigInfo Info { get; } = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

        public static void SetDefaults(IDictionary<string, object> values)
        {
            defaults = new Dictionary<string, string>();
            foreach (var pair in values)
                defaults[pair.Key] = pair.Value is bool b ? (b ? "true" : "false") : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Every fetch here either succeeds or fails with Error. It never reports Throttled and
        /// ignores any cache expiration, unlike Firebase Remote Config, which can throttle fetches
        /// made too often.
        /// </summary>
        public static Task FetchAsync()
        {
            Info.LastFetchStatus = LastFetchStatus.Pending;
            return Task.Run(() =>
            {
                var values = ReadFile();
                if (values == null)
                {
                    Info.LastFetchStatus = LastFetchStatus.Failure;
                    Info.LastFetchFailureReason = FetchFailureReason.Error;
                    throw new InvalidOperationException("Remote config fetch failed: REMOTE_CONFIG names no readable JSON object.");
                }
                fetched = values;
                Info.LastFetchStatus = LastFetchStatus.Success;
                Info.FetchTime = DateTime.Now;
            });
        }

        public static bool ActivateFetched()
        {
            if (fetched == null) return false;
            active = fetched;
            fetched = null;
            return true;
        }

        /// <summary>Drops the fetched and active values, as a new run of the app has none. The start's
        /// Boot calls it.</summary>
        public static void Reset()
        {
            active = new Dictionary<string, string>();
            fetched = null;
        }

        public static ConfigValue GetValue(string key) =>
            new ConfigValue(active.TryGetValue(key, out var text) || defaults.TryGetValue(key, out text) ? text : "");

        static Dictionary<string, string> ReadFile()
        {
            string path = Environment.GetEnvironmentVariable("REMOTE_CONFIG");
            if (string.IsNullOrEmpty(path)) return null;
            try
            {
                using var document = JsonDocument.Parse(File.ReadAllText(path));
                if (document.RootElement.ValueKind != JsonValueKind.Object) return null;
                var values = new Dictionary<string, string>();
                foreach (var p in document.RootElement.EnumerateObject())
                    if (p.Value.ValueKind != JsonValueKind.Null)
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
                return values;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
