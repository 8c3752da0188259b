/*
 * Puts a timed shield on a character. Show adds a Dun buff with the given defense, parents the
 * shield model to this object and starts the hudun coroutine. The coroutine grows the shield
 * texture, then sets flash so Update jitters the texture every frame. After the hold time it
 * removes the buff and destroys the model.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillHudun : MonoBehaviour
{
    private GameObject go;

    private Material mat;
    private bool flash ;

    private bool playerTarget;
    private CharacterBase<TankData> character; 
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (go != null)
        {
            if (flash)
            {
                mat.SetTextureScale("_MainTex", new Vector2(Random.Range(0, 10) / 10f, Random.Range(0, 10) / 10f));
                mat.SetTextureOffset("_MainTex", new Vector2(Random.Range(0, 10) / 10f, Random.Range(0, 10) / 10f));
            }  
        }
    }

    public void Show(float cd,bool playerTarget,CharacterBase<TankData> character, int defense)
    {
        // While a shield exists, further calls return early, so one shield adds only one Dun buff.
        if (go != null)
            return;
        character.AddBuff(new Buff() { type = BuffType.Dun,  Defense= defense });
        this.character = character;
        go = GameObject.Instantiate(Resources.Load<GameObject>("Skill/dun"));
        go.transform.SetParent(transform);
        go.transform.localScale = new Vector3(10f, 10f, 10f);
        go.transform.localPosition = new Vector3(0, 1.5f, 0);
        mat = go.GetComponentInChildren<MeshRenderer>().material;
        mat.SetTextureScale("_MainTex", new Vector2(0, 0));
        Hotfix.IO.audioManager.PlayAudio("dun", true, go.GetComponent<AudioSource>());
        flash = false;
        if (playerTarget)
        {
            StartCoroutine(hudun(2.5f));
        }
        else
        {
            // The hold is 2.5 s when playerTarget is true, otherwise 80% of cd. Example: cd 10
            // gives an 8 s hold, which starts after the growth ramp.
            StartCoroutine(hudun(cd * 0.8f));
        }
    }

    IEnumerator hudun(float time)
    {
        float count = 0;
        // The texture scale rises in steps of 0.1/1.8 every 0.1 s. Example: after 0.9 s it is 0.5,
        // and it approaches 1 at about 1.8 s.
        while (count<1.8)
        {
            yield return new WaitForSeconds(0.1f);
            count+= 0.1f;
            mat.SetTextureScale("_MainTex", new Vector2(count/1.8f, count / 1.8f));
        }
        flash = true;
        go.GetComponent<AudioSource>().loop = true;
        Hotfix.IO.audioManager.PlayAudio("dun2", true, go.GetComponent<AudioSource>());

        yield return new WaitForSeconds(time);
        // The buff is removed by type, so it relies on this shield being the only Dun buff on the
        // character.
        character.RemoveBuff(BuffType.Dun);
        GameObject.Destroy(go);
    }
}
