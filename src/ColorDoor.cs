/*
 * Cycles this object's material through dimmed red, green and yellow, 0.3 seconds each, in an
 * endlessly looping linear DOTween sequence built at Start.
 */
using UnityEngine;
using DG.Tweening;

public class ColorDoor : MonoBehaviour 
{
    Material mat;

	// Use this for initialization
	void Start () 
	{
        mat = GetComponent<Renderer>().material;
        Sequence s = DOTween.Sequence();
        s.Append(mat.DOColor(Color.red * 0.5f,0.3f));
        s.Append(mat.DOColor(Color.green * 0.5f, 0.3f));
        s.Append(mat.DOColor(Color.yellow * 0.5f, 0.3f));
        s.SetLoops(-1).SetEase(Ease.Linear);
	}
}
