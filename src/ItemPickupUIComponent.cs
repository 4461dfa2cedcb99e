/*
 * A pickup popup row. PlayAnimation slides Container to local x 0 over 1 s and fades in over 0.5
 * s. After 3 s it fades out over 0.5 s and the object is destroyed 1 s later. A CanvasGroup must
 * be on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class ItemPickupUIComponent : MonoBehaviour
{
	public Image Image;
	public GameObject Container;
	public TextMeshProUGUI ItemName;
	public TextMeshProUGUI ItemQuantity;
	public void PlayAnimation()
	{
		StartCoroutine(DoFade());
	}

	public IEnumerator DoFade()
	{
		Container.transform.DOLocalMoveX(0f, 1f);
		GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
		yield return new WaitForSeconds(3f);
		GetComponent<CanvasGroup>().DOFade(0f, 0.5f);
		Destroy(gameObject, 1f);
	}
}
