/*
 * Pairs a name with a value of any type and formats such pairs as text, so that a set of them can
 * be appended to a message prefix.
 */
using Juicy.DraneVan;
using UnityEngine;

namespace Juicy
{
    public class EventProperty
    {
        public string name;
        public object value;

        public EventProperty(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        public override string ToString()
        {
            return $"[EventProperty] {{{name},{value}}}";
        }

        /// <summary>
        /// Returns the prefix unchanged when the array is null. Otherwise it appends each property
        /// after a space, so "Hit" with one property {a,1} gives "Hit [EventProperty] {a,1}".
        /// </summary>
        public static string AddToString(string prefix, EventProperty[] eventProperties)
        {
            string returnString = prefix;

            if (eventProperties != null)
            {
                foreach (var property in eventProperties)
                {
                    returnString = returnString + " " + property;
                }
            }

            return returnString;
        }
    }
}
