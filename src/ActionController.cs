/*
 * Runs a level's steps in order. Awake collects one Action per child, and each frame while
 * playing, Update checks whether every step is complete and advances which step is active,
 * initializing a step the first time it becomes active.
 */
using System;
using UnityEngine;

public class ActionController : MonoBehaviour {
	
	public bool isLevelCompleted = false;
    public Action[] Actions;

	private int CurrentAction = 0;
    public bool isReady;

    void Awake()
    {
        Actions = new Action[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            Actions[i] = transform.GetChild(i).GetComponent<Action>();
        }
        Debug.Log("Level aksiyonları tanımlanıyor.");
    }
	
	public void Init()
	{
        isReady = true;
	}
	
	void Update()
	{
        if (isReady && GameManager.instance.isPlaying)
        {
            if (CheckAllActions())
            {
                isLevelCompleted = true;
            }
            else
            {
                isLevelCompleted = false;
            }

            SetCurrentAction();
        }
	}
	
	/// <summary>
	/// An empty Actions array counts as not completed, so a level with no steps never finishes.
	/// </summary>
	private bool CheckAllActions()
	{
		if(Actions.Length > 0)
		{
			for(int i = 0; i < Actions.Length; i++) 
			{
				if(!Actions[i].isCompleted)
				{
					return false;
				}
			}
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only the step at CurrentAction stays active and the others are deactivated. CurrentAction
	/// advances inside the same loop, so with steps 0 and 1 and step 0 done, step 1 is activated
	/// and initialized in the same frame.
	/// </summary>
	private void SetCurrentAction()
	{
		for(int i = 0; i < Actions.Length; i++)
		{
			if(i == CurrentAction)
			{
				Actions[i].gameObject.SetActive(true);
				if(!Actions[i].isReady) Actions[i].Init();
				
				if(Actions[i].isCompleted && CurrentAction + 1 <= Actions.Length)
				{
					CurrentAction++;
				}
				else if(Actions[i].isCompleted)
				{
					break;
				}
			}
			else
			{
				Actions[i].gameObject.SetActive(false);
			}
		}
	}
}
