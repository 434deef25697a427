/*
 * Keeps one persistent instance that shows health and experience on screen and saves or loads them
 * as JSON in playerInfo.dat under Application.persistentDataPath.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialScript : MonoBehaviour
{
    public static TutorialScript control;

    public float health;
    public float experience;

    void Awake()
    {
        // The first instance becomes control; any later one with a different object destroys its
        // own GameObject.
        if (control == null)
        {
            control = this;
        }
        else if(control != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 100, 30), "Health: " + health);
        GUI.Label(new Rect(10, 40, 150, 30), "Experience: " + experience);
    }

    public void Save()
    {
        PlayerData data = new PlayerData();
        data.health = health;
        data.experience = experience;

        File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        // A missing file leaves the current values; if FromJson yields null, they are also kept.
        if(File.Exists(Application.persistentDataPath+"/playerInfo.dat"))
        {
            PlayerData data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));

            if (data != null)
            {
                health = data.health;
                experience = data.experience;
            }
        }
    }
}

[System.Serializable]
class PlayerData
{
    public float health;
    public float experience;
}
