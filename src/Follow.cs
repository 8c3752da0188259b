/*
 * Keeps a health-bar slider positioned over a world object on the GUI canvas. Set makes it follow
 * a plain GameObject with given values, while InitBtn binds a character whose health InitRefresh
 * reads. Each frame Update places the bar over target if set, else over the character, and
 * destroys the bar once neither exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Model;
using Hotfix;

public class Follow : MonoBehaviour
{
    public CharacterBase<TankData> character;
    public Slider slider;

    private GameObject target;
    
    void Awake()
    {
        slider = GameUtil.GetChildComponent<Slider>(gameObject, "Slider");
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (target != null)
        {
            Vector2 pz = Camera.main.WorldToScreenPoint(target.transform.position);
            Vector2 localpos;
            // A null camera is the Screen Space Overlay case; the bar is lifted 80 units above the
            // projected point and sent behind its siblings.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, pz, null, out localpos))
            {
                localpos.y += 80;
                (transform as RectTransform).localPosition = localpos;
            }
            transform.SetAsFirstSibling();
            return;
        }
        if (character != null)
        {
            Vector2 pz = Camera.main.WorldToScreenPoint(character.gameObject.transform.position);
            Vector2 localpos;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, pz, null, out localpos))
            {
                localpos.y += 80;
                (transform as RectTransform).localPosition = localpos;
            }
            transform.SetAsFirstSibling();
        }
        else
        {
            // Unity's null check is also true for a destroyed character, so the bar removes itself
            // along with it.
            Destroy(gameObject);
        }
    }

    public void InitBtn(CharacterBase<TankData> character)
    {
        this.character = character;
        InitRefresh();
    }

    public void InitRefresh()
    {
        // Casting first avoids integer division: 30 of 100 gives 0.3 rather than 0.
        slider.value = (float)character.data.currentHP / character.data.hp;
        if (character.tag == "Enemy")
        {
            slider.gameObject.transform.Find("Fill Area/Fill").GetComponent<Image>().color = Color.red;
        }
    }

    public void Set(GameObject p, int hp, int max)
    {
        target = p;
        slider.value = (float)hp / max;
        slider.gameObject.transform.Find("Fill Area/Fill").GetComponent<Image>().color = Color.red;
    }
}
