/*
 * Scrolls the material's main texture offset by beltOffsetMoveSpeed per second and puts back the
 * saved offset when disabled.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	public Material aa;

	public Vector2 saveBeltMaterialOffset;

	public Vector2 currentBeltMaterialOffset;

	public Vector2 beltOffsetMoveSpeed;

	private void Start()
	{
		saveBeltMaterialOffset = aa.mainTextureOffset;
		currentBeltMaterialOffset = saveBeltMaterialOffset;
	}

	private void Update()
	{
		currentBeltMaterialOffset += beltOffsetMoveSpeed * Time.deltaTime;
		// Only y wraps, in the direction it is moving. Example: a y speed of -0.5 reaches -1 after
		// 2 seconds and is reset to 0. The x offset keeps growing.
		if (beltOffsetMoveSpeed.y < 0f)
		{
			if (currentBeltMaterialOffset.y <= -1f)
			{
				currentBeltMaterialOffset.y = 0f;
			}
		}
		else if (currentBeltMaterialOffset.y >= 1f)
		{
			currentBeltMaterialOffset.y = 0f;
		}
		aa.mainTextureOffset = currentBeltMaterialOffset;
	}

	private void OnDisable()
	{
		aa.mainTextureOffset = saveBeltMaterialOffset;
	}
}
