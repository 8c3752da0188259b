/*
 * Shows the end-of-level result: InitPanel pauses time, picks the win or lose view and, on a win,
 * grants rewards, unlocks the next level and saves. OnLoadLogin and OnAgain restore time and load
 * a scene, then clear the fight-related panels and this one.
 */
using System.Collections.Generic;
using UnityEngine;
using Model;
using Hotfix;
using UnityEngine.UI;
using static Hotfix.IO;
using static Model.IO;
public class TaskPanel : MonoBehaviour
{

    public GameObject winPanel;
    public GameObject losePanel;
    public GameObject[] grayStar = new GameObject[3];
    public Text[] starText = new Text[3];
    public bool isWin;
    public Button backBtn;
    public Button againBtn;

    private void Awake()
    {
        winPanel = GameUtil.GetChildGameObject(gameObject, "WinPanel");
        losePanel = GameUtil.GetChildGameObject(gameObject, "LosePanel");
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "BackBtn");
        backBtn.onClick.AddListener(OnLoadLogin);
        againBtn = GameUtil.GetChildComponent<Button>(gameObject,"AgainBtn");
        againBtn.onClick.AddListener(OnAgain);
        for (int i = 0; i < 3; i++)
        {
            int j = i + 1;
            // Children are named Star1 to Star3 while the arrays are 0-based, hence j = i + 1.
            grayStar[i] = GameUtil.GetChildGameObject(gameObject, "WinPanel", "Star" + j, "Gray");
            starText[i] = GameUtil.GetChildGameObject(gameObject, "WinPanel", "Star" + j, "Text").GetComponent<Text>();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        panelManager.ClearPanel(PanelType.FightPanel);
    }
    /// <summary>
    /// On a win starList and textList must each hold at least three entries; they default to null
    /// and are read only in the win branch.
    /// </summary>
    public void InitPanel(bool isWin,List<bool> starList = null,List<string> textList = null)
    {
        this.isWin = isWin;
        Time.timeScale = 0;
        if (isWin)
        {
            winPanel.gameObject.SetActive(true);
            losePanel.gameObject.SetActive(false);
            UserData.money += 500;
            UserData.exp += 100;
            UserData.level++;

            // Unlocks only when the level just won is the next locked one, capped at 6: levelMax 2
            // with currentLevel 3 gives 3, while replaying level 2 leaves it at 2.
            if (UserData.currentLevel == UserData.levelMax + 1 && UserData.currentLevel<=6)
            {
                UserData.levelMax++;
                if (UserData.levelMax >= 6)UserData.levelMax = 6;
            }
            gamedataManager.SaveUserData("user");
            for (int i = 0; i < 3; i++)
            {
                // The gray overlay is shown for each star not earned.
                grayStar[i].SetActive(!starList[i]);
                starText[i].text = textList[i];
            }
            
        }
        else
        {
            winPanel.gameObject.SetActive(false);
            losePanel.gameObject.SetActive(true);
        }
    }
    public void OnLoadLogin()
    {

        // Resets the time scale that InitPanel set to 0 before loading.
        Time.timeScale = 1;
        loadsceneManager.StartLoadScene("Login", () => 
        {
            // Character lists are emptied once the new scene has loaded, before the panels are
            // swapped.
            characterManager.playerCharacters.Clear();
            characterManager.enemyCharacters.Clear();
            panelManager.ClearPanel(PanelType.MiniMapPanel);
            panelManager.ClearPanel(PanelType.FightPanel);
            panelManager.ClearPanel(PanelType.SkillPanel);
            panelManager.OpenPanel(PanelType.MainPanel);
            panelManager.ClearPanel(PanelType.TaskPanel);
        });
    }
    public void OnAgain()
    {

        Time.timeScale = 1;
        // The level scene is named by its number: currentLevel 3 loads scene "3".
        loadsceneManager.StartLoadScene($"{UserData.currentLevel}", () =>
        {
            characterManager.playerCharacters.Clear();
            characterManager.enemyCharacters.Clear();
            panelManager.ClearPanel(PanelType.MiniMapPanel);
            panelManager.ClearPanel(PanelType.FightPanel);
            panelManager.ClearPanel(PanelType.SkillPanel);
            // Closes and then reopens the fight panel, so the new level gets a fresh one.
            panelManager.OpenPanel(PanelType.FightPanel);
            panelManager.ClearPanel(PanelType.TaskPanel);
        });
    }
}
