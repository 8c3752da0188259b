/*
 * Click copies this object's Text content to the system clipboard.
 */
using UnityEngine;
using UnityEngine.UI;
/*
* 脚本名：LogPrefab
* 脚本描述：用于日志界面调试
*/
public class LogPrefab : MonoBehaviour
{

    public void Click()
    {
        GUIUtility.systemCopyBuffer=this.GetComponent<Text>().text;
    }
}
