/*
 * Collects the ActionController of each direct child at Awake and exposes itself through the
 * static instance. Init then picks one child as the current level, records it here and on
 * GameManager, activates and starts it, and deactivates the rest.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public static LevelController instance;

    public ActionController[] AllLevelGameObjects;

    public ActionController CurrentLevelGameObject;
    private void Awake()
    {
        instance = this;

        // The array is sized to the child count at Awake; a child without an ActionController
        // leaves a null entry, and children added later are not included.
        AllLevelGameObjects = new ActionController[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
            AllLevelGameObjects[i] = transform.GetChild(i).GetComponent<ActionController>();

        Debug.Log("Tüm level nesneleri tanımlanıyor.");
    }
    /// <summary>
    /// levelOrder is 1-based: Init(3) activates and starts child 2 and deactivates every other
    /// child. Values below 1 or above the number of levels change nothing.
    /// </summary>
    public void Init(int levelOrder)
	{
        levelOrder--;

        if ((0 <= levelOrder) && (levelOrder < AllLevelGameObjects.Length))
        {
            for (int i = 0; i < AllLevelGameObjects.Length; i++)
            {
                if (i == levelOrder)
                {
                    // GameManager is given the level before that level's own Init runs, so code
                    // inside Init can already reach it through GameManager.
                    GameManager.instance.CurrentLevelActionController = AllLevelGameObjects[levelOrder];

                    CurrentLevelGameObject = AllLevelGameObjects[levelOrder];
               
                    // The object is activated before Init is called, so the level is active when
                    // it starts.
                    AllLevelGameObjects[levelOrder].gameObject.SetActive(true);

                    Debug.Log("Level başlatılıyor: " + levelOrder);

                    AllLevelGameObjects[levelOrder].Init();                 // Nesneyi başlat.
                }
                else
                {
                    // Uses the child at the same index rather than the array entry; both match
                    // only while the child order is unchanged since Awake.
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }
}
