using UnityEngine;

/// <summary>
/// A passenger. While walking it goes to the player's car at WalkSpeed, facing it.
/// </summary>
public class CharacterAnimationController : MonoBehaviour
{
	public enum Motions { Idle, Walk }

	public Motions CurrentMotion = Motions.Idle;
	public bool isReadyForTravel = true;
	public bool hasMiniMapIcon;
	public float WalkSpeed = 2f;

	void Update()
	{
		if (CurrentMotion == Motions.Walk && GameManager.instance.PC != null)
		{
			Vector3 Target = GameManager.instance.PC.transform.position;
			transform.position = Vector3.MoveTowards(transform.position, Target, WalkSpeed * Time.deltaTime);
			transform.LookAt(Target);
		}
	}
}
