/*
 * Loads tab-separated tables from Resources/Data into a static dictionary keyed by file name,
 * storing one list of cells per line, and answers game lookups from them. Level tables are loaded
 * on first request. BallNum and Skill must already be in the dictionary, or their lookups log an
 * error and return defaults.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DataManager : MonoBehaviour
{
    public static Dictionary<string, List<List<string>>> all = new Dictionary<string, List<List<string>>>();

    public static void LoadTable(string file)
    {
        // A missing table loads nothing, so the caller's GetList check takes its error path.
        TextAsset asset = Resources.Load("Data/" + file) as TextAsset;
        if (asset != null)
        {
            LoadString(asset.text, file);
        }
    }
    //从配置文件加载配置表
    public static void LoadString(string str, string fileName)
    {
        List<List<string>> table;
        if (all.TryGetValue(fileName, out table))
        {
            // Loading a name again replaces the earlier table instead of throwing on the duplicate
            // key.
            all.Remove(fileName);
        }
        List<List<string>> content = new List<List<string>>();
        // A trailing newline yields a final row with one empty cell, which the readers'
        // column-count and empty-cell checks stop at.
        foreach (string s1 in str.Split('\n'))
        {
            string[] ss = s1.Split('\t');
            List<string> list = new List<string>();
            for (int i = 0; i < ss.Length; i++)
            {
                list.Add(ss[i]);
            }
            content.Add(list);
        }
        all.Add(fileName, content);
        return;
    }
    public static bool GetList(string key, out List<List<string>> outlist)
    {
        if (!all.TryGetValue(key, out outlist))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获得关卡数据
    /// </summary>
    /// <param name="level">关卡序号</param>
    /// <param name="difficulty">难度</param>
    public static List<string> GetLevelData(int level, int difficulty)
    {
        List<string> listT = new List<string>();
        List<List<string>> list;
        string s = "Level" + level;
        if (!GetList(s, out list))
        {
            LoadTable(s);
            if (!GetList(s, out list))
            {
                Debug.LogError("GetLevelData");
                return listT;
            }
            
        }
        string key = difficulty.ToString();
        // Rows are scanned until one has a cell count different from the first row or an empty
        // first cell. The row whose second cell equals the difficulty is returned, or else the
        // last row scanned, so difficulty 5 in a table with rows for 1 to 3 gets the row for 3.
        for (int i = 0; i < list.Count; i++)
        {
            if (i > 0 && list[i].Count != list[0].Count)
                break;
            if (list[i][0] == "")
                break;
            listT = list[i];
            if (list[i][1] == key)
            {
                return list[i];
            }
        }
        return listT;
    }

    public static int GetBallNum(int ballLevel)
    {
        // Levels below 1 have no balls; an unknown level or a missing table falls back to 25.
        if (ballLevel < 1)
        {
            return 0;
        }

        List<List<string>> list;
        if (!GetList("BallNum", out list))
        {
            Debug.LogError("GetBallNum");
            return 25;
        }

        string key = (ballLevel).ToString();
        for (int i = 0; i < list.Count; i++)
        {
            if (i > 0 && list[i].Count != list[0].Count)
                break;
            List<string> one = list[i];
            if (one[0] == key)
            {
                return int.Parse(one[1]);
            }
        }
        return 25;
    }

    public static List<int> GetBallLevelStar()
    {
        List<int> listT = new List<int>();
        List<List<string>> list;
        if (!GetList("BallNum", out list))
        {
            Debug.LogError("GetBallNum");
            return listT;
        }
        int starT = 0;
        // Column 2 holds the stars per level, which are summed into running totals: stars 1, 2, 3
        // give 1, 3, 6.
        for (int i = 0; i < list.Count; i++)
        {
            if (i > 0 && list[i].Count != list[0].Count)
                break;
            List<string> one = list[i];
            starT = starT + int.Parse(one[2]);
            listT.Add(starT);
        }
        return listT;
    }

    public static List<int> GetUnlockSkill(int n)
    {
        List<int> listT = new List<int>();
        List<List<string>> list;
        if (!GetList("Skill", out list))
        {
            Debug.LogError("GetSkillUnlockLevel");
            return listT;
        }
        for (int i = 0; i < list.Count; i++)
        {
            //棋子没有属性了说明已经读取完
            if (list[i].Count > 0 && list[i][0] == "")
                break;
            //备注一下，读表的时候第一格强行插入ID（0-n），其他的表读表的时候都是错位读的，也就是棋子1是第2格的，所以锁定等级索拔就是1了
            int unLock = int.Parse(list[i][1]);
            // Each skill whose unlock level in column 1 is at most n is returned by its id from
            // column 0.
            if (n >= unLock)
            {
                listT.Add(int.Parse(list[i][0]));
            }
        }
        return listT;
    }


}
