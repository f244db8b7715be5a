/*
 * Converts a value from several JSON and numeric representations to an int.
 */
using UnityEngine;

public class Utils : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static int GetInt(object v)
    {
        // JSONObject numbers are truncated by the cast, so 3.9 gives 3, while Convert.ToInt32
        // rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
        if (v is JSONObject && ((JSONObject)v).IsNumber)
        {
            return (int)((JSONObject)v).n;
        }
        else if (v is int || v is float || v is double)
        {
            return System.Convert.ToInt32(v);
        }
        else if (v is string)
        {
            return int.Parse((string)v);
        }
        else if (v is JsonData)
        {
            return int.Parse(v.ToString());
        }
        else
        {
            print("Unknown int:" + v.ToString());
            return -1;
        }
    }
}
