/*
 * Holds one static string array, which starts out empty.
 */
using UnityEngine;

public class DataList 
{
    public static string[] datalist =new string[]{};
}
