/*
 * Drives a minimap that follows the player's car and a full map that can be toggled. Awake
 * registers the static instance and remembers the full map's starting position; Init turns on the
 * minimap and sets isReady, after which Update repositions it every frame through ShowMiniMapUI.
 * The IconFor methods attach one icon instance to each player, character and park point found that
 * has none yet, and mark it through hasMiniMapIcon.
 */
using UnityEngine;

public class MiniMapController : MonoBehaviour
{
    public static MiniMapController instance;
	
    GameManager GM;

    public GameObject MiniMap;
    public GameObject BigMap;

    public Camera BigMapCamera;
    public GameObject MapPlane;

    public GameObject RoadPrefab;
    public GameObject PlayerPrefab;
    public GameObject ParkPointPrefab;
    public GameObject PassengerPrefab;

    Vector3 CurPosBigMap;

    public bool isReady;
    private void Awake()
	{
        instance = this;
        // Stored so ShowBigMap can put the full map back at this spot on every show or hide,
        // undoing any movement since Awake.
        CurPosBigMap = BigMap.transform.position;
    }
    public void Init()
	{
        if (GameManager.instance != null)
            GM = GameManager.instance;

        MiniMap.gameObject.SetActive(true);
        // Until this is set, Update does nothing, so Init must be called before the minimap starts
        // following the player.
        isReady = true;
    }

    void Update()
    {
        if (isReady)
        {
            ShowMiniMapUI();
        }
    }
	public void IconForPlayer()
    {
        foreach (PlayerController item in FindObjectsOfType<PlayerController>())
        {
            // The flag keeps repeated calls from giving the same player a second icon.
            if (!item.hasMiniMapIcon)
            {
                GameObject obj = Instantiate(PlayerPrefab, item.transform.position, new Quaternion(-90, 0, 0, -90));
                // Parenting makes the icon move with its object without further updates.
                obj.transform.SetParent(item.transform);
                item.hasMiniMapIcon = true;
            }
        }
    }
    public void IconForCharacters()
	{
        foreach (var item in FindObjectsOfType<CharacterAnimationController>())
        {
            if (!item.hasMiniMapIcon)
            {
                GameObject obj = Instantiate(PassengerPrefab, item.transform.position, new Quaternion(-90, 0, 0, -90));
                obj.transform.SetParent(item.transform);
                item.hasMiniMapIcon = true;
            }
        }
	}
	public void IconForParkPoints()
	{
		foreach (var item in FindObjectsOfType<ParkPointController>())
		{
			if (!item.hasMiniMapIcon)
			{
				GameObject obj = Instantiate(ParkPointPrefab, item.transform.position, new Quaternion(-90, 0, 0, -90));
				obj.transform.SetParent(item.transform);
				item.hasMiniMapIcon = true;
			}
		}
	}

	public void ShowMiniMapUI()
    {
        // Skips the frame until a PlayerController has registered itself as PC.
        if (GameManager.instance.PC != null)
        {
            // The pitch of 90 lays the icon flat, and its yaw follows the car's heading so the
            // icon points where the car drives.
            PlayerPrefab.transform.rotation =
                Quaternion.Euler(90, GameManager.instance.PC.transform.rotation.eulerAngles.y, 0);
            PlayerPrefab.transform.position =
                new Vector3(GameManager.instance.PC.transform.position.x, RoadPrefab.transform.position.y + 5, GameManager.instance.PC.transform.position.z);

            // The minimap's yaw follows the main camera, so the map turns with the view; at road
            // height plus 10 it sits above the icon at plus 5.
            MiniMap.transform.rotation =
                Quaternion.Euler(90, GameManager.instance.MainCamera.transform.rotation.eulerAngles.y, 0);
            MiniMap.transform.position =
                new Vector3(GameManager.instance.PC.transform.position.x, RoadPrefab.transform.position.y + 10, GameManager.instance.PC.transform.position.z);
        }
    }

    public void ShowBigMap(bool active)
	{
        BigMap.transform.position = CurPosBigMap;    

        // MoveMap is toggled only when present and is enabled exactly while the full map is shown.
        if(MapPlane.GetComponent<MoveMap>())
            MapPlane.GetComponent<MoveMap>().enabled = active;

        BigMap.SetActive(active);
        // The minimap and the full map are never shown together.
        MiniMap.SetActive(!active);
    }

    public void MapSize(float value)
    {
        // Adds to the camera's current size, so negative values zoom in: a size of 10 with value
        // -2 gives 8.
        BigMapCamera.orthographicSize += value;
    }
}
