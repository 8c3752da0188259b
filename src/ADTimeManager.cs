using System;
using UnityEngine;

public class ADTimeManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (UserData.id > 0)
        {
            // Seconds since the Unix epoch, measured in local time rather than UTC.
            TimeSpan ts = System.DateTime.Now - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            long now = Convert.ToInt64(ts.TotalSeconds);
            // Every 5 hours (18000 s) the ad quota resets to 10.
            if (now - UserData.adTime > 3600*5)
            {
                UserData.adAmount = 10;
                UserData.adTime = now;
            }
        }
    }
}
