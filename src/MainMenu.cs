/*
 * Sets up the start menu and the level picker. Start shows the menu and hides level selection; for
 * each child of LevelParent it writes that level's unlock flag, names the child and labels it with
 * its 1-based number. LevelPlay loads the scene whose name matches the clicked button, so scene
 * names must follow the "Level<n>" pattern set here and be in the build.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class MainMenu : MonoBehaviour
{
    public RectTransform Menu, LevelSelection;
    public GameObject LevelParent;
    void Start()
    {
        Menu.gameObject.SetActive(true);
        LevelSelection.gameObject.SetActive(false);
        PlayerPrefs.SetInt("Level0", 1);
        for (int i = 0; i < LevelParent.transform.childCount; i++)
        {
            PlayerPrefs.SetInt("Level" + i, 1);
            // Child 0 is named "Level1" and labelled "1", while its flag key is "Level0".
            LevelParent.transform.GetChild(i).name = "Level" + (i + 1);
            LevelParent.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = (i + 1).ToString();

            // The flag was just set to 1, so every button takes this branch: its second child is
            // hidden and the button is enabled.
            if (PlayerPrefs.GetInt("Level" + i) > 0)
            {
                LevelParent.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                LevelParent.transform.GetChild(i).GetComponent<Button>().interactable = true;
            }
            else
            {
                LevelParent.transform.GetChild(i).GetComponent<Button>().interactable = false;
                LevelParent.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayButton()
    {
        LevelSelection.gameObject.SetActive(true);
        Menu.gameObject.SetActive(false);
    }

    public void BackButton()
    {
        LevelSelection.gameObject.SetActive(false);
        Menu.gameObject.SetActive(true);
    }

    public void LevelPlay()
    {
        // currentSelectedGameObject is the clicked button, whose name Start set.
        SceneManager.LoadScene(EventSystem.current.currentSelectedGameObject.name);
    }
    public void Privacy()
    {
    }
}
