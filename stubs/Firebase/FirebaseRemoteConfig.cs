/*
 * Stands in for Firebase Remote Config (namespace Firebase.RemoteConfig), with only the members
 * that FirebaseRemoteConfigManager calls. SetDefaults replaces the default values. FetchAsync reads
 * the parameters as one JSON object from the file named by the environment variable REMOTE_CONFIG;
 * when that is unset, or the file can't be read or parsed, the fetch fails with
 * LastFetchStatus.Failure and FetchFailureReason.Error. ActivateFetched makes the fetched values
 * active, and GetValue returns the active value, else the default. Every value is kept as text and
 * read in the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public enum FetchFailureReason
    {
        Invalid,
        Throttled,
        Error
    }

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

    public struct ConfigValue
    {
        private readonly string text;

        public ConfigValue(string text)
        {
            this.text = text;
        }

        public string StringValue
        {
            get { return text ?? ""; }
        }

        public long LongValue
        {
            get
            {
                long l;
                if (long.TryParse(StringValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                {
                    return l;
                }
                double d;
                if (double.TryParse(StringValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                    && !double.IsNaN(d) && !double.IsInfinity(d) && d >= long.MinValue && d <= long.MaxValue)
                {
                    return (long)d;
                }
                return 0;
            }
        }

        public double DoubleValue
        {
            get
            {
                double d;
                if (double.TryParse(StringValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
                return 0;
            }
        }

        public bool BooleanValue
        {
            get
            {
                switch (StringValue.Trim().ToLowerInvariant())
                {
                    case "true":
                    case "1":
                    case "t":
                    case "yes":
                    case "y":
                    case "on":
                        return true;
                    default:
                        return false;
                }
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        private const string FileVariable = "REMOTE_CONFIG";

        private static readonly object gate = new object();

        private static Dictionary<string, string> defaults = new Dictionary<string, string>();
        private static Dictionary<string, string> fetched;
        private static Dictionary<string, string> active = new Dictionary<string, string>();

        private static ConfigSettings settings = new ConfigSettings();
        private static ConfigInfo info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

        public static ConfigSettings Settings
        {
            get { return settings; }
            set { settings = value ?? new ConfigSettings(); }
        }

        public static ConfigInfo Info
        {
            get
            {
                lock (gate)
                {
                    return new ConfigInfo
                    {
                        LastFetchStatus = info.LastFetchStatus,
                        LastFetchFailureReason = info.LastFetchFailureReason,
                        FetchTime = info.FetchTime,
                        ThrottledEndTime = info.ThrottledEndTime
                    };
                }
            }
        }

        public static void SetDefaults(IDictionary<string, object> defaultsToSet)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (defaultsToSet != null)
            {
                foreach (var pair in defaultsToSet)
                {
                    values[pair.Key] = ToText(pair.Value);
                }
            }
            lock (gate)
            {
                defaults = values;
            }
        }

        public static Task FetchAsync()
        {
            lock (gate)
            {
                info.LastFetchStatus = LastFetchStatus.Pending;
            }

            // As with the real service, a failed fetch ends as a faulted task, and Info tells why.
            return Task.Run(() =>
            {
                Dictionary<string, string> values = ReadFile();
                lock (gate)
                {
                    if (values == null)
                    {
                        info.LastFetchStatus = LastFetchStatus.Failure;
                        info.LastFetchFailureReason = FetchFailureReason.Error;
                    }
                    else
                    {
                        fetched = values;
                        info.LastFetchStatus = LastFetchStatus.Success;
                        info.FetchTime = DateTime.Now;
                    }
                }
                if (values == null)
                {
                    throw new InvalidOperationException("Remote config fetch failed: set " + FileVariable + " to a readable JSON object file.");
                }
            });
        }

        public static bool ActivateFetched()
        {
            lock (gate)
            {
                if (fetched == null)
                {
                    return false;
                }
                active = fetched;
                fetched = null;
                return true;
            }
        }

        public static ConfigValue GetValue(string key)
        {
            lock (gate)
            {
                string text;
                if (key != null && active.TryGetValue(key, out text))
                {
                    return new ConfigValue(text);
                }
                if (key != null && defaults.TryGetValue(key, out text))
                {
                    return new ConfigValue(text);
                }
                return new ConfigValue("");
            }
        }

        /// <summary>
        /// Returns null when the variable is unset or the file can't be read or parsed as one
        /// JSON object.
        /// </summary>
        private static Dictionary<string, string> ReadFile()
        {
            string path = Environment.GetEnvironmentVariable(FileVariable);
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        return null;
                    }

                    Dictionary<string, string> values = new Dictionary<string, string>();
                    foreach (JsonProperty property in document.RootElement.EnumerateObject())
                    {
                        switch (property.Value.ValueKind)
                        {
                            case JsonValueKind.String:
                                values[property.Name] = property.Value.GetString();
                                break;
                            case JsonValueKind.True:
                                values[property.Name] = "true";
                                break;
                            case JsonValueKind.False:
                                values[property.Name] = "false";
                                break;
                            case JsonValueKind.Null:
                                break;
                            default:
                                values[property.Name] = property.Value.GetRawText();
                                break;
                        }
                    }
                    return values;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string ToText(object value)
        {
            if (value == null)
            {
                return "";
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            IFormattable formattable = value as IFormattable;
            if (formattable != null)
            {
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
    }
}
