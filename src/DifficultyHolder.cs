/*
 * Splits a '|'-separated settings string and, for any field containing "nbball" in the form
 * key:number, sets PlayerClick.instance.numberOfBallsForPlayer.
 */
using UnityEngine;

public class DifficultyHolder : MonoBehaviour
{
    public static void ParseString(string _toParse)
    {
        var a = _toParse.Split('|');
        foreach (var item in a)
        {
            ParseNumberOfBalls(item);
        }
    }

    static void ParseNumberOfBalls(string _st)
    {
        if(_st.Contains("nbball"))
        {
            var a = _st.Split(':');
            // Fields without exactly one ':' or with a non-integer value, e.g. "nbball:x", are
            // ignored; a later matching field overrides an earlier one.
            if(a.Length==2)
            {
                int result = 0;
                if(int.TryParse(a[1],out result))
                {
                    PlayerClick.instance.numberOfBallsForPlayer = result;
                }
            }
        }
    }
}
