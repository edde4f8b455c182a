/*
 * Groups named, typed settings into a Cohort and exposes Cohort changes to scene components. Each
 * Cohort keeps its settings in public typed lists. Initialize copies these lists into private
 * per-type dictionaries, and every lookup reads only those dictionaries. The Get methods return a
 * fixed default and log a warning when a name is missing. CohortBehaviour registers its
 * OnCohortSet hook with JalvaTix in Awake and removes it in OnDestroy. Its subclasses override
 * that hook to load a scene when a cohort is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Juicy.DraneVan;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Juicy
{
    /// <summary>
    /// A name/value pair. The copy constructor assigns both fields from the source setting.
    /// </summary>
    [Serializable]
    public class CohortSetting<TValue>
    {
        public string name;
        public TValue value;

        public CohortSetting() { }

        public CohortSetting(string name, TValue value)
        {
            this.name = name;
            this.value = value;
        }

        public CohortSetting(CohortSetting<TValue> setting)
        {
            this.name = setting.name;
            this.value = setting.value;
        }

        public override string ToString()
        {
            return $"[Setting : name = {name} | value = {value}]";
        }
    }

    /// <summary>
    /// The typed subclasses add only constructors that mirror the base ones, fixing TValue to a
    /// concrete type for the lists in Cohort.
    /// </summary>
    [Serializable]
    public class CohortSetting_String : CohortSetting<string>
    {
        public CohortSetting_String() { }

        public CohortSetting_String(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public CohortSetting_String(CohortSetting_String setting)
        {
            this.name = setting.name;
            this.value = setting.value;
        }
    }

    [Serializable]
    public class CohortSetting_Int : CohortSetting<int>
    {
        public CohortSetting_Int() { }

        public CohortSetting_Int(string name, int value)
        {
            this.name = name;
            this.value = value;
        }

        public CohortSetting_Int(CohortSetting_Int setting)
        {
            this.name = setting.name;
            this.value = setting.value;
        }
    }

    [Serializable]
    public class CohortSetting_Float : CohortSetting<float>
    {
        public CohortSetting_Float() { }

        public CohortSetting_Float(string name, float value)
        {
            this.name = name;
            this.value = value;
        }

        public CohortSetting_Float(CohortSetting_Float setting)
        {
            this.name = setting.name;
            this.value = setting.value;
        }
    }

    [Serializable]
    public class CohortSetting_Bool : CohortSetting<bool>
    {
        public CohortSetting_Bool() { }

        public CohortSetting_Bool(string name, bool value)
        {
            this.name = name;
            this.value = value;
        }

        public CohortSetting_Bool(CohortSetting_Bool setting)
        {
            this.name = setting.name;
            this.value = setting.value;
        }
    }

    [Serializable]
    public class CohortSetting_Color : CohortSetting<Color>
    {
        public CohortSetting_Color() { }

        public CohortSetting_Color(string name, Color value)
        {
            this.name = name;
            this.value = value;
        }

        public CohortSetting_Color(CohortSetting_Color setting)
        {
            this.name = setting.name;
            this.value = setting.value;
        }
    }

    [Serializable]
    public class CohortSettings
    {
        public CohortSettings()
        {
        }
    }

    /// <summary>
    /// A variant identified by variantID. The five lists are the editable source of its settings;
    /// the dictionaries below are lookup copies built from them.
    /// </summary>
    [Serializable]
    public class Cohort
    {
        public long variantID;
        public List<CohortSetting_String> strings = new List<CohortSetting_String>();
        public List<CohortSetting_Int> ints = new List<CohortSetting_Int>();
        public List<CohortSetting_Float> floats = new List<CohortSetting_Float>();
        public List<CohortSetting_Bool> bools = new List<CohortSetting_Bool>();
        public List<CohortSetting_Color> colors = new List<CohortSetting_Color>();

        /// <summary>
        /// These stay empty until Initialize runs. Before that, every TryGet returns false and
        /// every Get logs a warning and returns its default.
        /// </summary>
        private Dictionary<string, string> stringByName = new Dictionary<string, string>();
        private Dictionary<string, int> intByName = new Dictionary<string, int>();
        private Dictionary<string, float> floatByName = new Dictionary<string, float>();
        private Dictionary<string, bool> boolByName = new Dictionary<string, bool>();
        private Dictionary<string, Color> colorByName = new Dictionary<string, Color>();

        public Cohort() { }

        /// <summary>
        /// Creates a new setting object for each entry in every list, so the copy's lists do not
        /// share setting objects with the source. The dictionaries are not copied, so the new
        /// Cohort needs its own Initialize call before any lookup succeeds.
        /// </summary>
        public Cohort(Cohort cohortToCopy)
        {
            this.variantID = cohortToCopy.variantID;

            foreach (var setting in cohortToCopy.strings)
            {
                this.strings.Add(new CohortSetting_String(setting));
            }
            foreach (var setting in cohortToCopy.ints)
            {
                this.ints.Add(new CohortSetting_Int(setting));
            }
            foreach (var setting in cohortToCopy.floats)
            {
                this.floats.Add(new CohortSetting_Float(setting));
            }
            foreach (var setting in cohortToCopy.bools)
            {
                this.bools.Add(new CohortSetting_Bool(setting));
            }
            foreach (var setting in cohortToCopy.colors)
            {
                this.colors.Add(new CohortSetting_Color(setting));
            }
        }

        /// <summary>
        /// Reads only the dictionary, so changes made to the strings list after Initialize are not
        /// seen here.
        /// </summary>
        public bool TryGetString(string name, out string value)
        {
            return stringByName.TryGetValue(name, out value);
        }

        /// <summary>
        /// Falls back to an empty string and logs a warning on a miss. Call TryGetString to tell a
        /// missing name apart from a stored empty value.
        /// </summary>
        public string GetString(string name)
        {
            if (TryGetString(name, out string value))
            {
                return value;
            }

            JalvaTixLog.LogWarning("Cohort : GetString : name = " + name + " not found");
            return "";
        }

        public bool TryGetInt(string name, out int value)
        {
            return intByName.TryGetValue(name, out value);
        }

        /// <summary>
        /// Returns 0 when the name is missing. GetFloat and GetBool follow the same pattern with 0f
        /// and false.
        /// </summary>
        public int GetInt(string name)
        {
            if (TryGetInt(name, out int value))
            {
                return value;
            }

            JalvaTixLog.LogWarning("Cohort : GetInt : name = " + name + " not found");
            return 0;
        }

        public bool TryGetFloat(string name, out float value)
        {
            return floatByName.TryGetValue(name, out value);
        }

        public float GetFloat(string name)
        {
            if (TryGetFloat(name, out float value))
            {
                return value;
            }

            JalvaTixLog.LogWarning("Cohort : GetFloat : name = " + name + " not found");
            return 0f;
        }

        public bool TryGetBool(string name, out bool value)
        {
            return boolByName.TryGetValue(name, out value);
        }

        public bool GetBool(string name)
        {
            if (TryGetBool(name, out bool value))
            {
                return value;
            }

            JalvaTixLog.LogWarning("Cohort : GetBool : name = " + name + " not found");
            return false;
        }

        public bool TryGetColor(string name, out Color value)
        {
            return colorByName.TryGetValue(name, out value);
        }

        /// <summary>
        /// Unlike the other getters, the fallback here is Color.white rather than a zero value.
        /// </summary>
        public Color GetColor(string name)
        {
            if (TryGetColor(name, out Color value))
            {
                return value;
            }

            JalvaTixLog.LogWarning("Cohort : GetColor : name = " + name + " not found");
            return Color.white;
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated name within one list and on a null name. A second
        /// call on the same instance also throws once the lists are non-empty, so call Initialize
        /// exactly once. The same name can appear in two different typed lists, because each type
        /// has its own dictionary.
        /// </summary>
        public void Initialize()
        {
            foreach (var setting in strings)
            {
                stringByName.Add(setting.name, setting.value);
            }
            foreach (var setting in ints)
            {
                intByName.Add(setting.name, setting.value);
            }
            foreach (var setting in floats)
            {
                floatByName.Add(setting.name, setting.value);
            }
            foreach (var setting in bools)
            {
                boolByName.Add(setting.name, setting.value);
            }
            foreach (var setting in colors)
            {
                colorByName.Add(setting.name, setting.value);
            }
        }

        /// <summary>
        /// Lists the variant ID first, then the settings in the fixed order strings, ints, floats,
        /// bools, colors. For example, ID 7 with one int lives=3 gives "[Cohort : Variant ID = 7]
        /// [Setting : name = lives | value = 3]".
        /// </summary>
        public override string ToString()
        {
            string output = "[Cohort : Variant ID = " + variantID + "]";

            foreach (var setting in strings)
            {
                output += " " + setting.ToString();
            }
            foreach (var setting in ints)
            {
                output += " " + setting.ToString();
            }
            foreach (var setting in floats)
            {
                output += " " + setting.ToString();
            }
            foreach (var setting in bools)
            {
                output += " " + setting.ToString();
            }
            foreach (var setting in colors)
            {
                output += " " + setting.ToString();
            }

            return output;
        }
    }

    /// <summary>
    /// The negative DefaultExecutionOrder runs this Awake before scripts with the default order, so
    /// the listener is registered early. Subclasses override only the empty virtual hooks.
    /// </summary>
    [DefaultExecutionOrder(-31900)]
    [AddComponentMenu("JalvaTix/" + nameof(CohortBehaviour))]
    public class CohortBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Makes registration happen at most once, and lets OnDestroy unregister only when Awake
        /// actually ran.
        /// </summary>
        private bool awaken = false;

        protected virtual void OnCohortSet(Cohort cohort)
        {
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnAwakeEnd()
        {
        }

        /// <summary>
        /// OnAwake runs before registration, so subclass setup is finished before the handler is
        /// handed to JalvaTix.
        /// </summary>
        private void Awake()
        {
            if (awaken)
                return;

            awaken = true;

            OnAwake();
            JalvaTix.AddSetCohortListener(OnCohortSet);
        }

        /// <summary>
        /// Removes the listener first, then runs the subclass teardown hook.
        /// </summary>
        private void OnDestroy()
        {
            if (!awaken)
                return;

            JalvaTix.RemoveSetCohortListener(OnCohortSet);
            OnAwakeEnd();
        }
    }

    /// <summary>
    /// Loads sceneName depending on whether the cohort's string parameter is one of
    /// parameterValues, with exclude inverting the test.
    /// </summary>
    [DefaultExecutionOrder(-31900)]
    [AddComponentMenu("JalvaTix/" + nameof(CohortLoadScene_ByString))]
    public class CohortLoadScene_ByString : CohortBehaviour
    {
        public string parameterName = "ABTestVariantName";
        public string sceneName;
        public List<string> parameterValues;
        public bool exclude = false;

        protected override void OnCohortSet(Cohort cohort)
        {
            // A missing parameter yields GetString's fallback plus a warning, and that fallback is
            // then compared like any other value.
            string value = cohort.GetString(parameterName);

            bool containsValue = parameterValues.Contains(value);

            // This is equivalent to containsValue != exclude. With values ["B"] and exclude false,
            // the scene loads only for "B". With exclude true, it loads for any other value, such
            // as "A".
            if ((containsValue && !exclude) || (!containsValue && exclude))
            {
                SceneManager.LoadScene(sceneName);
            }
        }
    }

    /// <summary>
    /// Loads sceneName every time a cohort is set, whatever its contents.
    /// </summary>
    [DefaultExecutionOrder(-31900)]
    [AddComponentMenu("JalvaTix/" + nameof(LoadSceneWhenCohortSet))]
    public class LoadSceneWhenCohortSet : CohortBehaviour
    {
        public string sceneName;

        protected override void OnCohortSet(Cohort cohort)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
