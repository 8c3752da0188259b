/*
 * Keeps two registries of live tanks, one for players and one for enemies, each keyed by the
 * TankData id. Create loads a model through the asset manager, adds the character component,
 * initialises and places it, then registers it; Get looks the id up; Remove destroys the
 * GameObject and drops the entry. Awake builds both tables, so other scripts may call Create only
 * after this component has woken.
 */
using System.Collections;

using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    //角色集合
    public Hashtable playerCharacters;
    public Hashtable enemyCharacters;

    private void Awake()
    {
        InitManager();
    }

    public void InitManager()
    {
        // Calling this again replaces both tables without destroying the characters they held.
        playerCharacters = new Hashtable();
        enemyCharacters = new Hashtable();
    }


    //生成
    public PlayerCharacter CreatePlayer(TankData data, Vector3 startPos)
    {
        // The player model asset name is built from the id, so id 3 loads "PlayerModel-3".
        GameObject go = Model.IO.assetManager.LoadGameObject(
             "PlayerModel-" + data.id,
             false,
             true,
             AssetType.PlayerModel);
        PlayerCharacter player = go.AddComponent<PlayerCharacter>();
        player.InitCharacter(data);

        player.SetPos(startPos);
        // Hashtable.Add throws ArgumentException on a duplicate key, so a second tank with the
        // same id fails here, after its GameObject was already created.
        playerCharacters.Add(data.id, player);
        return player;
    }

    //获取
    public PlayerCharacter GetPlayer(int id)
    {
        // The Hashtable indexer returns null for a missing key, and the as-cast turns a wrong type
        // into null, so callers can receive null.
        return playerCharacters[id] as PlayerCharacter;
    }

    //销毁
    public void RemovePlayer(int id)
    {
        // The id must be registered: a missing key gives null, and reading gameObject from it
        // throws.
        Destroy(((PlayerCharacter)playerCharacters[id]).gameObject);
        playerCharacters.Remove(id);
    }

    //销毁所有
    public void RemoveAllPlayer()
    {
        // Destroy takes effect at the end of the frame, and the table is cleared only after the
        // loop, because changing a Hashtable while enumerating it throws.
        foreach (PlayerCharacter item in playerCharacters.Values)
        {
            Destroy(item.gameObject);
        }
        playerCharacters.Clear();

    }

    public EnemyCharacter CreateEnemy(TankData data, Vector3 startPos)
    {
        // Every enemy loads the same "EnemyModel" asset whatever its id.
        GameObject go = Model.IO.assetManager.LoadGameObject(
             "EnemyModel",
             false,
             true,
             AssetType.PlayerModel);
        EnemyCharacter enemy = go.AddComponent<EnemyCharacter>();
        enemy.InitCharacter(data);

        enemy.SetPos(startPos);
        enemyCharacters.Add(data.id, enemy);
        return enemy;
    }

    //获取
    public EnemyCharacter GetEnemy(int id)
    {
        return enemyCharacters[id] as EnemyCharacter;
    }

    //销毁
    public void RemoveEnemy(int id)
    {
        Destroy(((EnemyCharacter)enemyCharacters[id]).gameObject);
        enemyCharacters.Remove(id);
    }

    //销毁所有
    public void RemoveAllEnemy()
    {
        foreach (EnemyCharacter item in enemyCharacters.Values)
        {
            Destroy(item.gameObject);
        }
        enemyCharacters.Clear();

    }

}
