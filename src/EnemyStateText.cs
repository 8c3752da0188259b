/*
 * A floating label over an enemy that shows its state. Update keeps the label turned toward the
 * player transform, and EnemyCharacter calls SetState each frame to write a state word and colour
 * into the first Text found among its children.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 怪物状态
/// </summary>
public class EnemyStateText : MonoBehaviour
{
    /// <summary>
    /// Assigned by EnemyCharacter right after adding this component. While it is null the label
    /// does not turn.
    /// </summary>
    public Transform player;
    Text text;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (player == null) { return; }
        transform.LookAt(player.position);
        // LookAt points the forward axis at the player, which shows a UI Text from behind. Adding
        // 180 on Y turns the readable face toward the player.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 180, transform.localEulerAngles.z);
    }
     
    public void SetState(EnemyCharacter.MonsterState state)
    {
        // Looked up lazily, because SetState can run before this object's Start. The Text is then
        // cached.
        if (text == null)
        {
            text = GetComponentInChildren<Text>();
        }
        switch (state)
        {
            case EnemyCharacter.MonsterState.STAND:
                text.text = "休息";
                text.color = Color.white;
                break;
            // CHECK and WALK show the same word, WARN and CHASE share one colour, and Attack alone
            // uses the third colour.
            case EnemyCharacter.MonsterState.CHECK:
                text.text = "巡逻";
                text.color = Color.white;
                break;
            case EnemyCharacter.MonsterState.WALK:
                text.text = "巡逻";
                text.color = Color.white;
                break;
            case EnemyCharacter.MonsterState.WARN:
                text.text = "警戒";
                text.color = new Color(0.9019608f, 0.509803951f, 0);
                break;
            case EnemyCharacter.MonsterState.CHASE:
                text.text = "追击";
                text.color = new Color(0.9019608f, 0.509803951f, 0);
                break;
            case EnemyCharacter.MonsterState.Attack:
                text.text = "攻击";
                text.color = new Color(.9019608f, 0, 0);
                break;
            case EnemyCharacter.MonsterState.RETURN:
                text.text = "撤退";
                text.color = Color.white;
                break;

        }
    }
}
